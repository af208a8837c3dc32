/*
 * Shows the score still needed to unlock the next gacha pod and counts it down after a run, then
 * blinks UNLOCKED when the count reaches zero. Init caches the texts and the gacha list. PreStart
 * picks the pod and returns whether the board is shown; StartRun then animates only if the board
 * is active.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using DG.Tweening;

public class UnlockUIBord : MonoBehaviour
{
	protected MainController _main;

	protected Text _textTitle;
	protected Text _textScore;

	protected List<GachaController> _allGachaList;
	protected GachaController _nextGacha;
	protected Sequence _seq;

	public void Init()
	{
		_main = MainController.Instance;

		_textTitle = this.transform.Find ("Text").GetComponent<Text> ();
		_textScore = this.transform.Find ("Score").GetComponent<Text> ();

		_allGachaList = _main.PlayerMaker.AllGachaList;
	}

	public bool PreStart()
	{
		SetNextGacha ();
		// If there is no pod, or the pick is the list's first pod, the board is hidden and false
		// is returned.
		if (_nextGacha == null ||  _nextGacha == _allGachaList[0]) {
			this.gameObject.SetActive (false);
			return false;
		}

		this.gameObject.SetActive (true);

		int totalScore = _main.Score.TotalScore;
		// Adding OldScore back gives the remainder before it is counted down. For example, unlock
		// 500, total 420 and old 100 give 180.
		int score = _nextGacha.Data.unlockScore - totalScore + _main.Score.OldScore;

		_textScore.color = _main.UIColor.BLACK;
		_textScore.text = score.ToString ();
		_textTitle.text = "NEXT POD";
		return true;
	}

	public void StartRun()
	{
		if (!this.gameObject.activeSelf) {
			return;
		}

		Action comp = null;

		int totalScore = _main.Score.TotalScore;
		int score = _nextGacha.Data.unlockScore - totalScore + _main.Score.OldScore;
		int target = _nextGacha.Data.unlockScore - totalScore;
		// A remainder at or below zero ends the count at 0 and queues Unlock for the finish.
		if (target <= 0) {
			target = 0;
			comp = Unlock;
		}

		if (_main.Score.OldScore <= 0) {
			return;
		}

		// The step is OldScore divided by its digit count squared. For example, 1234 has 4 digits,
		// so the step is round(1234/16) = 77, which is about 16 ticks.
		float hosei = _main.Score.OldScore.ToString ().Length * _main.Score.OldScore.ToString ().Length;
		int step = Mathf.RoundToInt (_main.Score.OldScore / hosei);
		if (step < 1) { 
			step = 1;
		}
		ScoreAnimation (score, target, step, true, comp);
	}

	protected void ScoreAnimation(int val, int target, int count, bool first, Action complete)
	{
		// Recurses through each sequence's OnComplete, lowering val by count per tick and clamping
		// at target so the last tick lands on target exactly.
		if (val <= target) {
			if (complete != null) {
				complete.Invoke ();	
			}
			return;
		}
		val -= count;
		if (val <= target) {
			val = target;
		}

		KillTween ();
		Sequence seq = DOTween.Sequence ();
		seq.OnComplete (() => {
			ScoreAnimation (val, target, count, false, complete);
		});
		if (first == true) {
			seq.AppendInterval (0.3f);
		}
		seq.AppendCallback (() => {
			_main.SoundMaker.PlaySE (_main.SoundMaker.seHitEnemy, 0.2f, 1.2f);
			_textScore.text = val.ToString ();
		});
		seq.Append (_textScore.rectTransform.DOScale (Vector3.one * 1.05f, 0.01f).SetEase (Ease.OutSine));
		seq.Append (_textScore.rectTransform.DOScale (Vector3.one, 0.03f).SetEase (Ease.InOutCubic));
		_seq = seq;
		_seq.Play ();
	}

	protected void Unlock()
	{
		Flush (5, true);		
	}

	protected void Flush(int count, bool first)
	{
		if (count == 0) {
			return;	
		}
		count--;

		Sequence seq = DOTween.Sequence ();
		// Each round hides the board for 0.03 s and shows it again, so Flush(5) blinks it five
		// times.
		seq.OnComplete (()=>{
			Flush(count, false);
			this.gameObject.SetActive(true);
		});
		if (first == true) {
			seq.AppendInterval (0.2f);
			seq.AppendCallback (() => {
				_textTitle.text = "UNLOCKED";
				_main.SoundMaker.PlaySE(_main.SoundMaker.seNewBestIngame, 0.8f, 1.0f);
			});
		}
		seq.AppendInterval (0.03f);
		seq.AppendCallback (()=>{
			this.gameObject.SetActive(false);
		});
		seq.AppendInterval (0.03f);
		_seq = seq;
		_seq.Play ();
	}

	protected void SetNextGacha()
	{

		_nextGacha = null;

		// Picks the pod with the lowest unlockScore among those whose unlock animation has not
		// played. On a tie, the earlier pod is kept.
		int minUnlockScore = 99999999;
		foreach (GachaController gacha in _allGachaList) {
			if (gacha.PlayedUnlockAnim == true){ continue; }
			if (gacha.Data.unlockScore < minUnlockScore) {
				minUnlockScore = gacha.Data.unlockScore;
				_nextGacha = gacha;
			}
		}
	}

	public void KillTween()
	{
		if (_seq != null) {
			_seq.Kill ();
		}
	}
}
