/*
 * Counter state for an action that runs after a set number of calls.
 */
using UnityEngine;

public class MultiCallBackData {
	public System.Action complete;
	public int maxCount;
	public int count;
}
