/*
 * Builds the eight normal enemy levels in a fixed order. Each SetLevel call appends one
 * EnemyLevelData, adds waves to it, and fills each wave with groups of enemies taken from
 * EnemyDataManager. CreateGroupData inserts a group into the wave's list once per chooseValue, so
 * a repeated group takes more entries, and AddEnemy adds a member type with its count.
 * SetLevelData must store the manager before any level is built, because every level reads its
 * enemies from it.
 */
using UnityEngine;
using System.Collections.Generic;

/*
 * 通常ゲームのレベルデータ（normal → middle → hard の順に強くなる）
 */
public class EnemyLevelDataManager : MonoBehaviour {

	//Dataからユニットをセットしてくるよ
	protected EnemyDataManager _enemyManager;

	//このデータマネージャーが持つレベルのデータのリスト
	protected List<EnemyLevelData> _levelDataList = new List<EnemyLevelData>();

	//敵のレベルデータのセット(EnemyMakerから呼ばれる)
	public List<EnemyLevelData> SetLevelData (EnemyDataManager enemyManager) {
		_enemyManager = enemyManager;

		// Call order sets level indexes 0 to 7; BossLevelDataManager's levels are chosen by the
		// same number.
		SetLevel_1();
		SetLevel_2();
		SetLevel_3();
		SetLevel_4();
		SetLevel_5();
		SetLevel_6();
		SetLevel_7();
		SetLevel_8();

		return _levelDataList;
	}

	//------------------以下レベルごとのデータ------------

	//normal
	protected void SetLevel_1 () {
		// Index 0 has two waves of 12 s that launch every 2.5 s, with launchWaveCount 2.
		EnemyLevelData level = CreateLevelData(2);

		EnemyWaveData wave0 = CreateWaveData(level, 12f, 2.5f, 1);
		// FREE groups here pass −1 for both rect sizes.
		AddEnemy(CreateGroupData(wave0, 1, EnemyPosType.FREE, false, -1, -1), _enemyManager.dogA, 3);
		AddEnemy(CreateGroupData(wave0, 1, EnemyPosType.WIDTH, false, 6, 20), _enemyManager.penguinT, 4);

		EnemyWaveData wave1 = CreateWaveData(level, 12f, 2.5f, 2);
		AddEnemy(CreateGroupData(wave1, 1, EnemyPosType.FREE, false, -1, -1), _enemyManager.birdA, 4);
		// Each wave in this level holds two groups of weight 1, so its group list has two entries.
		AddEnemy(CreateGroupData(wave1, 1, EnemyPosType.HEIGHT, false, 10, 6), _enemyManager.flogA, 3);
	}

	protected void SetLevel_2 () {
		EnemyLevelData level = CreateLevelData(2);

		// Index 1 keeps 12-second waves but launches every 3 s.
		EnemyWaveData wave0 = CreateWaveData(level, 12f, 3f, 1);
		AddEnemy(CreateGroupData(wave0, 1, EnemyPosType.HEIGHT, false, 10, 10), _enemyManager.lapterA, 3);
		AddEnemy(CreateGroupData(wave0, 1, EnemyPosType.WIDTH, false, 6, 20), _enemyManager.snakeA, 3);

		EnemyWaveData wave1 = CreateWaveData(level, 12f, 3f, 2);
		// One group with two types: a single carA and two dogA are paired in it.
		EnemyGroupData group10 = CreateGroupData(wave1, 1, EnemyPosType.FREE, false, -1, -1);
		AddEnemy(group10, _enemyManager.carA, 1);
		AddEnemy(group10, _enemyManager.dogA, 2);
		AddEnemy(CreateGroupData(wave1, 1, EnemyPosType.HEIGHT, false, 12, 4), _enemyManager.trooperA, 3);
	}

