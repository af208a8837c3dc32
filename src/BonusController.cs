/*
 * Controls the time-gated treasure: it offers a RewardObject only when more than SPIT_MINUTE
 * minutes (six hours) have passed since the last payout, and pays out coins when the player
 * touches it. The last payout time and the first-payout flag live here, and SaveManager.SaveAll
 * reads them through OldBonusTime and IsSpitedFirst. Init must run before Reset, because Init
 * fetches the RewardObject that Reset uses.
 */
using UnityEngine;
using System;
using DG.Tweening;

/// <summary>
/// お宝（レア条件そのその1）
/// 投げ飛ばすとコインが吐き出る
/// </summary>
public class BonusController : MonoBehaviour
{
	protected const double SPIT_MINUTE = (6 * 60);	//6時間に一回
	protected RewardObject _rewardObj;
	//グローバル君
	protected MainController _main;
	//最初の吐き出し飲みかどうか
	protected bool _isSpitedFirst;
	//吐き出すコインの数
	protected int _spitCount;
	//前回の吐き出し時間
	protected DateTime _oldTime;

	/// <summary>
	/// 最初の吐き出し時かどうか
	/// </summary>
	public bool IsSpitedFirst {
		get {
			return _isSpitedFirst;
		}
	}

	/// <summary>
	/// 吐き出すコインの数を設定する
	/// </summary>
	protected void SetSpitCount()
	{
		// The first payout is fixed at 90; after that, a player holding 40 coins or fewer gets 60,
		// and anyone else gets 50.
		if (!_isSpitedFirst) {
			//最初の吐き出しは固定値の90
			_spitCount = 90;
			return;
		}

		//所持しているコインの数で変更する
		var main = MainController.Instance;
		var coin = main.Score.CoinCount;
		
		if (coin <= 40) {
			//少ない場合は多く吐き出す
			_spitCount = 60;
		} else {
			_spitCount = 50;
		}
	}

	/// <summary>
	/// 前回のボーナス吐き出し日時
	/// </summary>
	public DateTime OldBonusTime {
		get {
			return _oldTime;
		}
	}

	public void Init(MainSaveData loadData)
	{
		_main = MainController.Instance;
		
		//最初の吐き出しフラグを取得
		_isSpitedFirst = loadData.isSpitedFirstBonus;
		
		if (_main.IsTraining) {
			_oldTime = DateTime.Now;
			//前回の時間を設定
			_oldTime = _oldTime.AddMinutes(-SPIT_MINUTE);
		} else {
			_oldTime = loadData.oldBonusTime;
		}

		var unlockCount = 0;
		if (_main.IsTraining) {
			//トレーニング中なら、一回目らしい反応なし
			unlockCount = 1;
		}
		
		_rewardObj = this.GetComponent<RewardObject>();
		//表示しない回数を渡す
		_rewardObj.SetParams(unlockCount);
		//ほんとはよくないと思うよ。
		Reset();
	}

	/// <summary>
	/// ゲームが始まった
	/// </summary>
	public void BeginGame()
	{
		//当たり判定を消して非表
		_rewardObj.HideCollider();
		_rewardObj.HideAnimation(null);
	}

	/// <summary>
	/// ゲームをリセットする
	/// </summary>
	public void Reset()
	{
		//一回殺してから動かす
		_rewardObj.Die();
		SetSpitCount();
		
		if (TimeCheck()) {
			_rewardObj.StartRun(0.2f);
		}
	}

	/// <summary>
	/// プレイヤーと接触した場合
	/// </summary>
	private void OnTriggerEnter(Collider collider)
	{
		if (collider.tag == "COLLIDER_PLAYER") {
			// The collider is switched off first so the same touch cannot start a second payout.
			_rewardObj.HideCollider();
			_rewardObj.StartSpit(_spitCount);

			if (!_isSpitedFirst) {
				_isSpitedFirst = true;
			}
			//時間を保存してセーブする
			CachTimes();
		}
	}

	/// <summary>
	/// ポーズになった場合
	/// </summary>
	private void OnApplicationPause(bool isPause)
	{
		if (_main != null && !_main.IsBegin && !isPause) {
			//リアルではポーズ中だけど、本当のポーズじゃない
			//１回も吐き出せてない場合は再抽選する
			Reset();
		}
	}

	/// <summary>
	/// 吐き出し時間のチェック
	/// </summary>
	public bool TimeCheck()
	{
		// The check is strictly greater than 360 minutes; a DateTime.MinValue load time from a
		// fresh save passes at once.
		var span = DateTime.Now - _oldTime;
		if (span.TotalMinutes > SPIT_MINUTE) {
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// 時間を計測する
	/// </summary>
	protected void CachTimes()
	{
		_oldTime = DateTime.Now;
		//保存
		_main.SaveManager.SaveAll();
		//ローカル通知をおくる
		_main.Notify.AddLocalPush(SPIT_MINUTE);
	}
	
}
