/*
 * Shares the current and top score, a store link and the last captured screen photo through
 * ShareSheet. It also grants a share reward at most once per calendar day. The shared texture is
 * null until CreatePhoto has run, so callers take the photo first. ShareSns reports through
 * callbacks. On success with isReward, it records the time and sets RewardSpitCount, which callers
 * read inside complete.
 */
using UnityEngine;
using System;
using Services;

/// <summary>
/// SNSシェアとシェアリワードの管理
/// </summary>
public class SnsManager : MonoBehaviour
{
	//シェアリワードで吐き出すコインの数
	protected const int REWARD_SPIT_COUNT = 30;
	//シェアするストアのアドレス
	protected const string SHARE_URL = "https://play.google.com/store/apps/details?id=com.example.game";

	//グローバル君
	protected MainController _main;
	//前回のシェアリワード取得日時
	protected DateTime _oldRewardTime;
	//今回のシェアで吐き出すコインの数
	protected int _rewardSpitCount;
	//画面の写真
	protected Texture2D _texture;

	/// <summary>
	/// 前回のシェアリワード取得日時
	/// </summary>
	public DateTime OldRewardTime {
		get {
			return _oldRewardTime;
		}
	}

	/// <summary>
	/// 最後のシェアで吐き出すコインの数（リワードがなければ0）
	/// </summary>
	public int RewardSpitCount {
		get {
			return _rewardSpitCount;
		}
	}

	/// <summary>
	/// 最後に撮った画面の写真
	/// </summary>
	public Texture2D Texture {
		get {
			return _texture;
		}
	}

	public void Init(MainSaveData loadData)
	{
		_main = MainController.Instance;
		_oldRewardTime = loadData.oldRewardShareTime;
	}

	/// <summary>
	/// シェアリワードは1日1回
	/// </summary>
	public bool CanReward()
	{
		// Only dates are compared: a reward at 23:50 allows another one at 00:05 the next day.
		return _oldRewardTime.Date < DateTime.Now.Date;
	}

	/// <summary>
	/// シェアする。シェアが済んだら complete、できなかったら fail
	/// isReward ならリワードの日時を記録して RewardSpitCount を渡す
	/// </summary>
	public void ShareSns(bool isReward, Action complete, Action fail)
	{
		string text = "SCORE " + _main.Score.Score + " / TOP " + _main.Score.TopScore;
		ShareSheet.Share(text, SHARE_URL, _texture, (bool success) => {
			if (!success) {
				if (fail != null) {
					fail();
				}
				return;
			}
			// This is cleared on every success, so a share without a reward reports 0 instead of
			// an earlier reward count.
			_rewardSpitCount = 0;
			if (isReward) {
				_oldRewardTime = DateTime.Now;
				_rewardSpitCount = REWARD_SPIT_COUNT;
			}
			// Unlike fail, complete is invoked without a null check, so callers must pass one.
			complete();
		});
	}

	/// <summary>
	/// 画面の写真を撮る
	/// </summary>
	public void CreatePhoto(Action complete)
	{
		if (_texture != null) {
			// The previous capture is destroyed before it is replaced, so repeated photos do not
			// pile up textures.
			Destroy(_texture);
		}
		_texture = ScreenPhoto.Capture();
		complete();
	}
}
