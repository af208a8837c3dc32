/*
 * Runs the continue panel. Its three child panels slide in from the right on StartRun and slide
 * back out on Die, which then deactivates the object. SetParams must be called first: it stores
 * each panel's resting and hidden positions, wires the movie, coin and skip buttons, and closes
 * the board. Each button handler checks _isAlive, so taps during the slide-out are ignored. _seq
 * and _seqScale hold the running tweens so that KillSeq can stop them before a new slide starts.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Core.PathCore;

//スライドさせるUIオブジェクトの情報
public class UISlideObject {
	public RectTransform rectTrans;
	/// <summary>
	/// Anchored position the panel rests at while the board is open, captured once in AddSlideObj.
	/// </summary>
	public Vector3 defPos;
	/// <summary>
	/// Off-screen position the panel slides to when closed and slides in from when opened.
	/// </summary>
	public Vector3 hidePos;
}

//コンティニューするときに出てくるボード
public class ContinueBord : MonoBehaviour {

	protected MainController _main;
	protected OutGameController _owner;

	//生きてる?
	protected bool _isAlive = false;

	//コインの数のテキスト
	protected Text _textCoinCount;
	//コインの換算レート
	protected int _coinRate;

	//広告Goの参照
	protected GameObject _goMovie = null;

	//スライド系シーケンス
	protected Sequence _seq = null;
	//スケール系シーケンス
	protected Sequence _seqScale = null;
	//スケールさせるオブジェクトの参照
	protected GameObject _scaleObj = null;
	//スケールさせるオブジェクトのデフォルト値
	protected Vector3 _scaleObjDefScale;

	//スライドするオブジェクトのリスト
	protected List<UISlideObject> _slideObjList = new List<UISlideObject>();
	
	//初期化
	public void SetParams (OutGameController owner) {

		_main = MainController.Instance;
		_owner = owner;

		_goMovie = transform.Find("Movies").gameObject;

		GameObject goCoins = transform.Find("Coins").gameObject;
		GameObject goSkips = transform.Find("Skips").gameObject;

		// The order of these calls sets the slide stagger: the movie panel moves first, then
		// coins, then skips.
		AddSlideObj(_goMovie);
		AddSlideObj(goCoins);
		AddSlideObj(goSkips);


		Button buttonMovie = _goMovie.GetComponentInChildren<Button>();
		Button buttonCoin = goCoins.GetComponentInChildren<Button>();
		Button buttonSkip = goSkips.GetComponentInChildren<Button>();

		buttonMovie.onClick.AddListener(ClickMovie);
		buttonCoin.onClick.AddListener(ClickPayCoin);
		buttonSkip.onClick.AddListener(ClickReturn);

		// The movie button itself is what gets punched in scale, so its scale is saved here for
		// StartRun to restore after an interrupted punch.
		_scaleObj = buttonMovie.gameObject;
		_scaleObjDefScale = _scaleObj.transform.localScale;


		_textCoinCount = transform.Find("Coins/Imgs/TextCoinCount").GetComponent<Text>();

		//最初は閉じておく
		Die();
	}

	
	//スライドさせるオブジェクトの情報を作る
	protected void AddSlideObj (GameObject go) {
		UISlideObject buf = new UISlideObject();
		
		buf.rectTrans = go.GetComponent<RectTransform>();
		buf.defPos = buf.rectTrans.anchoredPosition3D;
		buf.hidePos = buf.defPos;
		// The hidden position is the resting position shifted 500 units right, e.g. a resting x of
		// 0 gives a hidden x of 500.
		buf.hidePos.x += 500;
		
		// The panel is parked off-screen at once, so the first StartRun slides it in from the
		// right.
		buf.rectTrans.anchoredPosition3D = buf.hidePos;
		
		_slideObjList.Add(buf);
	}
	
	//広告ボタンのタップ
	protected void ClickMovie () {

		if (_isAlive == false) {
			return;
		}

		_main.PlayButtonSE();

		// Only the continue callback carries behaviour; the third argument is an empty action, so
		// this code adds no handling for that case and the board stays as it is.
		_main.Ads.PlayAds(true, _owner.Continue, () => {/*広告見なかった時の処理*/});
		_main.AnalyticsData.SendDataContinue(true);
	}
	
	//コインのタップ
	protected void ClickPayCoin () {

		if (_isAlive == false) {
			return;
		}

		// The price is removed as a negative AddCoin; when that call returns false, nothing else
		// runs: no sound, no continue and no save.
		if (!_main.Score.AddCoin(-_coinRate, false)) {
			return;
		}

		_main.PlayButtonSE();

		_owner.Continue();
		_main.AnalyticsData.SendDataContinue(false);

		// Saving after the continue keeps the deducted coins on disk.
		_main.SaveManager.SaveAll(false);
	}
	
	//スキップ（リザルトに移動リターン）がクリックされたら呼ばれます
	protected void ClickReturn () {

		if (_isAlive == false) {
			return;
		}

		_main.PlayButtonSE();

		_owner.GiveUp();
	}
	
	//終わるときに呼びます
	public void Die (Action complete=null) {
		// Cleared before the slide-out so the buttons ignore taps while the panels leave.
		_isAlive = false;

		KillSeq();

		float delay = 0f;
		Sequence seq = DOTween.Sequence();
		// The caller's callback runs before the board deactivates. If StartRun kills this sequence
		// with KillSeq, neither of them runs.
		seq.OnComplete(() => {
			if (complete != null) {
				complete();
			}
			this.gameObject.SetActive(false);
		});
		
		foreach (UISlideObject buf in _slideObjList) {
			// Each panel moves for 0.07 s and starts 0.07 s after the one before, so with three
			// panels the last arrives at 0.21 s.
			seq.Insert(delay, buf.rectTrans.DOAnchorPos3D(buf.hidePos, 0.07f, false).SetEase(Ease.InCubic));
			
			delay += 0.07f;
		}
		_seq = seq;
		_seq.Play();
	}

	//始まるときに呼ぶよ
	public void StartRun () {
		_isAlive = true;
		this.gameObject.SetActive(true);

		// The coin price is the score divided by 70 and rounded, with a floor of 10: a score of
		// 1400 costs 20, and 500 gives 7, which is raised to 10.
		_coinRate = Mathf.RoundToInt(_main.Score.Score / 70f);
		if (_coinRate < 10) {
			_coinRate = 10;
		}

		_textCoinCount.text = _coinRate.ToString();

		KillSeq();

		foreach (UISlideObject buf in _slideObjList) {
			// Snapping to the hidden positions makes every slide-in start off-screen, even when
			// the previous slide-out was killed halfway.
			buf.rectTrans.anchoredPosition3D = buf.hidePos;
		}

		_scaleObj.transform.localScale = _scaleObjDefScale;

		float delay = 0f;
		Sequence seq = DOTween.Sequence();

		foreach (UISlideObject buf in _slideObjList) {
			// Each tween lasts 0.1 s but starts only 0.05 s after the previous one, so the moves
			// overlap; the third starts at 0.1 s and ends at 0.2 s.
			seq.Insert(delay, buf.rectTrans.DOAnchorPos3D(buf.defPos, 0.1f, false).SetEase(Ease.OutCubic));
			
			delay += 0.05f;
		}
		_seq = seq;
		_seq.Play();

		// When no ad can play, the movie panel is hidden; it stays in the slide list and still
		// tweens while inactive.
		if (_main.Ads.CanPlay()) {
			_goMovie.SetActive(true);
			StartAddButtonAnimation();
		} else {
			_goMovie.SetActive(false);
		}
	}

	//広告ボタンの広告アニメーション処理
	protected void StartAddButtonAnimation () {
		Sequence seq = DOTween.Sequence();
		// Waits 0.3 s, letting the panels settle before the attention punch begins.
		seq.OnComplete(PlayAddButtonAnimation);
		seq.AppendInterval(0.3f);
		
		_seqScale = seq;
		_seqScale.Play();
	}

	//実際の広告アニメーション処理
	protected void PlayAddButtonAnimation () {
		Sequence seq = DOTween.Sequence();
		// Two loops of a 0.1 s wait, a sound and a 0.1 s punch give two punches over about 0.4 s.
		seq.SetLoops(2);
		seq.AppendInterval(0.1f);

		seq.AppendCallback(() => {
			_main.SoundMaker.PlaySE(_main.SoundMaker.seAdsButton, 0.7f, 1.2f, false, 1f, false);
		});

		seq.Append(_scaleObj.transform.DOPunchScale(Vector3.one * 0.3f, 0.1f, 1, 0));

		_seqScale = seq;
		_seqScale.Play();
	}
	
	//シーケンスを強制的に終了する関数
	protected void KillSeq () {
		if (_seq != null) {
			// Kill(false) stops a tween without completing it, so OnComplete callbacks such as
			// Die's deactivation do not fire.
			_seq.Kill(false);
		}
		if (_seqScale != null) {
			_seqScale.Kill(false);
		}
	}
}
