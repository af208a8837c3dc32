/*
 * Keeps the current run's score, the best score, a running total, the previous run's score and the
 * coin count, and shows the score and coins as on-screen text. Init loads the saved values and
 * finds the Text objects, so it must run before any other method. AddScore raises the score during
 * play and flags a new best the moment the score passes the top score. GameOver folds the run into
 * the total and the best. _addedScore lets GameOver run again after a continue without counting
 * the same points twice.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// スコアとコインの管理
/// </summary>
public class ScoreManager : MonoBehaviour
{
	protected MainController _main;
	protected AddScoreMaker _addScoreMaker;
	//画面のスコアとコイン数
	protected Text _textScore;
	protected Text _textCoin;
	protected Tweener _tweenCoin;

	//今回のプレイのスコア
	protected int _score;
	//今回のプレイのうち累計に足したぶん（コンティニューで二重に足さないため）
	protected int _addedScore;
	protected int _topScore;
	protected int _totalScore;
	//前回のプレイのスコア
	protected int _oldScore;
	protected int _coinCount;
	protected bool _isNewBest;

	public int Score {
		get { return _score; }
	}

	public int TopScore {
		get { return _topScore; }
	}

	public int TotalScore {
		get { return _totalScore; }
	}

	public int OldScore {
		get { return _oldScore; }
	}

	public int CoinCount {
		get { return _coinCount; }
	}

	public bool IsNewBest {
		get { return _isNewBest; }
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(MainSaveData loadData)
	{
		_main = MainController.Instance;

		_textScore = transform.Find("TextScore").GetComponent<Text>();
		_textCoin = transform.Find("TextCoin").GetComponent<Text>();
		_textScore.font = _main.Font.fontNumber;
		_textCoin.font = _main.Font.fontNumber;

		//加算表示はスコアの下から出る
		_addScoreMaker = GetComponentInChildren<AddScoreMaker>();
		_addScoreMaker.Init(Vector3.one);

		_totalScore = loadData.totalScore;
		_topScore = loadData.topScore;
		_oldScore = loadData.oldScore;
		_coinCount = loadData.coin;

		// Reset only writes the score text, so the coin text is filled in separately here.
		Reset();
		_textCoin.text = _coinCount.ToString();
	}

	/// <summary>
	/// 次のプレイのためにリセット
	/// </summary>
	public void Reset()
	{
		_score = 0;
		_addedScore = 0;
		_isNewBest = false;
		_textScore.text = _score.ToString();
	}

	/// <summary>
	/// スコア加算
	/// </summary>
	public void AddScore(int score, Color color)
	{
		_score += score;
		_textScore.text = _score.ToString();
		_addScoreMaker.Display(score, color);

		//プレイ中にベストを越えた
		if (!_isNewBest && _score > _topScore) {
			_isNewBest = true;
			// On a first run the top score is 0, so passing it sets the flag silently.
			if (_topScore > 0) {
				_main.SoundMaker.PlaySE(_main.SoundMaker.seNewBestIngame, 0.8f, 1.0f);
			}
		}
	}

	/// <summary>
	/// コイン加算（マイナスで支払い）。足りないときは何もせずfalse
	/// </summary>
	public bool AddCoin(int count, bool isAnimation)
	{
		// With 5 coins, a count of -10 gives -5, so the call returns false and neither the count
		// nor the text changes.
		if (_coinCount + count < 0) {
			return false;
		}

		_coinCount += count;
		_textCoin.text = _coinCount.ToString();

		if (isAnimation) {
			if (_tweenCoin != null) {
				// Kill(true) finishes the running punch first, so the text returns to its rest
				// scale before the next punch starts.
				_tweenCoin.Kill(true);
			}
			_tweenCoin = _textCoin.transform.DOPunchScale(Vector3.one * 0.3f, 0.1f, 1, 0);
		}
		return true;
	}

	/// <summary>
	/// やられたときに今回のスコアを累計とベストに入れる（コンティニュー後にまた呼ばれたら増えたぶんだけ）
	/// </summary>
	public void GameOver()
	{
		// If the first GameOver sees 100, it adds 100. After a continue the run reaches 150, and
		// the second call adds only 50.
		_totalScore += _score - _addedScore;
		_addedScore = _score;
		_oldScore = _score;

		if (_score > _topScore) {
			_isNewBest = true;
			_topScore = _score;
		}
	}
}
