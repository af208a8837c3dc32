/*
 * Spawns pooled breakable buildings. Init makes three group presets and calls Reset, which
 * recycles every live building and places a block on each side of the start line. While a
 * non-training game runs, Update places a random group 70 units ahead each time the player moves
 * 40 units forward. TakeBuilding and DieBuil move buildings between the live and dead lists and
 * register or unregister them with UpdateManager.
 */
using UnityEngine;
using System.Collections.Generic;

/*
 * 建物（障害物、壊せる）をSTART周りと進む先に生やす
 */
public class CityMaker : MonoBehaviour {

	//STARTラインはガチャの一番前からこの先（YardLineControllerと同じ）
	protected const float START_MARGIN = 25f;
	//進む先のこの距離に生やす
	protected const float CREATE_DISTANCE = 70f;
	//この距離進むごとに生やす
	protected const float CREATE_INTERVAL = 40f;
	//建物どうしの隙間
	protected const float BUIL_MARGIN = 1.5f;
	//伸びる時間
	protected const float GLOWTH_DURATION = 0.4f;

	//建物の雛形（BoxColliderを持つ1の大きさの箱、BuildingController付き）
	public GameObject prefab;

	protected MainController _main;

	protected List<CityGroup> _groupList = new List<CityGroup>();
	/// <summary>
	/// TakeBuilding moves a building from dead to live and DieBuil from live to dead, so each
	/// building made here sits in one of the two lists.
	/// </summary>
	protected List<BuildingController> _liveList = new List<BuildingController>();
	protected List<BuildingController> _deadList = new List<BuildingController>();
	/// <summary>
	/// Scratch copy of the live list for Reset, so the loop stays valid if a reset building removes
	/// itself through DieBuil.
	/// </summary>
	protected List<BuildingController> _resetList = new List<BuildingController>();

	//次に生やすプレイヤーのZ
	protected float _nextZ;

	public void Init () {
		_main = MainController.Instance;

		// Presets as grid columns × rows, building size and despawn distance. A house block is 3 ×
		// 2 buildings of 4 × 3 × 4.
		_groupList.Add(CreateGroup(BuilType.HOUSE, 3, 2, new Vector3(4f, 3f, 4f), 40f));
		_groupList.Add(CreateGroup(BuilType.BUILDING, 2, 2, new Vector3(5f, 8f, 5f), 50f));
		_groupList.Add(CreateGroup(BuilType.TOWER, 1, 1, new Vector3(6f, 14f, 6f), 60f));

		Reset();
	}

	protected CityGroup CreateGroup (BuilType builType, int countW, int countH, Vector3 size, float distance) {
		CityGroup group = new CityGroup();
		group.builType = builType;
		group.countW = countW;
		group.countH = countH;
		group.size = size;
		group.distance = distance;
		return group;
	}

	//全部消して、STARTの両脇に建て直す
	public void Reset () {
		_resetList.Clear();
		_resetList.AddRange(_liveList);
		foreach (BuildingController buil in _resetList) {
			buil.Reset();
		}

		// The start line sits START_MARGIN past the frontmost gacha machine, and the first spawn
		// waits until the player reaches it.
		float startZ = _main.PlayerMaker.MaxGachaZ + START_MARGIN;
		_nextZ = startZ;

		//トレーニング中は建てない
		if (_main.IsTraining) {
			return;
		}
		// Houses go 22 to the left and office buildings 24 to the right, 10 further ahead, rising
		// 0.2 s and 0.4 s after the start.
		CreateCity(_groupList[0], new Vector3(_main.PlayerPos.x - 22f, 0f, startZ), 0.2f);
		CreateCity(_groupList[1], new Vector3(_main.PlayerPos.x + 24f, 0f, startZ + 10f), 0.4f);
	}

	void Update () {
		// Nothing spawns before the game is both playing and begun, or during training.
		if (!_main.IsPlay || !_main.IsBegin || _main.IsTraining) {
			return;
		}
		if (_main.PlayerPos.z < _nextZ) {
			return;
		}
		// The next threshold counts from the player's current z, so a player already past _nextZ
		// triggers only one spawn.
		_nextZ = _main.PlayerPos.z + CREATE_INTERVAL;

		CityGroup group = _groupList[Random.Range(0, _groupList.Count)];
		// The random sideways offset is clamped to the background rectangle, so blocks stay on the
		// ground area.
		float x = Mathf.Clamp(_main.PlayerPos.x + Random.Range(-30f, 30f), _main.BgRect.xMin, _main.BgRect.xMax);
		CreateCity(group, new Vector3(x, 0f, _main.PlayerPos.z + CREATE_DISTANCE), 0f);
	}

	//グループを中心posに並べて生やす
	protected void CreateCity (CityGroup group, Vector3 pos, float delay) {
		float w = group.size.x + BUIL_MARGIN;
		float h = group.size.z + BUIL_MARGIN;
		// The grid is centred on pos. A house block has w = 4 + 1.5 = 5.5, so its three columns
		// sit at pos.x − 5.5, pos.x and pos.x + 5.5, and its two rows at pos.z ∓ 2.75.
		Vector3 basePos = pos - new Vector3(w * (group.countW - 1) / 2f, 0f, h * (group.countH - 1) / 2f);

		for (int i = 0; i < group.countW; i++) {
			for (int j = 0; j < group.countH; j++) {
				BreakObjInitSetting setting = new BreakObjInitSetting();
				setting.initPos = basePos + new Vector3(w * i, 0f, h * j);

				//プレイヤーから見てこの位置よりdistance離れると消える
				Vector3 d = setting.initPos - _main.PlayerPos;
				// Limits widen only on the side where the building lies. A house 70 ahead with
				// distance 40 gets limitUp 110 and limitDown −40.
				setting.limitUp = Mathf.Max(d.z, 0f) + group.distance;
				setting.limitDown = -group.distance;
				setting.limitRight = Mathf.Max(d.x, 0f) + group.distance;
				setting.limitLeft = Mathf.Min(d.x, 0f) - group.distance;

				// Ground footprint centred on the building, x and z from the group size.
				Rect rect = new Rect(setting.initPos.x - group.size.x / 2f, setting.initPos.z - group.size.z / 2f, group.size.x, group.size.z);
				// Each step along the diagonal adds 0.05 s of delay, so a block rises in a ripple
				// from one corner.
				TakeBuilding().StartRun(group.builType, group.size, rect, GLOWTH_DURATION, delay + (i + j) * 0.05f, setting);
			}
		}
	}

	protected BuildingController TakeBuilding () {
		BuildingController buil;
		// Reuses the most recently dead building first. New ones are made under this object and
		// get SetParams only once.
		if (_deadList.Count > 0) {
			buil = _deadList[_deadList.Count - 1];
			_deadList.RemoveAt(_deadList.Count - 1);
		}
		else {
			buil = Instantiate(prefab).GetComponent<BuildingController>();
			buil.transform.parent = transform;
			buil.SetParams(this);
		}
		buil.gameObject.SetActive(true);
		_liveList.Add(buil);
		UpdateManager.AddUpdatable(buil);
		return buil;
	}

	public void DieBuil (BuildingController buil) {
		// Remove returns false for a building that is not live, so a second DieBuil call is
		// ignored.
		if (!_liveList.Remove(buil)) {
			return;
		}
		_deadList.Add(buil);
		UpdateManager.RemoveUpdatable(buil);
	}
}
