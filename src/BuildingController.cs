/*
 * Runs one spawned city building through a hidden spawn, a delayed grow-in and removal. StartRun
 * shrinks it to zero scale, registers its hit rectangle, parks it far below ground, primes debris
 * sized by its volume, then waits out the delay. StartGlowth then raises it to ground level and
 * either kills it when the player is close or tweens its scale up. Each frame, OrgUpdate advances
 * the debris and keeps the tween in step with the global time scale. Die sends the object far
 * above and hands it back to its CityMaker.
 */
using UnityEngine;
using DG.Tweening;

public class BuildingController : IUpdatable {
	protected const float GLOWTH_CANCEL_DISTANCE = 20f;

	protected Sequence _seq;

	protected MainController _main;
	protected CityMaker _maker;

	protected BreakObject _breakObject;
	protected HitObject _hitObject;

	public Rect RectData{ get { return _hitObject.RectData; } }

	protected BuilType _builType;
	public BuilType BuilType{ get { return _builType; } }

	/// <summary>
	/// Must run before StartRun, which relies on the hit and break components added here.
	/// </summary>
	public virtual void SetParams(CityMaker maker){
		this.tag = "COLLIDER_CITY";
		_main = MainController.Instance;
		_maker = maker;
		_hitObject = this.gameObject.AddComponent<HitObject> ();
		_hitObject.ForceInit ();
		_breakObject = this.gameObject.AddComponent<BreakObject> ();
		_breakObject.SetParams (null, this);
	}

	public void StartRun(BuilType builType, Vector3 size, Rect rect, float duration, float delay, BreakObjInitSetting initSetting){
		//パラ
		_builType = builType;

		//最初はスケール0
		this.transform.localScale = Vector3.zero;
		//矩形を設定し回避可能にする
		_hitObject.ForceSetRect(rect);
		//自己位置保持して初期位置へ
		initSetting.initPos.y = -500;
		this.transform.position = initSetting.initPos;

		// The debris count is volume over 15, rounded. A 3x4x5 building gives 60/15 = 4 and the
		// smallest debris set; 5x6x5 gives 10 and the second set.
		int count = Mathf.RoundToInt (size.x * size.y * size.z / 15f);

		//デブリレベル算出
		ParticleData data = _main.Particle.dataEnemyBreak1;
		if (count < 5) {
			data = _main.Particle.dataEnemyBreak1;
		}else if(count < 15){
			data = _main.Particle.dataEnemyBreak2;
		}else if(count < 40){
			data = _main.Particle.dataEnemyBreak3;
		}else{
			data = _main.Particle.dataEnemyBreak4;
		}
		//デブリ
		_breakObject.StartRun (count, 0, initSetting, data);

		// Stops any earlier sequence so a reused building never runs two grow-in timers.
		KillTween ();
		_seq = DOTween.Sequence ().
			SetDelay (delay).OnComplete (()=> {
				StartGlowth (size, duration);
			}
		);
	}

	protected virtual void StartGlowth(Vector3 size, float duration){
		//距離検査し再び接近してきた場合は消滅させる
		if(!CheckGlowth ()){
			return;
		}
		_seq = DOTween.Sequence ().Append (this.transform.DOScale (size, duration).SetEase (Ease.InOutSine));
	}

	protected bool CheckGlowth(){
		//位置検査
		Vector3 pos = this.transform.position;
		// Setting y to 0 measures distance on the ground plane and also lifts the building from
		// its hidden spawn height.
		pos.y = 0f;
		this.transform.position = pos;
		if(Vector3.Distance(_main.PlayerPos, pos) <= GLOWTH_CANCEL_DISTANCE){
			Die ();
			return false;
		}
		return true;
	}

	public override void MyUpdate(){
		OrgUpdate ();
	}

	protected virtual void OrgUpdate(){
		_breakObject.OrgUpdate ();
		if (_seq != null) {
			_seq.timeScale = MainController.Instance.TimeScale;
		}
	}

	protected void KillTween(){
		if (_seq != null) {
			_seq.Kill ();
		}
	}

	public virtual void Die(){
		KillTween ();
		Vector3 p = Vector3.zero;
		p.y = 2000f;
		this.transform.localPosition = p;
		_maker.DieBuil (this);
	}

	public void Reset(){
		Die ();
	}
}
