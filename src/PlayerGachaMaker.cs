/*
 * Creates one PlayerGachaController for each player gacha definition and lays out the unlocked
 * ones in a grid. CreateGachaControllers reads each definition's unlock flag and last dispensed
 * player from the save data, instantiates the prefab under the PlayerGachas child, attaches and
 * configures a controller, then calls Reset. Reset sends locked machines to Die and places the
 * rest, starting their run and model display. BeginGame closes every machine.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// プレイヤーガチャのメイカー
/// </summary>
public class PlayerGachaMaker : MonoBehaviour {

    //// CONSTANTS ////
    //// VARIABLES ////
    protected MainController _main;

    // 生成したプレイヤーガチャのリスト
    protected List<PlayerGachaController> _allGachaControllerList = new List<PlayerGachaController>();


    //// METHODS ////

    #region PROPERTIES

    public List<PlayerGachaController> GachaList {
        // The list is in creation order, which is also the order SetGachaSaveData writes player
        // gacha entries.
        get { return _allGachaControllerList; }
    }
    #endregion


    /// <summary>
    /// ゲーム開始
    /// </summary>
    public void BeginGame() {
        // Close is called on every controller, including those that Reset sent to Die.
        foreach( PlayerGachaController gacha in _allGachaControllerList ) {
            gacha.Close();
        }
    }

    /// <summary>
    /// リセット
    /// </summary>
    public void Reset() {
        // Machines go in rows of 6, 7 units apart in x starting at x = 8. Each new row is 18 units
        // further along z, starting at z = 10.
        int rowMax = 6;
        int zMax = 3;
        float xDefault = 8.0f;
        float xMargin = 7.0f;
        float zMargin = 18.0f;

        Vector3 pos = Vector3.zero;
        pos.z = 10.0f;
        pos.x = xDefault;

        int xCount = 0;
        int zCount = 0;

        // 解除済みのガチャを取得する
        List<PlayerGachaController> gachaList = new List<PlayerGachaController>();
        foreach( PlayerGachaController gacha in _allGachaControllerList ) {
            if( gacha.CheckUnlock() ) {
                gachaList.Add( gacha );
            }
            else {
                gacha.Die();
            }
        }

        // 取得したガチャを整列
        foreach( PlayerGachaController gacha in gachaList ) {

            // ガチャの走りを開始
            gacha.StartRun( pos );
            gacha.StartDisplayModels();

            // 台数が多いときは、3台ごとに半間隔ずらす
            if( gachaList.Count > rowMax ) {
                // With 7 unlocked machines, every third one adds a half margin of 3.5. The first
                // row then sits at x = 8, 15, 22, 32.5, 39.5 and 46.5, and the seventh machine
                // starts the next row at (8, 28).
                xCount++;
                if( xCount >= zMax ) {
                    xCount = 0;
                    pos.x += xMargin / 2.0f;
                }
            }


            // 6台で折り返して、新しい列へ
            zCount++;
            // zCount counts the machines placed in the current row. The x stagger counter also
            // resets here, so each row starts unshifted.
            if( zCount >= rowMax ) {
                zCount = 0;
                xCount = 0;

                pos.x = xDefault;
                pos.z += zMargin;
            }
            else {
                pos.x += xMargin;
            }

        }

    }

    /// <summary>
    /// プレイヤーガチャコントローラーを生成する
    /// </summary>
    public void CreateGachaControllers( PlayerMaker playerMaker, List<PlayerGachaData> gachaDataList, MainSaveData loadData ) {

        _main = MainController.Instance;

        int count = gachaDataList.Count;

        for( int i = 0; i < count; i++ ) {

            // These defaults apply when no save entry has this id: the machine is locked and its
            // last player is DEFAULT.
            bool isUnlock = false;
            PlayerType lastSpitPlayer = PlayerType.DEFAULT;

            // セーブデータで解除済みか調べる
            foreach( GachaSaveData data in loadData.gachaDataList ) {

                // セーブデータからガチャの状態を取得する
                if( gachaDataList[ i ].id == data.id ) {
                    isUnlock = data.isUnlock;
                    lastSpitPlayer = data.lastSpitPlayer;
                    // Only the first save entry with a matching id is used.
                    break;
                }
            }

            CreateGachaConOne( playerMaker, gachaDataList[ i ], i, isUnlock, lastSpitPlayer );
        }

        // Reset runs once, after every controller exists, so the layout sees the full set of
        // unlocked machines.
        Reset();
    }

    /// <summary>
    /// プレイヤーガチャマシーンを生成
    /// </summary>
    /// <param name="playerMaker"></param>
    /// <param name="gachaData"></param>
    /// <param name="i"></param>
    /// <param name="isUnlock"></param>
    /// <param name="lastSpitPlayer"></param>
    protected void CreateGachaConOne( PlayerMaker playerMaker, PlayerGachaData gachaData, int i, bool isUnlock, PlayerType lastSpitPlayer ) {

        // プレハブからガチャを生成する
        GameObject gacha = Instantiate( gachaData.prefab );
        // If no child named PlayerGachas exists, Find returns null and the machine is placed at
        // the scene root.
        gacha.transform.parent = this.transform.Find( "PlayerGachas" );

        // ガチャコントローラーを付加
        PlayerGachaController controller = gacha.AddComponent<PlayerGachaController>();
        // The controller is added at runtime, so the prefab does not need one. SetParams must run
        // before Reset uses CheckUnlock and StartRun.
        controller.SetParams( playerMaker, gachaData, isUnlock, lastSpitPlayer );

        // リストに登録
        _allGachaControllerList.Add( controller );
    }

}