	protected void SetLevel_3 () {
		// Index 2 adds a third wave and 14-second waves.
		EnemyLevelData level = CreateLevelData(2);

		EnemyWaveData wave0 = CreateWaveData(level, 14f, 3f, 1);
		// HEIGHT groups of single large enemies pass 0 for both rect sizes.
		AddEnemy(CreateGroupData(wave0, 1, EnemyPosType.HEIGHT, false, 0, 0), _enemyManager.manmothA, 1);
		// chooseValue 2 puts this group into wave0's list twice, so the list has three entries,
		// two of them the anomaloA group.
		AddEnemy(CreateGroupData(wave0, 2, EnemyPosType.FREE, false, -1, -1), _enemyManager.anomaloA, 3);

		EnemyWaveData wave1 = CreateWaveData(level, 14f, 3f, 2);
		// This call and the canonB one pass a width scope of −20 to 40; every other group keeps
		// the default −100 for both ends.
		AddEnemy(CreateGroupData(wave1, 1, EnemyPosType.WIDTH, false, 0, 0, -20f, 40f), _enemyManager.canonA, 1);
		// A weighted group with isDown set, mixing one bearA with two trooperC.
		EnemyGroupData group11 = CreateGroupData(wave1, 2, EnemyPosType.FREE, true, -1, -1);
		AddEnemy(group11, _enemyManager.bearA, 1);
		AddEnemy(group11, _enemyManager.trooperC, 2);

		// The third wave launches every 3.5 s instead of 3.
		EnemyWaveData wave2 = CreateWaveData(level, 14f, 3.5f, 3);
		AddEnemy(CreateGroupData(wave2, 1, EnemyPosType.HEIGHT, false, 0, 0), _enemyManager.humvieA, 1);
		AddEnemy(CreateGroupData(wave2, 1, EnemyPosType.FREE, false, -1, -1), _enemyManager.manmothB, 3);
		AddEnemy(CreateGroupData(wave2, 1, EnemyPosType.HEIGHT, false, 0, 0), _enemyManager.tlackA, 1);
	}

	//middle
	protected void SetLevel_4 () {
		// Index 3 opens the middle tier with three waves and launchWaveCount 2.
		EnemyLevelData level = CreateLevelData(2);

		EnemyWaveData wave0 = CreateWaveData(level, 14f, 3f, 1);
		// isDown is set for this dogB group of four.
		AddEnemy(CreateGroupData(wave0, 1, EnemyPosType.FREE, true, -1, -1), _enemyManager.dogB, 4);
		AddEnemy(CreateGroupData(wave0, 1, EnemyPosType.HEIGHT, false, 10, 10), _enemyManager.penguinA, 3);

		EnemyWaveData wave1 = CreateWaveData(level, 14f, 3f, 2);
		AddEnemy(CreateGroupData(wave1, 1, EnemyPosType.HEIGHT, false, 10, 10), _enemyManager.lapterB, 3);
		AddEnemy(CreateGroupData(wave1, 1, EnemyPosType.FREE, false, -1, -1), _enemyManager.carB, 2);

		EnemyWaveData wave2 = CreateWaveData(level, 14f, 3f, 3);
		AddEnemy(CreateGroupData(wave2, 1, EnemyPosType.HEIGHT, false, 12, 4), _enemyManager.trooperB, 3);
		// The lionA group has isDown set and spawns a single enemy.
		AddEnemy(CreateGroupData(wave2, 1, EnemyPosType.FREE, true, -1, -1), _enemyManager.lionA, 1);
		AddEnemy(CreateGroupData(wave2, 1, EnemyPosType.WIDTH, false, 6, 10), _enemyManager.trooperD, 2);
	}

	protected void SetLevel_5 () {
		// From index 4 on, every level passes launchWaveCount 3.
		EnemyLevelData level = CreateLevelData(3);

		EnemyWaveData wave0 = CreateWaveData(level, 14f, 3f, 1);
		// The lapterC group has weight 2 against humvieB's 1, giving three list entries.
		AddEnemy(CreateGroupData(wave0, 2, EnemyPosType.HEIGHT, false, 10, 10), _enemyManager.lapterC, 3);
		AddEnemy(CreateGroupData(wave0, 1, EnemyPosType.HEIGHT, false, 0, 0), _enemyManager.humvieB, 1);

		EnemyWaveData wave1 = CreateWaveData(level, 14f, 3f, 2);
		// The flogC group is weighted 2 against tlackA's 1 in the same way.
		AddEnemy(CreateGroupData(wave1, 2, EnemyPosType.FREE, false, -1, -1), _enemyManager.flogC, 2);
		AddEnemy(CreateGroupData(wave1, 1, EnemyPosType.HEIGHT, false, 0, 0), _enemyManager.tlackA, 1);

		EnemyWaveData wave2 = CreateWaveData(level, 14f, 3.5f, 3);
		AddEnemy(CreateGroupData(wave2, 1, EnemyPosType.HEIGHT, false, 0, 0), _enemyManager.apacheA, 1);
		AddEnemy(CreateGroupData(wave2, 1, EnemyPosType.WIDTH, false, 0, 0, -20f, 40f), _enemyManager.canonB, 1);
		// The third wave holds three groups of weight 1: apacheA, canonB with its width scope, and
		// three dogB.
		AddEnemy(CreateGroupData(wave2, 1, EnemyPosType.FREE, true, -1, -1), _enemyManager.dogB, 3);
	}

