/*
 * Firing settings for one weapon mount: item type, parallel lines and spacing, position and aim
 * angles, burst timing and the bullet it fires.
 */
using UnityEngine;

public class MuzzleData {
	public ItemType type = ItemType.LINE;

	public int lineCount = 1;
	public float lineMargin = 1.4f;

	public Vector3 pos = Vector3.zero;
	public float angleW;
	public float angleWAddRandom = -1f;
	public float angleH;
	public bool syncAngle;

	public int rapidCount = 3;
	public float rapidInterval = 0.07f;
	public float restInterval = 0.5f;

	public BulletData bulletData;

	public bool launchLimit;
	public bool allDeadLaunch;
}
