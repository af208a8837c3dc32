/*
 * Keeps a fixed pool of five score labels and hands them out in turn like a drum: each Display
 * call fills the slot at the head, then moves or hides the others. A label that has already moved
 * down twice is hidden on the next call, so at most three show at once. Every call restarts a 1.5
 * second timer, and when that timer completes it hides all visible labels.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// 加算表示管理
/// </summary>
public class AddScoreMaker : MonoBehaviour
{
	//一つの表示時間
	protected const float DISPLAY_DURATION = 1.5f;
	//最大表示数
	protected const int MAX_COUNT = 3;
	//余剰バッファ
	protected const int EXTRA_COUNT = 2;
	
	protected MainController _main;
	public GameObject prefab;
	//生成開始位置
	protected Vector3 START_POS = new Vector3(40, -150, 0);

	//ドラムみたいなかんじで、順次呼び出していく。
	protected int _textHead;
	protected List<AddScoreController> _addScoreList = new  List<AddScoreController>();
	//カウントアップシーケンス
	protected Sequence _seq;

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(Vector3 defaultScale)
	{
		_main = MainController.Instance;
		//最大表示数の場所にあらかじめ作る
		for (int i = 0; i < MAX_COUNT + EXTRA_COUNT; i++) {
			CreateAddScore(defaultScale);
		}
	}

	/// <summary>
	/// 加算表示を生成する
	/// </summary>
	protected void CreateAddScore(Vector3 defaultScale)
	{
		//マイさんぶ作る
		var obj = GameObject.Instantiate(prefab);
		obj.transform.SetParent(this.transform);
		
		var controller = obj.GetComponent<AddScoreController>();
		controller.Init(defaultScale);
		_addScoreList.Add(controller);
	}

	/// <summary>
	/// 表示開始処理
	/// </summary>
	public void Display(int score, Color color)
	{
		// Scale grows with score and is capped at 1.6, which is reached from a score of 40. A
		// score of 20 gives 1.1, so downDistance is -(66)-5 = -71 and the new label starts 35.5
		// below START_POS.
		float scale = 0.6f + (score / 40f);
		if (scale >= 1.6f) {
			scale = 1.6f;
		}
		
		float height = 5.0f;
		float downDistance = -(60 * scale) - height;
		
		Vector3 pos = START_POS;
		pos.y += downDistance / 2;
		
		foreach (var controller in _addScoreList) {
			if (controller == _addScoreList[_textHead]) {
				//制御者のいち
				controller.Display(score, scale, pos, color);
				continue;
			}
			if (controller.DownCount >= 2) {
				//非表示
				controller.Hide();
				continue;
			}

			if (controller.DownCount == -1) {
				//開始前中のはそのままで
				continue;
			}

			controller.MoveDown(downDistance);
		}

		_textHead++;
		if (_textHead == MAX_COUNT + EXTRA_COUNT) {
			_textHead = 0;
		}
		
		//カウント開始
		StartTimeCount();
		
	}

	//カウントを開始する
	protected void StartTimeCount()
	{
		if (_seq != null) {
			// Kill drops the old timer without running its HideAll, so the labels stay until 1.5
			// seconds after the latest call.
			_seq.Kill();
		}
		
		//表示時間待つ
		var seq = DOTween.Sequence();
		seq.OnComplete(HideAll);
		seq.AppendInterval(DISPLAY_DURATION);

		_seq = seq;
		_seq.Play();
	}

	/// <summary>
	/// 全部消す
	/// </summary>
	public void HideAll()
	{
		foreach (var controller in _addScoreList) {
			if (controller.DownCount == -1) {
				//開始前中のはそのままで
				continue;
			}
			//非表示
			controller.Hide();
		}
	}
	
}
