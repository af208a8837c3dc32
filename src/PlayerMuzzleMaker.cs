/*
 * Builds and runs the player's weapon mounts. CreateInitMuzzles adds a "Muzzles" child under this
 * object and one child for each MuzzleData, each carrying a MuzzleController kept in a single
 * list. GradeUp upgrades every mount whose data type matches. OrgUpdate and Reset pass straight
 * through to each controller.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerMuzzleMaker : MonoBehaviour {
	protected List<MuzzleController> _allControllerList = new List<MuzzleController>();

	/// <summary>
	/// Each call adds a new group and appends to the list, so calling it twice doubles the mounts.
	/// </summary>
	public void CreateInitMuzzles(List<MuzzleData> muzzleDataList){
		GameObject goMuzzleGroup = new GameObject ("Muzzles");
		goMuzzleGroup.transform.parent = this.transform;
		goMuzzleGroup.transform.localPosition = Vector3.zero;
		foreach (MuzzleData muzzleData in muzzleDataList) {
			CreateOneMuzzle (muzzleData, goMuzzleGroup);
		}
	}

	protected void CreateOneMuzzle(MuzzleData muzzleData, GameObject goParent){
		GameObject go = new GameObject (muzzleData.type.ToString ());
		go.transform.parent = goParent.transform;
		MuzzleController con = go.AddComponent<MuzzleController> ();
		con.SetParams (muzzleData, null);
		_allControllerList.Add (con);
	}

	public void GradeUp(ItemType type){
		foreach (MuzzleController con in _allControllerList) {
			if (con.Data.type == type) {
				GradeUpOne (con, type);
			}
		}
	}

	protected void GradeUpOne(MuzzleController controller, ItemType type){
		// LINE and BEAM gain a parallel line, the other listed types gain burst shots, and any
		// type not listed is left unchanged.
		switch(type){
		case ItemType.LINE:
		case ItemType.BEAM:
			controller.GradeUpLineCount ();
			break;
		case ItemType.DOUBLE:
		case ItemType.WIDE:
		case ItemType.SIDE:
		case ItemType.HOMING:
		case ItemType.MINE:
		case ItemType.ROCKET:
		case ItemType.MISSILE:
		case ItemType.STASIS:
		case ItemType.ABB:
		case ItemType.SUPPORT:			
			controller.GradeUpRapidCount ();
			break;
		}
	}

	public void OrgUpdate(){
		foreach (MuzzleController con in _allControllerList) {
			con.OrgUpdate (1f);
		}
	}

	public void Reset(){
		foreach (MuzzleController con in _allControllerList) {
			con.Reset ();
		}
	}
}
