/*
 * Defines the data shapes written to storage and the manager that gathers live game state into
 * them. LoadAll must run first, since it is where _main and _saveData are set. SaveAll then copies
 * values from the MainController subsystems into that same object, turns it into JSON with
 * LitJson, and stores the string with ES2 under one key. Loading reverses the last step, and
 * BonusController and TheaterController read their initial state from the returned object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// プレイヤーのセーブデータ
/// </summary>
public class PlayerSaveData
{
	//ガチャIDというよりはプレイヤーの識別IDです。
	public PlayerType type;
	//残機
	public int life;
}

/// <summary>
/// ガチャのセーブデータ
/// </summary>
public class GachaSaveData
{
	public GachaID id;
	//解禁フラグ
	public bool isUnlock;
	//前回からなげとばしたキャラクタータイプの記録
	public PlayerType lastSpitPlayer;
}

/// <summary>
/// ストアーこうにゅうアイテムのデータ
/// </summary>
public class StoreSaveData
{
	public StoreType type;
	//購入しているか
	public bool isBought;
}

/// <summary>
/// データセーブ用クラス
/// </summary>
public class MainSaveData
{
	//1.3以降で保存されたデータかどうか
	public bool isUpdate1_3;

	//ベアちゃん（牛）が選ばれているか
	public bool isDefBear;

	//最初に勝手に実行されたボーナスかどうか
	public bool isSpitedFirstBonus;

	//最初に勝手に実行されたシアターンかどうか
	public bool isSpitedFirstTheater;

	//ミュートフラグ
	public bool isMute;

	//サウンドプールを使うフラグ
	public bool useSoundPool;

	//レビュー済みかどうか
	public bool rated;

	//スライドレベルタイプ
	public SlideLevelType slideLevelType;

	//収穫物を吸い込んだ回数
	public int attackCount;
	//一回のプレイで最も長くオートパワーが続いた秒数の記録
	public int topWaveCount;
	//プレイヤー関連のアイテムを吸い込んだ回数
	public int playerSpitCount;
	//プレイヤー以外のアイテムを吸い込んだ回数
	public int itemSpitCount;
	//コンテニューのために動画広告を見た回数
	public int continueVideoCount;
	//シアターンを魔魔ん戦見た回数
	public int theaterVideoCount;

	//累計スコア
	public int totalScore;
	//ベストスコア
	public int topScore;
	//1個前までのベストスコア
	public int oldScore;
	//コインの数
	public int coin;

	//前回のボーナス吐き出し日時
	public DateTime oldBonusTime;

	//前回のシェアリワード取得日時
	public DateTime oldRewardShareTime;

	//ログイン統計
	public DateTime oldLoginDay;
	//ログイン日数
	public int loginCount;
	
	//ゲーム開始時のプレイヤーの選択状態
	public PlayerType curPlayerType;

	//プレイヤーの残機とか
	public List<PlayerSaveData> playerDataList = new List<PlayerSaveData>();
	
	//ガチャの解禁フラグ
	public List<GachaSaveData> gachaDataList = new List<GachaSaveData>();
	
	//ストアアイテムを買ったかフラグ
	public List<StoreSaveData> storeDataList = new List<StoreSaveData>();
}


/// <summary>
/// セーブマネージャ
/// プレイヤーデータとかスコアデータはここで保存する
/// </summary>
public class SaveManager : MonoBehaviour
{
	//グローバル君
	protected MainController _main;

	//セーブデータ用（読み込み、書き込み用の実データは基本ここにある。）
	protected MainSaveData _saveData;

	/// <summary>
	/// いろんなデータをセーブする
	/// </summary>
	public void SaveAll(bool isForceSave = false)
	{
		// Nothing is written during training, so values from training never replace the stored
		// ones.
		if (_main.IsTraining) {
			//トレーニング中セーブしない。
			return;
		}

		//1.3以降のデータとして保存
		_saveData.isUpdate1_3 = true;

		//ベアちゃんが選ばれているかどうか
		_saveData.isDefBear = _main.PlayerMaker.DataManager.IsDefBear;

		//お宝ベアちゃんの放り投げ済みフラグをセット
		_saveData.isSpitedFirstBonus = _main.Bonus.IsSpitedFirst;
		//お宝ベアちゃんに強制的に飛ばされた宝箱のフラグセット
		_saveData.isSpitedFirstTheater = _main.Theater.IsSpitedFirst;

		//ミュートフラグセット
		_saveData.isMute = _main.SoundMaker.IsMute;
		//サウンドプールを使うかどうかのフラグをセット
		_saveData.useSoundPool = _main.SoundMaker.UseSoundPool;
		//レビュー済みかどうか
		_saveData.rated = _main.RateUsManager.Rated;
		_saveData.slideLevelType = _main.Input.SlideLevelType;

		//より解析
		_saveData.attackCount = _main.AnalyticsData.AttackCount;
		_saveData.topWaveCount = _main.AnalyticsData.TopWaveCount;
		_saveData.playerSpitCount = _main.AnalyticsData.PlayerSpitCount;
		_saveData.itemSpitCount = _main.AnalyticsData.ItemSpitCount;
		_saveData.continueVideoCount = _main.AnalyticsData.ContinueVideoCount;
		_saveData.theaterVideoCount = _main.AnalyticsData.TheaterVideoCount;

		//スコア系
		_saveData.totalScore = _main.Score.TotalScore;
		_saveData.topScore = _main.Score.TopScore;
		_saveData.oldScore = _main.Score.OldScore;
		_saveData.coin = _main.Score.CoinCount;

		//前回のボーナスとってからの経過時間
		_saveData.oldBonusTime = _main.Bonus.OldBonusTime;
		//最後に共有リンクから戻ってきた日時を記録する
		_saveData.oldRewardShareTime = _main.SnsManager.OldRewardTime;

		//ログインボーナス
		_saveData.oldLoginDay = _main.AnalyticsData.OldLoginDay;
		_saveData.loginCount = _main.AnalyticsData.LoginCount;
		
		//現在のキャラクター
		_saveData.curPlayerType = _main.CurPlayer.Data.type;

		//プレイヤーのデータをセーブデータに変換してもらう
		_main.PlayerMaker.SetPlayerSaveData(_saveData.playerDataList);

		//ガチャのデータをセーブデータに変換してもらいます
		_main.PlayerMaker.SetGachaSaveData(_saveData.gachaDataList);

		//ストア購入データの適応
		_main.Buy.SetSaveData(_saveData.storeDataList);

		//Jsonにして保存
		string json = LitJson.JsonMapper.ToJson(_saveData);
		// The whole object is stored as one JSON string, including the three lists handed to
		// PlayerMaker and Buy above, so each save overwrites everything under the key.
		ES2.Save(json,"tmlcsd_2");

		if (isForceSave) {
			// PlayerPrefs.Save flushes Unity's PlayerPrefs to disk; here it runs only on request,
			// and it also runs whenever the app is paused.
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// セーブデータが作られているか
	/// </summary>
	public bool HasSaveData()
	{
		//ES2
		if (ES2.Exists("tmlcsd_2")) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// セーブデータをもろもろ読み込んで返す
	/// </summary>
	public MainSaveData LoadAll()
	{
		_main = MainController.Instance;
	
		// With no stored key, the caller gets a fresh object: flags false, counters 0, dates
		// DateTime.MinValue and empty lists, so BonusController, for example, sees its wait as
		// long over.
		_saveData = new MainSaveData();

		//データを分解して送る感じ
		if (!ES2.Exists("tmlcsd_2")) {
			//データがない場合はなにもないデータを返すえす
			return _saveData;
		}
		
		string json = ES2.Load<string>("tmlcsd_2");
		//データ分解
		_saveData = LitJson.JsonMapper.ToObject<MainSaveData>(json);

		return _saveData;
	}

	/// <summary>
	/// ポーズ時のデータセーブ
	/// </summary>
	private void OnApplicationPause(bool isPause)
	{
		//端末を閉じる時もあわせて保存
		if (isPause) {
			// Pausing, which includes leaving the app, flushes PlayerPrefs even when no save was
			// requested.
			PlayerPrefs.Save();
		}
	}
}
