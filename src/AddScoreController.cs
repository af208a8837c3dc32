/*
 * Drives one pop-up score label in a pool. Display places it, fades it in and grows its text,
 * MoveDown shifts it down one step, and Hide shrinks it away. Each method first completes the
 * previous DOTween sequence with its callbacks, so a new animation always starts from the end
 * state of the last one. The down counter tells the pool manager how far along the label is, with
 * -1 meaning hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 加算表示一個分のコントローラー
/// </summary>
public class AddScoreController : MonoBehaviour
{
	//Rect Transform
	protected RectTransform _rectTrans;
	//表示するテキスト
	protected Text _text;
	protected Image _imageIcon;
	protected Vector3 _defaultScale;
	protected Vector3 _targetPos;
	
	//シーケンス
	protected Sequence _seq;
	
	//何回下に移動したか（非表示中は-1）
	protected int _downCount = -1;

	/// <summary>
	/// The value is -1 while hidden, 0 right after Display, and one higher after each MoveDown; the
	/// manager hides a label once this reaches 2.
	/// </summary>
	public int DownCount {
		get {
			return _downCount;
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(Vector3 defaultScale)
	{
		_rectTrans = this.GetComponent<RectTransform>();
		_text = this.transform.GetComponentInChildren<Text>();
		_imageIcon = this.transform.GetComponentInChildren<Image>();
		_defaultScale = defaultScale;
		
		//非表示
		Hide();
	}

	/// <summary>
	/// 表示開始
	/// </summary>
	public void Display(int score, float scale, Vector3 pos, Color color)
	{
		_downCount = 0;
		CompleteSeq();

		_targetPos = pos;
		_rectTrans.anchoredPosition3D = _targetPos;

		//文字と画像の色をセット
		_text.color = color;
		_imageIcon.color = color;
		//スコアをセット
		_text.text = "" + score;

		//大きさの初期化
		this.transform.localScale = Vector3.one;

		//消す（キルしてからまたこれ実行するからほんとは書かなくてもいいけど、念のためね。）
		SetAlpha(0);
		_text.rectTransform.localScale = Vector3.zero;

		var seq = DOTween.Sequence();
		
		//０．１秒まつ
		seq.AppendInterval(0.1f);
		seq.AppendCallback(() => {
			//表示
			SetAlpha(1);
		});
		seq.Append(_text.rectTransform.DOScale(_defaultScale * scale, 0.1f).SetEase(Ease.OutBack));

		_seq = seq;
		_seq.Play();
	}

	/// <summary>
	/// 下に移動します
	/// </summary>
	public void MoveDown(float downDistance)
	{
		_downCount++;
		
		CompleteSeq();
		
		// The offset is added to the stored target rather than to the current position, so a step
		// cut short by CompleteSeq still ends on the right row; with downDistance -71, a label
		// shown at y -185.5 moves to -256.5.
		_targetPos.y += downDistance;
		var seq = DOTween.Sequence();
		
		//０．０５秒まつ
		seq.AppendInterval(0.05f);
		seq.Append(_rectTrans.DOAnchorPos3D(_targetPos, 0.1f, false).SetEase(Ease.Linear));
		
		_seq = seq;
		_seq.Play();
	}
	
	/// <summary>
	/// 非表示にする
	/// </summary>
	public void Hide()
	{
		_downCount = -1;
		CompleteSeq();
		
		var seq = DOTween.Sequence();
		seq.OnComplete(() => {
			SetAlpha(0);
		});
		
		//縮小
		seq.Append(_text.rectTransform.DOScale(Vector3.zero, 0.1f).SetEase(Ease.Linear));
		
		_seq = seq;
		_seq.Play();
	}

	protected void CompleteSeq()
	{
		if (_seq != null) {
			_seq.Complete(true);
		}
	}
	
	/// <summary>
	/// アルファをセットする。
	/// </summary>
	protected  void SetAlpha(float a, bool onlyIcon = false)
	{
		// Alpha is applied on top of the text's colour, so the icon also takes the text's RGB, not
		// only its alpha.
		var color = _text.color;
		color.a = a;
		
		if (!onlyIcon) {
			_text.color = color;
		}
		_imageIcon.color = color;
	}
}
