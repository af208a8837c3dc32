/*
 * Collects the bullet prefabs assigned in the Inspector into one list, with eighteen player bullet
 * prefabs followed by two enemy bullet prefabs.
 */
using System.Collections.Generic;
using UnityEngine;

public class MuzzleDataManager : MonoBehaviour {
	//プレイヤーバレット
	public GameObject goPlayerBullet;
	public GameObject goPlayerBulletHoming;
	public GameObject goPlayerBulletSuper;
	public GameObject goPlayerBulletShortY;
	public GameObject goPlayerBulletSuperShortY;
	public GameObject goPlayerBulletBeam;
	public GameObject goPlayerBulletBeamBig;
	public GameObject goPlayerBulletRotary;
	public GameObject goPlayerBulletStasis;
	public GameObject goPlayerBulletMissile;
	public GameObject goPlayerBulletRocket;
	public GameObject goPlayerBulletRocketBig;
	public GameObject goPlayerBulletMine;
	public GameObject goPlayerBulletMineBig;
	public GameObject goPlayerBulletSniper;
	public GameObject goPlayerBulletTornade;
	public GameObject goPlayerBulletAnti;
	public GameObject goPlayerBulletSupport;

	//エネミーバレット
	public GameObject goEnemyBullet;
	public GameObject goEnemyBulletLong;

	/// <summary>
	/// Entries follow the fixed order in Init, so each prefab keeps the same index in this list.
	/// </summary>
	protected List<GameObject> _allPrefabList = new List<GameObject>();
	public List<GameObject> AllPrefabList { get { return _allPrefabList; } }

	/// <summary>
	/// Clearing first lets Init run again without duplicating entries. An unassigned field still
	/// takes its slot as a null entry, so the list always ends with twenty entries and the order
	/// stays fixed.
	/// </summary>
	public void Init(){
		_allPrefabList.Clear ();
		_allPrefabList.Add (goPlayerBullet);
		_allPrefabList.Add (goPlayerBulletHoming);
		_allPrefabList.Add (goPlayerBulletSuper);
		_allPrefabList.Add (goPlayerBulletShortY);
		_allPrefabList.Add (goPlayerBulletSuperShortY);
		_allPrefabList.Add (goPlayerBulletBeam);
		_allPrefabList.Add (goPlayerBulletBeamBig);
		_allPrefabList.Add (goPlayerBulletRotary);
		_allPrefabList.Add (goPlayerBulletStasis);
		_allPrefabList.Add (goPlayerBulletMissile);
		_allPrefabList.Add (goPlayerBulletRocket);
		_allPrefabList.Add (goPlayerBulletRocketBig);
		_allPrefabList.Add (goPlayerBulletMine);
		_allPrefabList.Add (goPlayerBulletMineBig);
		_allPrefabList.Add (goPlayerBulletSniper);
		_allPrefabList.Add (goPlayerBulletTornade);
		_allPrefabList.Add (goPlayerBulletAnti);
		_allPrefabList.Add (goPlayerBulletSupport);
		_allPrefabList.Add (goEnemyBullet);
		_allPrefabList.Add (goEnemyBulletLong);
	}
}
