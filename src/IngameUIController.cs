/*
 * Builds the in-game menu from named child buttons, wires each to a click handler and sorts them
 * into lists that are shown or hidden together. Init must run before anything else; it ends by
 * hiding the menu, and StartRun shows it again with the sub-panels closed. Every click handler
 * returns early while _isAlive is false; Hide, StartRun and the recording preview set that flag.
 * The settings handlers change the sound and input options on the main controller and save after
 * each change. Update checks iOS ReplayKit each frame to start or stop the pulsing record icon.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class IngameUIController : MonoBehaviour
{
	protected MainController _main;
	public Sprite spriteSoundOn;
	public Sprite spriteSoundOff;
	protected Image _ImgSound;
	protected Text _textSlide;
	protected Text _textQuality;
	protected Image _ImgRec;
	protected Vector3 _defScaleImgRec;
	protected Sequence _seq;
	/// <summary>
	/// This flag and the next track whether each sub-panel is open, so the Setting and Rec buttons
	/// toggle it.
	/// </summary>
	protected bool _isDisplaySettingButtons;
	protected bool _isDisplayRecButtons;
	protected GameObject _coins;
	/// <summary>
	/// Gate for all click handlers; it is false while the menu is hidden or while waiting for a
	/// recording preview.
	/// </summary>
	protected bool _isAlive = true;
	/// <summary>
	/// Holds the last StartRun argument. When it is false, opening either sub-panel also hides the
	/// pause-hidden buttons.
	/// </summary>
	protected bool _allActive = true;
	/// <summary>
	/// Buttons in these lists are shown and hidden through their parent objects, not the buttons
	/// themselves.
	/// </summary>
	protected List<Button> _iosHideButtonList = new List<Button>();
	protected List<Button> _androidHideButtonList = new List<Button>();
	protected List<Button> _pauseHideButtonList = new List<Button>();
	protected List<Button> _settingButtonList = new List<Button>();
	protected List<Button> _recButtonList = new List<Button>();

	public void Init(MainSaveData loadData)
	{
		_main = MainController.Instance;
		//リプレイ
		Button buttonRec = transform.Find("Rec").GetComponentInChildren<Button>();
		Button buttonRecSwitch = transform.Find("RecSwitch").GetComponentInChildren<Button>();
		Button buttonRecSwitchMic = transform.Find("RecSwitchMic").GetComponentInChildren<Button>();
		//ランキング
		Button buttonRank = transform.Find("Ranking").GetComponentInChildren<Button>();
		//シェアー
		Button buttonShare = transform.Find("Share").GetComponentInChildren<Button>();
		//設定
		Button buttonSetting = transform.Find("Setting").GetComponentInChildren<Button>();
		Button buttonTwitter = transform.Find("Twitter").GetComponentInChildren<Button>();
		Button buttonHash = transform.Find("Hash").GetComponentInChildren<Button>();
		Button buttonFB = transform.Find("FB").GetComponentInChildren<Button>();
		Button buttonSound = transform.Find("Sound").GetComponentInChildren<Button>();
		Button buttonSlide = transform.Find("Slide").GetComponentInChildren<Button>();
		Button buttonRestore = transform.Find("Restore").GetComponentInChildren<Button>();
		Button buttonQuality = transform.Find("Quality").GetComponentInChildren<Button>();
		// The coin badge sits under the same parent as the share button.
		_coins = buttonShare.transform.parent.Find("Coins").gameObject;

		_ImgSound = buttonSound.transform.parent.Find("ImgIcon").GetComponent<Image>();
		_ImgRec = buttonRec.transform.parent.Find("ImgIcon").GetComponent<Image>();
		_defScaleImgRec = _ImgRec.transform.localScale;

		_textSlide = buttonSlide.transform.parent.Find("TextLevel").GetComponent<Text>();
		_textSlide.text = _main.Input.SlideLevelType.ToString();
		_textQuality = buttonQuality.transform.parent.Find("TextLevel").GetComponent<Text>();

		buttonRec.onClick.AddListener(ClickRec);
		buttonRecSwitch.onClick.AddListener(ClickRecSwitch);
		buttonRecSwitchMic.onClick.AddListener(ClickRecSwitchMic);
		buttonRank.onClick.AddListener(ClickRank);
		buttonShare.onClick.AddListener(ClickShare);
		buttonSetting.onClick.AddListener(ClickSetting);
		buttonTwitter.onClick.AddListener(ClickTwitter);
		buttonHash.onClick.AddListener(ClickHash);
		buttonFB.onClick.AddListener(ClickFB);
		buttonSound.onClick.AddListener(ClickSound);
		buttonSlide.onClick.AddListener(ClickSlide);
		buttonRestore.onClick.AddListener(ClickRestore);
		buttonQuality.onClick.AddListener(ClickQuality);

		_iosHideButtonList.Add(buttonQuality);
		// Restore and Rec are in this list, which SetActivePlatformButtons hides whenever a
		// sub-panel is opened or closed.
		_androidHideButtonList.Add(buttonRestore);
		_androidHideButtonList.Add(buttonRec);

		//ポーズページ
		_pauseHideButtonList.Add(buttonRestore);
		_pauseHideButtonList.Add(buttonShare);
		_pauseHideButtonList.Add(buttonRank);

		//設定ページ
		//ツイート
		_settingButtonList.Add(buttonTwitter);
		//ハッシュ
		_settingButtonList.Add(buttonHash);
		//FB
		_settingButtonList.Add(buttonFB);
		//サウンド
		_settingButtonList.Add(buttonSound);
		//スライド
		_settingButtonList.Add(buttonSlide);
		_settingButtonList.Add(buttonRestore);
		//Quality
		_settingButtonList.Add(buttonQuality);

		//レックページ
		//録画ボタン
		_recButtonList.Add(buttonRecSwitch);
		_recButtonList.Add(buttonRecSwitchMic);
		// The labels start from the current sound settings before the menu is hidden.
		SetQualityText(_main.SoundMaker.UseSoundPool);
		SetSoundImage(_main.SoundMaker.IsMute);
		Hide();
	}

	public void StartRun(bool allActive = true)
	{
		// Training runs keep the menu hidden.
		if (_main.IsTraining)
			return;

		gameObject.SetActive(true);
		SetActivePauseHideButtons(allActive);
		SetActiveSettingButtons(false);
		SetActiveRecButtons(false);
		// The coin badge appears only when the SNS manager reports that a reward is available.
		_coins.SetActive(_main.SnsManager.CanReward());
		_isAlive = true;
		_allActive = allActive;
	}

	public void Hide()
	{
		KillSeqImgRec();
		gameObject.SetActive(false);
		SetActiveSettingButtons(false);
		SetActiveRecButtons(false);
		_isAlive = false;
	}

	protected void SetActivePlatformButtons()
	{
		// This runs on every sub-panel change, so Restore and Rec stay hidden even when the
		// setting panel, which includes Restore, is opened.
		foreach (Button button in _androidHideButtonList) {
			button.transform.parent.gameObject.SetActive(false);
		}
	}

	protected void SetActivePauseHideButtons(bool val)
	{
		foreach (Button button in _pauseHideButtonList) {
			button.transform.parent.gameObject.SetActive(val);
		}
	}

	protected void SetActiveSettingButtons(bool val)
	{
		foreach (Button button in _settingButtonList) {
			button.transform.parent.gameObject.SetActive(val);
		}
		// When the menu was started with allActive false, opening a panel also hides Restore,
		// Share and Ranking; closing the panel does not bring them back.
		if (!_allActive && val)
			SetActivePauseHideButtons(false);
		SetActivePlatformButtons();
		_isDisplaySettingButtons = val;
	}

	protected void SetActiveRecButtons(bool val)
	{
		foreach (Button button in _recButtonList) {
			button.transform.parent.gameObject.SetActive(val);
		}
		if (!_allActive && val)
			SetActivePauseHideButtons(false);
		SetActivePlatformButtons();
		_isDisplayRecButtons = val;
	}

	protected void SetSoundImage(bool isMute)
	{
		if (isMute)
			_ImgSound.sprite = spriteSoundOff;
		else
			_ImgSound.sprite = spriteSoundOn;
	}

	protected void SetQualityText(bool val)
	{
		if (val)
			_textQuality.text = "FAST";
		else
			_textQuality.text = "SAFE";
	}

	protected void KillSeqImgRec()
	{
		// The icon is reset only when the pulse is running, so Update can call this every frame
		// cheaply.
		if (_seq == null || !_seq.IsPlaying())
			return;
		if (_seq != null)
			_seq.Kill(false);
		_ImgRec.color = Color.white;
		_ImgRec.transform.localScale = _defScaleImgRec;
	}

	protected void RecImgAnimation()
	{
		// If the icon is already pulsing, nothing changes; Update calls this every frame while
		// recording, so restarting would reset the loop.
		if (_seq != null && _seq.IsPlaying())
			return;

		_ImgRec.color = _main.UIColor.RED;
		_ImgRec.transform.localScale = _defScaleImgRec;

		Sequence seq = DOTween.Sequence();
		// Endless loop: a 0.1 s scale punch of 0.4 followed by a 0.2 s pause, giving one pulse
		// every 0.3 s.
		seq.SetLoops(-1);
		seq.Append(_ImgRec.transform.DOPunchScale(Vector3.one * 0.4f, 0.1f, 1, 0f));
		seq.AppendInterval(0.2f);
		_seq = seq;
		_seq.Play();
	}

	protected void StartRec(bool isMic)
	{
		_main.PlayButtonSE();
		//すでに録画済みならディスカードして上書き
		if (UnityEngine.iOS.ReplayKit.recordingAvailable)
			UnityEngine.iOS.ReplayKit.Discard();
		SetActiveRecButtons(false);
		UnityEngine.iOS.ReplayKit.StartRecording(isMic);
	}

	protected IEnumerator ShowPreview()
	{
		_isAlive = false;
		// Clicks stay blocked until ReplayKit reports that the stopped recording is available;
		// then the preview opens.
		yield return new WaitWhile(() => !UnityEngine.iOS.ReplayKit.recordingAvailable);
		UnityEngine.iOS.ReplayKit.Preview();
		_isAlive = true;
	}

	private void Update()
	{
		if (UnityEngine.iOS.ReplayKit.isRecording)
			RecImgAnimation();
		else
			KillSeqImgRec();
	}

	protected void ClickRec()
	{
		if (!_isAlive)
			return;
		_main.PlayButtonSE();
		// While recording, the button stops the recording and previews it; otherwise it opens or
		// closes the record-mode panel.
		if (UnityEngine.iOS.ReplayKit.isRecording) {
			UnityEngine.iOS.ReplayKit.StopRecording();
			StartCoroutine(ShowPreview());
			KillSeqImgRec();
		}
		else {
			if (_isDisplayRecButtons)
				SetActiveRecButtons(false);
			else
				SetActiveRecButtons(true);
		}
	}

	protected void ClickRecSwitch()
	{
		if (!_isAlive)
			return;
		StartRec(false);
	}

	protected void ClickRecSwitchMic()
	{
		if (!_isAlive)
			return;
		StartRec(true);
	}

	protected void ClickRank()
	{
		if (!_isAlive)
			return;
		_main.PlayButtonSE();
		_main.Ranking.ShowLeaderboardUI();
	}

	protected void ClickShare()
	{
		if (!_isAlive)
			return;
		_main.PlayButtonSE();
		_main.Input.InputPermit = false;
		Hide();
		StartShare();
	}

	protected void StartShare()
	{
		// ClickShare locks input and hides the menu, but this immediately unlocks input and shows
		// the menu again before calling ShareSns. Only the success callback locks and hides again
		// while coins are spat.
		_main.Input.InputPermit = true;
		StartRun(true);
		_main.SnsManager.ShareSns(_main.SnsManager.CanReward(),
		() => //成功
		{
			_main.Input.InputPermit = false;
			Hide();
			SpitCoin(_main.SnsManager.RewardSpitCount);
		},
		null);
	}

	protected void SpitCoin(int count)
	{
		if (count <= 0) {
			_main.Input.InputPermit = true;
			StartRun(true);
			_main.SaveManager.SaveAll(false);
			return;
		}

		// Each step adds two coins, one step every 0.02 s, recursing until count drops to zero or
		// below. Count 5 gives steps at 5, 3 and 1 and adds 6 coins; then input is restored, the
		// menu is shown and data is saved.
		count -= 2;
		_main.Score.AddCoin(2, true);
		_main.SoundMaker.PlaySE(_main.SoundMaker.seGetCoin, 0.4f, 1.2f, false, 1f, false);
		// The sequence lasts only its 0.02 s interval, and its completion continues the recursion.
		DOTween.Sequence()
			.OnComplete(() => SpitCoin(count))
			.AppendInterval(0.02f);
	}

	protected void ClickSetting()
	{
		if (!_isAlive)
			return;
		_main.PlayButtonSE();
		if (_isDisplaySettingButtons)
			SetActiveSettingButtons(false);
		else
			SetActiveSettingButtons(true);
	}

	protected void ClickTwitter()
	{
		if (!_isAlive)
			return;
		_main.PlayButtonSE();
		Application.OpenURL("https://twitter.com/example_studio");
	}

	protected void ClickHash()
	{
		if (!_isAlive)
			return;
		_main.PlayButtonSE();
		Application.OpenURL("https://twitter.com/hashtag/timelocker?f=tweets&vertical=default&src=hash");
		_main.SaveManager.SaveAll(false);
	}

	protected void ClickFB()
	{
		if (!_isAlive)
			return;
		_main.PlayButtonSE();
		Application.OpenURL("https://www.facebook.com/examplestudiogame");
		_main.SaveManager.SaveAll(false);
	}

	protected void ClickSound()
	{
		if (!_isAlive)
			return;
		// Mute is flipped from the current state, and the icon follows it.
		bool isMute = true;
		if (_main.SoundMaker.IsMute)
			isMute = false;
		_main.SoundMaker.SwitchMute(isMute);
		SetSoundImage(isMute);
		_main.PlayButtonSE();
		_main.SaveManager.SaveAll(false);
	}

	protected void ClickSlide()
	{
		if (!_isAlive)
			return;
		_main.PlayButtonSE();
		_main.Input.SwitchSlideLevel();
		_textSlide.text = _main.Input.SlideLevelType.ToString();
		_main.SaveManager.SaveAll(false);
	}

	protected void ClickQuality()
	{
		if (!_isAlive)
			return;
		_main.PlayButtonSE();
		// Toggles the sound-pool option; the label reads FAST when it is on and SAFE when it is
		// off.
		if (_main.SoundMaker.UseSoundPool) {
			_main.SoundMaker.UseSoundPool = false;
			SetQualityText(false);
		}
		else {
			_main.SoundMaker.UseSoundPool = true;
			SetQualityText(true);
		}
		_main.SaveManager.SaveAll(false);
	}

	protected void ClickRestore()
	{
		if (!_isAlive)
			return;
		_main.PlayButtonSE();
		Hide();
		// Input stays locked and the menu stays hidden until the restore callback runs.
		_main.Input.InputPermit = false;
		_main.Buy.Purchaser.RestorePurchases(() => {
			_main.Input.InputPermit = true;
			StartRun(true);
		});
	}
}
