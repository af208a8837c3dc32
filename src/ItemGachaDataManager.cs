/*
 * Builds one ItemGachaData per listed item type, in a fixed order, and every entry uses the
 * goGacha1 prefab. Callers read the result through GachaDataList.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// アイテムガチャのデータ（1台に1種類のアイテム）
/// </summary>
public class ItemGachaDataManager : MonoBehaviour {
	public GameObject goGacha1;

	protected List<ItemGachaData> _gachaDataList = new List<ItemGachaData> ();
	public List<ItemGachaData> GachaDataList{ get { return _gachaDataList; } }

	public void CreateItemGachaData(){
		//並び順＝配置順
		Create (GachaID.ITEM_LINE, ItemType.LINE);
		Create (GachaID.ITEM_DOUBLE, ItemType.DOUBLE);
		Create (GachaID.ITEM_WIDE, ItemType.WIDE);
		Create (GachaID.ITEM_HOMING, ItemType.HOMING);
		Create (GachaID.ITEM_SIDE, ItemType.SIDE);
		Create (GachaID.ITEM_MINE, ItemType.MINE);
		Create (GachaID.ITEM_ROCKET, ItemType.ROCKET);
		Create (GachaID.ITEM_MISSILE, ItemType.MISSILE);
		Create (GachaID.ITEM_BEAM, ItemType.BEAM);
		Create (GachaID.ITEM_STASIS, ItemType.STASIS);
		Create (GachaID.ITEM_ABB, ItemType.ABB);
		Create (GachaID.ITEM_SUPPORT, ItemType.SUPPORT);
	}

	/// <summary>
	/// No price is set here, so each entry keeps GachaData's default. Calling CreateItemGachaData
	/// again appends a second set, because the list is never cleared.
	/// </summary>
	protected void Create(GachaID id, ItemType itemType){
		//値段は基本の10
		ItemGachaData data = new ItemGachaData ();
		data.id = id;
		data.itemType = itemType;
		data.prefab = goGacha1;
		_gachaDataList.Add (data);
	}
}
