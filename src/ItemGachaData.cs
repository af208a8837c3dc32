/*
 * Gacha data plus the item type this machine hands out.
 */
using UnityEngine;

public class ItemGachaData : GachaData {
	public ItemType itemType;
}
