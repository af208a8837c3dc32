/*
 * Builds the training levels. Each SetLevel_ method appends one level, and each of its waves has a
 * single group of one enemy type. The Create helpers attach each new object to its parent's list
 * as they build it, so the level list is complete once SetLevelData returns it. Because the wave
 * quota is always 1, training moves to the next level after every wave and stays on the last one.
 */
using UnityEngine;
using System.Collections.Generic;

/*
 * トレーニング時のレベルデータ
 */
public class EnemyTrainingLevelDataManager : MonoBehaviour {
	
	//Dataからユニットをセットしてくるよ
	protected EnemyDataManager _enemyManager;
	
	//このデータマネージャーが持つレベルのデータのリスト
	protected List<EnemyLevelData> _levelDataList = new List<EnemyLevelData>();
	
	//敵のレベルデータのセット(EnemyManagerから呼ばれる)
	public List<EnemyLevelData> SetLevelData (EnemyDataManager enemyManager) {
		_enemyManager = enemyManager;
		
		SetLevel_1();
		SetLevel_2();
		SetLevel_3();

		return _levelDataList;
	}

	//------------------以下レベルごとのデータ------------

	protected void SetLevel_1 () {

		// A quota of 1 wave means the selector moves on to the next level after a single wave.
		EnemyLevelData level0 = CreateLevelData(1);

		//2つあるから2倍になる
		EnemyWaveData wave00 = CreateWaveData(level0, 10.0f, 6f, 1);
		// Rectangle 6×30 selects fixed placement, and a scope of 75 to 75 makes both offsets
		// exactly 75, so side spawns sit 75 units along z from the player.
		EnemyGroupData group000 = CreateGroupData(wave00, 1, EnemyPosType.WIDTH, false, 6, 30, 75, 75);
		AddEnemy(group000, _enemyManager.dogA, 14);

		EnemyWaveData wave01 = CreateWaveData(level0, 10.0f, 6f, 2);
		EnemyGroupData group010 = CreateGroupData(wave01, 1, EnemyPosType.WIDTH, false, 6, 30, 75, 75);
		AddEnemy(group010, _enemyManager.penguinT, 14);
	}

	protected void SetLevel_2 () {
		
		EnemyLevelData level0 = CreateLevelData(1);
		
		EnemyWaveData wave00 = CreateWaveData(level0, 6, 5f, 3);
		// A rectangle of 0×0 is not the -1 automatic marker, so the enemy spawns exactly at the
		// base point, whose offset is random because the scope keeps its -100 default.
		EnemyGroupData group000 = CreateGroupData(wave00, 1, EnemyPosType.HEIGHT, false, 0, 0, 0, 0);
		AddEnemy(group000, _enemyManager.manmothA, 1);
		
	}
	
	protected void SetLevel_3 () {
		
		EnemyLevelData level0 = CreateLevelData(1);
		EnemyWaveData wave00 = CreateWaveData(level0, 6, 6f, 4);
		EnemyGroupData group000 = CreateGroupData(wave00, 1, EnemyPosType.HEIGHT, true, 0, 0, 0, 0);

		// CreateGroupData has no onlyDown parameter, so it is set afterwards; with HEIGHT this
		// makes DOWN the only possible side.
		group000.onlyDown = true;
		AddEnemy(group000, _enemyManager.lionT, 1);
		
	}

	//------------------以下データ生成------------------
	
	//指定したレベルにレベルデータを追加して返す
	protected EnemyLevelData CreateLevelData (int launchWaveCount) {
		EnemyLevelData returnLevel = new EnemyLevelData();

		//生成するウェーブの数
		returnLevel.launchWaveCount = launchWaveCount;
		_levelDataList.Add(returnLevel);

		return returnLevel;
	}
	
	//ウェーブデータを作る
	protected EnemyWaveData CreateWaveData (EnemyLevelData level, float waveDuration, float launchInterval, int id) {
		EnemyWaveData returnWave = new EnemyWaveData();
		
		returnWave.waveDuration = waveDuration;
		returnWave.launchInterval = launchInterval;
		returnWave.id = id;

		level.waveList.Add(returnWave);

		return returnWave;
	}
	
	
	//グループデータを作る  
	protected EnemyGroupData CreateGroupData (EnemyWaveData wave, int chooseValue, EnemyPosType posType, bool isDown, 
	                                          float rectWidth, float rectHeight, float widthScopeMin=-100f, 
	                                          float widthScopeMax=-100f) {
		EnemyGroupData returnGroup = new EnemyGroupData();
		
		// Adding the same group chooseValue times weights its chance in ChooseGroup's random pick.
		for (int i = 0; i < chooseValue; i++) {
			wave.groupList.Add(returnGroup);
		}

		returnGroup.posType = posType;
		returnGroup.isDown = isDown;
		returnGroup.rectWidth = rectWidth;
		returnGroup.rectHeight = rectHeight;

		returnGroup.widthScopeMin = widthScopeMin;
		returnGroup.widthScopeMax = widthScopeMax;

		return returnGroup;
	}
	
	//グループに敵を追加する
	protected void AddEnemy (EnemyGroupData group, EnemyData enemyData, int count) {
		group.members.Add(enemyData);
		group.memberCounts.Add(count);
	}
}
