/*
 * Saves the light's starting local rotation in Init and tweens it toward new angles. Each
 * MoveAngle or Reset call kills the running tween first, so at most one tween runs at a time.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// シーンのライト（向きを変える）
/// </summary>
public class Light : MonoBehaviour
{
	protected Vector3 _defaultAngle;
	protected Tweener _tween;

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init()
	{
		_defaultAngle = transform.localEulerAngles;
	}

	/// <summary>
	/// 最初の向きに戻す
	/// </summary>
	public void Reset()
	{
		KillTween();
		transform.localEulerAngles = _defaultAngle;
	}

	/// <summary>
	/// 向きを変える
	/// </summary>
	public void MoveAngle(Vector3 angle, float duration, Ease ease)
	{
		KillTween();
		_tween = transform.DOLocalRotate(angle, duration).SetEase(ease);
	}

	protected void KillTween()
	{
		if (_tween != null) {
			// Kill(false) leaves the rotation where it stopped instead of jumping to the target.
			_tween.Kill(false);
		}
	}
}
