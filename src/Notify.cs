using UnityEngine;
using Services;

/// <summary>
/// ローカル通知
/// </summary>
public class Notify : MonoBehaviour
{
	public void Init()
	{
		//アイコンのバッジを消す
		IconBadgeCleaner.Clean();
	}

	private void OnApplicationPause(bool isPause)
	{
		//戻ってきたらバッジを消す
		if (!isPause) {
			IconBadgeCleaner.Clean();
		}
	}

	/// <summary>
	/// minute 分後に通知する（前の予約は消す）
	/// </summary>
	public void AddLocalPush(double minute)
	{
		LocalNotification.ClearAll();
		LocalNotification.Schedule(minute * 60, GetText());
	}

	protected string GetText()
	{
		if (Application.systemLanguage == SystemLanguage.Japanese) {
			return "お宝がもどってきました！コインをもらいにいこう！";
		}
		return "The treasure is back! Come and get your coins!";
	}
}
