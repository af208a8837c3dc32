/*
 * Spawns enemy groups on timers and pools enemy objects for reuse. Init builds the level tables
 * from sibling data components and passes them to EnemySelectManager. It then creates one enemy
 * for every entry of the data list through the normal spawn path before Reset clears the live and
 * dead lists and resets every created enemy. While play is running, Update launches a normal group
 * each wave interval and, outside training, a boss group on a separate random timer. DieEnemy
 * moves an enemy back to the pool, and CreateEnemy reuses pooled objects by prefab before
 * instantiating new ones.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyMaker : MonoBehaviour {

	//画面に出せる最大数 (超えると生成しない）
	protected const int DISPLAY_COUNT_MAX = 70;

	//敵生成の間隔
	protected float _interval = 0f;
	//ボス生成の間隔
	protected float _bossInterval = 0f;

	//ボス生成が始まっているかどうか
	protected bool _startCreateBoss = false;

	//全ての敵
	protected List<EnemyController> _allEnemys = new List<EnemyController>();
	//生きている敵
	protected List<EnemyController> _liveEnemys = new List<EnemyController>();
	//倒された敵
	protected List<EnemyController> _deadEnemys = new List<EnemyController>();

	/// <summary>
	/// Cached in Init, so Init must run before Update or any spawn.
	/// </summary>
	protected MainController _main;

	protected EnemySelectManager _selectManager;
	protected EnemyPositionManager _positionManager;

	//現在のボスのカウント(いる数)
	protected int _bossCount = 0;

	protected Transform _stage;
	protected Transform _pool;

	protected BreakObjInitSetting _initSetting = new BreakObjInitSetting();

	//Liveな敵のリスト（外に公開）
	public List<EnemyController> LiveEnemies {
		get {
			return _liveEnemys;
		}
	}

	//現在のレベル
	public int CurLevel {
		get {
			return _selectManager.CurLevel;
		}
	}

	//現在のウェーブのカウント
	public int CurWaveCount {
		get {
			return _selectManager.CurWaveCount;
		}
	}

	/// <summary>
	/// The data managers must fill their data before EnemySelectManager.Init receives the lists,
	/// and the position manager must be ready before any CreateEnemy call.
	/// </summary>
	public void Init () {
		_main = MainController.Instance;

		_positionManager = GetComponent<EnemyPositionManager>();
		_positionManager.Init();

		_stage = transform.Find("Alive");
		_pool = transform.Find("Dead");

		EnemyDataManager enemyDataManager = GetComponent<EnemyDataManager>();
		enemyDataManager.SetEnemyData();

		EnemyLevelDataManager levelMaker = GetComponent<EnemyLevelDataManager>();
		List<EnemyLevelData> levelDataList = levelMaker.SetLevelData(enemyDataManager);

		EnemyTrainingLevelDataManager training = GetComponent<EnemyTrainingLevelDataManager>();
		List<EnemyLevelData> trainingLevelDataList = training.SetLevelData(enemyDataManager);

		BossLevelDataManager bossMaker = GetComponent<BossLevelDataManager>();
		List<BossLevelData> bossLevelDataList = bossMaker.SetLevelData(enemyDataManager);

		_selectManager = GetComponent<EnemySelectManager>();
		_selectManager.Init(trainingLevelDataList, levelDataList, bossLevelDataList);

		//今ある全ての敵を配備しておく

		foreach (EnemyData eData in enemyDataManager.AllDataList) {
			CreateEnemy(eData);
		}

		// Reset also sets the target list and resets the selector, so the selector has a current
		// level before the first Update.
		Reset();
	}

	//ゲーム開始時にリセットを呼んでリセットスタートの処理をかませる
	public void Reset () {
		// Both lists are emptied, but _allEnemys keeps every object ever created so that each one
		// is reset.
		_liveEnemys.Clear();
		_deadEnemys.Clear();
		foreach (EnemyController enemy in _allEnemys) {
			enemy.Reset();
		}

		SwitchLevelList();
		_bossCount = 0;
		_startCreateBoss = false;
	}

	//ゲーム開始時、もしくはトレーニングモードが始まったとき、終わったときにリストを入れ替える
	public void SwitchLevelList () {
		// A short 0.1 s start delay makes the first group appear almost as soon as play begins,
		// instead of after a full wave interval.
		_interval = 0.1f;
		_bossInterval = 0.1f;

		_selectManager.SwitchLevelList();
		_selectManager.Reset();
	}
	
	// Update is called once per frame
	void Update () {
		if (!_main.IsPlay) {
			return;
		}

		if (!_main.IsBegin) {
			return;
		}


		// When the timer runs out, it is reloaded with the current wave's interval before the
		// group is made, and the countdown is scaled by the game's time scale.
		if (_interval <= 0f) {
			_interval = _selectManager.LaunchInterval;
			CreateEnemyGroup(false);
		}

		_interval -= Time.deltaTime * _main.TimeScale;


		//以下はボスの処理

		if (_main.IsTraining) {
			return;
		}

		// The boss timer starts only once the current boss level has groups, and it starts from a
		// fresh random interval, so the first boss comes a full interval later rather than at
		// once.
		if (!_startCreateBoss) {
			if (_selectManager.CurBossLevelData == null || _selectManager.CurBossLevelData.groupList.Count < 1) {
				return;
			}
			_bossInterval = _selectManager.LaunchBossInterval;
			_startCreateBoss = true;
		}
		if (_bossInterval <= 0f) {
			_bossInterval = _selectManager.LaunchBossInterval;
			CreateEnemyGroup(true);
		}

		_bossInterval -= Time.deltaTime * _main.TimeScale;
	}


	//敵のグループを生成する
	protected void CreateEnemyGroup (bool isBoss) {

		//EnemySelectManagerに今出せる敵のグループを聞く
		EnemyGroupData curGroup = _selectManager.ChooseGroup(isBoss);

		if (curGroup == null) {
			return;
		}

		//出現位置をPositionManagerに聞く
		DirectionType selDType = _positionManager.ChooseDirectionType(curGroup.posType, curGroup.isDown, curGroup.onlyDown);
		Vector3 basePos = _positionManager.GetBasePosition(selDType, curGroup.widthScopeMin, curGroup.widthScopeMax);
		// members and memberCounts are parallel lists; for example, members [dogA] with counts
		// [14] makes 14 spawn attempts, each with its own fresh position.
		for (int i = 0; i < curGroup.members.Count; i++) {
			for (int j = 0; j < curGroup.memberCounts[i]; j++) {
				// _initSetting is one shared object, rewritten before each CreateEnemy call, which
				// reads it.
				_initSetting = _positionManager.CreateInitSetting(_initSetting, curGroup, selDType, basePos, curGroup.members[i].zMargin);
				CreateEnemy(curGroup.members[i]);
			}
		}
	}

	//敵を生成する
	protected void CreateEnemy (EnemyData newEnemyData) {

		//数制限オーバーのためナシ
		if (newEnemyData.isBoss && _selectManager.CurBossLevelData != null && _bossCount >= _selectManager.CurBossLevelData.maxCount) {
			return;
		}

		//画面に出る敵の限界数を超えてしまうとき
		if (_liveEnemys.Count >= DISPLAY_COUNT_MAX) {
			return;
		}

		//この敵が画面に出る敵の制限数を超えていたら出さない
		int liveCount = 0;
		foreach (EnemyController enemy in _liveEnemys) {
			// The per-type limit counts live enemies that share this exact EnemyData reference.
			if (newEnemyData == enemy.EnemyData) {
				liveCount++;
			}
		}
		if (liveCount >= newEnemyData.displayCountLimit) {
			return;
		}

		if (newEnemyData.isStageOutDie) {
			// Enemies flagged isStageOutDie are skipped when their spawn x lies outside the
			// background rectangle.
			if (_initSetting.initPos.x < _main.BgRect.xMin || _initSetting.initPos.x > _main.BgRect.xMax) {
				return;
			}
		}

		//追加分も計算
		_initSetting.limitUp += newEnemyData.limitDistanceExteH;
		_initSetting.limitDown -= newEnemyData.limitDistanceExteH;
		_initSetting.limitRight += newEnemyData.limitDistanceExteW;
		_initSetting.limitLeft -= newEnemyData.limitDistanceExteW;

		//死んでる敵の中から探してみる
		EnemyController needsEnemy = null;
		foreach (EnemyController dEnemy in _deadEnemys) {
			// Pooled objects are matched by prefab, not by EnemyData, so a pooled enemy can
			// restart with a different data entry that shares its prefab.
			if (dEnemy.EnemyData.prefab == newEnemyData.prefab) {
				needsEnemy = dEnemy;
				break;
			}
		}

		//あったら使い回し
		if (needsEnemy != null) {
			_deadEnemys.Remove(needsEnemy);
			StartEnemy(needsEnemy, newEnemyData);
			return;
		}

		//なかったら新規作成
		GameObject newEnemy = GameObject.Instantiate(newEnemyData.prefab);
		EnemyController newController = newEnemy.GetComponent<EnemyController>();
		
		newController.SetParams(this);
		_allEnemys.Add(newController);

		StartEnemy(newController, newEnemyData);
	}

	//敵をスタートさせる
	protected void StartEnemy (EnemyController enemy, EnemyData enemyData) {
		enemy.gameObject.SetActive(true);

		enemy.StartRun(enemyData, _initSetting);

		enemy.transform.parent = _stage;
		_liveEnemys.Add(enemy);
		// Registering here pairs with RemoveUpdatable in DieEnemy, so only live enemies receive
		// updates.
		UpdateManager.AddUpdatable(enemy);

		//もしBOSSだった場合
		if (enemyData.isBoss) {
			if (_main.IsBegin) {
				_main.UITextMaker.DisplayWord("BOSS IS COMING !!", true, true, _main.UIColor.ORANGE, true);
			}
			_bossCount++;

			//もしはじめてのBOSSだったとき
			if (_bossCount == 1) {
				// The noise starts with the first boss alive and stops when the boss count falls
				// back to zero in DieEnemy.
				_main.SoundMaker.StartNoise(true);
			}
		}
	}

	//死なせる
	public void DieEnemy (EnemyController deadEnemy) {

		deadEnemy.gameObject.SetActive(false);

		// Reparenting to the Dead container together with the list move keeps the object available
		// to CreateEnemy's pool search.
		deadEnemy.transform.parent = _pool;

		_liveEnemys.Remove(deadEnemy);
		_deadEnemys.Add(deadEnemy);
		
		//更新ループから外す
		UpdateManager.RemoveUpdatable(deadEnemy);


		//もしボスだったら
		if (deadEnemy.EnemyData.isBoss) {
			_bossCount--;
			
			if (_bossCount == 0) {
				_main.SoundMaker.StartNoise(false);
			}
		}
	}

}
