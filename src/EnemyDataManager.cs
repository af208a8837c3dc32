/*
 * Defines the enemy types as data. Each public EnemyData field is one entry, and SetEnemyData
 * fills in all of them in a single pass. The method first appends the entries to _allDataList,
 * which AllDataList exposes. It then binds each entry to one of the prefabs assigned in the
 * inspector. Finally, block by block, it sets material, animation scale, speed, health, score and
 * break particle, plus optional jump, zigzag or muzzle settings. Shared assets come from the
 * MainController singleton, so SetEnemyData must run after MainController.Instance and its
 * MaterialManager, Particle and MuzzleManager exist, and before anything reads the entries or the
 * list.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyDataManager : MonoBehaviour
{
    /// <summary>
    /// Cached MainController.Instance. It is set only at the top of SetEnemyData and stays null
    /// until that call, so any new code that uses it must run after SetEnemyData.
    /// </summary>
    protected MainController _main;

    /// <summary>
    /// Prefab references filled in through the Unity inspector. Several entries point at the same
    /// prefab; for example, all four lapter entries use goLapter. Swapping one reference here
    /// therefore changes every entry bound to it, and an unassigned reference leaves those entries
    /// with a null prefab.
    /// </summary>
    [SerializeField] protected GameObject goDogWalk;
    [SerializeField] protected GameObject goDogRun;
    [SerializeField] protected GameObject goLapter;
    [SerializeField] protected GameObject goPenguinSmall;
    [SerializeField] protected GameObject goPenguinBig;
    [SerializeField] protected GameObject goCarWagon;
    [SerializeField] protected GameObject goCarSedan;
    [SerializeField] protected GameObject goBird;
    [SerializeField] protected GameObject goFlogSmall;
    [SerializeField] protected GameObject goFlogBig;
    [SerializeField] protected GameObject goSnake;
    [SerializeField] protected GameObject goHumvieSide;
    [SerializeField] protected GameObject goHumvieRotate;
    [SerializeField] protected GameObject goHumvieFront;
    [SerializeField] protected GameObject goAnomalo;
    [SerializeField] protected GameObject goAnomaloBig;
    [SerializeField] protected GameObject goLion;
    [SerializeField] protected GameObject goBear;
    [SerializeField] protected GameObject goBearMissile;
    [SerializeField] protected GameObject goApache;
    [SerializeField] protected GameObject goTlack;
    [SerializeField] protected GameObject goManmothBig;
    [SerializeField] protected GameObject goManmothSmall;
    [SerializeField] protected GameObject goTrex;
    [SerializeField] protected GameObject goTrooperWalk;
    [SerializeField] protected GameObject goTrooperRun;
    [SerializeField] protected GameObject goCanon;
    [SerializeField] protected GameObject goCanonBarrier;
    [SerializeField] protected GameObject goSpider;
    [SerializeField] protected GameObject goNemesis;

    /// <summary>
    /// Empty until SetEnemyData runs. Each call appends all 49 entries again, so two calls leave 98
    /// items, with every entry appearing twice.
    /// </summary>
    protected List<EnemyData> _allDataList = new List<EnemyData>();
    /// <summary>
    /// Hands out the field itself rather than a copy, so a caller that adds or removes items
    /// changes this manager's list.
    /// </summary>
    public List<EnemyData> AllDataList { get { return _allDataList; } }

    /// <summary>
    /// Field initializers create each object when the component is constructed. A reference taken
    /// before SetEnemyData therefore points at the same object that the method fills in later.
    /// </summary>
    public EnemyData dogA = new EnemyData();
    public EnemyData dogB = new EnemyData();
    public EnemyData dogC = new EnemyData();
    public EnemyData lapterA = new EnemyData();
    public EnemyData lapterB = new EnemyData();
    public EnemyData lapterC = new EnemyData();
    public EnemyData lapterD = new EnemyData();
    public EnemyData penguinT = new EnemyData();
    public EnemyData penguinA = new EnemyData();
    public EnemyData penguinB = new EnemyData();
    public EnemyData penguinC = new EnemyData();
    public EnemyData carA = new EnemyData();
    public EnemyData carB = new EnemyData();
    public EnemyData carC = new EnemyData();
    public EnemyData birdA = new EnemyData();
    public EnemyData birdB = new EnemyData();
    public EnemyData flogA = new EnemyData();
    public EnemyData flogB = new EnemyData();
    public EnemyData flogC = new EnemyData();
    public EnemyData flogD = new EnemyData();
    public EnemyData snakeA = new EnemyData();
    public EnemyData snakeB = new EnemyData();
    public EnemyData humvieA = new EnemyData();
    public EnemyData humvieB = new EnemyData();
    public EnemyData humvieC = new EnemyData();
    public EnemyData anomaloA = new EnemyData();
    public EnemyData anomaloB = new EnemyData();
    public EnemyData lionT = new EnemyData();
    public EnemyData lionA = new EnemyData();
    public EnemyData lionB = new EnemyData();
    public EnemyData bearA = new EnemyData();
    public EnemyData bearB = new EnemyData();
    public EnemyData bearC = new EnemyData();
    public EnemyData apacheA = new EnemyData();
    public EnemyData apacheB = new EnemyData();
    public EnemyData tlackA = new EnemyData();
    public EnemyData tlackB = new EnemyData();
    public EnemyData manmothA = new EnemyData();
    public EnemyData manmothB = new EnemyData();
    public EnemyData manmothC = new EnemyData();
    public EnemyData trexA = new EnemyData();
    public EnemyData trooperA = new EnemyData();
    public EnemyData trooperB = new EnemyData();
    public EnemyData trooperC = new EnemyData();
    public EnemyData trooperD = new EnemyData();
    public EnemyData canonA = new EnemyData();
    public EnemyData canonB = new EnemyData();
    public EnemyData spiderA = new EnemyData();
    public EnemyData nemesisA = new EnemyData();

    /// <summary>
    /// Runs as three fixed phases: register every entry in the list, bind prefabs, then configure
    /// each entry. The configuration blocks only assign fields on objects that already exist, so
    /// their order among themselves does not matter. The order of the Add calls alone fixes each
    /// entry's position in AllDataList.
    /// </summary>
    public void SetEnemyData()
    {
        // Read once here and dereferenced in nearly every later step. If Instance is null, the
        // first configuration block throws NullReferenceException, after the list and prefabs have
        // already been set.
        _main = MainController.Instance;

        // Insertion order becomes list index: dogA is at 0, lapterA at 3, and nemesisA at 48.
        // Inserting a new entry in the middle shifts every index after it, which matters to any
        // consumer that picks entries by position.
        _allDataList.Add(dogA);
        _allDataList.Add(dogB);
        _allDataList.Add(dogC);
        _allDataList.Add(lapterA);
        _allDataList.Add(lapterB);
        _allDataList.Add(lapterC);
        _allDataList.Add(lapterD);
        _allDataList.Add(penguinT);
        _allDataList.Add(penguinA);
        _allDataList.Add(penguinB);
        _allDataList.Add(penguinC);
        _allDataList.Add(carA);
        _allDataList.Add(carB);
        _allDataList.Add(carC);
        _allDataList.Add(birdA);
        _allDataList.Add(birdB);
        _allDataList.Add(flogA);
        _allDataList.Add(flogB);
        _allDataList.Add(flogC);
        _allDataList.Add(flogD);
        _allDataList.Add(snakeA);
        _allDataList.Add(snakeB);
        _allDataList.Add(humvieA);
        _allDataList.Add(humvieB);
        _allDataList.Add(humvieC);
        _allDataList.Add(anomaloA);
        _allDataList.Add(anomaloB);
        _allDataList.Add(lionT);
        _allDataList.Add(lionA);
        _allDataList.Add(lionB);
        _allDataList.Add(bearA);
        _allDataList.Add(bearB);
        _allDataList.Add(bearC);
        _allDataList.Add(apacheA);
        _allDataList.Add(apacheB);
        _allDataList.Add(tlackA);
        _allDataList.Add(tlackB);
        _allDataList.Add(manmothA);
        _allDataList.Add(manmothB);
        _allDataList.Add(manmothC);
        _allDataList.Add(trexA);
        _allDataList.Add(trooperA);
        _allDataList.Add(trooperB);
        _allDataList.Add(trooperC);
        _allDataList.Add(trooperD);
        _allDataList.Add(canonA);
        _allDataList.Add(canonB);
        _allDataList.Add(spiderA);
        _allDataList.Add(nemesisA);

        // Variant entries reuse a base prefab and are told apart by the settings below. dogB and
        // dogC share goDogRun, humvieA and humvieC share goHumvieFront, and manmothA and manmothC
        // share goManmothBig.
        dogA.prefab = goDogWalk;
        dogB.prefab = goDogRun;
        dogC.prefab = goDogRun;
        lapterA.prefab = goLapter;
        lapterB.prefab = goLapter;
        lapterC.prefab = goLapter;
        lapterD.prefab = goLapter;
        penguinT.prefab = goPenguinSmall;
        penguinA.prefab = goPenguinSmall;
        penguinB.prefab = goPenguinSmall;
        penguinC.prefab = goPenguinBig;
        carA.prefab = goCarWagon;
        carB.prefab = goCarSedan;
        carC.prefab = goCarWagon;
        birdA.prefab = goBird;
        birdB.prefab = goBird;
        flogA.prefab = goFlogSmall;
        flogB.prefab = goFlogSmall;
        flogC.prefab = goFlogBig;
        flogD.prefab = goFlogBig;
        snakeA.prefab = goSnake;
        snakeB.prefab = goSnake;
        humvieA.prefab = goHumvieFront;
        humvieB.prefab = goHumvieRotate;
        humvieC.prefab = goHumvieFront;
        anomaloA.prefab = goAnomalo;
        anomaloB.prefab = goAnomaloBig;
        lionT.prefab = goLion;
        lionA.prefab = goLion;
        lionB.prefab = goLion;
        bearA.prefab = goBear;
        bearB.prefab = goBear;
        bearC.prefab = goBearMissile;
        apacheA.prefab = goApache;
        apacheB.prefab = goApache;
        tlackA.prefab = goTlack;
        tlackB.prefab = goTlack;
        manmothA.prefab = goManmothBig;
        manmothB.prefab = goManmothSmall;
        manmothC.prefab = goManmothBig;
        trexA.prefab = goTrex;
        trooperA.prefab = goTrooperWalk;
        trooperB.prefab = goTrooperWalk;
        trooperC.prefab = goTrooperRun;
        trooperD.prefab = goTrooperRun;
        canonA.prefab = goCanon;
        canonB.prefab = goCanonBarrier;
        spiderA.prefab = goSpider;
        nemesisA.prefab = goNemesis;

        //犬A normal - 1
        dogA.material = _main.MaterialManager.enemy1;
        // Fields a block does not set keep whatever EnemyData gives them by default. dogA, for
        // instance, never sets hp, unlike lapterA onward.
        dogA.animScale = 1.4f;
        dogA.speed = 13;
        dogA.score = 1;
        dogA.particle = _main.Particle.dataEnemyBreak1;

        //犬B middle
        dogB.material = _main.MaterialManager.enemy1;
        dogB.animScale = 1;
        dogB.speed = 27;
        dogB.score = 1;
        dogB.particle = _main.Particle.dataEnemyBreak1;

        //犬C hard - 1
        dogC.material = _main.MaterialManager.enemy3;
        // dogC pairs the enemy3 material with displayCountLimit and chaseSpeed, as most enemy3
        // entries in this method do. Its score of 3 is triple that of dogA and dogB.
        dogC.displayCountLimit = 5;
        dogC.chaseSpeed = 1.5f;
        dogC.animScale = 1;
        dogC.speed = 20;
        dogC.score = 3;
        dogC.particle = _main.Particle.dataEnemyBreak1;

        //ラプターA　normal
        lapterA.material = _main.MaterialManager.enemy1;
        lapterA.animScale = 0.6f;
        lapterA.speed = 10;
        lapterA.hp = 2;
        lapterA.score = 3;
        lapterA.particle = _main.Particle.dataEnemyBreak2;

        //ラプターB　middle - 1
        lapterB.material = _main.MaterialManager.enemy1;
        lapterB.animScale = 1f;
        lapterB.speed = 20;
        lapterB.hp = 2;
        lapterB.score = 3;
        lapterB.particle = _main.Particle.dataEnemyBreak2;

        //ラプターC　middle - 2
        lapterC.material = _main.MaterialManager.enemy1;
        lapterC.animScale = 1.5f;
        lapterC.speed = 27;
        lapterC.hp = 2;
        lapterC.score = 3;
        lapterC.particle = _main.Particle.dataEnemyBreak2;

        //ラプターD　hard - 1
        lapterD.material = _main.MaterialManager.enemy3;
        // lapterD differs from lapterC by the enemy3 material, displayCountLimit 3, chaseSpeed
        // 0.6, speed 22 instead of 27, and a doubled score of 6. Its hp of 2 and its particle are
        // unchanged.
        lapterD.displayCountLimit = 3;
        lapterD.chaseSpeed = 0.6f;
        lapterD.animScale = 1.5f;
        lapterD.speed = 22;
        lapterD.hp = 2;
        lapterD.score = 6;
        lapterD.particle = _main.Particle.dataEnemyBreak2;

        //ペンギンT　normal
        penguinT.material = _main.MaterialManager.enemy1;
        penguinT.animScale = 1;
        penguinT.speed = 15;
        penguinT.hp = 1;
        penguinT.score = 1;
        penguinT.particle = _main.Particle.dataEnemyBreak1;

        //ペンギンA　middle - 1
        penguinA.material = _main.MaterialManager.enemy1;
        penguinA.animScale = 2.3f;
        penguinA.speed = 22;
        penguinA.hp = 1;
        penguinA.score = 1;
        penguinA.particle = _main.Particle.dataEnemyBreak1;

        //ペンギンB　hard - 1
        EnemyZigzagData ezB = new EnemyZigzagData();
        ezB.angles = new float[2] {50f, -50f};
        ezB.duration = 0.3f;
        ezB.interval = 0.3f;
        ezB.ease = DG.Tweening.Ease.Linear;

        penguinB.material = _main.MaterialManager.enemy2;
        penguinB.animScale = 3.4f;
        penguinB.speed = 24;
        penguinB.hp = 1;
        penguinB.score = 2;
        penguinB.particle = _main.Particle.dataEnemyBreak1;
        penguinB.zigzagData = ezB;

        //車A normal
        carA.material = _main.MaterialManager.enemy1;
        carA.animScale = 1;
        carA.speed = 15;
        carA.hp = 3;
        carA.score = 5;
        carA.particle = _main.Particle.dataEnemyBreak2;

        //車B middle - 1
        carB.material = _main.MaterialManager.enemy1;
        carB.animScale = 1;
        carB.speed = 25;
        carB.hp = 4;
        carB.score = 8;
        carB.particle = _main.Particle.dataEnemyBreak2;

        //車C hard - 2
        EnemyZigzagData ezC = new EnemyZigzagData();
        ezC.angles = new float[2] {30f, -30f};
        ezC.duration = 0.35f;
        ezC.interval = 0.35f;
        ezC.ease = DG.Tweening.Ease.InOutSine;

        carC.material = _main.MaterialManager.enemy2;
        carC.animScale = 1;
        carC.speed = 22;
        carC.hp = 4;
        carC.score = 15;
        carC.particle = _main.Particle.dataEnemyBreak2;
        carC.zigzagData = ezC;

        //カラスA　normal
        birdA.material = _main.MaterialManager.enemy1;
        birdA.animScale = 1;
        birdA.speed = 16;
        birdA.particle = _main.Particle.dataEnemyBreak1;
        birdA.score = 1;

        //カラスB hard - 1
        birdB.material = _main.MaterialManager.enemy3;
        birdB.displayCountLimit = 40;
        birdB.chaseSpeed = 0.5f;
        birdB.animScale = 1;
        birdB.speed = 16;
        birdB.particle = _main.Particle.dataEnemyBreak1;
        birdB.score = 2;

        //カエルA　normal
        EnemyJumpData ejA = new EnemyJumpData();
        ejA.duration = 0.27f;
        ejA.interval = 0.2f;

        flogA.material = _main.MaterialManager.enemy1;
        flogA.animScale = 1;
        flogA.speed = 20;
        flogA.jumpData = ejA;
        flogA.particle = _main.Particle.dataEnemyBreak1;
        flogA.score = 1;

        //カエルC middle - 2
        flogC.material = _main.MaterialManager.enemy1;
        flogC.animScale = 1;
        flogC.speed = 25;
        flogC.jumpData = ejA;
        flogC.hp = 8;
        flogC.score = 10;
        flogC.particle = _main.Particle.dataEnemyBreak3;

        //カエルB hard - 2
        EnemyJumpData ejD = new EnemyJumpData();
        // ejD has an interval of 0.0, unlike ejA's 0.2, and is paired with a four-angle zigzag.
        // ezD sets no interval, so that field keeps EnemyData's default.
        ejD.duration = 0.27f;
        ejD.interval = 0.0f;
        EnemyZigzagData ezD = new EnemyZigzagData();
        ezD.angles = new float[4] {0f, 90f, 0f, -90f};
        ezD.duration = 0.1f;
        ezD.ease = DG.Tweening.Ease.OutCubic;

        flogB.material = _main.MaterialManager.enemy2;
        flogB.animScale = 1;
        flogB.speed = 20;
        flogB.jumpData = ejD;
        // flogB is the only entry given both jumpData and zigzagData. It also sets no hp.
        flogB.zigzagData = ezD;
        flogB.particle = _main.Particle.dataEnemyBreak1;
        flogB.score = 2;

        //ヘビA normal
        snakeA.material = _main.MaterialManager.enemy1;
        // Both snake entries set displayCountLimit 20 without a chaseSpeed. This shows that
        // displayCountLimit is configured independently of chase settings.
        snakeA.displayCountLimit = 20;
        snakeA.animScale = 1f;
        snakeA.speed = 13;
        snakeA.hp = 3;
        snakeA.score = 3;
        snakeA.particle = _main.Particle.dataEnemyBreak2;

        //ヘビB hard - 2
        snakeB.material = _main.MaterialManager.enemy2;
        snakeB.displayCountLimit = 20;
        snakeB.animScale = 3f;
        snakeB.speed = 27;
        snakeB.hp = 3;
        snakeB.score = 5;
        snakeB.particle = _main.Particle.dataEnemyBreak2;


        //ハンビーA normal
        BulletData bdH = new BulletData();
        bdH.isFlush = true;
        bdH.rotateSpeed = 2000;
        bdH.prefab = _main.MuzzleManager.goEnemyBullet;
        bdH.material = _main.MaterialManager.orangeSuper;
        bdH.particle = _main.Particle.dataBigBulletBreak;
        bdH.trailParticle = _main.Particle.dataTrailBullet;
        bdH.trailPos.z = -1f;
        bdH.changeParticleColor = true;
        bdH.speed = 17f;
        bdH.damage = 3;

        // mdH is assigned to both humvieA and humvieC. Editing this block changes both entries,
        // and humvieB uses its own mdH2 instead.
        MuzzleData mdH = new MuzzleData();
        mdH.rapidCount = 3;
        mdH.rapidInterval = 0.5f;
        mdH.restInterval = 1f;
        mdH.bulletData = bdH;

        humvieA.material = _main.MaterialManager.enemy1;
        humvieA.displayCountLimit = 6;
        humvieA.animScale = 1f;
        humvieA.speed = 10;
        humvieA.muzzleData = mdH;
        humvieA.hp = 15;
        humvieA.score = 25;
        humvieA.particle = _main.Particle.dataEnemyBreak3;

        //ハンビーC hard - 1
        humvieC.material = _main.MaterialManager.enemy3;
        humvieC.displayCountLimit = 5;
        humvieC.chaseSpeed = 0.8f;
        humvieC.animScale = 1;
        humvieC.speed = 15;
        humvieC.muzzleData = mdH;
        humvieC.hp = 15;
        humvieC.score = 25;
        humvieC.particle = _main.Particle.dataEnemyBreak3;

        //ハンビーB middle -1
        BulletData bdH2 = new BulletData();
        bdH2.isFlush = true;
        bdH2.rotateSpeed = 2000;
        bdH2.prefab = _main.MuzzleManager.goEnemyBullet;
        bdH2.material = _main.MaterialManager.orangeSuper;
        bdH2.particle = _main.Particle.dataBigBulletBreak;
        bdH2.trailParticle = _main.Particle.dataTrailBullet;
        bdH2.trailPos.z = -1f;
        bdH2.changeParticleColor = true;
        bdH2.speed = 17f;
        bdH2.damage = 3;

        MuzzleData mdH2 = new MuzzleData();
        mdH2.rapidCount = 5;
        mdH2.rapidInterval = 0.2f;
        mdH2.restInterval = 1f;
        mdH2.bulletData = bdH2;

        humvieB.material = _main.MaterialManager.enemy1;
        // humvieB matches humvieA in hp, score, speed and particle. The differences are the mdH2
        // muzzle, displayCountLimit 3 instead of 6, and the goHumvieRotate prefab.
        humvieB.displayCountLimit = 3;
        humvieB.animScale = 1f;
        humvieB.speed = 10;
        humvieB.muzzleData = mdH2;
        humvieB.hp = 15;
        humvieB.score = 25;
        humvieB.particle = _main.Particle.dataEnemyBreak3;

        //アノマロΩ normal
        anomaloA.material = _main.MaterialManager.enemy1;
        anomaloA.animScale = 1.2f;
        anomaloA.speed = 10;
        anomaloA.hp = 4;
        anomaloA.score = 8;
        anomaloA.particle = _main.Particle.dataEnemyBreak2;

        //ライオンA middle
        lionA.material = _main.MaterialManager.enemy1;
        lionA.animScale = 1;
        lionA.speed = 27;
        lionA.hp = 8;
        lionA.score = 25;
        lionA.particle = _main.Particle.dataEnemyBreak3;

        //ライオンT normal
        lionT.material = _main.MaterialManager.enemy1;
        lionT.animScale = 1;
        lionT.speed = 33;
        lionT.hp = 8;
        lionT.score = 25;
        lionT.particle = _main.Particle.dataEnemyBreak3;

        //熊A normal
        bearA.material = _main.MaterialManager.enemy1;
        bearA.animScale = 1;
        bearA.speed = 18;
        bearA.hp = 8;
        bearA.score = 20;
        bearA.particle = _main.Particle.dataEnemyBreak3;

        //熊B hard - 2
        EnemyZigzagData ezB2 = new EnemyZigzagData();
        ezB2.angles = new float[2] {45f, -45f};
        ezB2.duration = 0.5f;
        ezB2.interval = 0.5f;
        ezB2.ease = DG.Tweening.Ease.Linear;

        bearB.material = _main.MaterialManager.enemy2;
        bearB.animScale = 3f;
        bearB.speed = 25;
        bearB.hp = 8;
        bearB.score = 30;
        bearB.particle = _main.Particle.dataEnemyBreak3;
        bearB.zigzagData = ezB2;

        //アパッチA normal
        BulletData bdA = new BulletData();
        bdA.isFlush = true;
        bdA.rotateSpeed = 2000;
        bdA.prefab = _main.MuzzleManager.goEnemyBullet;
        bdA.material = _main.MaterialManager.orangeSuper;
        bdA.particle = _main.Particle.dataBigBulletBreak;
        bdA.trailParticle = _main.Particle.dataTrailBullet;
        bdA.trailPos.z = -1f;
        bdA.changeParticleColor = true;
        bdA.speed = 90f;
        bdA.damage = 2;
        bdA.limitDistance = 100f;
        bdA.isFlush = false;
        bdA.trailParticle = null;

        // Shared by apacheA and apacheB. rapidCount 1 with rest and rapid intervals of 0.1 gives
        // the shortest cycle of any muzzle here.
        MuzzleData mdA = new MuzzleData();
        mdA.rapidCount = 1;
        mdA.rapidInterval = 0.1f;
        mdA.restInterval = 0.1f;
        mdA.bulletData = bdA;

        apacheA.material = _main.MaterialManager.enemy1;
        apacheA.animScale = 1f;
        apacheA.speed = 18;
        apacheA.hp = 10;
        apacheA.score = 100;
        apacheA.muzzleData = mdA;
        apacheA.particle = _main.Particle.dataEnemyBreak4;
        // zMargin is set only on apacheA, apacheB, manmothA, tlackA, tlackB and trexA. Every other
        // entry keeps the default.
        apacheA.zMargin = 40;

        //アパッチB hard - 1
        apacheB.material = _main.MaterialManager.enemy3;
        // apacheB widens both limitDistanceExteW and limitDistanceExteH to 20, while apacheA sets
        // neither. The two entries share mdA.
        apacheB.displayCountLimit = 2;
        apacheB.limitDistanceExteW = 20f;
        apacheB.limitDistanceExteH = 20f;
        apacheB.chaseSpeed = 0.5f;
        apacheB.animScale = 1;
        apacheB.speed = 18;
        apacheB.hp = 10;
        apacheB.score = 150;
        apacheB.muzzleData = mdA;
        apacheB.particle = _main.Particle.dataEnemyBreak4;
        apacheB.zMargin = 40;

        //マンモスA normal
        manmothA.material = _main.MaterialManager.enemy1;
        manmothA.animScale = 1;
        // Because 2.5f is accepted, speed holds fractional values. The integer literals used in
        // other blocks are widened to it.
        manmothA.speed = 2.5f;
        manmothA.hp = 30;
        manmothA.score = 50;
        manmothA.particle = _main.Particle.dataEnemyBreak4;
        manmothA.zMargin = 10;

        //マンモスB normal
        manmothB.material = _main.MaterialManager.enemy1;
        // manmothB is a small-prefab variant: animScale 4 with hp 4 and score 5, against
        // manmothA's hp 30 and score 50. Both move at 2.5.
        manmothB.animScale = 4f;
        manmothB.speed = 2.5f;
        manmothB.hp = 4;
        manmothB.score = 5;
        manmothB.particle = _main.Particle.dataEnemyBreak1;

        //トラックA
        tlackA.material = _main.MaterialManager.enemy1;
        tlackA.animScale = 1;
        tlackA.speed = 32;
        tlackA.hp = 30;
        tlackA.score = 100;
        tlackA.particle = _main.Particle.dataEnemyBreak4;
        tlackA.zMargin = 20f;

        //トラックB
        EnemyZigzagData ezT = new EnemyZigzagData();
        ezT.angles = new float[2] {20f, -20f};
        ezT.duration = 1f;
        ezT.interval = 1f;
        ezT.ease = DG.Tweening.Ease.InOutSine;

        tlackB.material = _main.MaterialManager.enemy2;
        tlackB.animScale = 1;
        tlackB.speed = 35;
        tlackB.hp = 30;
        tlackB.score = 150;
        tlackB.particle = _main.Particle.dataEnemyBreak4;
        tlackB.zMargin = 20f;
        tlackB.zigzagData = ezT;

        //トルーパーA normal
        BulletData bdT = new BulletData();
        bdT.isFlush = true;
        bdT.rotateSpeed = 2000;
        bdT.prefab = _main.MuzzleManager.goEnemyBullet;
        bdT.material = _main.MaterialManager.orangeSuper;
        bdT.particle = _main.Particle.dataBigBulletBreak;
        bdT.trailParticle = _main.Particle.dataTrailBullet;
        bdT.trailPos.z = -1f;
        bdT.changeParticleColor = true;
        bdT.speed = 17f;
        bdT.damage = 2;

        // A single shot followed by a rest interval of 3.
        MuzzleData mdT = new MuzzleData();
        mdT.rapidCount = 1;
        mdT.rapidInterval = 0.1f;
        mdT.restInterval = 3f;
        mdT.bulletData = bdT;

        trooperA.material = _main.MaterialManager.enemy1;
        // trooperA and trooperB have speed 3, while trooperC and trooperD have 15 and animScale
        // 1.2. The first pair uses goTrooperWalk and the second goTrooperRun.
        trooperA.animScale = 1;
        trooperA.speed = 3;
        trooperA.muzzleData = mdT;
        trooperA.hp = 1;
        trooperA.score = 3;
        trooperA.particle = _main.Particle.dataEnemyBreak2;

        //トルーパーC normal
        trooperC.material = _main.MaterialManager.enemy1;
        trooperC.animScale = 1.2f;
        trooperC.speed = 15;
        trooperC.muzzleData = mdT;
        trooperC.hp = 1;
        trooperC.score = 3;
        trooperC.particle = _main.Particle.dataEnemyBreak2;

        //トルーパーB middle - 1
        BulletData bdT2 = new BulletData();
        bdT2.isFlush = true;
        bdT2.rotateSpeed = 2000;
        bdT2.prefab = _main.MuzzleManager.goEnemyBullet;
        bdT2.material = _main.MaterialManager.orangeSuper;
        bdT2.particle = _main.Particle.dataBigBulletBreak;
        bdT2.trailParticle = _main.Particle.dataTrailBullet;
        bdT2.trailPos.z = -1f;
        bdT2.changeParticleColor = true;
        bdT2.speed = 17f;
        bdT2.damage = 2;

        MuzzleData mdT2 = new MuzzleData();
        mdT2.rapidCount = 2;
        mdT2.rapidInterval = 0.4f;
        mdT2.restInterval = 3f;
        mdT2.bulletData = bdT2;

        trooperB.material = _main.MaterialManager.enemy1;
        trooperB.animScale = 1;
        trooperB.speed = 3;
        trooperB.muzzleData = mdT2;
        trooperB.hp = 1;
        trooperB.score = 3;
        trooperB.particle = _main.Particle.dataEnemyBreak2;

        //トルーパーD middle - 1
        trooperD.material = _main.MaterialManager.enemy1;
        trooperD.animScale = 1.2f;
        trooperD.speed = 15;
        trooperD.muzzleData = mdT2;
        trooperD.hp = 1;
        trooperD.score = 3;
        trooperD.particle = _main.Particle.dataEnemyBreak2;

        //砲台W normal
        BulletData bdCB = new BulletData();
        bdCB.isFlush = true;
        bdCB.rotateSpeed = 2000;
        bdCB.prefab = _main.MuzzleManager.goEnemyBullet;
        bdCB.material = _main.MaterialManager.orangeSuper;
        bdCB.particle = _main.Particle.dataBigBulletBreak;
        bdCB.trailParticle = _main.Particle.dataTrailBullet;
        bdCB.trailPos.z = -1f;
        bdCB.changeParticleColor = true;
        bdCB.speed = 17f;
        bdCB.limitDistance = 40f;
        bdCB.damage = 3;

        MuzzleData mdCB = new MuzzleData();
        mdCB.rapidCount = 2;
        mdCB.rapidInterval = 0.3f;
        mdCB.restInterval = 3f;
        mdCB.bulletData = bdCB;

        canonA.material = _main.MaterialManager.enemy1;
        canonA.displayCountLimit = 3;
        // Both cannon entries set isStageOutDie and speed 0. No other entry sets isStageOutDie.
        canonA.isStageOutDie = true;
        canonA.limitDistanceExteW = 50f;
        canonA.speed = 0f;
        canonA.muzzleData = mdCB;
        canonA.hp = 20;
        canonA.score = 40;
        canonA.particle = _main.Particle.dataEnemyBreak3;

        //砲台C normal
        BulletData bdCB2 = new BulletData();
        bdCB2.isBreak = false;
        bdCB2.prefab = _main.MuzzleManager.goEnemyBulletLong;
        bdCB2.material = _main.MaterialManager.orangeSuper;
        bdCB2.particle = _main.Particle.dataBigBulletBreak;
        bdCB2.speed = 120f;
        bdCB2.damage = 3;
        bdCB2.limitDistance = 80f;

        MuzzleData mdCB2 = new MuzzleData();
        mdCB2.rapidCount = 1;
        mdCB2.rapidInterval = 0.1f;
        mdCB2.restInterval = 0.1f;
        mdCB2.bulletData = bdCB2;

        canonB.material = _main.MaterialManager.enemy1;
        canonB.displayCountLimit = 2;
        canonB.isStageOutDie = true;
        canonB.limitDistanceExteW = 15f;
        canonB.limitDistanceExteH = 20f;
        canonB.speed = 0f;
        canonB.muzzleData = mdCB2;
        canonB.hp = 4;
        canonB.score = 10;
        canonB.particle = _main.Particle.dataEnemyBreak3;

        //ペンギンΩ hard - 2
        penguinC.material = _main.MaterialManager.enemy3;
        penguinC.animScale = 1.5f;
        penguinC.speed = 18;
        // penguinC and flogD are the only entries that set speedRange and chaseSpeedRange
        // alongside speed and chaseSpeed.
        penguinC.speedRange= 6;
        penguinC.displayCountLimit = 2;
        penguinC.limitDistanceExteW = 100f;
        penguinC.limitDistanceExteH = 100f;

        penguinC.chaseSpeed = 2f;
        penguinC.chaseSpeedRange = 1f;
        penguinC.hp = 10;
        penguinC.score = 40;
        penguinC.particle = _main.Particle.dataEnemyBreak3;

        //カエルD hard - 1
        EnemyJumpData ejF = new EnemyJumpData();
        ejF.duration = 0.3f;
        ejF.interval = 0.1f;

        flogD.material = _main.MaterialManager.enemy3;
        flogD.displayCountLimit = 2;
        flogD.limitDistanceExteW = 100f;
        flogD.limitDistanceExteH = 100f;
        flogD.animScale = 0.9f;
        flogD.speed = 20;
        flogD.speedRange = 5;

        flogD.chaseSpeed = 3;
        flogD.chaseSpeedRange = 1;
        flogD.jumpData = ejF;
        flogD.hp = 8;
        flogD.score = 30;
        flogD.particle = _main.Particle.dataEnemyBreak3;

        //ライオンB hard - 1
        lionB.material = _main.MaterialManager.enemy3;
        lionB.displayCountLimit = 3;
        lionB.limitDistanceExteW = 100f;
        lionB.limitDistanceExteH = 100f;

        lionB.chaseSpeed = 0.6f;
        lionB.animScale = 1;
        lionB.speed = 22;
        lionB.hp = 8;
        lionB.score = 30;
        lionB.particle = _main.Particle.dataEnemyBreak3;

        //マンモスC hard - 3
        manmothC.isBoss = true;
        manmothC.material = _main.MaterialManager.enemy3;
        manmothC.displayCountLimit = 5;
        manmothC.limitDistanceExteW = 300f;
        manmothC.limitDistanceExteH = 300f;

        manmothC.chaseSpeed = 2f;
        // manmothC uses the same goManmothBig prefab as manmothA. The differences come from
        // animScale 10, speed 18 instead of 2.5, and hp 65.
        manmothC.animScale = 10f;
        manmothC.speed = 18;
        manmothC.hp = 65;
        manmothC.score = 300;
        manmothC.particle = _main.Particle.dataEnemyBreak4;

        //ネメシスSP hard-3
        nemesisA.isBoss = true;
        nemesisA.material = _main.MaterialManager.enemy3;
        nemesisA.displayCountLimit = 5;
        nemesisA.limitDistanceExteW = 300f;
        nemesisA.limitDistanceExteH = 300f;

        nemesisA.hp = 45;
        nemesisA.score = 200;
        nemesisA.chaseSpeed = 1f;
        nemesisA.animScale = 0.8f;
        nemesisA.speed = 28;
        nemesisA.particle = _main.Particle.dataEnemyBreak4;

        //T-REX hard-3
        trexA.isBoss = true;
        trexA.material = _main.MaterialManager.enemy3;
        trexA.displayCountLimit = 5;
        trexA.limitDistanceExteW = 300f;
        trexA.limitDistanceExteH = 300f;

        trexA.chaseSpeed = 0.8f;
        trexA.animScale = 0.8f;
        trexA.speed = 25;
        trexA.hp = 75;
        trexA.score = 300;
        trexA.particle = _main.Particle.dataEnemyBreak4;
        trexA.zMargin = 20;

        //熊C hard-3
        BulletData bdBC = new BulletData();
        bdBC.isFlush = true;
        bdBC.rotateSpeed = 2000;
        bdBC.prefab = _main.MuzzleManager.goEnemyBullet;
        bdBC.material = _main.MaterialManager.orangeSuper;
        bdBC.particle = _main.Particle.dataBigBulletBreak;
        bdBC.trailParticle = _main.Particle.dataTrailBullet;
        bdBC.trailPos.z = -1f;
        bdBC.changeParticleColor = true;
        bdBC.speed = 30f;

        MuzzleData mdBC = new MuzzleData();
        mdBC.rapidCount = 3;
        mdBC.rapidInterval = 0.1f;
        mdBC.restInterval = 1f;
        mdBC.bulletData = bdBC;

        // bearC is the only boss that has a muzzle. It also uses its own goBearMissile prefab
        // rather than goBear.
        bearC.isBoss = true;
        bearC.material = _main.MaterialManager.enemy3;
        bearC.displayCountLimit = 5;
        bearC.limitDistanceExteW = 300f;
        bearC.limitDistanceExteH = 300f;

        bearC.chaseSpeed = 1.3f;
        bearC.animScale = 1.5f;
        bearC.speed = 23f;
        bearC.hp = 35;
        bearC.score = 300;
        bearC.particle = _main.Particle.dataEnemyBreak4;
        bearC.muzzleData = mdBC;

        //スパイダーSP hard-3
        EnemyJumpData ejSP = new EnemyJumpData();
        ejSP.duration = 0.8f;
        ejSP.interval = 0.4f;

        spiderA.isBoss = true;
        spiderA.material = _main.MaterialManager.enemy3;
        spiderA.displayCountLimit = 5;
        spiderA.limitDistanceExteW = 300f;
        spiderA.limitDistanceExteH = 300f;
        spiderA.hp = 45;
        spiderA.score = 200;

        spiderA.chaseSpeed = 3f;
        spiderA.animScale = 1.5f;
        spiderA.speed = 26;
        spiderA.jumpData = ejSP;
        spiderA.particle = _main.Particle.dataEnemyBreak4;

        //アノマロΩ hard-3
        EnemyJumpData ejA2 = new EnemyJumpData();
        ejA2.duration = 2f;
        ejA2.interval = 1.2f;
        ejA2.intervalChaseSpeed = 2f;

        // anomaloB has the widest limit extents here at 400 and the longest jump duration at 2. It
        // uses the goAnomaloBig prefab, while anomaloA uses goAnomalo.
        anomaloB.isBoss = true;
        anomaloB.material = _main.MaterialManager.enemy3;
        anomaloB.displayCountLimit = 5;
        anomaloB.limitDistanceExteW = 400f;
        anomaloB.limitDistanceExteH = 400f;
        anomaloB.hp = 60;
        anomaloB.score = 300;

        anomaloB.animScale = 2f;
        anomaloB.speed = 26;
        anomaloB.jumpData = ejA2;
        anomaloB.particle = _main.Particle.dataEnemyBreak4;
    }
}
