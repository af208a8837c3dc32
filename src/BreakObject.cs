/*
 * The breakable part of an enemy or building: it holds hit points, stasis state and despawn
 * limits. SetParams runs once per object and StartRun again for each reuse. The owner calls
 * OrgUpdate every frame to count down stasis and despawn when too far away. Damage and Stay are
 * the hit paths, and every removal goes through Die to the owner.
 */
using UnityEngine;

/*
 * 弾で壊せる部分（敵の体、建物）。体力、破壊演出、スコア、画面外での消滅を受け持つ
 */
public class BreakObject : MonoBehaviour {

	protected MainController _main;

	//持ち主（どちらか一方）
	protected EnemyController _ownerEnemy;
	protected BuildingController _ownerBuil;

	protected int _hp;
	protected int _score;
	protected ParticleData _particle;

	//消える距離（StartRunで写す。元の設定は使い回されるため）
	protected BreakObjInitSetting _setting = new BreakObjInitSetting();

	protected Renderer[] _renderers;
	/// <summary>
	/// Material captured at StartRun and put back when stasis ends or the object dies.
	/// </summary>
	protected Material _defMaterial;

	//スタシスで止まっている残り時間
	protected float _stayTime;

	public EnemyController OwnerEnemy {
		get {
			return _ownerEnemy;
		}
	}

	//止まっている間は0（持ち主の動きと射撃にかける）
	public float StaySpeed {
		get {
			// Stasis gives 0 and otherwise 1; EnemyController multiplies its time step by this, so
			// a frozen enemy does not move, turn or fire.
			return _stayTime > 0f ? 0f : 1f;
		}
	}

	public void SetParams (EnemyController ownerEnemy, BuildingController ownerBuil) {
		_main = MainController.Instance;
		_ownerEnemy = ownerEnemy;
		_ownerBuil = ownerBuil;
		_renderers = GetComponentsInChildren<Renderer>();
	}

	public void StartRun (int hp, int score, BreakObjInitSetting setting, ParticleData particle) {
		_hp = hp;
		_score = score;
		_particle = particle;

		// Only the four limits are copied; the position and angle are already applied by the
		// owner.
		_setting.limitUp = setting.limitUp;
		_setting.limitDown = setting.limitDown;
		_setting.limitRight = setting.limitRight;
		_setting.limitLeft = setting.limitLeft;

		_stayTime = 0f;
		// EnemyController sets its material on all renderers before calling StartRun, so this
		// captures the enemy's own colour rather than a stasis colour.
		_defMaterial = _renderers[0].sharedMaterial;
	}

	public void OrgUpdate () {
		//スタシス
		if (_stayTime > 0f) {
			// The countdown follows the game's TimeScale, so slowing the game lengthens stasis in
			// real seconds.
			_stayTime -= Time.deltaTime * _main.TimeScale;
			if (_stayTime <= 0f) {
				SetMaterial(_defMaterial);
			}
		}

		//プレイヤーから離れすぎたら消える
		Vector3 distance = transform.position - _main.PlayerPos;
		// Example: with limitUp 60 and the player at z 0, an object at z 61 dies on this frame.
		if (distance.z > _setting.limitUp || distance.z < _setting.limitDown || distance.x > _setting.limitRight || distance.x < _setting.limitLeft) {
			Die();
		}
	}

	public void Damage (int damage, float shakeStrength) {
		//もう壊れている
		if (_hp <= 0) {
			return;
		}

		_hp -= damage;
		// A surviving hit only plays a sound, choosing the enemy or building hit sound by owner.
		if (_hp > 0) {
			_main.SoundMaker.PlaySE(_ownerEnemy != null ? _main.SoundMaker.seHitEnemy : _main.SoundMaker.seHitBuil, 0.4f, 1f, true);
			return;
		}

		//破壊
		_main.Particle.Play(_particle, transform.position, _defMaterial, false, 0f);
		_main.CameraShake(shakeStrength);
		if (_ownerEnemy != null) {
			_main.SoundMaker.PlaySE(_main.SoundMaker.seBreakEnemy, 0.6f, 1f, true);
			// Only enemies add score, shown in the enemy's material colour.
			_main.Score.AddScore(_score, _ownerEnemy.EnemyData.material.color);
		}
		else {
			_main.SoundMaker.PlaySE(_main.SoundMaker.seBreakBuil, 0.6f, 1f, true);
		}
		Die();
	}

	//スタシス弾：しばらく止めてその弾の色にする
	public void Stay (StasisData stasisData, Material material, float shakeStrength) {
		if (_hp <= 0) {
			return;
		}
		// A new stasis hit replaces the remaining time rather than adding to it.
		_stayTime = stasisData.stayDuration;
		SetMaterial(material);
		_main.CameraShake(shakeStrength);
		_main.SoundMaker.PlaySE(_main.SoundMaker.seHitStasis, 0.4f, 1f, true);
	}

	protected void SetMaterial (Material material) {
		// A null material leaves the current look unchanged.
		if (material == null) {
			return;
		}
		foreach (Renderer r in _renderers) {
			r.sharedMaterial = material;
		}
	}

	protected void Die () {
		// The default material is restored before the owner takes the object back, so a reused
		// object starts in its normal colour.
		SetMaterial(_defMaterial);
		if (_ownerEnemy != null) {
			_ownerEnemy.Die();
		}
		else {
			_ownerBuil.Die();
		}
	}
}
