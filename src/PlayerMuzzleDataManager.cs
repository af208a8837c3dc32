using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// プレイヤーのマズルのデータ（アイテムの種類ごとに1つ）
/// LINEだけ最初から撃ち、他はアイテムでグレードが上がるまで撃たない
/// </summary>
public class PlayerMuzzleDataManager : MonoBehaviour {

    protected MainController _main;

    protected List<MuzzleData> _muzzleDataList = new List<MuzzleData>();

    public List<MuzzleData> MuzzleDataList {
        get { return _muzzleDataList; }
    }

    /// <summary>
    /// マズルのデータづくり（SoundMaker、Particle、MuzzleManagerの初期化後）
    /// </summary>
    public void CreateMuzzleData() {

        _main = MainController.Instance;
        MuzzleDataManager prefabs = _main.MuzzleManager;
        SoundMaker sound = _main.SoundMaker;

        // 直線：アイテムで列が増える
        MuzzleData line = Create( ItemType.LINE, prefabs.goPlayerBullet, 3 );
        line.bulletData.muzzleSound = CreateSound( sound.seMuzzle, 0.2f );

        // ビーム：アイテムで列ができる。前のビームが消えるまで次を撃たない
        MuzzleData beam = Create( ItemType.BEAM, prefabs.goPlayerBulletBeam, 1 );
        beam.lineCount = 0;
        beam.restInterval = 1.2f;
        beam.allDeadLaunch = true;
        beam.bulletData.speed = 0f;
        beam.bulletData.damage = 3;
        beam.bulletData.isBreak = false;
        beam.bulletData.beamData = new BeamData();
        beam.bulletData.muzzleSound = CreateSound( sound.seHitBeam, 0.5f );

        // ダブル：2列の太い弾
        MuzzleData doubleShot = Create( ItemType.DOUBLE, prefabs.goPlayerBulletSuper, 0 );
        doubleShot.lineCount = 2;
        doubleShot.lineMargin = 0.8f;
        doubleShot.bulletData.damage = 2;

        // ワイド：前方に広くばらける
        MuzzleData wide = Create( ItemType.WIDE, prefabs.goPlayerBulletShortY, 0 );
        wide.angleW = -30f;
        wide.angleWAddRandom = 60f;
        wide.rapidInterval = 0.05f;

        // サイド：近い敵に向く回転砲台
        MuzzleData side = Create( ItemType.SIDE, prefabs.goPlayerBulletRotary, 0 );
        side.syncAngle = true;

        // ホーミング
        MuzzleData homing = Create( ItemType.HOMING, prefabs.goPlayerBulletHoming, 0 );
        homing.angleW = -45f;
        homing.angleWAddRandom = 90f;
        homing.bulletData.speed = 40f;
        homing.bulletData.missileData = new MissileData();
        homing.bulletData.missileData.isAlwaysNearTarget = true;
        homing.bulletData.missileData.nearTargetDistance = 30f;

        // 地雷：その場に残る。同時に置けるのはグレードの数まで
        MuzzleData mine = Create( ItemType.MINE, prefabs.goPlayerBulletMine, 0 );
        mine.launchLimit = true;
        mine.rapidInterval = 0.3f;
        mine.restInterval = 1f;
        mine.bulletData.speed = 3f;
        mine.bulletData.limitSecond = 6f;
        mine.bulletData.damage = 3;
        mine.bulletData.shakeStrength = 0.6f;
        mine.bulletData.hitSound = CreateSound( sound.seHitMine, 0.6f );

        // ロケット：重い一撃
        MuzzleData rocket = Create( ItemType.ROCKET, prefabs.goPlayerBulletRocket, 0 );
        rocket.restInterval = 0.8f;
        rocket.bulletData.speed = 45f;
        rocket.bulletData.damage = 4;
        rocket.bulletData.shakeStrength = 0.6f;
        rocket.bulletData.trailParticle = _main.Particle.dataTrailBullet;
        rocket.bulletData.hitSound = CreateSound( sound.seHitRocket, 0.6f );

        // ミサイル：敵を狙って加速する
        MuzzleData missile = Create( ItemType.MISSILE, prefabs.goPlayerBulletMissile, 0 );
        missile.restInterval = 0.8f;
        missile.bulletData.speed = 25f;
        missile.bulletData.damage = 2;
        missile.bulletData.trailParticle = _main.Particle.dataTrailBullet;
        missile.bulletData.missileData = new MissileData();
        missile.bulletData.missileData.targetingUpSpeed = 2f;
        missile.bulletData.missileData.targetingLimitSpeed = 60f;
        missile.bulletData.missileData.isResetTarget = true;

        // スタシス：当たった敵を止める
        MuzzleData stasis = Create( ItemType.STASIS, prefabs.goPlayerBulletStasis, 0 );
        stasis.restInterval = 1f;
        stasis.bulletData.stasisData = new StasisData();
        stasis.bulletData.stasisData.stayDuration = 2f;
        stasis.bulletData.hitSound = CreateSound( sound.seHitStasis, 0.5f );

        // アンチバレット：敵の弾を狙って打ち消す
        MuzzleData abb = Create( ItemType.ABB, prefabs.goPlayerBulletAnti, 0 );
        abb.bulletData.breakBullet = true;
        abb.bulletData.missileData = new MissileData();
        abb.bulletData.missileData.bulletTargetting = true;

        // サポート：敵の近くで止まって撃つ。同時に出せるのはグレードの数まで
        MuzzleData support = Create( ItemType.SUPPORT, prefabs.goPlayerBulletSupport, 0 );
        support.launchLimit = true;
        support.restInterval = 1f;
        support.bulletData.speed = 20f;
        support.bulletData.supportData = new SupportData();
        support.bulletData.supportData.muzzle = CreateOne( ItemType.LINE, prefabs.goPlayerBullet, 3 );
    }

    protected MuzzleData Create( ItemType type, GameObject prefab, int rapidCount ) {

        MuzzleData data = CreateOne( type, prefab, rapidCount );
        _muzzleDataList.Add( data );
        return data;
    }

    protected MuzzleData CreateOne( ItemType type, GameObject prefab, int rapidCount ) {

        BulletData bullet = new BulletData();
        bullet.prefab = prefab;
        bullet.playerBullet = true;
        bullet.particle = _main.Particle.dataBigBulletBreak;

        MuzzleData data = new MuzzleData();
        data.type = type;
        data.pos = new Vector3( 0f, 1f, 1f );
        data.rapidCount = rapidCount;
        data.bulletData = bullet;
        return data;
    }

    protected BulletSoundData CreateSound( SeAudioData se, float volume ) {

        BulletSoundData data = new BulletSoundData();
        data.seData = se;
        data.volume = volume;
        data.pitch = 1f;
        return data;
    }
}
