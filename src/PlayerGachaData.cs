/*
 * Adds to the shared gacha fields the roster a machine dispenses.
 */
using System.Collections.Generic;

/// <summary>
/// プレイヤータイプガチャのデータ
/// </summary>
public class PlayerGachaData : GachaData {
    
    public List<PlayerData> playerDataList;
}
