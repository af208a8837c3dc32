/*
 * Target base: IsBreak marks a live breakable target, and WorldColliderPos is the aim point, the
 * transform position unless a subclass overrides it.
 */
using UnityEngine;

/*
 * ミサイルなどに狙われる対象（敵、敵弾）
 */
public abstract class ChaseTarget : IUpdatable {

	//壊せる対象かどうか
	protected bool _isBreak;

	public bool IsBreak {
		get {
			return _isBreak;
		}
	}

	//狙う位置
	public virtual Vector3 WorldColliderPos {
		get {
			return transform.position;
		}
	}
}
