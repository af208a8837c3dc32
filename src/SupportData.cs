/*
 * Tuning for support units: speed and turn rates, time limit, targeting range, optional muzzle.
 */
using UnityEngine;

public class SupportData {
	public float upSpeed = 10f;
	public float rotateUpSpeed = 5f;
	public float limitSecond = 5f;
	public float targetDistance = 10f;
	public float rotateSpeed;
	public bool resetTarget;

	public MuzzleData muzzle;
}
