/*
 * Keeps the bought state of each store item and links it to the purchasing component on the same
 * GameObject. Init must come first: it starts purchasing, builds the item list, then copies bought
 * flags from the loaded save by matching type. SetSaveData writes the list back into the save
 * list, and Bought marks an item and saves everything at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuyDataManager : MonoBehaviour {
	protected Purchaser _purchaser;
	public Purchaser Purchaser{ get { return _purchaser; } }
	protected List<StoreData> _storeDataList = new List<StoreData>();

	public void Init(MainSaveData loadData){
		_purchaser = this.GetComponent<Purchaser> ();
		_purchaser.InitializePurchasing (this);

		CreateStoreData ();
		SetLoadData (loadData);
	}

	protected void CreateStoreData(){
		_storeDataList.Clear ();

		StoreData sd = new StoreData ();
		sd.type = StoreType.BIG_COIN;
		_storeDataList.Add (sd);
	}

	protected void SetLoadData(MainSaveData loadData){
		foreach (StoreData sd in _storeDataList) {
			// If the save holds the same type twice, the last entry's flag wins.
			foreach (StoreSaveData ssd in loadData.storeDataList) {
				if (sd.type == ssd.type) {
					sd.isBought = ssd.isBought;
				}
			}
		}
	}

	public void SetSaveData(List<StoreSaveData> storeSaveDataList){
		storeSaveDataList.Clear ();
		foreach (StoreData sd in _storeDataList) {
			StoreSaveData ssd = new StoreSaveData ();
			ssd.type = sd.type;
			ssd.isBought = sd.isBought;
			storeSaveDataList.Add (ssd);
		}
	}

	public void Bought(StoreType storeType){
		foreach (StoreData sd in _storeDataList) {
			if (sd.type == storeType) {
				sd.isBought = true;
				MainController.Instance.SaveManager.SaveAll (true);
			}
		}
	}

	public bool IsBought(StoreType storeType){
		foreach (StoreData sd in _storeDataList) {
			if (sd.type == storeType) {
				return sd.isBought;
			}
		}
		// A type with no entry in the list counts as not bought.
		return false;
	}
}