	//hard
	protected void SetLevel_6 () {
		// Index 5 opens the hard tier with four waves, ids 1 to 4.
		EnemyLevelData level = CreateLevelData(3);

		EnemyWaveData wave0 = CreateWaveData(level, 14f, 3f, 1);
		AddEnemy(CreateGroupData(wave0, 1, EnemyPosType.FREE, true, -1, -1), _enemyManager.dogC, 3);
		AddEnemy(CreateGroupData(wave0, 1, EnemyPosType.HEIGHT, false, 10, 10), _enemyManager.penguinB, 3);

		EnemyWaveData wave1 = CreateWaveData(level, 14f, 3f, 2);
		AddEnemy(CreateGroupData(wave1, 1, EnemyPosType.FREE, true, -1, -1), _enemyManager.lapterD, 2);
		// The largest count in this level: six birdB in one FREE group.
		AddEnemy(CreateGroupData(wave1, 1, EnemyPosType.FREE, false, -1, -1), _enemyManager.birdB, 6);

		EnemyWaveData wave2 = CreateWaveData(level, 14f, 3.5f, 3);
		AddEnemy(CreateGroupData(wave2, 1, EnemyPosType.HEIGHT, false, 0, 0), _enemyManager.humvieC, 1);
		AddEnemy(CreateGroupData(wave2, 1, EnemyPosType.FREE, true, -1, -1), _enemyManager.lionB, 1);
		// Three single-enemy groups, with lionB and flogD both having isDown set.
		AddEnemy(CreateGroupData(wave2, 1, EnemyPosType.FREE, true, -1, -1), _enemyManager.flogD, 1);

		EnemyWaveData wave3 = CreateWaveData(level, 14f, 3.5f, 4);
		AddEnemy(CreateGroupData(wave3, 1, EnemyPosType.HEIGHT, false, 0, 0), _enemyManager.apacheB, 1);
		// apacheB is paired with three lapterC in the last wave.
		AddEnemy(CreateGroupData(wave3, 1, EnemyPosType.FREE, false, -1, -1), _enemyManager.lapterC, 3);
	}

	protected void SetLevel_7 () {
		// Index 6 returns to three waves.
		EnemyLevelData level = CreateLevelData(3);

		EnemyWaveData wave0 = CreateWaveData(level, 14f, 3f, 1);
		AddEnemy(CreateGroupData(wave0, 1, EnemyPosType.FREE, false, -1, -1), _enemyManager.carC, 2);
		AddEnemy(CreateGroupData(wave0, 1, EnemyPosType.WIDTH, false, 6, 20), _enemyManager.snakeB, 3);

		EnemyWaveData wave1 = CreateWaveData(level, 14f, 3f, 2);
		AddEnemy(CreateGroupData(wave1, 1, EnemyPosType.FREE, false, -1, -1), _enemyManager.flogB, 3);
		AddEnemy(CreateGroupData(wave1, 1, EnemyPosType.HEIGHT, false, 0, 0), _enemyManager.bearB, 1);

		EnemyWaveData wave2 = CreateWaveData(level, 14f, 3.5f, 3);
		AddEnemy(CreateGroupData(wave2, 1, EnemyPosType.FREE, true, -1, -1), _enemyManager.penguinC, 1);
		// Both groups in the last wave spawn a single enemy.
		AddEnemy(CreateGroupData(wave2, 1, EnemyPosType.HEIGHT, false, 0, 0), _enemyManager.tlackB, 1);
	}

