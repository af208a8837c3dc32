/*
 * Creates player characters, tracks the live ones in _liveList and coordinates the player, item
 * and store gacha makers. Init finds sibling components, builds player and gacha data, spawns a
 * default player and makes it current, builds the gacha machines and respawns saved players.
 * ChangePlayer switches the current player through a coroutine that remembers the replaced one for
 * one frame. Reset prepares the setup phase and BeginGame starts play. EndLifePlayer destroys a
 * finished player, returns control to the default one, then merges and realigns the survivors.
 * SetPlayerSaveData and SetGachaSaveData copy this state into save lists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// プレイヤーの生成、準備を行う
/// </summary>
public class PlayerMaker : MonoBehaviour {

    //// CONSTANTS ////
    //// VARIABLES ////

    // 共通のプレハブ
    public GameObject textPrefab;


    /// <summary>
    /// These references are only filled in Init, so every other member needs Init to have run
    /// first.
    /// </summary>
    protected MainController _main;
    protected PlayerDataManager _playerManager;
    protected PlayerGachaMaker _playerGachaMaker;
    protected ItemGachaMaker _itemGachaMaker;
    protected StoreGachaMaker _storeGachaMaker;
    protected ModelPlayerMaker _modelMaker;
    protected Transform _stage;

    /// <summary>
    /// This player is created in Init at the origin. It becomes current again whenever another
    /// player's life ends.
    /// </summary>
    protected PlayerController _defaultPlayer;

    /// <summary>
    /// _oldPlayer is set only while a change is in progress and is cleared one frame later.
    /// </summary>
    protected PlayerController _oldPlayer;
    protected PlayerController _curPlayer;

    // 生存中のプレイヤー
    protected List<PlayerController> _liveList = new List<PlayerController>();

    // 削除リスト
    protected List<PlayerController> _removeList = new List<PlayerController>();

    /// <summary>
    /// This buffer is reused by AllGachaList.
    /// </summary>
    protected List<GachaController> _allGachaList = new List<GachaController>();

    #region PROPERTIES
    public PlayerDataManager DataManager {
        get { return _playerManager; }
    }

    public ModelPlayerMaker ModelMaker {
        get { return _modelMaker; }
    }

    public PlayerController CurPlayer {
        get { return _curPlayer; }
    }

    // 全てのガチャのリスト
    public List<GachaController> AllGachaList {
        get {
            // Each call clears and refills the same list object, so a list obtained earlier
            // changes on the next access. Store gachas are not included.
            _allGachaList.Clear();

            foreach( GachaController gacha in _playerGachaMaker.GachaList ) {
                _allGachaList.Add( gacha );
            }

            foreach( GachaController gacha in _itemGachaMaker.GachaList ) {
                _allGachaList.Add( gacha );
            }

            return _allGachaList;
        }
    }

    // 最も前にあるガチャのZ値
    public float MaxGachaZ {
        get {
            // The result starts from item gacha 0's z even if that machine is locked, so at least
            // one item gacha must exist. For example, if item gacha 0 is locked at z = 10 and an
            // unlocked player machine is at z = 28, the result is 28. If every unlocked machine is
            // behind z = 10, the result is 10.
            float maxZ = _itemGachaMaker.GachaList[ 0 ].transform.position.z;

            foreach( GachaController gacha in _itemGachaMaker.GachaList ) {
                if( gacha.CheckUnlock() ) {
                    if( gacha.transform.position.z > maxZ ) {
                        maxZ = gacha.transform.position.z;
                    }
                }
            }

            foreach( GachaController gacha in _playerGachaMaker.GachaList ) {
                if( gacha.CheckUnlock() ) {
                    if( gacha.transform.position.z > maxZ ) {
                        maxZ = gacha.transform.position.z;
                    }
                }
            }

            foreach( GachaController gacha in _storeGachaMaker.GachaList ) {
                if( gacha.CheckUnlock() ) {
                    if( gacha.transform.position.z > maxZ ) {
                        maxZ = gacha.transform.position.z;
                    }
                }
            }

            return maxZ;
        }
    }

    // 最も前にあるアイテムガチャのZ値
    public float MaxItemGachaZ {
        get {
            // This uses the same seed as MaxGachaZ but looks only at item gachas.
            float maxZ = _itemGachaMaker.GachaList[ 0 ].transform.position.z;

            foreach( GachaController gacha in _itemGachaMaker.GachaList ) {
                if( gacha.CheckUnlock() ) {
                    if( gacha.transform.position.z > maxZ ) {
                        maxZ = gacha.transform.position.z;
                    }
                }
            }

            return maxZ;
        }
    }
    #endregion

    /// <summary>
    /// 開いている道具屋を強制終了
    /// </summary>
    public void ForceCloseStore( StoreType type ) {
        _storeGachaMaker.ForceCloseStore( type );
    }


    /// <summary>
    /// 初期化
    /// </summary>
    public void Init( MainSaveData loadData ) {

        // The steps below must keep their order. Player data is needed before the default player
        // and models can be made, and gacha data plus unlock data are needed before the machines
        // are built.
        _main = MainController.Instance;

        // 親
        _stage = this.transform.Find( "Players/Alive" );

        // 子
        _playerManager = this.GetComponent<PlayerDataManager>();
        // All of these components must sit on the same GameObject as PlayerMaker; GetComponent
        // returns null for any that are missing.
        _modelMaker = this.GetComponent<ModelPlayerMaker>();
        _playerGachaMaker = this.GetComponent<PlayerGachaMaker>();
        _itemGachaMaker = this.GetComponent<ItemGachaMaker>();
        _storeGachaMaker = this.GetComponent<StoreGachaMaker>();

        // 全体統括
        PlayerMuzzleDataManager muzzleData = this.GetComponent<PlayerMuzzleDataManager>();
        // The data managers are local because they are only needed during Init.
        PlayerGachaDataManager gachaData = this.GetComponent<PlayerGachaDataManager>();
        ItemGachaDataManager itemGachaData = this.GetComponent<ItemGachaDataManager>();
        StoreGachaDataManager storeGachaData = this.GetComponent<StoreGachaDataManager>();
        GachaUnlockDataManager gachaUnlockData = this.GetComponent<GachaUnlockDataManager>();

        // プレイヤーのデータ作成
        _playerManager.CreatePlayerData( loadData, muzzleData );

        // 初期プレイヤーの作成（見えないところに1体）
        _defaultPlayer = CreateOne( _playerManager.defaultPlayer, Vector3.zero, Vector3.zero );

        // プレイヤーモデル系を初期化
        _modelMaker.Init( _playerManager.PlayerDataList );

        // デフォルトプレイヤーに交代する
        ChangePlayer( _defaultPlayer, false );

        // プレイヤーガチャのデータをづくり
        gachaData.CreatePlayerGachaData( _playerManager );

        // アイテムガチャのデータを作り
        itemGachaData.CreateItemGachaData();

        // 道具屋のデータを作り
        storeGachaData.CreateStoreGachaData();

        //解除条件のデータを作り
        gachaUnlockData.Init( gachaData.GachaDataList, itemGachaData.GachaDataList, storeGachaData.GachaDataList );


        // ガチャマシーンを活性化（移動生成）させる
        _playerGachaMaker.CreateGachaControllers( this, gachaData.GachaDataList, loadData );
        // PlayerGachaMaker also receives this PlayerMaker so its machines can call CreateOne and
        // ModelMaker later.
        _itemGachaMaker.CreateGachaControllers( itemGachaData.GachaDataList, loadData );
        _storeGachaMaker.CreateGachaControllers( storeGachaData.GachaDataList, loadData );

        // ゲーム開始直前のプレイヤーが落ちてくる
        LoadPlayers( loadData );
    }

    /// <summary>
    /// プレイヤーを生成し
    /// </summary>
    /// <param name="playerData"></param>
    /// <returns></returns>
    public PlayerController CreateOne( PlayerData playerData, Vector3 startPos, Vector3 endPos ) {

        // The prefab must carry a PlayerController. SetParams runs before StartPlayer, so the
        // player has its data when the spit begins.
        GameObject obj = Instantiate( playerData.prefab );
        PlayerController player = obj.GetComponent<PlayerController>();
        player.SetParams( playerData, this );

        StartPlayer( player, startPos, endPos );

        return player;
    }

    /// <summary>
    /// プレイヤーを開始する
    /// </summary>
    /// <param name="player"></param>
    /// <param name="endPos"></param>
    protected void StartPlayer( PlayerController player, Vector3 startPos, Vector3 endPos ) {

        // Every created player is parented under Players/Alive, which Init must have found.
        player.transform.parent = _stage;

        player.StartSpit( startPos, endPos );

        // Every created player, including the default one, is tracked here. Reset, BeginGame,
        // alignment, merging and saving all iterate this list.
        _liveList.Add( player );
    }

    /// <summary>
    /// 終了処理を開始
    /// </summary>
    /// <param name="player"></param>
    public void EndLifePlayer( PlayerController player ) {

        // The finished player is destroyed first so the merge and alignment inside AlignPlayers
        // never see it.
        DestroyPlayer( player );
        ChangePlayer( _defaultPlayer, true );
        _defaultPlayer.Reset();
        AlignPlayers();
    }

    /// <summary>
    /// プレイヤーの削除
    /// </summary>
    /// <param name="player"></param>
    protected void DestroyPlayer( PlayerController player ) {

        // The player is removed from the list before it is destroyed. Destroying a component
        // removes only the PlayerController component, not its GameObject.
        _liveList.Remove( player );
        player.DestroyMe();
        MonoBehaviour.Destroy( player );
        player = null;
    }

    #region MOTION

    /// <summary>
    /// 現在のプレイヤーの変更（データ上はすぐだが、見た目上は遅延する）
    /// </summary>
    /// <param name="player"></param>
    public void ChangePlayer( PlayerController electPlayer, bool isDisplayModel = true ) {
        // StartCoroutine runs ChangePlayerSystem right away up to its first yield, so _curPlayer
        // is already set when ChangePlayer returns. Only the clearing of _oldPlayer waits a frame.
        StartCoroutine( ChangePlayerSystem( electPlayer, isDisplayModel ) );
    }

    /// <summary>
    /// プレイヤー変更の処理。1FrameDelayをする
    /// </summary>
    /// <param name="electPlayer"></param>
    /// <returns></returns>
    protected IEnumerator ChangePlayerSystem( PlayerController electPlayer, bool isDisplayModel ) {

        // A request to re-elect the player replaced in this same frame is dropped. For example,
        // switching A to B and then B to A in one frame leaves B current, because the second call
        // finds A in _oldPlayer.
        if( electPlayer == _oldPlayer )
            yield break;

        // 今のプレイヤーがいたら
        if( _curPlayer != null ) {

            // On a swap the old player is rejected and taken off the update loop, bullets are
            // reset, the camera moves to the new player, and the new player takes over the old
            // direction.
            _oldPlayer = _curPlayer;

            _oldPlayer.Reject();
            UpdateManager.RemoveUpdatable( _oldPlayer );
            _main.Bullet.Reset();
            _main.MainCamera.ChangePlayer( electPlayer.transform.position );
            electPlayer.SetDirection( _oldPlayer.Direction );
        }

        // 新しいプレイヤーを担当
        electPlayer.Elect( _main.ItemManager.HasItemList );
        // Only the current player is added to UpdateManager here, after being elected with the
        // items currently held.
        _curPlayer = electPlayer;
        UpdateManager.AddUpdatable( _curPlayer );

        // モデルを見せる
        if( isDisplayModel ) {
            DisplayChangeModel();
        }

        // _oldPlayer is cleared after one frame, which is the window in which re-electing it is
        // blocked.
        yield return null;

        _oldPlayer = null;
    }

    /// <summary>
    /// チェンジモデルを表示する
    /// </summary>
    protected void DisplayChangeModel() {

        // This reads _curPlayer, so it must run after the new player has been assigned.
        _main.SoundMaker.PlaySE( _main.SoundMaker.seGetItem, 0.3f, 1.1f );

        // テキスト
        _main.UITextMaker.DisplaySP( _curPlayer.Data.name );

        // モデル
        _modelMaker.ShowChangePosition( _main.MainCamera.Camera.gameObject );
    }

    /// <summary>
    /// アイテム屋でアイテムを受け取ったときの処理
    /// </summary>
    /// <param name="itemType"></param>
    public void GradeUpItem( ItemType itemType ) {

        // The icon and name are looked up from ItemManager by type and shown after the item is
        // added to the list.
        Sprite sprite = _main.ItemManager.GetItemIcon( itemType );

        // アイテムを増やす
        _main.ItemManager.AddItemList( itemType );

        // テキスト
        _main.UITextMaker.Display( sprite, _main.ItemManager.GetItemName( itemType ) );
    }

    #endregion

    /// <summary>
    /// リセット
    /// </summary>
    public void Reset() {

        // アイテムのリセット
        _main.ItemManager.ClearItemList();

        // モデル管制官のリセット
        _modelMaker.Reset();

        // 現在のプレイヤーをデフォルトにする
        _curPlayer.Reset();

        // 残り数表示を活性化
        ActivateLifeCounters( true );

        // ガチャのリセット
        _playerGachaMaker.Reset();
        // Every gacha maker is reset after the life counters are turned on, so unlocked machines
        // are laid out again for the setup phase.
        _itemGachaMaker.Reset();
        _storeGachaMaker.Reset();

        // 生存中のプレイヤーを立たせる
        foreach( PlayerController player in _liveList ) {

            // The current player was reset above and is not woken. Every other live player calls
            // WakeUp.
            if( player != _curPlayer ) {

                player.WakeUp();
            }
        }
    }

    /// <summary>
    /// 開演
    /// </summary>
    public void BeginGame() {

        // 生存中の人々を整列させる
        AlignPlayers();

        // 残り数表示を非活性化
        ActivateLifeCounters( false );

        // モデルを初期化する
        _modelMaker.Reset();

        // ガチャを閉じる
        _playerGachaMaker.BeginGame();
        // Item and store machines are closed along with the player machines when play starts.
        _itemGachaMaker.BeginGame();
        _storeGachaMaker.BeginGame();

        // 現在のプレイヤーの命を削る
        if( _curPlayer.Life > 0 ) {
            // Life is only lowered while it is positive, so it never goes below 0 here.
            _curPlayer.Life--;
        }

        // 現在以外の生きているプレイヤーを座らせる
        foreach( PlayerController player in _liveList ) {

            if( player != _curPlayer ) {
                // Every live player except the current one gets Die at game start.
                player.Die();
            }
        }
    }

    // 残り数表示の活性状態をコントロール
    protected void ActivateLifeCounters( bool val ) {
        // This toggles the counter on every live player, including the current one.
        foreach( PlayerController player in _liveList ) {
            player.ActivateLifeCounter = val;
        }
    }

    /// <summary>
    /// プレイヤーをマージする
    /// </summary>
    protected void MargePlayers() {

        // Clearing the list first means nothing left from an earlier run is destroyed twice.
        _removeList.Clear();

        // ●現在のプレイヤーとマージ
        foreach( PlayerController player in _liveList ) {

            // Players that share the current player's data give their lives to it. For example, a
            // current player with life 2 plus another live player with the same data and life 3
            // leaves the current player at 5, and the other is destroyed.
            if( _curPlayer == player ) {
            }
            else if( _curPlayer.Data == player.Data ) {

                _curPlayer.Life += player.Life;
                _removeList.Add( player );
            }
        }

        // ●現在以外のプレイヤーをマージ
        foreach( PlayerData playerData in _playerManager.PlayerDataList ) {

            // The current player's data is skipped here because the first loop already merged it.
            if( playerData == _curPlayer.Data ) {
            }
            else {
                bool foundFirst = false;
                PlayerController firstPlayer = null;

                foreach( PlayerController player in _liveList ) {

                    if( playerData == player.Data ) {

                        if( !foundFirst ) {
                            firstPlayer = player;
                            foundFirst = true;
                        }
                        else {

                            // For other data, the first match in _liveList keeps everything. Two
                            // live players with lives 1 and 2 become one player with life 3.
                            firstPlayer.Life += player.Life;
                            _removeList.Add( player );
                        }
                    }
                }
            }
        }

        // 削除
        foreach( PlayerController removePlayer in _removeList ) {
            // Destruction waits until after the loops because DestroyPlayer removes from
            // _liveList, which cannot change during a foreach over it.
            DestroyPlayer( removePlayer );
        }
        _removeList.Clear();
    }

    /// <summary>
    /// 生き残りを整列させる
    /// </summary>
    protected void AlignPlayers() {

        // -マージする
        MargePlayers();

        // -定数
        float xDefault = 8.0f;
        // Benched players stand in pairs along z at -7 and -12. There are 7 such columns 7 apart
        // in x starting at 8, and after 14 players the next block starts 15 further back at z =
        // -22.
        float zDefault = -7.0f;
        float xMargin = 7.0f;
        float zMargin = -5.0f;
        int zCountMax = 2;          // Zを何回移動したら、折り返すか
        int xCountMax = 7;          // Xを何回移動したら、折り返すか

        // -Local変数    
        int zCount = 0;
        int xCount = 0;
        Vector3 pos = new Vector3( xDefault, 0.0f, zDefault );

        // 整列
        foreach( PlayerController player in _liveList ) {

            // The current player is skipped, so it keeps its own position and takes no grid slot.
            if( player == _curPlayer ) {
            }
            else {

                player.SetPosition( pos );

                ++zCount;

                // Z方向へ折り返し
                if( zCount >= zCountMax ) {
                    zCount = 0;
                    // For example, the second player stands at (8, -12), which finishes a column,
                    // so the third player stands at (15, -7).
                    pos.x += xMargin;
                    pos.z = zDefault;

                    ++xCount;

                    // X方向に折り返し
                    if( xCount >= xCountMax ) {
                        xCount = 0;
                        pos.x = xDefault;
                        zDefault += -15.0f;
                        pos.z = zDefault;
                    }
                }
                else {
                    pos.z += zMargin;
                }
            }
        }
    }

    #region CREATE THE SAVE DATA

    /// <summary>
    /// 生きているプレイヤーのセーブデータをセットする
    /// </summary>
    /// <param name="playerDataList"></param>
    public void SetPlayerSaveData( List<PlayerSaveData> playerDataList ) {

        // The caller's list is cleared and refilled, so any earlier contents are lost.
        playerDataList.Clear();

        foreach( PlayerController player in _liveList ) {

            // 死んでる人はセーブしない
            if( player.Life < 1 ) {
                // Players with life below 1 are left out of the save, so they are not respawned on
                // load.
                continue;
            }

            // セーブデータ
            PlayerSaveData data = new PlayerSaveData();
            data.type = player.Data.type;
            data.life = player.Life;
            playerDataList.Add( data );
        }

    }

    /// <summary>
    /// ガチャのセーブデータをセットする
    /// </summary>
    /// <param name="gachaDataList"></param>
    public void SetGachaSaveData( List<GachaSaveData> gachaDataList ) {

        // Entries are written as all player machines, then item machines, then store machines.
        // Only player machines record a last dispensed player.
        gachaDataList.Clear();

        // プレイヤーガチャ
        foreach( PlayerGachaController gacha in _playerGachaMaker.GachaList ) {

            // セーブするデータを用意
            GachaSaveData data = new GachaSaveData();
            data.id = gacha.GachaData.id;
            // The saved unlock flag comes from PlayedUnlockAnim. On load it is passed back as
            // isUnlock to SetParams.
            data.isUnlock = gacha.PlayedUnlockAnim;
            data.lastSpitPlayer = gacha.LastSpitPlayer;
            gachaDataList.Add( data );
        }

        // アイテムガチャ
        foreach( ItemGachaController gacha in _itemGachaMaker.GachaList ) {

            // セーブするデータを用意
            GachaSaveData data = new GachaSaveData();
            data.id = gacha.GachaData.id;
            data.isUnlock = gacha.PlayedUnlockAnim;
            gachaDataList.Add( data );
        }

        // 道具屋
        foreach( StoreGachaController gacha in _storeGachaMaker.GachaList ) {

            // セーブするデータを用意
            GachaSaveData data = new GachaSaveData();
            data.id = gacha.GachaData.id;
            data.isUnlock = gacha.PlayedUnlockAnim;
            gachaDataList.Add( data );
        }
    }

    #endregion

    #region LOAD DATA

    /// <summary>
    /// ゲーム開始直前のプレイヤーを落ちてこさせる
    /// </summary>
    /// <param name="saveData"></param>
    protected void LoadPlayers( MainSaveData saveData ) {

        // セーブされたプレイヤーのリスト
        List<PlayerSaveData> dataList = saveData.playerDataList;

        // セーブされたプレイヤーを出現させる
        Vector3 pos = Vector3.one;
        // Saved players start and end at z = -700 for the spit.
        pos.z = -700;

        // The outer loop runs over the player data list, so players spawn in data order, not save
        // order. One controller is made for each matching save entry.
        foreach( PlayerData playerData in _playerManager.PlayerDataList ) {

            foreach( PlayerSaveData data in dataList ) {

                if( playerData.type == data.type ) {

                    PlayerController controller =  CreateOne( playerData, pos, pos );
                    // The saved life replaces whatever life CreateOne set.
                    controller.Life = data.life;

                    // 現在のプレイヤーは入れ替える
                    if( playerData.type == saveData.curPlayerType ) {
                        // The saved current player is elected without the change display and
                        // placed at the origin.
                        ChangePlayer( controller, false );
                        controller.SetPosition( Vector3.zero );
                    }
                }
            }
        }

        // 整列
        AlignPlayers();
    }

    #endregion
}
