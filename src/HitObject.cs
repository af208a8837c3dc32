/*
 * Treats an obstacle as a rectangle on the world's X–Z plane and runs an optional action when a
 * player collision is reported. ForceInit must run first: it registers the object with
 * MainController and finds the child BoxCollider that ResetRect reads.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class HitObject : MonoBehaviour
{
	protected MainController _main;

	protected BoxCollider _collider;
	protected Action _hitAction;
	protected HitPotentialType _hitPotential;
	protected bool _hitActionEnable = true;
	protected Rect _rectData = new Rect();
	public Action HitAction
	{ set{ _hitAction = value;}}
	public bool HitActionEnable
	{ set{ _hitActionEnable = value;}}


	/// <summary>
	/// The action runs only when it is set, enabling is left true and a hit is reported; the
	/// player's direction is cleared before the action runs.
	/// </summary>
	public void OnHitPlayer(bool isHitting)
	{
		if (_hitAction == null) {
			return;
		}
		if (_hitActionEnable == false) {
			return;
		}

		if (isHitting == true) {
			_main.CurPlayer.SetDirection (DirectionType.NONE);
			_hitAction.Invoke ();
		}
	}

	public Rect RectData
	{ get{ return _rectData;}}
	public HitPotentialType HitPotential
	{ get{ return _hitPotential;}
	set{ _hitPotential = value;}}


	public void ForceInit()
	{
		_main = MainController.Instance;
		_main.AddHitObj (this);
		_collider = this.GetComponentInChildren<BoxCollider> ();
		ResetRect ();
	}

	public void ForceSetRect(Rect rect)
	{
		_rectData.xMin = rect.xMin;
		_rectData.xMax = rect.xMax;
		_rectData.yMin = rect.yMin;
		_rectData.yMax = rect.yMax;
	}

	public void ResetRect()
	{
		// Rect y holds world z, because the rectangle lies on the ground plane.
		_rectData.xMin = _collider.bounds.min.x;
		_rectData.xMax = _collider.bounds.max.x;
		_rectData.yMin = _collider.bounds.min.z;
		_rectData.yMax = _collider.bounds.max.z;
	}
}
