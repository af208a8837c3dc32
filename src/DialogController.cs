/*
 * Pops up a text dialog that stays until its Close button is clicked. Init must run first: it
 * finds the text, wires the button and hides the dialog. StartRun may be called again while the
 * dialog is open, replacing the text and callback. ClickClose hides it, gives input back if it was
 * locked, then calls the latest callback once.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

/// <summary>
/// 閉じるボタンで閉じるまで文字を見せるダイアログ
/// </summary>
public class DialogController : MonoBehaviour
{
	protected MainController _main;
	protected Text _text;
	protected Action _complete;
	protected Sequence _seq;

	//入力を止めたか、止める前の状態
	protected bool _isLockInput;
	protected bool _oldInputPermit;

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init()
	{
		_main = MainController.Instance;
		_text = transform.Find("Text").GetComponent<Text>();
		transform.Find("Close").GetComponentInChildren<Button>().onClick.AddListener(ClickClose);
		gameObject.SetActive(false);
	}

	/// <summary>
	/// 表示開始。isLockInputなら閉じるまでプレイヤーを動かせない
	/// </summary>
	public void StartRun(string text, Action complete, bool isLockInput)
	{
		// The input state is saved only on the first lock, so a second locking call while open
		// cannot save the already-locked state.
		if (!_isLockInput && isLockInput) {
			_oldInputPermit = _main.Input.InputPermit;
			_main.Input.InputPermit = false;
		}
		// Once locked, the lock lasts until close even if a later call passes false.
		_isLockInput |= isLockInput;
		_complete = complete;
		_text.text = text;

		gameObject.SetActive(true);
		if (_seq != null) {
			// Kills a running pop-in before starting a new one, so two scale tweens never fight.
			_seq.Kill(false);
		}
		// Scales from zero to full size in 0.15 s with an overshoot ease.
		transform.localScale = Vector3.zero;
		var seq = DOTween.Sequence();
		seq.Append(transform.DOScale(Vector3.one, 0.15f).SetEase(Ease.OutBack));
		_seq = seq;
		_seq.Play();
	}

	protected void ClickClose()
	{
		// Clicks on a hidden dialog are ignored, so the callback cannot run twice.
		if (!gameObject.activeSelf) {
			return;
		}
		_main.PlayButtonSE();

		if (_seq != null) {
			_seq.Kill(false);
		}
		gameObject.SetActive(false);

		if (_isLockInput) {
			_isLockInput = false;
			_main.Input.InputPermit = _oldInputPermit;
		}

		// The callback is cleared before it runs, so it can open a new dialog with a new callback
		// without that one being lost.
		var complete = _complete;
		_complete = null;
		if (complete != null) {
			complete();
		}
	}
}
