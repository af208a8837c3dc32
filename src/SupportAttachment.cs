/*
 * Steers a support unit: it slows once it has a target, turns toward it, and fires only while
 * fully stopped. StartRun resets its state from SupportData and reuses a single child
 * MuzzleController, which starts disabled. OrgUpdate runs in order: count down the time limit,
 * pick a target, adjust speed, turn, then fire if the muzzle is live.
 */
using UnityEngine;

public class SupportAttachment : MonoBehaviour {
	protected MainController _main;
	protected MuzzleController _customMuzzle;
	protected SupportData _data;
	protected ChaseTarget _target;

	protected float _limitSecond;
	protected float _rotateSpeed;
	protected float _defSpeed;
	protected float _speed;
	public float Speed{ get { return _speed; } }

	public void StartRun(float defSpeed, SupportData data){
		_main = MainController.Instance;

		_target = null;
		_data = data;
		_rotateSpeed = _data.rotateSpeed;
		_limitSecond = _data.limitSecond;
		_defSpeed = defSpeed;
		_speed = _defSpeed;

		if (_data.muzzle != null) {
			//弾データが指定されている
			if(_customMuzzle == null){
				GameObject goMuzzle = new GameObject ("Muzzle");
				goMuzzle.transform.parent = this.transform;
				_customMuzzle = goMuzzle.AddComponent<MuzzleController> ();
			}
			_customMuzzle.SetParams (_data.muzzle, null);
			_customMuzzle.Alive = false;
		} else {
			if(_customMuzzle != null){
				_customMuzzle.Alive = false;
			}
		}
	}

	protected void SetTarget(){
		// A new search runs only when there is no target, or when resetTarget is set and the
		// target has gone inactive.
		if(_target == null || (_data.resetTarget && !_target.gameObject.activeSelf)){
			_target = null;
			bool isSet = false;
			// Picks the nearest live enemy within targetDistance. The turn speed resets only when
			// one is found.
			for(int i = 0; i < _main.LiveEnemies.Count; i++){
				if(SetTarget2(_main.LiveEnemies[i])){
					isSet = true;
				}
			}
			if(isSet){
				_rotateSpeed = _data.rotateSpeed;
			}
		}
	}

	protected bool SetTarget2(ChaseTarget target){
		float dis = Vector3.Distance (this.transform.position, target.transform.position);
		if(dis > _data.targetDistance){
			return false;
		}
		if (_target == null) {
			_target = target;
			return true;
		}
		if (dis < Vector3.Distance (this.transform.position, _target.transform.position)) {
			_target = target;
			return true;
		}
		return false;
	}

	protected void SpeedControll(){
		// Speed changes by upSpeed each frame, not per second. With defSpeed 30 and upSpeed 10, a
		// targeted unit halts in three frames. With no target, an inactive one or an expired
		// limit, it climbs back to defSpeed.
		if (_target == null || !_target.gameObject.activeSelf || _limitSecond <= 0f) {
			_speed += _data.upSpeed;
			if(_customMuzzle != null && _customMuzzle.Alive){
				_customMuzzle.Alive = false;

			}
		} else {
			_speed -= _data.upSpeed;
		}
		if (_speed >= _defSpeed) {
			_speed = _defSpeed;
		}
		// The muzzle switches on only at a full stop, and its timing resets so the burst starts
		// fresh.
		if (_speed <= 0f) {
			_speed = 0f;
			if(_customMuzzle != null && !_customMuzzle.Alive && _data.muzzle != null){
				_customMuzzle.Alive = true;
				_customMuzzle.ResetTiming ();
			}
		}
	}

	protected void RotateControll(){
		if (_target == null || !_target.gameObject.activeSelf) {
			return;
		}
		// The turn rate grows by rotateUpSpeed per scaled second, so the unit locks on faster the
		// longer it tracks.
		_rotateSpeed += Time.deltaTime * _main.TimeScale * _data.rotateUpSpeed;
		Vector3 look = _target.WorldColliderPos - this.transform.position;
		Quaternion q = Quaternion.LookRotation (look);
		this.transform.rotation = Quaternion.Slerp (this.transform.rotation, q, Time.deltaTime * _main.TimeScale * _rotateSpeed);
	}

	public void OrgUpdate(){
		_limitSecond -= Time.deltaTime * _main.TimeScale;
		SetTarget ();
		SpeedControll ();
		RotateControll ();
		if(_customMuzzle != null && _customMuzzle.Alive){
			_customMuzzle.OrgUpdate (1f);
		}
	}
}
