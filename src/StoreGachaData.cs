/*
 * Gacha data extended with the store item type it sells.
 */
using UnityEngine;

public class StoreGachaData : GachaData {
	public StoreType storeType;
}
