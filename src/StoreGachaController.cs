/*
 * A gacha machine for a store item. SetParams keeps the data and initializes the base machine with
 * Spit, which opens the store panel for that item's store type.
 */
using UnityEngine;

public class StoreGachaController : GachaController {
	protected StoreGachaMaker _maker;
	public StoreGachaData GachaData{ get { return _gachaData; } }
	protected StoreGachaData _gachaData;

	public void SetParams(StoreGachaMaker maker, StoreGachaData gachaData, bool isUnlock){
		_maker = maker;
		_gachaData = gachaData;
		Init (_gachaData, isUnlock, Spit);
	}

	protected void Spit(){
		_main.StoreBord.StartRun (_gachaData.storeType);
	}
}
