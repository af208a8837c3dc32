using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// キャラクターのデータマネージャー
/// </summary>
public class PlayerDataManager : MonoBehaviour {

    // プレハブ（全キャラクター共通）
    public GameObject goPlayer;
    public GameObject goModel;

    protected PlayerMuzzleDataManager _muzzleManager;
    protected bool _isDefBear;

    // 全キャラクター（デフォルトを含む）
    protected List<PlayerData> _playerDataList = new List<PlayerData>();

    public PlayerData defaultPlayer;
    protected PlayerData _defHuman;
    protected PlayerData _defBear;
    public PlayerData gon1;
    public PlayerData rhino1;
    public PlayerData drone1;
    public PlayerData rodeo1;
    public PlayerData bront1;
    public PlayerData frog1;
    public PlayerData human2;
    public PlayerData bug1;
    public PlayerData gon2;
    public PlayerData bear1;
    public PlayerData dragon1;
    public PlayerData metal1;
    public PlayerData tombo1;
    public PlayerData snake1;
    public PlayerData manmoth1;
    public PlayerData dog1;
    public PlayerData shark1;
    public PlayerData rhino2;
    public PlayerData lion1;
    public PlayerData bront2;
    public PlayerData stego1;
    public PlayerData drone2;
    public PlayerData tombo2;
    public PlayerData bear2;
    public PlayerData anomalo1;
    public PlayerData dragon2;
    public PlayerData ptera1;
    public PlayerData frog2;
    public PlayerData wani1;
    public PlayerData bug2;
    public PlayerData dog2;
    public PlayerData manmoth2;
    public PlayerData penguin1;
    public PlayerData hunmer1;
    public PlayerData rodeo2;
    public PlayerData stego2;
    public PlayerData metal2;
    public PlayerData nessie1;
    public PlayerData snake2;
    public PlayerData appache1;
    public PlayerData trike1;
    public PlayerData ptera2;
    public PlayerData drone3;
    public PlayerData whale1;
    public PlayerData rhino3;
    public PlayerData trex1;
    public PlayerData trike2;
    public PlayerData fox1;
    public PlayerData nessie2;
    public PlayerData wani2;
    public PlayerData penguin2;
    public PlayerData diatrima1;

    public List<PlayerData> PlayerDataList {
        get { return _playerDataList; }
    }

    // ベアちゃん（牛）がデフォルトに選ばれているか
    public bool IsDefBear {
        get { return _isDefBear; }
    }

