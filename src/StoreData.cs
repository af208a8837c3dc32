/*
 * Runtime record pairing a store item type with its bought flag.
 */
using UnityEngine;

public class StoreData {
	public StoreType type;

	public bool isBought;
}
