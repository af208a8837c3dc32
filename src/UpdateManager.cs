/*
 * Calls MyUpdate on each registered IUpdatable once per frame from a single scene object. The
 * lists are static, so registration works from any code. Each frame walks a snapshot, so MyUpdate
 * may add or remove entries without breaking the loop.
 */
using UnityEngine;
using System.Collections.Generic;

/*
 * 登録されたオブジェクトのMyUpdateを毎フレーム呼ぶ（シーンのルートに置く）
 */
public class UpdateManager : MonoBehaviour {

	//登録中のリスト
	protected static List<IUpdatable> _updatableList = new List<IUpdatable>();
	//このフレームで回すリスト（MyUpdate中の登録、解除に備える）
	protected static List<IUpdatable> _runList = new List<IUpdatable>();

	public static void AddUpdatable (IUpdatable target) {
		if (!_updatableList.Contains(target)) {
			_updatableList.Add(target);
		}
	}

	public static void RemoveUpdatable (IUpdatable target) {
		_updatableList.Remove(target);
	}

	void Update () {
		_runList.Clear();
		// Entries added during this frame are not in the snapshot, so their first MyUpdate comes
		// next frame.
		_runList.AddRange(_updatableList);

		foreach (IUpdatable target in _runList) {
			//破棄されたものは外す
			if (target == null) {
				_updatableList.Remove(target);
				continue;
			}
			//このフレーム中に外されたものは呼ばない
			if (_updatableList.Contains(target)) {
				target.MyUpdate();
			}
		}
	}
}
