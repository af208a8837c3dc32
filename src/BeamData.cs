/*
 * Beam rotation settings: rotation toggle, start and added angle, duration.
 */
using UnityEngine;

public class BeamData {
	public bool isRotate;
	public float startRotation;
	public float addRotation;
	public float duration = 0.6f;
}
