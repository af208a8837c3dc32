/*
 * Creates the store gacha machines and lays them out after the item machines.
 * CreateGachaControllers instantiates one machine per data entry under the "StoreGachas" child,
 * reads each machine's unlock flag from the save by id, then calls Reset. Reset removes machines
 * whose item is already bought or not unlocked and places the rest in rows. BeginGame and
 * ForceCloseStore close machines where they stand.
 */
using System.Collections.Generic;
using UnityEngine;

public class StoreGachaMaker : MonoBehaviour {
	protected MainController _main;

	protected List<StoreGachaController> _allGachaControllerList = new List<StoreGachaController>();
	public List<StoreGachaController> GachaList{ get { return _allGachaControllerList; } }

	public void BeginGame(){
		foreach (StoreGachaController con in _allGachaControllerList) {
			con.Close ();
		}
	}

	public void Reset(){
		int max = 6;	//１段に並ぶガチャ数

		Vector3 pos = Vector3.zero;
		pos.z = 10f;
		//最後のアイテムガチャのZ位置から作成
		if (_main.PlayerMaker.MaxItemGachaZ >= 0f) {
			// Starts 18 units past the last item machine when its z is non-negative; otherwise it
			// starts at z = 10.
			pos.z = _main.PlayerMaker.MaxItemGachaZ + 18f;
		}
		pos.x = -8f;

		int maxY = 3;	//１列に並ぶガチャ数
		float xMargin = -7f;

		int tx = 0;
		int ty = 0;

		//ガチャコントローラー作成
		List<StoreGachaController> startGachaControllerList = new List<StoreGachaController> ();
		foreach (StoreGachaController con in _allGachaControllerList) {
			//購入済み又は未解禁
			if(_main.Buy.IsBought(con.GachaData.storeType) || !con.CheckUnlock ()){
				con.Die ();
			}else{
				startGachaControllerList.Add (con);
			}
		}

		// With six machines or fewer, each one steps 7 further along -x, so three machines sit at
		// x = -8, -15 and -22. Every sixth machine starts a new row 18 further along z at x = -8.
		foreach (StoreGachaController con in startGachaControllerList) {
			con.StartRun (pos);

			// Past six machines, every third placement shifts x a further 3.5 units along -x.
			if(startGachaControllerList.Count > max){
				//横に入りきらない量
				tx++;
				if(tx >= maxY){
					tx = 0;
					//半分ずつ縦に並ぶように
					pos.x += xMargin / 2f;

				}
			}

			ty++;
			if(ty >= max){
				ty = 0;
				tx = 0;
				pos.x = -8f;
				pos.z += 18f;
			}else{
				pos.x += xMargin;
			}
		}
	}

	public void CreateGachaControllers(List<StoreGachaData> gachaDataList, MainSaveData loadData){
		_main = MainController.Instance;
		for (int i = 0; i < gachaDataList.Count; i++) {
			//ロードデータから解禁状態を取得
			bool isUnlock = false;
			foreach(GachaSaveData sd in loadData.gachaDataList){
				// The first match by id wins; a machine with no match stays locked.
				if(gachaDataList[i].id == sd.id){
					isUnlock = sd.isUnlock;
					break;
				}
			}
			CreateGachaConOne (gachaDataList [i], i, isUnlock);
		}
		Reset ();
	}

	protected void CreateGachaConOne(StoreGachaData gachaData, int i, bool isUnlock){

		GameObject go = GameObject.Instantiate (gachaData.prefab);
		go.transform.parent = this.transform.Find ("StoreGachas");
		StoreGachaController gachaCon = go.AddComponent<StoreGachaController> ();
		gachaCon.SetParams (this, gachaData, isUnlock);
		_allGachaControllerList.Add (gachaCon);
	}

	public void ForceCloseStore(StoreType type){
		foreach (StoreGachaController con in _allGachaControllerList) {
			if (con.GachaData.storeType == type) {
				con.Close ();
			}
		}
	}
}
