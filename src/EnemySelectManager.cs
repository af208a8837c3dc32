/*
 * Tracks level, wave and boss-level progress for EnemyMaker. SwitchLevelList must choose the
 * normal or training list before Reset points everything at the first entries. Update counts down
 * the current wave. When the wave runs out, ChangeWave advances the level once its wave quota is
 * used up, picks a wave different from the last one, and shows a wave label outside training.
 * EnemyMaker reads the groups and launch intervals through ChooseGroup and the interval
 * properties.
 */
using UnityEngine;
using System.Collections.Generic;

/*
 * 現在出せる敵の中から出す敵のウェーブとグループを選択する。
 */
public class EnemySelectManager : MonoBehaviour {

	protected MainController _main;

	//トレーニング用リスト
	protected List<EnemyLevelData> _traininglevelDataList;
	//レベル別ボスリスト
	protected List<BossLevelData> _bossLevelDataList;

	//レベル別リスト
	protected List<EnemyLevelData> _levelDataList;
	//現在参照しているリスト
	protected List<EnemyLevelData> _targetLevelDataList;

	//現在のレベルのリストの参照
	protected EnemyLevelData _curLevel;

	//現在のウェーブの参照
	protected EnemyWaveData _curWave;

	//現在のボスのウェーブの参照
	protected BossLevelData _curBossLevel;

	//現在生成されているウェーブのカウント（外に公開）
	protected int _waveCount;
	//現在のレベルのカウント
	protected int _curLevelCount;
	//レベルが変わった後に発生させるウェーブのカウント
	protected int _launchWaveCount;
	
	//残りウェーブの時間
	protected float _waveTime;

	//ウェーブカウントのGetだけをする
	public int CurWaveCount {
		get {
			return _waveCount;
		}
	}

	//レベルのカウント
	public int CurLevel {
		get {
			return _curLevelCount;
		}
	}

	//現在のボスLevelデータの参照
	public BossLevelData CurBossLevelData {
		get {
			return _curBossLevel;
		}
	}

	//初期化
	public void Init (List<EnemyLevelData> trainingLevelDataList, List<EnemyLevelData> levelDataList, List<BossLevelData> bossLevelDataList) {
		_main = MainController.Instance;

		_traininglevelDataList = trainingLevelDataList;
		_levelDataList = levelDataList;
		_bossLevelDataList = bossLevelDataList;
	}

	//リトライもしくはトレーニングに切り替わったときに呼ばれる
	public void SwitchLevelList () {
		if (_main.IsTraining) {
			_targetLevelDataList = _traininglevelDataList;
		}
		else {
			_targetLevelDataList = _levelDataList;
		}
	}

	//ゲーム開始時にリセットを呼んでリセットスタートの処理をかませる
	public void Reset () {
		// -1 makes the first ChangeLevel step to index 0.
		_curLevelCount = -1;
		
		// Zero forces ChangeLevel on the first wave, because Update runs ChangeWave at once with
		// _waveTime 0.
		_launchWaveCount = 0;
		_curLevel = _targetLevelDataList[0];
		_curBossLevel = _bossLevelDataList[0];

		_waveTime = 0f;
		_waveCount = 0;
	}
	
	// Update is called once per frame
	void Update () {
		
		//ゲームスタート待ち

		if (!_main.IsBegin) {
			return;
		}

		_waveTime -= Time.deltaTime * _main.TimeScale;

		if (_waveTime <= 0f) {
			ChangeWave();
		}
	}

	//ウェーブを変える
	protected void ChangeWave () {
		//この時点ではもう生成されたあとなので、カウントは0で更新という処理
		if (_launchWaveCount == 0) {
			ChangeLevel();
		}
		// Example: a level with launchWaveCount 3 is set to 3, then reduced to 2 here; after three
		// waves the count reaches 0 and the next wave changes level.
		_launchWaveCount--;

		_curWave = ChooseWave();
		_waveTime = _curWave.waveDuration;

		if (_main.IsTraining) {
			return;
		}

		_waveCount++;

		_main.UITextMaker.DisplayWord("WAVE " + _waveCount.ToString(), true, false, _main.UIColor.BLACK, false);
	}

	//レベルを変える
	protected void ChangeLevel () {
		_curLevelCount++;

		// Past the end of the list, the last level is kept for the rest of the game; the boss list
		// below is clamped the same way.
		if (_curLevelCount >= _targetLevelDataList.Count) {
			_curLevel = _targetLevelDataList[_targetLevelDataList.Count - 1];
		}
		else {
			_curLevel = _targetLevelDataList[_curLevelCount];
		}


		if (_curLevelCount >= _bossLevelDataList.Count) {
			_curBossLevel = _bossLevelDataList[_bossLevelDataList.Count - 1];
		}
		else {
			_curBossLevel = _bossLevelDataList[_curLevelCount];
		}

		_launchWaveCount = _curLevel.launchWaveCount;
	}

	//ウェーブを選ぶ
	protected EnemyWaveData ChooseWave () {
		EnemyWaveData selWave = _curLevel.waveList[Random.Range(0, _curLevel.waveList.Count)];

		//選ばれたのが前回と同じで前回と含めて2つ以上あるばあい、もう1回乱数する
		if (_curWave != null && _curLevel.waveList.Count > 1) {
			
			// Re-rolls until the id differs from the previous wave. Reset does not clear _curWave,
			// so the first wave of a new game is also compared with the last wave of the previous
			// one.
			while (selWave.id == _curWave.id) {
				selWave = _curLevel.waveList[Random.Range(0, _curLevel.waveList.Count)];
			}
			
		}
		
		return selWave;
	}

	//グループを選ぶ
	public EnemyGroupData ChooseGroup (bool isBoss) {

		EnemyGroupData selGroup;
		if (isBoss == false) {
			// A group added several times to groupList is proportionally more likely to be chosen.
			selGroup = _curWave.groupList[Random.Range(0, _curWave.groupList.Count)];
		}
		else {
			if (_curBossLevel.groupList.Count < 1) {
				return null;
			}
			selGroup = _curBossLevel.groupList[Random.Range(0, _curBossLevel.groupList.Count)];
		}

		return selGroup;
	}

	//グループの生成間隔をとれるプロパティ
	public float LaunchInterval {
		get { return _curWave.launchInterval; }
	}

	//ボスのグループの生成間隔をとれるプロパティ
	public float LaunchBossInterval {
		// Each call draws a new random interval between the boss level's min and max.
		get { return Random.Range(_curBossLevel.intervalMin, _curBossLevel.intervalMax); }
	}
}