    /// <summary>
    /// キャラクターのデータづくり
    /// </summary>
    public void CreatePlayerData( MainSaveData loadData, PlayerMuzzleDataManager muzzleManager ) {

        _muzzleManager = muzzleManager;
        _muzzleManager.CreateMuzzleData();

        // 1.3以降のセーブならその選択を、それ以前なら一度だけ抽選する
        if( loadData.isUpdate1_3 ) {
            _isDefBear = loadData.isDefBear;
        }
        else {
            _isDefBear = Random.Range( 0, 2 ) == 0;
        }

        // デフォルト（残機は無限）
        _defHuman = Create( PlayerType.DEFAULT, "HUMAN", -1 );
        _defBear = Create( PlayerType.DEFAULT_BEAR, "BEAR", -1 );
        defaultPlayer = _isDefBear ? _defBear : _defHuman;

        // ガチャから出るキャラクター
        gon1 = Create( PlayerType.GON1, "GON", 3 );
        rhino1 = Create( PlayerType.RHINO1, "RHINO", 3 );
        drone1 = Create( PlayerType.DRONE1, "DRONE", 3 );
        rodeo1 = Create( PlayerType.RODEO1, "RODEO", 3 );
        bront1 = Create( PlayerType.BRONT1, "BRONT", 3 );
        frog1 = Create( PlayerType.FROG1, "FROG", 3 );
        human2 = Create( PlayerType.HUMAN2, "HUMAN II", 3 );
        bug1 = Create( PlayerType.BUG1, "BUG", 3 );
        gon2 = Create( PlayerType.GON2, "GON II", 3 );
        bear1 = Create( PlayerType.BEAR1, "BEAR", 3 );
        dragon1 = Create( PlayerType.DRAGON1, "DRAGON", 3 );
        metal1 = Create( PlayerType.METAL1, "METAL", 3 );
        tombo1 = Create( PlayerType.TOMBO1, "TOMBO", 3 );
        snake1 = Create( PlayerType.SNAKE1, "SNAKE", 3 );
        manmoth1 = Create( PlayerType.MANMOTH1, "MANMOTH", 3 );
        dog1 = Create( PlayerType.DOG1, "DOG", 3 );
        shark1 = Create( PlayerType.SHARK1, "SHARK", 3 );
        rhino2 = Create( PlayerType.RHINO2, "RHINO II", 3 );
        lion1 = Create( PlayerType.LION1, "LION", 3 );
        bront2 = Create( PlayerType.BRONT2, "BRONT II", 3 );
        stego1 = Create( PlayerType.STEGO1, "STEGO", 3 );
        drone2 = Create( PlayerType.DRONE2, "DRONE II", 3 );
        tombo2 = Create( PlayerType.TOMBO2, "TOMBO II", 3 );
        bear2 = Create( PlayerType.BEAR2, "BEAR II", 3 );
        anomalo1 = Create( PlayerType.ANOMALO1, "ANOMALO", 3 );
        dragon2 = Create( PlayerType.DRAGON2, "DRAGON II", 3 );
        ptera1 = Create( PlayerType.PTERA1, "PTERA", 3 );
        frog2 = Create( PlayerType.FROG2, "FROG II", 3 );
        wani1 = Create( PlayerType.WANI1, "WANI", 3 );
        bug2 = Create( PlayerType.BUG2, "BUG II", 3 );
        dog2 = Create( PlayerType.DOG2, "DOG II", 3 );
        manmoth2 = Create( PlayerType.MANMOTH2, "MANMOTH II", 3 );
        penguin1 = Create( PlayerType.PENGUIN1, "PENGUIN", 3 );
        hunmer1 = Create( PlayerType.HUNMER1, "HUNMER", 3 );
        rodeo2 = Create( PlayerType.RODEO2, "RODEO II", 3 );
        stego2 = Create( PlayerType.STEGO2, "STEGO II", 3 );
        metal2 = Create( PlayerType.METAL2, "METAL II", 3 );
        nessie1 = Create( PlayerType.NESSIE1, "NESSIE", 3 );
        snake2 = Create( PlayerType.SNAKE2, "SNAKE II", 3 );
        appache1 = Create( PlayerType.APPACHE1, "APPACHE", 3 );
        trike1 = Create( PlayerType.TRIKE1, "TRIKE", 3 );
        ptera2 = Create( PlayerType.PTERA2, "PTERA II", 3 );
        drone3 = Create( PlayerType.DRONE3, "DRONE III", 3 );
        whale1 = Create( PlayerType.WHALE1, "WHALE", 3 );
        rhino3 = Create( PlayerType.RHINO3, "RHINO III", 3 );
        trex1 = Create( PlayerType.TREX1, "TREX", 3 );
        trike2 = Create( PlayerType.TRIKE2, "TRIKE II", 3 );
        fox1 = Create( PlayerType.FOX1, "FOX", 3 );
        nessie2 = Create( PlayerType.NESSIE2, "NESSIE II", 3 );
        wani2 = Create( PlayerType.WANI2, "WANI II", 3 );
        penguin2 = Create( PlayerType.PENGUIN2, "PENGUIN II", 3 );
        diatrima1 = Create( PlayerType.DIATRIMA1, "DIATRIMA", 3 );

        // 他のアプリから来たキャラクター
        rodeo1.isCrossOver = true;
        rodeo2.isCrossOver = true;
        rodeo1.modelLightingFlag = true;
        rodeo2.modelLightingFlag = true;
    }

    protected PlayerData Create( PlayerType type, string name, int life ) {

        PlayerData data = new PlayerData();
        data.type = type;
        data.name = name;
        data.life = life;
        data.prefab = goPlayer;
        data.model = goModel;
        data.muzzleDataList = _muzzleManager.MuzzleDataList;

        // ガチャのキャラクターは個別のリーダーボードを持つ
        if( life > 0 ) {
            data.leaderBordID = type.ToString();
        }

        _playerDataList.Add( data );
        return data;
    }
}
