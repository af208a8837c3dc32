using UnityEngine;

//壊せるオブジェクトの生成位置を管理するクラスの基底
public class BreakObjPositionManager : MonoBehaviour {
}
