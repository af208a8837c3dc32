/*
 * Keeps every registered HitObject and resolves the player against one object per call. Each call
 * pushes the player back along the side recorded by the previous call, then records a fresh side
 * for the next call. AttentionList picks out the objects near the player.
 */
using UnityEngine;
using System.Collections.Generic;

public class HitTestManager : MonoBehaviour
{
	protected MainController _main;

	protected List<HitObject> _allList = new List<HitObject> ();
	protected List<HitObject> _attentionList = new List<HitObject> ();
	public List<HitObject> AttentionList
	{ get{
			// The same list instance is cleared and refilled on every read. Objects 30 units or
			// more away get their side reset to NONE.
			_attentionList.Clear ();
			foreach (HitObject data in _allList) {
				if (Vector3.Distance (data.transform.position, MainController.Instance.PlayerPos) < 30) {
					_attentionList.Add (data);
				} else {
					data.HitPotential = HitPotentialType.NONE;
				}
			}
			return _attentionList;
		}}

	public void Init()
	{
		_main = MainController.Instance;
	}

	public void AddObject(HitObject obj)
	{
		_allList.Add (obj);
	}

	public void SetPlayerFixPos(PlayerController player, HitObject hitObj)
	{
		HitTest (player, hitObj);
	}

	protected void HitTest(PlayerController player, HitObject hitObj)
	{
		Rect pRect = player.MyRect;
		Rect oRect = hitObj.RectData;
		// Widening the object by half the player's size gives the limits for the player position.
		// For example, object x 10–12 and player width 2 give 9–13, so a RIGHT hit puts the player
		// at x 9, with its edge touching x 10.
		Vector2 oRectMin = oRect.min - (pRect.max - pRect.min) / 2;
		Vector2 oRectMax = oRect.max + (pRect.max - pRect.min) / 2;
		Vector3 pos = _main.PlayerPos;
		bool hitFlg = false;
		switch (hitObj.HitPotential) {
		case HitPotentialType.UP:
			if (oRect.yMin < player.MyRect.yMax) {
				hitFlg = true;
				pos.z = oRectMin.y;
			}
			break;
		case HitPotentialType.DOWN:
			if (oRect.yMax > player.MyRect.yMin) {
				hitFlg = true;
				pos.z = oRectMax.y;
			}
			break;
		case HitPotentialType.RIGHT:
			if (oRect.xMin < player.MyRect.xMax) {
				hitFlg = true;
				pos.x = oRectMin.x;
			}
			break;
		case HitPotentialType.LEFT:
			if (oRect.xMax > player.MyRect.xMin) {
				hitFlg = true;
				pos.x = oRectMax.x;
			}
			break;
		}
		player.transform.position = pos;
		hitObj.OnHitPlayer (hitFlg);
		hitObj.HitPotential = HitPotentialType.NONE;


		// Overlapping rows mean the object is beside the player, so the centers decide RIGHT or
		// LEFT. Otherwise overlapping columns give UP or DOWN, and no overlap leaves NONE.
		if (HitTestLine (oRect, player.MyRect, false) == true) {
			if (oRect.center.x > player.MyRect.center.x) {
				hitObj.HitPotential = HitPotentialType.RIGHT;
			} else {
				hitObj.HitPotential = HitPotentialType.LEFT;
			}
		} else if (HitTestLine (oRect, player.MyRect, true) == true) {
			if (oRect.center.y > player.MyRect.center.y) {
				hitObj.HitPotential = HitPotentialType.UP;
			} else {
				hitObj.HitPotential = HitPotentialType.DOWN;
			}
		}
	}

	protected bool HitTestLine(Rect a, Rect b, bool isX)
	{
		if (isX == true) {
			if (a.xMax > b.xMin && a.xMin < b.xMax) {
				return true;
			}
		} else {
			if (a.yMax > b.yMin && a.yMin < b.yMax) {
				return true;
			}
		}
		return false;
	}
}
