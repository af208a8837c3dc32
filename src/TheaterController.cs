/*
 * Controls the ad-gated treasure. On each Reset it offers a RewardObject with a three-in-four
 * chance when an ad can be played, and on touch it plays an ad and pays out coins only if the ad
 * completes. Input is blocked while the ad runs and is released either by the cancel callback or
 * at the end of the coin spit.
 */
using UnityEngine;
using System;
using DG.Tweening;

/// <summary>
/// お宝（レア条件そのその2）
/// 広告を見るとコインが吐き出る
/// </summary>
public class TheaterController : MonoBehaviour
{
	protected const int RANDOM_RATE = 4;
	
	protected RewardObject _rewardObj;
	//グローバル君
	protected MainController _main;
	//最初の吐き出し飲みかどうか
	protected bool _isSpitedFirst;
	//吐き出すコインの数
	protected int _spitCount;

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
		// The first payout is 80, then 60 at 40 coins or fewer, otherwise 40; with StartSpit's
		// step sizes these take 40, 30 and 40 coin objects.
		if (!_isSpitedFirst) {
			//最初の吐き出しは固定値の80
			_spitCount = 80;
			return;
		}

		//所持しているコインの数で変更する
		var main = MainController.Instance;
		var coin = main.Score.CoinCount;

		if (coin <= 40) {
			//少ない場合は多く吐き出す(100コインオーバー)
			_spitCount = 60;
		} else {
			_spitCount = 40;
		}
	}
	
	public void Init(MainSaveData loadData)
	{
		_main = MainController.Instance;
		//最初の吐き出しフラグを取得
		_isSpitedFirst = loadData.isSpitedFirstTheater;

		//表示しない回数を決める。
		var unlockCount = 0;
		if (_main.IsTraining) {
			//トレーニング中なら、一回目らしい反応なし
			unlockCount = 3;
		}
		
		_rewardObj = this.GetComponent<RewardObject>();
		//表示しない回数を渡す
		_rewardObj.SetParams(unlockCount);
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
		
		if (!_main.Ads.CanPlay()) {
			return;
		}
		
		//ランダム当選
		if (UnityEngine.Random.Range(0, RANDOM_RATE) != 0) {
			_rewardObj.StartRun(0.4f);
		}
	}

	/// <summary>
	/// プレイヤーと接触した場合
	/// </summary>
	private void OnTriggerEnter(Collider collider)
	{
		if (collider.tag == "COLLIDER_PLAYER") {
			if (!_main.Ads.CanPlay()) {
				return;
			}
			
			//広告を見る
			_main.Input.InputPermit = false;
			//当たり判定を消して
			_rewardObj.HideCollider();
			_main.Ads.PlayAds(false, () => {
				//完了したらヒューするするする
				_rewardObj.StartSpit(_spitCount);
				if (!_isSpitedFirst) {
					_isSpitedFirst = true;
					// Only the first completed payout saves here; every payout also saves once its
					// spit ends.
					_main.SaveManager.SaveAll();
				}
			}, () => {
				//キャンセル
				_main.Input.InputPermit = true;
				_rewardObj.HideAnimation(null);
			});
		}
	}

}
