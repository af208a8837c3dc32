/*
 * Holds the stay duration used by stasis bullets.
 */
using UnityEngine;

public class StasisData {
	public float stayDuration;
}
