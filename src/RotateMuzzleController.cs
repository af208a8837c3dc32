/*
 * Turns a mount each frame toward the nearest live enemy, around the vertical axis only. Init must
 * run first to fetch MainController.
 */
using UnityEngine;

public class RotateMuzzleController : MonoBehaviour {
	protected MainController _main;

	protected EnemyController _targetEnemy;

	public float speedY;

	public void Init(){
		_main = MainController.Instance;
	}

	protected void SetNearTarget(){
		if (_main.LiveEnemies.Count <= 0) {
			_targetEnemy = null;
			return;
		}
		foreach (EnemyController enemy in _main.LiveEnemies) {
			float dis = Vector3.Distance (this.transform.position, enemy.transform.position);
			// The previous target is the starting best, so only a strictly closer enemy replaces
			// it.
			if (_targetEnemy == null) {
				_targetEnemy = enemy;
			} else if(dis < Vector3.Distance(this.transform.position, _targetEnemy.transform.position)){
				_targetEnemy = enemy;
			}
		}
	}

	public void OrgUpdate(){
		SetNearTarget ();
		if (_targetEnemy == null) {
			return;
		}
		Vector3 tpos = _targetEnemy.WorldColliderPos;
		Vector3 look = tpos - this.transform.position;
		Quaternion q = Quaternion.LookRotation (look);
		// Slerp closes a fraction of the remaining angle each frame. With a 0.016 s delta, time
		// scale 1 and speedY 5, t is 0.08, so about 8% of the gap closes per frame.
		this.transform.rotation = Quaternion.Slerp (this.transform.rotation, q, Time.deltaTime * _main.TimeScale * speedY);

		// Zeroing pitch and roll after the slerp keeps only the yaw toward the enemy.
		Vector3 v = this.transform.eulerAngles;
		v.x = 0f;
		v.z = 0f;
		this.transform.eulerAngles = v;
	}
}
