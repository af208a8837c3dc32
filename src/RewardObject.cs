/*
 * Animates a treasure target that pops in, spins, and pours out coins. StartRun puts it back at
 * its start position and scales it up before enabling its collider. StartSpit then emits coins one
 * step every 0.02 seconds through SpitCoin, and HideAnimation shrinks the target and calls Die,
 * which parks it out of view and deactivates it. The single _tween field holds the current scale
 * tween, so each new run, or Die, can kill it.
 */
using UnityEngine;
using System;
using DG.Tweening;

/// <summary>
/// 報酬を生み出す的のコントローラー
/// </summary>
public class RewardObject : MonoBehaviour
{
	protected int _unlockCounter;
	//グローバル
	protected MainController _main;
	//当たり判定
	protected BoxCollider _collider;
	//基本位置
	protected Vector3 _defaultPos;
	protected Tweener _tween;
	//現在の突進中のフラグ
	protected bool _isRun;
	//回転用
	protected EnemyRotationAttachment _rotationAttach;
	//回転の早さ
	protected float _rotationSpeed;

	private void Start()
	{
		_main = MainController.Instance;
		//当たり判定をとる
		_collider = this.GetComponent<BoxCollider>();
		
		var hitController = this.GetComponent<HitObject>();
		hitController.ForceInit();
		
		_rotationAttach = this.GetComponentInChildren<EnemyRotationAttachment>();
		//基本位置を貰う
		_defaultPos = this.transform.position;

		//しんぷるに死ぬ。
		Die();
	}

	/// <summary>
	/// パラメータを渡す
	/// </summary>
	public void SetParams(int unlockCount)
	{
		_unlockCounter = unlockCount;
		Die();
	}

	/// <summary>
	/// 当たり判定を非表示にする
	/// </summary>
	public void HideCollider()
	{
		_collider.enabled = false;
	}

	/// <summary>
	/// 当たり判定を表示する
	/// </summary>
	public void EnableCollider()
	{
		_collider.enabled = true;
	}

	/// <summary>
	/// 突進開始
	/// </summary>
	/// <returns>演出の再生判定が必要な場合はtrueが返る</returns>
	public bool StartRun(float delay)
	{
		if (_main.IsTraining) {
			//チュートリアル中は無視
			return false;
		}
		// Outside training, the first unlockCount calls are skipped one by one; with 3, the fourth
		// call is the first to show the target. In training the counter is left untouched.
		if (_unlockCounter > 0) {
			//表示しない。
			_unlockCounter--;
			return false;
		}
		
		//２回以上移動するのでキルしておいて
		if (_tween != null) {
			_tween.Kill();
		}
		this.transform.position = _defaultPos;
		//回転
		_rotationSpeed = 0.05f;

		//起動
		_isRun = true;
		this.gameObject.SetActive(true);
		UnlockAnimation(delay, () => {
			//アニメ完了
			this.transform.localScale = Vector3.one;
			_collider.enabled = true;
        });
		return true;
	}

	protected void UnlockAnimation(float delay, TweenCallback complete)
	{
		this.transform.localScale = Vector3.zero;
		
		// The sound plays on start, so it comes after the delay, when the scale-up actually
		// begins.
		_tween = this.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack).SetDelay(delay).OnComplete(complete).OnStart(() => {
			//効果音
			_main.SoundMaker.PlaySE(_main.SoundMaker.seAdsButton, 0.8f, 1.6f);
        });
	}
	
	/// <summary>
	/// 表示終了アニメーション
	/// </summary>
	public void HideAnimation(Action complete)
	{
		_tween = this.transform.DOScale(Vector3.zero, 0.2f).SetEase(Ease.InBack).OnComplete(() => {
			//完了
			if (complete != null) {
				complete();
			}
			Die();
        });
	}
	
	/// <summary>
	/// 消失
	/// </summary>
	public void Die()
	{
		if (_tween != null) {
			// Killing without completing means a pending OnComplete, such as the collider enable
			// after StartRun, does not run.
			_tween.Kill();
		}
		var pos = Vector3.one;
		pos.z = -500;
		this.transform.position = pos;

		//表示終了
		_isRun = false;
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// コインを大量に吐き出す
	/// </summary>
	public void StartSpit(int coinCount)
	{
		//コインの種類を決める
		int coinType = 1; //小コイン
		// Counts of 50 or more are paid in steps of 2, so 90 takes 45 coin objects while 40 takes
		// 40.
		if (coinCount >= 50) {
			//大きいコインにする
			coinType = 2; //極コイン
		}
		SpitCoin(coinCount, coinType, true);
	}

	protected void SpitCoin(int count, int rate, bool first)
    {
		if (first) {
			//完全に止める。
			_main.UITextMaker.DownTexts();
		}
		
		//入力拒否
		_main.Input.InputPermit = false;

		//回転速度
		_rotationSpeed = 20;
		
		if (count <= 0) {
			//もう終わり
			_rotationSpeed = 0;
			
			//消滅させて
			HideAnimation(() => _main.SaveManager.SaveAll());
			_main.Input.InputPermit = true;
			return;
        }
        // Each step subtracts rate and schedules the next call, so an odd count with rate 2, such
        // as 51, ends after 26 objects at -1. Input stays blocked until the count reaches zero or
        // below.
        count -= rate;

        //コイン生成
		var pos = this.transform.position;
        pos.y += 3;
		_main.PowerMaker.CreateObjects(ObjectType.COIN, ItemType.NONE, pos, 1, Vector3.zero, true, rate);
		
		DOTween.Sequence().OnComplete(() => {
			//コインを吐き出す
			SpitCoin(count, rate, false);
		}).AppendInterval(0.02f);
	}
	
    private void Update()
    {
		if (!_isRun) {
			return;
		}
		
		if (_rotationAttach != null) {
			_rotationAttach.OrgTimeScale = _rotationSpeed + _main.TimeScale;
			_rotationAttach.OrgUpdate(1.0f);
		}
    }
	
}
