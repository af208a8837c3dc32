using UnityEngine;

/// <summary>
/// レビューのお願い
/// </summary>
public class RateUsManager : MonoBehaviour
{
	//ストアのアドレス
	protected const string STORE_URL = "https://play.google.com/store/apps/details?id=com.example.game";

	//グローバル君
	protected MainController _main;
	//レビュー済みかどうか
	protected bool _rated;

	public bool Rated {
		get {
			return _rated;
		}
	}

	public void Init(MainSaveData loadData)
	{
		_main = MainController.Instance;
		_rated = loadData.rated;
	}

	/// <summary>
	/// レビュー済みでなければお願いする
	/// </summary>
	public bool CanPlayRateUs()
	{
		return !_rated;
	}

	/// <summary>
	/// ストアのレビューページを開く
	/// </summary>
	public void GoToRateUs()
	{
		_rated = true;
		Application.OpenURL(STORE_URL);
		_main.SaveManager.SaveAll();
	}
}
