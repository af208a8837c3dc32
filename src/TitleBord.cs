/*
 * Slides a title panel and an image in and out with DOTween, either for the opening (InitRun) or
 * on demand (StartRun), and deactivates the board afterward. SetParams must run first: it finds
 * the Img and Titles children and parks the title off-screen at x 800. Each run kills the sequence
 * stored in _seq before it starts a new one.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

public class TitleBord : MonoBehaviour
{
	protected MainController _main;
	protected OutGameController _owner;

	protected RectTransform _imageTrans;
	protected RectTransform _titleTrans;
	protected Sequence _seq;

	public void SetParams (OutGameController owner)
	{
		_main = MainController.Instance;
		_owner = owner;

		_imageTrans = transform.Find ("Img").GetComponent<RectTransform> ();
		_titleTrans = transform.Find ("Titles").GetComponent<RectTransform> ();

		this.gameObject.SetActive (true);
		Vector3 pos = _titleTrans.anchoredPosition3D;
		pos.x = 800;
		_titleTrans.anchoredPosition3D = pos;
	}

	public void Die()
	{
		this.gameObject.SetActive (false);
	}

	public void InitRun(MainSaveData loadData, Action complete)
	{
		if (_seq != null) {
			_seq.Kill ();
		}
		Sequence seq = DOTween.Sequence ();
		// When the slide ends, the topics dialog is skipped if the save flag is set or training is
		// on. Otherwise complete runs only after the dialog closes.
		seq.OnComplete (() => {

			if(loadData.isUpdate1_3 == true || _main.IsTraining == true)
			{
				complete.Invoke();
				Die ();
				return;
			}

			DispTopics(() =>{
				complete.Invoke();
				Die ();
			});
		});
		// The title slides in over 0.1 s at time 0, and both panels slide out to x -800 starting
		// at 1 s.
		seq.Insert (0, _titleTrans.DOAnchorPosX (0, 0.1f).SetEase (Ease.OutCubic));
		seq.Insert (1, _imageTrans.DOAnchorPosX (-800, 0.1f).SetEase (Ease.InCubic));
		seq.Insert (1, _titleTrans.DOAnchorPosX (-800, 0.1f).SetEase (Ease.InCubic));
		_seq = seq;
		_seq.Play ();
	}

	protected void DispTopics(Action complete)
	{
		SystemLanguage lan = Application.systemLanguage;
		string str = "ADDED NEW WEAPONS!!";

		if(lan == SystemLanguage.Japanese)
		{ str = "新しい武器が追加されました!!"; }
		else if(lan == SystemLanguage.Korean)
		{ str = "새로운 무기가 추가되었습니다!!"; }
		else if(lan == SystemLanguage.Chinese || lan == SystemLanguage.ChineseSimplified ||lan == SystemLanguage.ChineseTraditional)
		{ str = "新的武器已添加!!"; }

		_main.Dialog.StartRun(str, () => {
			complete.Invoke();	
		}, true);	
	}

	public void StartRun()
	{
		if (_seq != null) {
			_seq.Kill ();
		}

		this.gameObject.SetActive (true);
		Vector3 pos = _imageTrans.anchoredPosition3D;
		pos.x = 800;
		_imageTrans.anchoredPosition3D = pos;
		pos = _titleTrans.anchoredPosition3D;
		pos.x = 800;
		_titleTrans.anchoredPosition3D = pos;

		Sequence seq = DOTween.Sequence ();
		seq.OnComplete (Die);
		seq.Insert (0, _imageTrans.DOAnchorPosX (0, 0.1f).SetEase (Ease.OutCubic));
		seq.Insert (0, _titleTrans.DOAnchorPosX (0, 0.1f).SetEase (Ease.OutCubic));
		seq.Insert (1, _imageTrans.DOAnchorPosX (-800, 0.1f).SetEase (Ease.InCubic));
		seq.Insert (1, _titleTrans.DOAnchorPosX (-800, 0.1f).SetEase (Ease.InCubic));
		// The owner's Return fires at 1 s, as the slide-out begins, not when the sequence ends.
		seq.InsertCallback (1, ()=>{
			_owner.Return();
		});
		_seq = seq;
		_seq.Play ();
	}
}
