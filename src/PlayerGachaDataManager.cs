/*
 * Builds the fixed list of seventeen player gacha definitions from PlayerData fields held by a
 * PlayerDataManager. Each definition gets a GachaID, the shared goGacha1 prefab, a price of 100
 * and a roster of three or four players, and is added to _gachaDataList in order. PlayerMaker.Init
 * calls CreatePlayerGachaData once, then passes GachaDataList to the unlock data and to
 * PlayerGachaMaker, which builds one machine for each entry in this order. Nothing clears the
 * list, so a second call would add seventeen more entries.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// プレイヤータイプのガチャデータマネージャー
/// </summary>
public class PlayerGachaDataManager : MonoBehaviour {

    #region ENUM

    #endregion


    #region CONSTANTS
    #endregion


    #region STATICS

    #endregion


    #region VARIABLES

    // プレハブ
    public GameObject goGacha1;

    // ガチャのデータ
    protected List<PlayerGachaData> _gachaDataList = new List<PlayerGachaData>();

    #endregion



    #region METHODS

    /// <summary>
    /// Returns the list itself, not a copy, so every caller shares it and sees any change made to
    /// it.
    /// </summary>
    public List<PlayerGachaData> GachaDataList {
        get { return _gachaDataList; }
    }

    /// <summary>
    /// プレイヤーのガチャのデータづくり
    /// </summary>
    /// <param name="playerData"></param>
    public void CreatePlayerGachaData( PlayerDataManager playerData ) {

        // One variable is reused, but each block assigns a new List before filling it, so no two
        // machines share a roster object.
        List<PlayerData> pList;

        // ガチャ1
        PlayerGachaData gachaData = new PlayerGachaData();

        // Only this first machine holds four players. ChoosePlayer gives every entry the same
        // weight, so each one here starts at 1 in 4 per draw, before the reroll in Spit.
        pList = new List<PlayerData>();
        // Every field read here must already be filled by CreatePlayerData, which PlayerMaker.Init
        // runs before this method. A null field would go into the roster and reach ChoosePlayer
        // and Spit.
        pList.Add( playerData.gon1 );
        pList.Add( playerData.rhino1 );
        pList.Add( playerData.drone1 );
        pList.Add( playerData.rodeo1 );

        // Save data is matched to this machine by id in PlayerGachaMaker.CreateGachaControllers.
        // Changing an id means the saved unlock state and last dispensed player for that machine
        // are no longer found.
        gachaData.id = GachaID.PLAYER_1_X;
        // All seventeen definitions point at the same prefab, and CreateGachaConOne instantiates a
        // separate copy for each one.
        gachaData.prefab = goGacha1;
        // The price replaces the default of 10 set in GachaData. unlockScore is not set here, so
        // it stays 0 unless set elsewhere.
        gachaData.price = 100;
        gachaData.playerDataList = pList;
        // The order of this list is the order in which machines are created, laid out in rows and
        // written to save data.
        _gachaDataList.Add( gachaData );


        // ガチャ2
        PlayerGachaData gachaData2 = new PlayerGachaData();

        // From here on each block repeats the same steps with a three-player roster. Adding a
        // machine means copying a block with a new GachaID and new fields.
        pList = new List<PlayerData>();
        pList.Add( playerData.bront1 );
        pList.Add( playerData.frog1 );
        pList.Add( playerData.human2 );

        // No PlayerData field appears in more than one of the seventeen rosters, so each field is
        // reachable from a single machine only.
        gachaData2.id = GachaID.PLAYER_2;
        gachaData2.prefab = goGacha1;
        gachaData2.price = 100;
        gachaData2.playerDataList = pList;
        _gachaDataList.Add( gachaData2 );


        // ガチャ3
        PlayerGachaData gachaData3 = new PlayerGachaData();

        pList = new List<PlayerData>();
        pList.Add( playerData.bug1 );
        pList.Add( playerData.gon2 );
        pList.Add( playerData.bear1 );

        gachaData3.id = GachaID.PLAYER_3;
        gachaData3.prefab = goGacha1;
        gachaData3.price = 100;
        gachaData3.playerDataList = pList;
        _gachaDataList.Add( gachaData3 );


        // ガチャ4
        PlayerGachaData gachaData4 = new PlayerGachaData();

        // Fields with a higher number suffix sit in separate rosters from the lower ones. For
        // example, dragon1 is in gacha 4 and dragon2 is in gacha 9.
        pList = new List<PlayerData>();
        pList.Add( playerData.dragon1 );
        pList.Add( playerData.metal1 );
        pList.Add( playerData.tombo1 );

        gachaData4.id = GachaID.PLAYER_4;
        gachaData4.prefab = goGacha1;
        gachaData4.price = 100;
        gachaData4.playerDataList = pList;
        _gachaDataList.Add( gachaData4 );


        // ガチャ5
        PlayerGachaData gachaData5 = new PlayerGachaData();

        pList = new List<PlayerData>();
        pList.Add( playerData.snake1 );
        pList.Add( playerData.manmoth1 );
        pList.Add( playerData.dog1 );

        gachaData5.id = GachaID.PLAYER_5;
        gachaData5.prefab = goGacha1;
        gachaData5.price = 100;
        gachaData5.playerDataList = pList;
        _gachaDataList.Add( gachaData5 );


        // ガチャ6
        PlayerGachaData gachaData6 = new PlayerGachaData();

        pList = new List<PlayerData>();
        pList.Add( playerData.shark1 );
        pList.Add( playerData.rhino2 );
        pList.Add( playerData.lion1 );

        gachaData6.id = GachaID.PLAYER_6;
        gachaData6.prefab = goGacha1;
        gachaData6.price = 100;
        gachaData6.playerDataList = pList;
        _gachaDataList.Add( gachaData6 );


        // ガチャ7
        PlayerGachaData gachaData7 = new PlayerGachaData();

        pList = new List<PlayerData>();
        pList.Add( playerData.bront2 );
        pList.Add( playerData.stego1 );
        pList.Add( playerData.drone2 );

        gachaData7.id = GachaID.PLAYER_7;
        gachaData7.prefab = goGacha1;
        gachaData7.price = 100;
        gachaData7.playerDataList = pList;
        _gachaDataList.Add( gachaData7 );


        // ガチャ8
        PlayerGachaData gachaData8 = new PlayerGachaData();

        pList = new List<PlayerData>();
        pList.Add( playerData.tombo2 );
        pList.Add( playerData.bear2 );
        pList.Add( playerData.anomalo1 );

        gachaData8.id = GachaID.PLAYER_8;
        gachaData8.prefab = goGacha1;
        gachaData8.price = 100;
        gachaData8.playerDataList = pList;
        _gachaDataList.Add( gachaData8 );


        // ガチャ9
        PlayerGachaData gachaData9 = new PlayerGachaData();

        pList = new List<PlayerData>();
        pList.Add( playerData.dragon2 );
        pList.Add( playerData.ptera1 );
        pList.Add( playerData.frog2 );

        gachaData9.id = GachaID.PLAYER_9;
        gachaData9.prefab = goGacha1;
        gachaData9.price = 100;
        gachaData9.playerDataList = pList;
        _gachaDataList.Add( gachaData9 );

        // ガチャ10
        PlayerGachaData gachaData10 = new PlayerGachaData();

        // Each roster has its own list object, so editing one roster at runtime does not change
        // any other.
        pList = new List<PlayerData>();
        pList.Add( playerData.wani1 );
        pList.Add( playerData.bug2 );
        pList.Add( playerData.dog2 );

        gachaData10.id = GachaID.PLAYER_10;
        gachaData10.prefab = goGacha1;
        gachaData10.price = 100;
        gachaData10.playerDataList = pList;
        _gachaDataList.Add( gachaData10 );


        // ガチャ11
        PlayerGachaData gachaData11 = new PlayerGachaData();

        pList = new List<PlayerData>();
        pList.Add( playerData.manmoth2 );
        pList.Add( playerData.penguin1 );
        pList.Add( playerData.hunmer1 );

        gachaData11.id = GachaID.PLAYER_11;
        gachaData11.prefab = goGacha1;
        gachaData11.price = 100;
        gachaData11.playerDataList = pList;
        _gachaDataList.Add( gachaData11 );


        // ガチャ12
        PlayerGachaData gachaData12 = new PlayerGachaData();

        pList = new List<PlayerData>();
        pList.Add( playerData.rodeo2 );
        pList.Add( playerData.stego2 );
        pList.Add( playerData.metal2 );

        gachaData12.id = GachaID.PLAYER_12;
        gachaData12.prefab = goGacha1;
        gachaData12.price = 100;
        gachaData12.playerDataList = pList;
        _gachaDataList.Add( gachaData12 );

        // ガチャ13
        PlayerGachaData gachaData13 = new PlayerGachaData();

        pList = new List<PlayerData>();
        pList.Add( playerData.nessie1 );
        pList.Add( playerData.snake2 );
        pList.Add( playerData.appache1 );

        gachaData13.id = GachaID.PLAYER_13;
        gachaData13.prefab = goGacha1;
        gachaData13.price = 100;
        gachaData13.playerDataList = pList;
        _gachaDataList.Add( gachaData13 );


        // ガチャ14
        PlayerGachaData gachaData14 = new PlayerGachaData();

        pList = new List<PlayerData>();
        pList.Add( playerData.trike1 );
        pList.Add( playerData.ptera2 );
        pList.Add( playerData.drone3 );

        gachaData14.id = GachaID.PLAYER_14;
        gachaData14.prefab = goGacha1;
        gachaData14.price = 100;
        gachaData14.playerDataList = pList;
        _gachaDataList.Add( gachaData14 );


        // ガチャ15
        PlayerGachaData gachaData15 = new PlayerGachaData();

        pList = new List<PlayerData>();
        pList.Add( playerData.whale1 );
        pList.Add( playerData.rhino3 );
        pList.Add( playerData.trex1 );

        gachaData15.id = GachaID.PLAYER_15;
        gachaData15.prefab = goGacha1;
        gachaData15.price = 100;
        gachaData15.playerDataList = pList;
        _gachaDataList.Add( gachaData15 );


        // ガチャ16
        PlayerGachaData gachaData16 = new PlayerGachaData();

        pList = new List<PlayerData>();
        pList.Add( playerData.trike2 );
        pList.Add( playerData.fox1 );
        pList.Add( playerData.nessie2 );

        gachaData16.id = GachaID.PLAYER_16;
        gachaData16.prefab = goGacha1;
        gachaData16.price = 100;
        gachaData16.playerDataList = pList;
        _gachaDataList.Add( gachaData16 );


        // ガチャ17
        PlayerGachaData gachaData17 = new PlayerGachaData();

        pList = new List<PlayerData>();
        pList.Add( playerData.wani2 );
        pList.Add( playerData.penguin2 );
        pList.Add( playerData.diatrima1 );

        gachaData17.id = GachaID.PLAYER_17;
        gachaData17.prefab = goGacha1;
        gachaData17.price = 100;
        gachaData17.playerDataList = pList;
        // After this line the list holds seventeen entries at indices 0 to 16, for gacha 1 through
        // 17.
        _gachaDataList.Add( gachaData17 );
    }

    #endregion

}
