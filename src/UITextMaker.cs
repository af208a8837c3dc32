/*
 * Shows short captions in up to four stacked rows, each a pooled copy of the prefab made once in
 * Init. Five parallel lists share one index per pooled object: its RectTransform, Text, Image,
 * running Sequence and occupied row, where -1 means free. Show either pushes every caption down
 * one row or takes the highest free row. It then pops the caption in, optionally punches it, and
 * optionally hides it after a delay. Init must run before any display call.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// 画面に出す文字（ウェーブ、ボス、アイテム名、キャラ名など）。上から行を積んで表示する
/// </summary>
public class UITextMaker : MonoBehaviour
{
	//自動で消えるまでの時間
	protected const float DISPLAY_DURATION = 1.5f;
	//行の数
	protected const int MAX_COUNT = 4;
	//行の高さ
	protected const float ROW_HEIGHT = 70f;
	//一行目の位置
	protected Vector3 START_POS = new Vector3(0, 200, 0);

	protected MainController _main;
	//一行分のプレハブ（子にTextとImage）
	public GameObject prefab;

	protected List<RectTransform> _rectList = new List<RectTransform>();
	protected List<Text> _textList = new List<Text>();
	protected List<Image> _imageList = new List<Image>();
	protected List<Sequence> _seqList = new List<Sequence>();
	//何行目にいるか（非表示は-1）
	protected List<int> _rowList = new List<int>();

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init()
	{
		_main = MainController.Instance;
		// There are as many pooled objects as rows, so a free index exists whenever a row is free.
		for (int i = 0; i < MAX_COUNT; i++) {
			var obj = GameObject.Instantiate(prefab);
			obj.transform.SetParent(this.transform);
			var text = obj.GetComponentInChildren<Text>();
			text.font = _main.Font.fontTextAnim;
			_rectList.Add(obj.GetComponent<RectTransform>());
			_textList.Add(text);
			_imageList.Add(obj.GetComponentInChildren<Image>());
			_seqList.Add(null);
			_rowList.Add(-1);
			obj.SetActive(false);
		}
	}

	/// <summary>
	/// アイテムのアイコンと名前
	/// </summary>
	public void Display(Sprite sprite, string str)
	{
		Show(str, sprite, true, true, _main.UIColor.BLACK, true);
	}

	/// <summary>
	/// キャラクターの名前
	/// </summary>
	public void DisplaySP(string str)
	{
		Show(str, null, true, true, _main.UIColor.ORANGE, true);
	}

	/// <summary>
	/// 文字を出す。isDownなら出ている文字を一行下げて一番上に、違うなら空いている一番上の行に出す
	/// </summary>
	public void DisplayWord(string word, bool isAutoHide, bool isPunch, Color color, bool isDown = true)
	{
		Show(word, null, isAutoHide, isPunch, color, isDown);
	}

	protected void Show(string str, Sprite sprite, bool isAutoHide, bool isPunch, Color color, bool isDown)
	{
		int row = 0;
		if (isDown) {
			DownTexts();
		} else {
			//空いている行を探す（全部うまっていたら一番下のを消して使う）
			while (row < MAX_COUNT - 1 && _rowList.IndexOf(row) >= 0) {
				row++;
			}
			if (_rowList.IndexOf(row) >= 0) {
				HideIndex(_rowList.IndexOf(row));
			}
		}

		//行の数と同じだけ作ってあるので必ず空きがある
		int index = _rowList.IndexOf(-1);
		// An index can be -1 while its caption is still shrinking out. KillSeq stops that tween
		// before the object is reused, so its OnComplete cannot deactivate the new caption.
		KillSeq(index);
		_rowList[index] = row;

		var rect = _rectList[index];
		rect.gameObject.SetActive(true);
		rect.anchoredPosition3D = GetRowPos(row);
		// Starting from zero scale lets the first tween grow the caption to full size with an
		// OutBack overshoot.
		rect.localScale = Vector3.zero;
		_textList[index].text = str;
		_textList[index].color = color;
		_imageList[index].gameObject.SetActive(sprite != null);
		_imageList[index].sprite = sprite;

		// With punch and auto-hide, the timing is 0.15 + 3 × (0.1 + 0.1) = 0.75 s, then a 1.5 s
		// hold and a 0.1 s shrink, about 2.35 s in all.
		var seq = DOTween.Sequence();
		seq.Append(rect.DOScale(Vector3.one, 0.15f).SetEase(Ease.OutBack));
		if (isPunch) {
			for (int i = 0; i < 3; i++) {
				seq.Append(rect.DOPunchScale(Vector3.one * 0.3f, 0.1f, 1, 0));
				seq.AppendInterval(0.1f);
			}
		}
		if (isAutoHide) {
			seq.AppendInterval(DISPLAY_DURATION);
			// The row is freed when the hold ends, before the shrink, so a new caption can take it
			// while the old one shrinks away.
			seq.AppendCallback(() => {
				_rowList[index] = -1;
			});
			seq.Append(rect.DOScale(Vector3.zero, 0.1f).SetEase(Ease.Linear));
			seq.OnComplete(() => {
				rect.gameObject.SetActive(false);
			});
		}
		_seqList[index] = seq;
		seq.Play();
	}

	/// <summary>
	/// 出ている文字を一行下げる（一番下のは消える）
	/// </summary>
	public void DownTexts()
	{
		for (int i = 0; i < MAX_COUNT; i++) {
			if (_rowList[i] < 0) {
				continue;
			}
			// A caption in row 3 would move to row 4, which is not below MAX_COUNT, so it is
			// hidden instead.
			if (_rowList[i] + 1 >= MAX_COUNT) {
				HideIndex(i);
				continue;
			}
			_rowList[i]++;
			_rectList[i].anchoredPosition3D = GetRowPos(_rowList[i]);
		}
	}

	/// <summary>
	/// 全部消す。isImmediateでなければ縮んで消える
	/// </summary>
	public void HideAll(bool isImmediate)
	{
		for (int i = 0; i < MAX_COUNT; i++) {
			// The check is on activeSelf rather than on the row, so captions already freed but
			// still shrinking are caught too.
			if (!_rectList[i].gameObject.activeSelf) {
				continue;
			}
			KillSeq(i);
			_rowList[i] = -1;
			if (isImmediate) {
				_rectList[i].gameObject.SetActive(false);
				continue;
			}
			var rect = _rectList[i];
			var seq = DOTween.Sequence();
			seq.Append(rect.DOScale(Vector3.zero, 0.1f).SetEase(Ease.Linear));
			seq.OnComplete(() => {
				rect.gameObject.SetActive(false);
			});
			_seqList[i] = seq;
			seq.Play();
		}
	}

	/// <summary>
	/// リセット
	/// </summary>
	public void Reset()
	{
		HideAll(true);
	}

	protected Vector3 GetRowPos(int row)
	{
		// Row 2 gives (0, 200, 0) + (0, -140, 0) = (0, 60, 0).
		return START_POS + Vector3.down * (ROW_HEIGHT * row);
	}

	protected void HideIndex(int index)
	{
		KillSeq(index);
		_rowList[index] = -1;
		_rectList[index].gameObject.SetActive(false);
	}

	protected void KillSeq(int index)
	{
		if (_seqList[index] != null) {
			// Kill(false) does not complete the tween, so its OnComplete never runs. Callers set
			// the object's active state themselves.
			_seqList[index].Kill(false);
			_seqList[index] = null;
		}
	}
}
