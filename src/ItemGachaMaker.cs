/*
 * Creates one controller per item gacha, using the unlock flags from the save data, and lays the
 * unlocked machines out in rows. Locked machines are hidden with Die, and BeginGame closes every
 * machine.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// アイテムガチャのメイカー（STARTの左側に並べる）
/// </summary>
public class ItemGachaMaker : MonoBehaviour {
	protected List<ItemGachaController> _allGachaControllerList = new List<ItemGachaController>();
	public List<ItemGachaController> GachaList{ get { return _allGachaControllerList; } }

	public void BeginGame(){
		foreach (ItemGachaController con in _allGachaControllerList) {
			con.Close ();
		}
	}

	public void Reset(){
		// The first row starts at x = -8, z = 10, so the sixth machine sits at x = -43. The
		// seventh starts a new row at x = -8, z = 28. Locked machines take no slot.
		int max = 6;	//１段に並ぶガチャ数
		float xMargin = -7f;

		Vector3 pos = Vector3.zero;
		pos.z = 10f;
		pos.x = -8f;

		int ty = 0;
		foreach (ItemGachaController con in _allGachaControllerList) {
			//未解禁は出さない
			if (!con.CheckUnlock ()) {
				con.Die ();
				continue;
			}
			con.StartRun (pos);

			ty++;
			if (ty >= max) {
				ty = 0;
				pos.x = -8f;
				pos.z += 18f;
			} else {
				pos.x += xMargin;
			}
		}
	}

	public void CreateGachaControllers(List<ItemGachaData> gachaDataList, MainSaveData loadData){
		foreach (ItemGachaData gachaData in gachaDataList) {
			//ロードデータから解禁状態を取得
			bool isUnlock = false;
			foreach (GachaSaveData sd in loadData.gachaDataList) {
				if (gachaData.id == sd.id) {
					isUnlock = sd.isUnlock;
					break;
				}
			}
			GameObject go = GameObject.Instantiate (gachaData.prefab);
			go.transform.parent = this.transform.Find ("ItemGachas");
			ItemGachaController gachaCon = go.AddComponent<ItemGachaController> ();
			gachaCon.SetParams (gachaData, isUnlock);
			_allGachaControllerList.Add (gachaCon);
		}
		Reset ();
	}
}
