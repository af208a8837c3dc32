using UnityEngine;

/*
 * UpdateManagerから毎フレーム呼ばれるオブジェクトの基底
 */
public abstract class IUpdatable : MonoBehaviour {

	//UpdateManagerに登録されている間、毎フレーム呼ばれる
	public abstract void MyUpdate ();
}
