/*
 * Spawn position, Y rotation and per-side despawn limits measured from the player, filled by a
 * spawner for each object.
 */
using UnityEngine;

//壊せるオブジェクトの開始位置と、プレイヤーからの消える距離
public class BreakObjInitSetting {
	public Vector3 initPos;
	public float angleY;

	//プレイヤーの位置からの相対値
	public float limitUp;
	public float limitDown;
	public float limitRight;
	public float limitLeft;
}
