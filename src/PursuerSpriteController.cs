/*
 * Moves a title-screen background sprite forward along z in whole-unit steps, with x set from
 * outside. ChooseAction decides whether to advance, and OrgUpdate writes the targets to the
 * transform each frame.
 */
using UnityEngine;

/// <summary>
/// タイトルの背景のアレやつのコントローラ
/// </summary>
public class PursuerSpriteController : MonoBehaviour
{
	protected const float LIMIT_MAX = 4;
	protected const float LIMIT_MIN = -4;
	protected float _targetZ;
	protected float _targetX;

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init()
	{
		_targetX = this.transform.position.x;
		_targetZ = this.transform.position.z;
	}

	/// <summary>
	/// リセット
	/// </summary>
	public void Reset()
	{
		var pos = this.transform.localPosition;
		pos.z = LIMIT_MIN;
		this.transform.localPosition = pos;
		_targetZ = this.transform.position.z;
	}

	/// <summary>
	/// 行動を選択
	/// </summary>
	public void ChooseAction()
	{
		if (this.transform.localPosition.z >= LIMIT_MAX) {
			return;
		}

		if (this.transform.localPosition.z <= LIMIT_MIN) {
			//時間切れで前進
			Advance();
			return;
		}

		//ランダムで前進
		if (Random.Range(0, 8) == 0) {
			Advance();
		}
	}

	/// <summary>
	/// 前進する
	/// </summary>
	protected void Advance()
	{
		_targetZ += 1;
	}

	/// <summary>
	/// ターゲットのX位置（逃げてくるやつが自分に被らないように配置するため）
	/// </summary>
	public void SetTargetX(float x)
	{
		_targetX = x;
	}

	/// <summary>
	/// 毎フレーム呼ばれるるるる
	/// </summary>
	public void OrgUpdate()
	{
		var pos = this.transform.position;
		pos.x = _targetX;
		pos.z = _targetZ;
		this.transform.position = pos;
	}
}
