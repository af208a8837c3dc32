/*
 * Item gacha machine. SetParams passes its data to GachaController.Init with Spit as the purchase
 * callback. Spit creates one item 3 units above the machine, thrown toward -z, and reports the
 * play to analytics.
 */
using UnityEngine;

/// <summary>
/// アイテムガチャ：アイテムを吐き出し、拾うと武器が強化される
/// </summary>
public class ItemGachaController : GachaController {
	protected ItemGachaData _gachaData;
	public ItemGachaData GachaData{ get { return _gachaData; } }

	public void SetParams(ItemGachaData gachaData, bool isUnlock){
		_gachaData = gachaData;
		Init (_gachaData, isUnlock, Spit);
	}

	protected void Spit(){
		Vector3 pos = this.transform.position;
		pos.y += 3f;
		//手前に飛ばす
		_main.PowerMaker.CreateObjects (ObjectType.ITEM, _gachaData.itemType, pos, 1, new Vector3 (0f, 0f, -6f), false, 1);
		_main.AnalyticsData.SendDataPlayGacha (true, _data.id);
	}
}
