/*
 * Builds the data list for store gacha machines, with one BIG_COIN entry that uses the goGacha1
 * prefab.
 */
using System.Collections.Generic;
using UnityEngine;

public class StoreGachaDataManager : MonoBehaviour {
	public GameObject goGacha1;

	protected List<StoreGachaData> _gachaDataList = new List<StoreGachaData> ();
	public List<StoreGachaData> GachaDataList{ get { return _gachaDataList; } }

	/// <summary>
	/// The list is not cleared, so each call appends another entry.
	/// </summary>
	public void CreateStoreGachaData(){
		StoreGachaData data = new StoreGachaData ();
		data.isStore = true;
		data.storeType = StoreType.BIG_COIN;
		data.id = GachaID.STORE_BIGCOIN;
		data.prefab = goGacha1;
		data.price = 2;
		_gachaDataList.Add (data);
	}
}