	//最後のレベルはくり返される
	protected void SetLevel_8 () {
		// Index 7 is the last level and is the one repeated. Its first two waves launch every 2.5
		// s, faster than the 3 s of the hard levels before it.
		EnemyLevelData level = CreateLevelData(3);

		EnemyWaveData wave0 = CreateWaveData(level, 14f, 2.5f, 1);
		AddEnemy(CreateGroupData(wave0, 1, EnemyPosType.FREE, true, -1, -1), _enemyManager.dogC, 3);
		AddEnemy(CreateGroupData(wave0, 1, EnemyPosType.FREE, true, -1, -1), _enemyManager.lapterD, 2);

		EnemyWaveData wave1 = CreateWaveData(level, 14f, 2.5f, 2);
		AddEnemy(CreateGroupData(wave1, 1, EnemyPosType.FREE, false, -1, -1), _enemyManager.carC, 2);
		AddEnemy(CreateGroupData(wave1, 1, EnemyPosType.FREE, true, -1, -1), _enemyManager.penguinC, 1);
		// Wave id 2 holds three groups, adding five birdB beside carC and penguinC.
		AddEnemy(CreateGroupData(wave1, 1, EnemyPosType.FREE, false, -1, -1), _enemyManager.birdB, 5);

		EnemyWaveData wave2 = CreateWaveData(level, 14f, 3f, 3);
		AddEnemy(CreateGroupData(wave2, 1, EnemyPosType.HEIGHT, false, 0, 0), _enemyManager.bearB, 1);
		AddEnemy(CreateGroupData(wave2, 1, EnemyPosType.HEIGHT, false, 0, 0), _enemyManager.humvieC, 1);
		AddEnemy(CreateGroupData(wave2, 1, EnemyPosType.FREE, true, -1, -1), _enemyManager.flogD, 1);

		EnemyWaveData wave3 = CreateWaveData(level, 14f, 3f, 4);
		AddEnemy(CreateGroupData(wave3, 1, EnemyPosType.HEIGHT, false, 0, 0), _enemyManager.apacheB, 1);
		// The closing wave mixes apacheB, three snakeB in a 6 × 20 WIDTH group and two flogB.
		AddEnemy(CreateGroupData(wave3, 1, EnemyPosType.WIDTH, false, 6, 20), _enemyManager.snakeB, 3);
		AddEnemy(CreateGroupData(wave3, 1, EnemyPosType.FREE, false, -1, -1), _enemyManager.flogB, 2);
	}

	//------------------以下データ生成------------------

	//レベルデータを追加して返す
	protected EnemyLevelData CreateLevelData (int launchWaveCount) {
		// Appends at once, so a level's index is fixed when it is created, before any waves are
		// added.
		EnemyLevelData returnLevel = new EnemyLevelData();
		returnLevel.launchWaveCount = launchWaveCount;
		_levelDataList.Add(returnLevel);
		return returnLevel;
	}

	//ウェーブデータを作る（idはレベル内で別々にする）
	protected EnemyWaveData CreateWaveData (EnemyLevelData level, float waveDuration, float launchInterval, int id) {
		// Waves are appended in call order, and the ids passed here run 1, 2, 3 and so on in that
		// same order in every level.
		EnemyWaveData returnWave = new EnemyWaveData();
		returnWave.waveDuration = waveDuration;
		returnWave.launchInterval = launchInterval;
		returnWave.id = id;
		level.waveList.Add(returnWave);
		return returnWave;
	}

	//グループデータを作る（chooseValueの数だけ選ばれやすくなる）
	protected EnemyGroupData CreateGroupData (EnemyWaveData wave, int chooseValue, EnemyPosType posType, bool isDown,
	                                          float rectWidth, float rectHeight, float widthScopeMin=-100f,
	                                          float widthScopeMax=-100f) {
		EnemyGroupData returnGroup = new EnemyGroupData();
		// Adds the same object chooseValue times, so chooseValue 2 gives two list entries. With 0
		// the group is added nowhere but is still returned and filled.
		for (int i = 0; i < chooseValue; i++) {
			wave.groupList.Add(returnGroup);
		}
		returnGroup.posType = posType;
		returnGroup.isDown = isDown;
		returnGroup.rectWidth = rectWidth;
		returnGroup.rectHeight = rectHeight;
		returnGroup.widthScopeMin = widthScopeMin;
		// −100 is the default for both scope ends when a call gives none.
		returnGroup.widthScopeMax = widthScopeMax;
		return returnGroup;
	}

	//グループに敵を追加する
	protected void AddEnemy (EnemyGroupData group, EnemyData enemyData, int count) {
		// members and memberCounts are parallel lists: entry k of one pairs with entry k of the
		// other.
		group.members.Add(enemyData);
		group.memberCounts.Add(count);
	}
}
