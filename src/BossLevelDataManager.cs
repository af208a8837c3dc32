/*
 * Builds the boss level list in order. Each CreateLevelData call appends the next level and
 * AddBoss puts a one-boss group into it, so call order is the level number. Seven levels result:
 * the first two allow no boss, and the last takes every boss in the enemy data.
 */
using UnityEngine;
using System.Collections.Generic;

/*
 * レベルごとのボスのデータ（EnemyLevelDataManagerと同じレベルの番号で選ばれる）
 */
public class BossLevelDataManager : MonoBehaviour {

	protected EnemyDataManager _enemyManager;

	protected List<BossLevelData> _levelDataList = new List<BossLevelData>();

	//ボスのレベルデータのセット(EnemyMakerから呼ばれる)
	public List<BossLevelData> SetLevelData (EnemyDataManager enemyManager) {
		_enemyManager = enemyManager;

		//はじめの2レベルはボスなし
		CreateLevelData(0, 0f, 0f);
		// With maxCount 0 and no groups, levels 0 and 1 allow no boss.
		CreateLevelData(0, 0f, 0f);

		BossLevelData level2 = CreateLevelData(1, 10f, 20f);
		AddBoss(level2, _enemyManager.trexA);

		BossLevelData level3 = CreateLevelData(1, 15f, 25f);
		AddBoss(level3, _enemyManager.manmothC);
		AddBoss(level3, _enemyManager.trexA);

		BossLevelData level4 = CreateLevelData(1, 15f, 25f);
		AddBoss(level4, _enemyManager.bearC);
		AddBoss(level4, _enemyManager.nemesisA);

		BossLevelData level5 = CreateLevelData(1, 12f, 22f);
		AddBoss(level5, _enemyManager.spiderA);
		AddBoss(level5, _enemyManager.anomaloB);
		AddBoss(level5, _enemyManager.manmothC);

		//最後のレベルはくり返される
		BossLevelData level6 = CreateLevelData(2, 10f, 18f);
		// Every EnemyData flagged isBoss is added, in AllDataList order.
		foreach (EnemyData data in _enemyManager.AllDataList) {
			if (data.isBoss) {
				AddBoss(level6, data);
			}
		}

		return _levelDataList;
	}

	/// <summary>
	/// Appends before returning, so a level's index equals the number of levels created before it.
	/// </summary>
	protected BossLevelData CreateLevelData (int maxCount, float intervalMin, float intervalMax) {
		BossLevelData returnLevel = new BossLevelData();
		returnLevel.maxCount = maxCount;
		returnLevel.intervalMin = intervalMin;
		returnLevel.intervalMax = intervalMax;
		_levelDataList.Add(returnLevel);
		return returnLevel;
	}

	//ボス1体のグループを追加する（どの方向からも来る）
	protected void AddBoss (BossLevelData level, EnemyData enemyData) {
		// Each group holds exactly one boss (count 1), placed FREE and with isDown set.
		EnemyGroupData group = new EnemyGroupData();
		group.posType = EnemyPosType.FREE;
		group.isDown = true;
		group.members.Add(enemyData);
		group.memberCounts.Add(1);
		level.groupList.Add(group);
	}
}
