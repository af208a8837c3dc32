using UnityEngine;
using System;
using Services;

/// <summary>
/// 動画広告の管理
/// </summary>
public class AdsManager : MonoBehaviour
{
	//グローバル君
	protected MainController _main;

	public void Init()
	{
		_main = MainController.Instance;
	}

	/// <summary>
	/// 広告を再生できるかどうか
	/// </summary>
	public bool CanPlay()
	{
		return AdNetwork.IsReady;
	}

	/// <summary>
	/// 動画広告を再生する
	/// isContinue はコンテニューのための広告か（false はシアター）
	/// 最後まで見たら complete、見なかったら cancel
	/// </summary>
	public void PlayAds(bool isContinue, Action complete, Action cancel)
	{
		if (!CanPlay()) {
			cancel();
			return;
		}

		//広告の間は環境音を止める
		_main.SoundMaker.SwitchNoiseMute(true);
		AdNetwork.Show((bool watched) => {
			_main.SoundMaker.SwitchNoiseMute(false);
			if (!watched) {
				cancel();
				return;
			}
			//見た回数を記録
			_main.AnalyticsData.AddVideoCount(isContinue);
			complete();
		});
	}
}
