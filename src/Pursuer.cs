using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 後ろから追ってくるやつら（PursuerSpriteControllerたち）の管理
/// </summary>
public class Pursuer : MonoBehaviour
{
	//行動を選ぶ間隔（ゲーム内の時間）
	protected const float CHOOSE_INTERVAL = 0.25f;
	//プレイヤーとx方向にこれだけ離れる
	protected const float SPACE_X = 2f;

	protected MainController _main;
	protected List<PursuerSpriteController> _spriteList = new List<PursuerSpriteController>();
	//それぞれの元のX位置
	protected List<float> _defaultXList = new List<float>();
	protected float _timeCounter;

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init()
	{
		_main = MainController.Instance;
		foreach (var sprite in GetComponentsInChildren<PursuerSpriteController>(true)) {
			sprite.Init();
			_spriteList.Add(sprite);
			_defaultXList.Add(sprite.transform.position.x);
		}
		Reset();
	}

	/// <summary>
	/// 後ろに戻して表示する
	/// </summary>
	public void Reset()
	{
		_timeCounter = CHOOSE_INTERVAL;
		for (int i = 0; i < _spriteList.Count; i++) {
			_spriteList[i].gameObject.SetActive(true);
			_spriteList[i].SetTargetX(_defaultXList[i]);
			_spriteList[i].Reset();
			_spriteList[i].OrgUpdate();
		}
	}

	/// <summary>
	/// 隠す
	/// </summary>
	public void HideSprites()
	{
		foreach (var sprite in _spriteList) {
			sprite.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// 毎フレーム呼ばれる。時間が進んでいる間だけ追ってくる
	/// </summary>
	public void OrgUpdate()
	{
		_timeCounter -= Time.deltaTime * _main.TimeScale;
		bool isChoose = _timeCounter <= 0;
		if (isChoose) {
			_timeCounter += CHOOSE_INTERVAL;
		}

		float playerX = _main.PlayerPos.x;
		for (int i = 0; i < _spriteList.Count; i++) {
			var sprite = _spriteList[i];
			if (!sprite.gameObject.activeSelf) {
				continue;
			}
			if (isChoose) {
				//逃げてくるプレイヤーに被らないところへ
				float x = _defaultXList[i];
				if (Mathf.Abs(x - playerX) < SPACE_X) {
					x = (x < playerX) ? playerX - SPACE_X : playerX + SPACE_X;
				}
				sprite.SetTargetX(x);
				sprite.ChooseAction();
			}
			sprite.OrgUpdate();
		}
	}
}
