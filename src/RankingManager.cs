/*
 * Signs in to Google Play Games through Unity's Social API and posts scores to leaderboards. The
 * two flags gate the public calls: nothing is shown while sign-in is in progress, and a failed
 * sign-in is retried when the leaderboard button is pressed.
 */
using UnityEngine;

/// <summary>
/// ランキング管理
/// </summary>
public class RankingManager : MonoBehaviour
{
	//ログインしてる最中かどうかフラグ
	protected bool _isConnecting;
	//ログインに成功しているかどうか
	protected bool _isSuccess;

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init()
	{
		GooglePlayGames.PlayGamesPlatform.Activate();
		ConnectBord();
	}
	
	/// <summary>
	/// 掲示板に接続
	/// </summary>
	protected void ConnectBord()
	{
		_isConnecting = true;
		Social.localUser.Authenticate(ProcessAuthentication);
	}

	/// <summary>
	/// ログインアカウントの認証
	/// </summary>
	private void ProcessAuthentication(bool success)
	{
		if (success) {
			// Only success is recorded, so once signed in, a later failed attempt leaves the flag
			// true.
			_isSuccess = true;
		}
		_isConnecting = false;
	}

	/// <summary>
	/// ボタンからリーダーボードを表示さす
	/// </summary>
	public void ShowLeaderboardUI()
	{
		if (_isConnecting) {
			//ログインしてる最中ならキャンセル
			return;
		}
		if (!_isSuccess) {
			//少なくともログインに成功してないなら、もう一回ログイン
			ConnectBord();
			return;
		}

		Social.ShowLeaderboardUI();
    }

	/// <summary>
	/// リーダーボードに記録を送信する
	/// </summary>
	public void ReportScore(int newScore)
	{
		if (!_isSuccess) {
			//ログイン失敗してたら送信しない
			return;
		}
		
		long score = newScore;
		//共有リーダーボードのID（全キャラクター共通）
		string ID = "TimeLockerBordID";

		//本番用
		ID = "YOUR_LEADERBOARD_ID";

		Social.ReportScore(score, ID, (bool success) => {
		});
		var mainController = MainController.Instance;
		// The score also goes to the current character's own board, unless its ID is the marker
		// "NONE".
		var myBoardID = mainController.CurPlayer.Data.leaderBordID;
		if (myBoardID == "NONE") {
			//個別ボードなし
			return;
		}
		
		//リーダーボードに送る
		Social.ReportScore(score, myBoardID, (bool success) => {
		});
	}
}
