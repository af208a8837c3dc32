/*
 * Runs the game-over board. SetParams caches the child UI, records each slide element's laid-out
 * position and parks it off-screen, wires the buttons, then hides the board. StartRun turns the
 * camera and light toward the player model. When the camera arrives, a fixed chain of tweens
 * plays, each step started from the previous one's completion callback: the score texts slide in,
 * the camera icon punches, a photo is taken, the titles slide out, the share, unlock and store
 * panels slide in, the optional coin, new-best and rate-us effects play, and finally the skip
 * button slides in. Button clicks do nothing unless _isAlive is set. A completed share hides the
 * board, pays coins two at a time, then shows it again and saves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class GameOverBord : MonoBehaviour
{
    protected MainController _main;
    protected OutGameController _owner;
    /// <summary>
    /// Set by StartRun and cleared by ClickSkip; every click handler returns early while it is
    /// false.
    /// </summary>
    protected bool _isAlive;

    protected Text _textNewTop;
    protected Text _textScore;
    protected Text _textWave;
    protected Button _buttonStore;
    protected RectTransform _buttonStoreTrans;

    protected SpeechController _speech;

    protected Button _buttonRateus;
    protected Vector3 _rateusDefScale;

    protected Image _imageCoin;

    protected UnlockUIBord _unlockMater;

    protected RectTransform _camIconTrans;
    protected Vector3 _camIconScale;

    /// <summary>
    /// Holds whichever slide, camera-punch or title-hide sequence was started last, because each
    /// one overwrites it, so KillSeq can only stop that latest one.
    /// </summary>
    protected Sequence _seq;
    protected Sequence _seqNewBest;
    protected Sequence _seqRateus;
    protected Sequence _seqCoin;

    /// <summary>
    /// Group 1 holds the wave, score and new-top texts and then the titles block.
    /// TitleHideAnimation depends on the titles block being at index 3.
    /// </summary>
    protected List<UISlideObject> _slideObjList1 = new List<UISlideObject>();
    /// <summary>
    /// Group 2 holds the store, unlock, share and rate-us panels, which slide in after the photo is
    /// taken.
    /// </summary>
    protected List<UISlideObject> _slideObjList2 = new List<UISlideObject>();
    /// <summary>
    /// Group 3 holds only the skip button, which slides in last.
    /// </summary>
    protected List<UISlideObject> _slideObjList3 = new List<UISlideObject>();

    protected ResultTextMaker _resultTextMaker;

    protected ResultPicController _resultPic;

    /// <summary>
    /// Must run once before any other member, because every other method uses the references cached
    /// here. Each transform path below has to exist under this object.
    /// </summary>
    public void SetParams(OutGameController owner, MainSaveData loadData)
    {
        _main = MainController.Instance;
        _owner = owner;

        _textNewTop = transform.Find("TextNewTop").GetComponent<Text>();
        _textScore = transform.Find("TextScore").GetComponent<Text>();
        _textWave = transform.Find("TextWave").GetComponent<Text>();
        GameObject titlesObj = transform.Find("Titles").gameObject;

        _imageCoin = transform.Find("Shares/Coins/Contents/ImgCoin").GetComponent<Image>();

        _camIconTrans = titlesObj.transform.Find("Camera").GetComponent<RectTransform>();
        _camIconScale = _camIconTrans.localScale;

        GameObject shareObj = transform.Find("Shares").gameObject;
        GameObject skipObj = transform.Find("Skips").gameObject;
        GameObject rateusObj = transform.Find("RateUs").gameObject;
        GameObject unlockObj = transform.Find("UnlockMater").gameObject;
        GameObject storeObj = transform.Find("AppStore").gameObject;

        // Each offset is added to the element's laid-out position: (0,500) parks a text 500 units
        // up, (-500,0) parks a panel to the left, and (500,0) parks the skip button to the right.
        // The order of these calls sets the stagger order in SlideAnimation.
        AddSlideObj(_slideObjList1, _textWave.gameObject, new Vector2(0, 500));
        AddSlideObj(_slideObjList1, _textScore.gameObject, new Vector2(0, 500));
        AddSlideObj(_slideObjList1, _textNewTop.gameObject, new Vector2(0, 500));
        AddSlideObj(_slideObjList1, titlesObj, new Vector2(-500, 0));

        AddSlideObj(_slideObjList2, storeObj, new Vector2(-500, 0));

        AddSlideObj(_slideObjList2, unlockObj, new Vector2(-500, 0));
        AddSlideObj(_slideObjList2, shareObj, new Vector2(-500, 0));
        AddSlideObj(_slideObjList2, rateusObj, new Vector2(-500, 0));

        AddSlideObj(_slideObjList3, skipObj, new Vector2(500, 0));

        Button shareButton = shareObj.GetComponentInChildren<Button>();
        Button skipButton = skipObj.GetComponentInChildren<Button>();
        _buttonRateus = rateusObj.GetComponentInChildren<Button>();
        _buttonStore = storeObj.GetComponentInChildren<Button>();
        _buttonStoreTrans = _buttonStore.GetComponent<RectTransform>();

        _unlockMater = unlockObj.GetComponent<UnlockUIBord>();
        _unlockMater.Init();
        
        shareButton.onClick.AddListener(ClickShare);
        skipButton.onClick.AddListener(ClickSkip);
        _buttonRateus.onClick.AddListener(ClickRateUs);
        _buttonStore.onClick.AddListener(ClickAppStore);

        _rateusDefScale = _buttonRateus.transform.localScale;

        _resultTextMaker = GetComponent<ResultTextMaker>();
        _resultTextMaker.Init();

        _resultPic = shareObj.GetComponentInChildren<ResultPicController>();
        _resultPic.Init();

        _speech = GetComponentInChildren<SpeechController>();
        _speech.Init(loadData);

        // Only the ImgGoogle store icon is enabled; the iOS icon is always switched off.
        GameObject imageIos = _buttonStore.transform.Find("ImgIOS").gameObject;
        GameObject imageGoogle = _buttonStore.transform.Find("ImgGoogle").gameObject;

        imageIos.SetActive(false);
        imageGoogle.SetActive(true);

        // Leaves the board inactive, with the result badges cleared, until StartRun.
        Die();
    }

    /// <summary>
    /// Reads defPos from the element's current anchoredPosition3D, so it must run while the element
    /// is still at its laid-out spot. For example, defPos (0,-120,0) with offset (-500,0) gives
    /// hidePos (-500,-120,0), and the element is moved there at once.
    /// </summary>
    protected void AddSlideObj(List<UISlideObject> list, GameObject go, Vector2 hideOffset)
    {
        UISlideObject obj = new UISlideObject();
        obj.rectTrans = go.GetComponent<RectTransform>();
        obj.defPos = obj.rectTrans.anchoredPosition3D;
        obj.hidePos = obj.defPos;
        obj.hidePos.x += hideOffset.x;
        obj.hidePos.y += hideOffset.y;
        obj.rectTrans.anchoredPosition3D = obj.hidePos;
        list.Add(obj);
    }

    protected void ClickAppStore()
    {
        if (!_isAlive)
        {
            return;
        }

        _main.PlayButtonSE();
        // Opens a fixed store page address, whatever the platform.
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.valdedor.rodeo.safari");
    }

    protected void ClickShare()
    {
        if (!_isAlive)
        {
            return;
        }

        _main.PlayButtonSE();

        // StartShare shows the board again at once, so it stays up if the share is cancelled; a
        // completed share hides it until SpitCoin has paid the reward.
        gameObject.SetActive(false);

        StartShare();
    }

    /// <summary>
    /// Passes ShareSns whether a reward is currently available, plus a success callback. On success
    /// the board is hidden, all UI words are hidden, and SpitCoin pays out RewardSpitCount.
    /// </summary>
    protected void StartShare()
    {
        gameObject.SetActive(true);

        _main.SnsManager.ShareSns(_main.SnsManager.CanReward(), () =>
        {
            gameObject.SetActive(false);

            _main.UITextMaker.HideAll(true);

            SpitCoin(_main.SnsManager.RewardSpitCount);
        }, null);
    }

    /// <summary>
    /// Pays coins in steps of two, each step scheduled by a one-shot DOTween sequence 0.02 s after
    /// the previous one. With count 5, the count goes 5, 3, 1, -1, so three payouts add 6 coins;
    /// odd counts round up. Once count reaches zero or below, the coin badge is hidden, the board
    /// is shown again and everything is saved; a count of 0 finishes at once.
    /// </summary>
    protected void SpitCoin(int count)
    {
        if (count <= 0)
        {
            HideCoinImg();

            gameObject.SetActive(true);
            _main.SaveManager.SaveAll(false);
            return;
        }

        count -= 2;

        _main.Score.AddCoin(2, true);

        _main.SoundMaker.PlaySE(_main.SoundMaker.seGetCoin, 0.4f, 1.2f);

        DOTween.Sequence().OnComplete(() => {
            SpitCoin(count);
        }).AppendInterval(0.02f);
    }

    protected void ClickRateUs()
    {
        if (!_isAlive)
        {
            return;
        }

        _main.PlayButtonSE();
        _main.RateUsManager.GoToRateUs();
    }

    /// <summary>
    /// Clearing _isAlive first turns any later click into a no-op. The board is not deactivated
    /// here.
    /// </summary>
    protected void ClickSkip()
    {
        if (!_isAlive)
        {
            return;
        }

        _isAlive = false;

        KillSeq();

        _unlockMater.KillTween();
        _main.PlayButtonSE();
        _owner.DisplayTitle();
    }

    /// <summary>
    /// Stops the tweens, clears the result badges and deactivates the board. _isAlive is left
    /// unchanged.
    /// </summary>
    public void Die()
    {
        KillSeq();
        EnableResultText(false);

        gameObject.SetActive(false);
    }

    protected void HideCoinImg()
    {
        if (_seqCoin != null)
        {
            _seqCoin.Kill(false);
        }

        // Scales the coin image's grandparent, so the whole coin group is hidden at once;
        // CoinAnimation scales it back up to one.
        _imageCoin.transform.parent.parent.localScale = Vector3.zero;
    }

    /// <summary>
    /// Shows the board with every slide element parked off-screen and lays out the item badges in
    /// the bottom-anchored arrangement. It does not set _isAlive.
    /// </summary>
    public void ForceShowResultText()
    {
        gameObject.SetActive(true);

        ResetPositions();
        _resultTextMaker.Show(false);
    }

    protected void EnableResultText(bool val)
    {
        if (val)
        {
            _resultTextMaker.Show();
        }
        else
        {
            _resultTextMaker.Hide();
        }
    }

    public void StartRun()
    {
        _isAlive = true;
        gameObject.SetActive(true);

        if (_main.SoundMaker.IsBossNoise)
        {
            _main.SoundMaker.StartNoise(false);
        }

        ResetPositions();

        // The same offset is given to CameraMove and, added to the camera's current world
        // position, to ShowSSPosition, so the model is placed where the camera is heading.
        Vector3 movePos = new Vector3(20, 10, -60);
        Vector3 movePosRot = Vector3.zero;
        movePosRot.x = 5;
        float moveTime = 0.5f;
        var ease = Ease.InOutQuart;

        Vector3 lightRot = new Vector3(55, -50, 0);

        // The light's y rotation becomes 70 instead of -50 when the current player's
        // modelLightingFlag is set.
        if (_main.CurPlayer.Data.modelLightingFlag)
        {
            lightRot.y = 70;
        }

        _main.Pursuer.HideSprites();
        _main.yardLine.HideAnimation(true);

        _main.PlayerMaker.ModelMaker.ShowSSPosition(movePos + _main.MainCamera.transform.position, movePosRot);

        // The result badges and the display chain start only in the completion callback of this
        // 0.5 s camera move.
        _main.MainCamera.CameraMove(movePos, movePosRot, 0f, moveTime, ease, () => {
            EnableResultText(true);
            StartCoroutine(DisplayAnimations());
        });

        _main.Light.MoveAngle(lightRot, moveTime, ease);
    }

    /// <summary>
    /// Returns all three slide groups to their hidden positions so that a repeated run starts from
    /// off-screen.
    /// </summary>
    protected void ResetPositions()
    {
        foreach (UISlideObject obj in _slideObjList1)
        {
            obj.rectTrans.anchoredPosition3D = obj.hidePos;
        }

        foreach (UISlideObject obj in _slideObjList2)
        {
            obj.rectTrans.anchoredPosition3D = obj.hidePos;
        }

        foreach (UISlideObject obj in _slideObjList3)
        {
            obj.rectTrans.anchoredPosition3D = obj.hidePos;
        }

        // Restores the rate-us button's stored scale in case an interrupted punch tween left it
        // changed, and shows its parent only when a rate request may be made.
        if (_main.RateUsManager.CanPlayRateUs())
        {
            _buttonRateus.transform.localScale = _rateusDefScale;
            _buttonRateus.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            _buttonRateus.transform.parent.gameObject.SetActive(false);
        }

        Vector3 storePos = _buttonStoreTrans.anchoredPosition3D;

        // Puts the store button at y 0 when PreStart returns true and at y -91 otherwise. The
        // button is visible only when the player's isCrossOver flag is set.
        if (_unlockMater.PreStart())
        {
            storePos.y = 0f;
        }
        else
        {
            storePos.y = -91f;
        }

        _buttonStoreTrans.anchoredPosition3D = storePos;
        _buttonStore.gameObject.SetActive(_main.CurPlayer.Data.isCrossOver);

        HideCoinImg();
        _speech.Hide();
    }

    /// <summary>
    /// Sets the texts, slides in group 1 and starts the speech. After 0.3 s it punches the camera
    /// icon, and after 0.2 s more it takes the photo. The titles slide out only once CreatePhoto
    /// calls back, and DisplayAnimations2 starts after that.
    /// </summary>
    protected IEnumerator DisplayAnimations()
    {
        KillSeq();

        SetText();

        SlideAnimation(_slideObjList1);
        _speech.StartRun();

        yield return new WaitForSeconds(0.3f);
        CameraAnimation();

        yield return new WaitForSeconds(0.2f);
        _main.SnsManager.CreatePhoto(() => {
            TitleHideAnimation(() =>
            {
                StartCoroutine(DisplayAnimations2());
            });
        });
    }

    /// <summary>
    /// Waits one frame after assigning the photo sprite before sliding in group 2 and starting the
    /// coin effect.
    /// </summary>
    protected IEnumerator DisplayAnimations2()
    {
        _resultPic.SetTexture();

        yield return null;

        SlideAnimation(_slideObjList2);
        CoinAnimation();
    }

    protected void CameraAnimation()
    {
        _main.SoundMaker.PlaySE(_main.SoundMaker.seCamera, 0.6f);

        Sequence s = DOTween.Sequence();
        // Punches the icon to 1.5 times its stored scale for 0.1 s with one vibration and no
        // elasticity.
        s.Append(_camIconTrans.DOPunchScale(_camIconScale * 1.5f, 0.1f, 1, 0));
        _seq = s;
        _seq.Play();
    }

    protected void TitleHideAnimation(Action complete)
    {
        Sequence s = DOTween.Sequence();
        s.OnComplete(() => {
            complete();
        });
        // The titles start sliding back to hidePos 0.5 s in and take 0.1 s, so complete runs about
        // 0.6 s after the call.
        s.Insert(0.5f, _slideObjList1[3].rectTrans.DOAnchorPos3D(_slideObjList1[3].hidePos, 0.1f).SetEase(Ease.InCubic));
        _seq = s;
        _seq.Play();
    }

    /// <summary>
    /// Moves each element to defPos over 0.1 s and starts each one 0.03 s after the previous one.
    /// For group 1 the starts are 0, 0.03, 0.06 and 0.09 s, so it ends at 0.19 s.
    /// </summary>
    protected void SlideAnimation(List<UISlideObject> list, float delay = 0f)
    {
        Sequence s = DOTween.Sequence();

        foreach (UISlideObject obj in list)
        {
            s.Insert(delay, obj.rectTrans.DOAnchorPos3D(obj.defPos, 0.1f).SetEase(Ease.OutCubic));
            delay += 0.03f;
        }

        _seq = s;
        _seq.Play();
    }

    /// <summary>
    /// NewBestAnimation follows either way. With a reward available, the sequence waits 0.3 s,
    /// plays the sound, scales the coin badge to one in 0.15 s with OutBack, and holds 0.3 s.
    /// </summary>
    protected void CoinAnimation()
    {
        if (!_main.SnsManager.CanReward())
        {
            NewBestAnimation();
            return;
        }

        Sequence s = DOTween.Sequence();
        s.OnComplete(() => {
            NewBestAnimation();
        });
        s.AppendInterval(0.3f);
        s.AppendCallback(() => {
            _main.SoundMaker.PlaySE(_main.SoundMaker.seShareCoin, 1f);
        });
        s.Append(_imageCoin.transform.parent.parent.DOScale(Vector3.one, 0.15f).SetEase(Ease.OutBack));
        s.AppendInterval(0.3f);

        _seqCoin = s;
        _seqCoin.Play();
    }

    /// <summary>
    /// Each of the 3 loops plays the sound, a 0.1 s punch and a 0.15 s pause, about 0.75 s in total
    /// before the rate-us step.
    /// </summary>
    protected void NewBestAnimation()
    {
        if (!_main.Score.IsNewBest)
        {
            StartRateButtonAnimation();
            return; 
        }

        Sequence s = DOTween.Sequence();
        s.SetLoops(3);
        s.OnComplete(() => {
            StartRateButtonAnimation();
        });
        s.AppendCallback(() => {
            _main.SoundMaker.PlaySE(_main.SoundMaker.seNewBest, 0.2f, 1.1f);
        });
        s.Append(_textNewTop.transform.DOPunchScale(Vector3.one * 0.3f, 0.1f, 1, 0));
        s.AppendInterval(0.15f);

        _seqNewBest = s;
        _seqNewBest.Play();
    }

    /// <summary>
    /// complete slides in the skip button and starts the unlock panel. It runs at once when no rate
    /// request may be made; otherwise it runs after two loops of a 0.1 s wait, a sound and a 0.1 s
    /// punch.
    /// </summary>
    protected void StartRateButtonAnimation()
    {
        Action complete = () => {
            SlideAnimation(_slideObjList3);
            _unlockMater.StartRun();
        };

        if (!_main.RateUsManager.CanPlayRateUs())
        {
            complete();
            return;
        }

        Sequence s = DOTween.Sequence();
        s.OnComplete(() => {
            complete();
        });
        s.SetLoops(2);
        s.AppendInterval(0.1f);
        s.AppendCallback(() => {
            _main.SoundMaker.PlaySE(_main.SoundMaker.seAdsButton, 0.7f, 1.4f);
        });
        s.Append(_buttonRateus.transform.DOPunchScale(Vector3.one * 0.3f, 0.1f, 1, 0));

        _seqRateus = s;
        _seqRateus.Play();
    }

    /// <summary>
    /// Kill(false) stops a sequence without jumping to its end, so its OnComplete chain does not
    /// fire. The new-top and camera icon scales are reset only once _seqNewBest has been created.
    /// </summary>
    protected void KillSeq()
    {
        if (_seq != null)
        {
            _seq.Kill(false);
        }

        if (_seqNewBest != null)
        {
            _seqNewBest.Kill(false);
            _textNewTop.transform.localScale = Vector3.one;
            _camIconTrans.localScale = _camIconScale;
        }

        if (_seqRateus != null)
        {
            _seqRateus.Kill(false);
        }

        if (_seqCoin != null)
        {
            _seqCoin.Kill(false);
        }
    }

    /// <summary>
    /// On a new best, the top-score line is replaced by "NEW TOP !!".
    /// </summary>
    protected void SetText()
    {
        _textNewTop.text = "TOP  " + _main.Score.TopScore.ToString();
        if (_main.Score.IsNewBest)
        {
            _textNewTop.text = "NEW TOP !!";
        }

        _textScore.text = _main.Score.Score.ToString();
        _textWave.text = "WAVE " + _main.EnemyMaker.CurWaveCount.ToString();
    }
}
