/*
 * Builds counters that run one action after a given number of completions, and advances them one
 * call at a time.
 */
using UnityEngine;

public class MultiCallBackManager : MonoBehaviour {

	public MultiCallBackData CreateMultiCallBack(int count, System.Action complete){
		MultiCallBackData data = new MultiCallBackData ();
		data.complete = complete;
		data.maxCount = count;
		data.count = 0;
		return data;
	}

	public void CountCallBack(MultiCallBackData targetData){
		if (targetData == null) {
			return;
		}
		targetData.count++;
		// The test is equality, so the action runs once and later calls do nothing; a target of
		// zero or less never fires.
		if (targetData.count == targetData.maxCount) {
			targetData.complete ();
			targetData = null;
		}
	}
}
