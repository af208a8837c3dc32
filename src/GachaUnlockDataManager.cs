/*
 * Puts every gacha machine into one unlock order and writes each machine's unlockScore. Each
 * player gacha is followed by one item gacha, and the store gachas come after the third player
 * gacha. Any leftover item gachas go last. With fewer than three player gachas, the store gachas
 * are not placed and keep their unlockScore.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ガチャの解除条件（累計スコア）のデータマネージャー
/// </summary>
public class GachaUnlockDataManager : MonoBehaviour {

    /// <summary>
    /// 解除される順に並べ、n番目（0から）に 100 * (n+1)(n+2)/2 点を割り当てる
    /// （100, 300, 600, 1000...）。最初はプレイヤーガチャ1
    /// </summary>
    public void Init( List<PlayerGachaData> playerGachaList, List<ItemGachaData> itemGachaList, List<StoreGachaData> storeGachaList ) {

        List<GachaData> order = new List<GachaData>();

        // プレイヤーガチャ1台ごとに、アイテムガチャを1台ずつはさむ
        int itemIndex = 0;
        for( int i = 0; i < playerGachaList.Count; i++ ) {

            order.Add( playerGachaList[ i ] );

            if( itemIndex < itemGachaList.Count ) {
                order.Add( itemGachaList[ itemIndex ] );
                itemIndex++;
            }

            // 道具屋はプレイヤーガチャ3の後
            if( i == 2 ) {
                order.AddRange( storeGachaList );
            }
        }
        // With 3 player and 5 item gachas, the order is P1 I1 P2 I2 P3 I3, then the stores, then
        // I4 I5.
        for( ; itemIndex < itemGachaList.Count; itemIndex++ ) {
            order.Add( itemGachaList[ itemIndex ] );
        }

        for( int n = 0; n < order.Count; n++ ) {
            // n = 3 gives 100 * 4 * 5 / 2 = 1000.
            order[ n ].unlockScore = 100 * ( n + 1 ) * ( n + 2 ) / 2;
        }
    }
}
