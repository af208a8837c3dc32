/*
 * Moves, turns and fires one pooled enemy. SetParams runs once and adds the BreakObject that takes
 * hits, while StartRun resets it from EnemyData and a spawn setting for each reuse. MyUpdate
 * scales time by TimeScale and by the BreakObject's StaySpeed, so stasis freezes movement, zigzag,
 * rotating parts and muzzles alike. It then lets the BreakObject check distance and stops early if
 * the enemy has died. Die hands the enemy back to EnemyMaker.
 */
using UnityEngine;
using DG.Tweening;

/*
 * 敵1体。データどおりに進み（速さ、ジグザグ、ジャンプ、追跡）、撃ち、壊されるか離れすぎると死ぬ
 */
public class EnemyController : ChaseTarget {

	//ジャンプの高さ
	protected const float JUMP_HEIGHT = 1.5f;

	protected MainController _main;
	protected EnemyMaker _maker;
	protected EnemyData _data;

	protected BreakObject _breakObject;
	protected BoxCollider _collider;
	protected Renderer[] _renderers;
	protected MuzzleController[] _muzzles;
	protected EnemyRotationAttachment[] _rotations;

	//今回の速さ
	protected float _speed;
	protected float _chaseSpeed;

	//ジグザグ
	protected Sequence _seq;

	//ジャンプ
	protected bool _isJumping;
	protected float _jumpTime;

	public EnemyData EnemyData {
		get {
			return _data;
		}
	}

	public override Vector3 WorldColliderPos {
		get {
			return _collider.bounds.center;
		}
	}

	public void SetParams (EnemyMaker maker) {
		_main = MainController.Instance;
		_maker = maker;

		//当たり判定のある根元が壊せる体
		_breakObject = gameObject.AddComponent<BreakObject>();
		// The collider and hits live on this same object through the BreakObject.
		_breakObject.tag = "COLLIDER_ENEMY";
		_breakObject.SetParams(this, null);
		_collider = _breakObject.GetComponent<BoxCollider>();

		_renderers = GetComponentsInChildren<Renderer>();
		_muzzles = GetComponentsInChildren<MuzzleController>();
		_rotations = GetComponentsInChildren<EnemyRotationAttachment>();
	}

	public void StartRun (EnemyData data, BreakObjInitSetting setting) {
		_data = data;
		_isBreak = true;

		transform.position = setting.initPos;
		transform.eulerAngles = new Vector3(0f, setting.angleY, 0f);

		// Speed is drawn per spawn: speed 5 with range 1 gives a value from 4 to 6.
		_speed = data.speed + Random.Range(-data.speedRange, data.speedRange);
		_chaseSpeed = data.chaseSpeed + Random.Range(-data.chaseSpeedRange, data.chaseSpeedRange);

		foreach (Renderer r in _renderers) {
			r.sharedMaterial = data.material;
		}
		_breakObject.StartRun(data.hp, data.score, setting, data.particle);

		//ジャンプは跳ぶところから
		_isJumping = true;
		// With jump data the enemy starts at the beginning of a jump. jumpTime equals duration, so
		// its height starts at 0.
		_jumpTime = data.jumpData != null ? data.jumpData.duration : 0f;

		//ジグザグ：向きからの角度を順に回り続ける
		KillTween();
		if (data.zigzagData != null) {
			_seq = DOTween.Sequence();
			foreach (float angle in data.zigzagData.angles) {
				// Zigzag angles are relative to the spawn angle and replayed in order forever
				// (loops −1).
				_seq.Append(transform.DORotate(new Vector3(0f, setting.angleY + angle, 0f), data.zigzagData.duration).SetEase(data.zigzagData.ease));
				_seq.AppendInterval(data.zigzagData.interval);
			}
			_seq.SetLoops(-1);
		}

		if (data.muzzleData != null) {
			foreach (MuzzleController muzzle in _muzzles) {
				muzzle.SetParams(data.muzzleData, this);
			}
		}
	}

	public override void MyUpdate () {
		float staySpeed = _breakObject.StaySpeed;
		// In stasis StaySpeed is 0, so delta is 0 and jumps, turning and movement all freeze.
		float delta = Time.deltaTime * _main.TimeScale * staySpeed;

		if (_seq != null) {
			// The zigzag tween is slowed or stopped the same way, since it runs on its own clock.
			_seq.timeScale = _main.TimeScale * staySpeed;
		}

		Move(delta);

		//離れすぎ、スタシス
		_breakObject.OrgUpdate();
		// OrgUpdate may have called Die, which clears _isBreak; parts and muzzles are then
		// skipped.
		if (!_isBreak) {
			return;
		}

		foreach (EnemyRotationAttachment rotation in _rotations) {
			rotation.OrgTimeScale = _main.TimeScale * staySpeed;
			rotation.OrgUpdate(_data.animScale);
		}

		if (_data.muzzleData != null) {
			foreach (MuzzleController muzzle in _muzzles) {
				muzzle.OrgUpdate(staySpeed);
			}
		}
	}

	protected void Move (float delta) {
		EnemyJumpData jump = _data.jumpData;
		float chaseSpeed = _chaseSpeed;
		bool isMove = true;
		Vector3 pos = transform.position;

		if (jump != null) {
			_jumpTime -= delta;
			if (_isJumping) {
				// Height follows half a sine over the jump. With duration 1 and jumpTime 0.75, it
				// is 1.5 × sin(π × 0.25) ≈ 1.06.
				pos.y = JUMP_HEIGHT * Mathf.Sin(Mathf.PI * Mathf.Clamp01(1f - _jumpTime / jump.duration));
				if (_jumpTime <= 0f) {
					_isJumping = false;
					_jumpTime = jump.interval;
					pos.y = 0f;
				}
			}
			else {
				//着地中は進まない
				isMove = false;
				// While landed the enemy does not move forward, but it turns faster by
				// intervalChaseSpeed.
				chaseSpeed += jump.intervalChaseSpeed;
				if (_jumpTime <= 0f) {
					_isJumping = true;
					_jumpTime = jump.duration;
				}
			}
			transform.position = pos;
		}

		//プレイヤーの方へ向く
		if (chaseSpeed > 0f) {
			Vector3 look = _main.PlayerPos - pos;
			look.y = 0f;
			if (look.sqrMagnitude > 0f) {
				// The turn covers a fraction delta × chaseSpeed of the way each frame. 0.016 × 3
				// turns 4.8% toward the player, and a factor of 1 or more snaps to face them.
				transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(look), delta * chaseSpeed);
			}
		}

		if (isMove) {
			Vector3 forward = transform.forward;
			forward.y = 0f;
			// Forward is flattened, so movement stays on the ground plane even when the body is
			// tilted.
			transform.position += forward.normalized * (_speed * delta);
		}
	}

	protected void KillTween () {
		if (_seq != null) {
			_seq.Kill();
			_seq = null;
		}
	}

	//壊されたとき、離れすぎたときにBreakObjectから呼ばれる
	public void Die () {
		_isBreak = false;
		KillTween();
		// Killing the tween first stops the zigzag from turning a pooled enemy after it is
		// returned.
		_maker.DieEnemy(this);
	}

	public void Reset () {
		// Resetting goes through the same path as dying, so the enemy returns to EnemyMaker.
		Die();
	}
}
