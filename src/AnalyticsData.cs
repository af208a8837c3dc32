/*
 * Keeps play counters for analytics. Init copies them from MainSaveData and counts a new login
 * once per calendar day. Update raises the top wave while a non-training game runs, and AdsManager
 * calls AddVideoCount after a fully watched ad. The Send methods report events through
 * Analytics.SendEvent with the current score, wave and counters. Init must run before the first
 * Update or any send, because they all read _main.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Services;

/// <summary>
/// 解析用のデータ
/// </summary>
public class AnalyticsData : MonoBehaviour
{
	//グローバル君
	protected MainController _main;
	/// <summary>
	/// Loaded from the save and readable through AttackCount; nothing in this class changes it.
	/// </summary>
	protected int _attackCount;
	//一回のプレイで到達した最高ウェーブ
	protected int _topWaveCount;
	//プレイヤーのガチャを回した回数
	protected int _playerSpitCount;
	//アイテムのガチャを回した回数
	protected int _itemSpitCount;
	//コンテニューのために動画広告を見た回数
	protected int _continueVideoCount;
	//シアターの動画広告を見た回数
	protected int _theaterVideoCount;
	//最後にログインした日
	protected DateTime _oldLoginDay;
	//ログイン日数
	protected int _loginCount;

	public int AttackCount { get { return _attackCount; } }
	public int TopWaveCount { get { return _topWaveCount; } }
	public int PlayerSpitCount { get { return _playerSpitCount; } }
	public int ItemSpitCount { get { return _itemSpitCount; } }
	public int ContinueVideoCount { get { return _continueVideoCount; } }
	public int TheaterVideoCount { get { return _theaterVideoCount; } }
	public DateTime OldLoginDay { get { return _oldLoginDay; } }
	public int LoginCount { get { return _loginCount; } }

	/// <summary>
	/// Copies the saved values in; it must run before Update or any send.
	/// </summary>
	public void Init(MainSaveData loadData)
	{
		_main = MainController.Instance;
		_attackCount = loadData.attackCount;
		_topWaveCount = loadData.topWaveCount;
		_playerSpitCount = loadData.playerSpitCount;
		_itemSpitCount = loadData.itemSpitCount;
		_continueVideoCount = loadData.continueVideoCount;
		_theaterVideoCount = loadData.theaterVideoCount;
		_oldLoginDay = loadData.oldLoginDay;
		_loginCount = loadData.loginCount;

		//ログインは1日1回数える
		if (_oldLoginDay.Date < DateTime.Now.Date) {
			_oldLoginDay = DateTime.Now.Date;
			_loginCount++;
		}
	}

	private void Update()
	{
		if (!_main.IsPlay || _main.IsTraining) {
			return;
		}
		//最高ウェーブを記録
		if (_main.EnemyMaker.CurWaveCount > _topWaveCount) {
			_topWaveCount = _main.EnemyMaker.CurWaveCount;
		}
	}

	/// <summary>
	/// 動画広告を最後まで見た
	/// </summary>
	public void AddVideoCount(bool isContinue)
	{
		if (isContinue) {
			_continueVideoCount++;
		} else {
			_theaterVideoCount++;
		}
	}

	/// <summary>
	/// コンテニューした（isVideo は動画広告から）
	/// </summary>
	public void SendDataContinue(bool isVideo)
	{
		// Sends a snapshot of the score, wave and continue-video count at the moment of the
		// continue.
		Analytics.SendEvent("Continue", new Dictionary<string, object> {
			{ "video", isVideo },
			{ "score", _main.Score.Score },
			{ "wave", _main.EnemyMaker.CurWaveCount },
			{ "continueVideoCount", _continueVideoCount },
		});
	}

	/// <summary>
	/// ガチャを回した（isItem はアイテムのガチャ、false はプレイヤーのガチャ）
	/// </summary>
	public void SendDataPlayGacha(bool isItem, GachaID id)
	{
		// The counter rises before sending, so the first spin reports count 1.
		if (isItem) {
			_itemSpitCount++;
		} else {
			_playerSpitCount++;
		}
		Analytics.SendEvent("PlayGacha", new Dictionary<string, object> {
			{ "id", id },
			{ "item", isItem },
			{ "count", isItem ? _itemSpitCount : _playerSpitCount },
			{ "loginCount", _loginCount },
		});
	}
}
