/*
 * Decides where an enemy appears, which way it faces and how far it may travel.
 * ChooseDirectionType picks a side at random, and GetBasePosition places a point 40 units beyond
 * the player on that side. CreateInitSetting then either scatters the enemy inside the group's
 * fixed rectangle or makes a fresh side choice with a random depth offset. FixInitSetting finally
 * writes the facing angle and travel limits relative to the player. _directionTypeList is reused
 * on every call rather than reallocated.
 */
using UnityEngine;
using System.Collections.Generic;

//敵の生成位置を管理するクラス
public class EnemyPositionManager : BreakObjPositionManager {

	protected MainController _main;

	//PosTypeによって選択される向きを入れるリスト
	protected List<DirectionType> _directionTypeList = new List<DirectionType>();
	
	//初期化
	public void Init () {
		_main = MainController.Instance;
	}


	//GroupDataを元にInitSettingを作る
	public BreakObjInitSetting CreateInitSetting (BreakObjInitSetting setting, EnemyGroupData group, DirectionType type, Vector3 basePos, float enemyMargin) {

		//rectサイズが設定されてない場合は自動でrectを作る
		if (group.rectWidth == -1f || group.rectHeight == -1f) {
			// A rectangle size of -1 means automatic placement: each enemy picks its own side and
			// base point and ignores the passed type and basePos, so members of one group can come
			// from different sides.
			type = ChooseDirectionType(group.posType, group.isDown, group.onlyDown);
			setting.initPos = GetDepthPosition(type, GetBasePosition(type, group.widthScopeMin, group.widthScopeMax));			
		}
		//rectサイズが設定されてる場合はそのサイズ内に出現させる
		else {
			setting.initPos = GetFixPosition(type, basePos, group.rectWidth, group.rectHeight);
		}
		
		FixInitSetting(setting, type, enemyMargin);

		return setting;
	}

	//PosTypeから出現方向を選ぶ
	public DirectionType ChooseDirectionType (EnemyPosType posType, bool isDown, bool onlyDown) {

		_directionTypeList.Clear();
		switch (posType) {
		case EnemyPosType.FREE :
			_directionTypeList.Add(DirectionType.UP);
			_directionTypeList.Add(DirectionType.RIGHT);
			_directionTypeList.Add(DirectionType.LEFT);
			if (isDown) {
				_directionTypeList.Add(DirectionType.DOWN);
			}
			break;
		case EnemyPosType.WIDTH :
			_directionTypeList.Add(DirectionType.RIGHT);
			_directionTypeList.Add(DirectionType.LEFT);
			break; 
		case EnemyPosType.HEIGHT :
			if (onlyDown) {
				_directionTypeList.Add(DirectionType.DOWN);
			}
			else {
				if (isDown) {
					_directionTypeList.Add(DirectionType.DOWN);
				}
				_directionTypeList.Add(DirectionType.UP);
			}
			break;
		}

		// The int overload of Random.Range excludes the upper bound, so each listed side is
		// equally likely.
		return _directionTypeList[Random.Range(0, _directionTypeList.Count)];
	}

	//今回の生成位置を求める
	public Vector3 GetBasePosition (DirectionType type, float widthScopeMin, float widthScopeMax) {

		//プレイヤーの位置
		float rX = _main.PlayerPos.x;
		float rZ = _main.PlayerPos.z;

		float w = Random.Range(-40f, 40f);
		// h lies somewhere between -10 and 80 and is used only as the z offset for side spawns.
		float h = Random.Range(80f, -10f);
		
		
		//fix サイズが割と重要なので幅を設定データから取る
		if (widthScopeMin != -100f && widthScopeMax != -100f) {
			w = Random.Range(widthScopeMin, widthScopeMax);
			h = w;
		}
		
		//生成位置を計算
		switch(type) {
		case DirectionType.UP :
			// Example: with the player at (0,0,0), an UP spawn with w = 10 gives (10, 0, 40).
			rX += w;
			rZ += 40f;
			break;

		case DirectionType.DOWN :
			rX += w;					
			rZ -= 40f;
			break;

		case DirectionType.RIGHT :
			rX += 40f;
			rZ += h;
			break;

		case DirectionType.LEFT :
			rX -= 40f;
			rZ += h;
			break;
		}

		return new Vector3(rX, 0f, rZ);
	}

	//出現方向と基準位置から奥行値によるオフセットを入れた座標を取得
	protected Vector3 GetDepthPosition (DirectionType type, Vector3 basePos) {

		Vector3 returnPos = basePos;

		// The spawn is pushed 0 to 20 units further out from the base point, away from the player.
		float length = Random.Range(0f, 20f);

		//生成位置を計算
		switch(type) {
		case DirectionType.UP :
			returnPos.z += length;
			break;
			
		case DirectionType.DOWN :
			returnPos.z += -length;
			break;
			
		case DirectionType.RIGHT :
			returnPos.x += length;
			break;
			
		case DirectionType.LEFT :
			returnPos.x += -length;
			break;
		}

		return returnPos;
	}

	//POSTYPEがFIXのときのみ使用される
	//出現方向と基準位置からオフセットを入れた座標を取得
	protected Vector3 GetFixPosition (DirectionType type, Vector3 basePos, float rectW, float rectH) {
		
		float w = basePos.x;
		float h = basePos.z;

		// The rectangle's width runs along the spawn edge, centred on the base point, and its
		// height runs outward. For an UP spawn with rectW 6 and rectH 30, x falls within base ±3
		// and z within base +0 to +30.
		float uW = Random.Range(0f, rectW);
		float uH = Random.Range(0f, rectH);
		
		//生成位置を計算
		switch(type) {
		case DirectionType.UP :
			w += -rectW/2 + uW;
			h += uH;
			break;
			
		case DirectionType.DOWN :
			w += -rectW/2 + uW;		
			h += -uH;
			break;
			
		case DirectionType.RIGHT :
			w += uH;
			h += -rectW/2 + uW;		
			break;
			
		case DirectionType.LEFT :
			w += -uH;
			h += -rectW/2 + uW;		
			break;
		}
		
		return new Vector3(w, 0f, h);
	}

	//最後に出現位置別の設定をいれる
	protected void FixInitSetting (BreakObjInitSetting setting, DirectionType type, float enemyMargin) {
		//限界距離の初期値
		setting.limitUp = 80f;
		setting.limitDown = -40f;
		setting.limitRight = 40f;
		setting.limitLeft = -40f;
		
		switch(type) {
		case DirectionType.UP :
			//生成位置から敵が画面外に出るまでには敵の大きさ分増えるので、そこを調整
			setting.initPos.z += enemyMargin;
			
			//向きをセットする
			setting.angleY = 180;
			
			//上方向への限界距離を調整
			setting.limitUp = setting.initPos.z - _main.PlayerPos.z + 10f;
			setting.limitDown -= enemyMargin;
			break;
			
		case DirectionType.DOWN :
			setting.initPos.z -= enemyMargin;
			setting.angleY = 0;
			setting.limitUp = 40f + enemyMargin;
			setting.limitDown = setting.initPos.z - _main.PlayerPos.z - 10f;
			break;
			
		case DirectionType.RIGHT :
			setting.initPos.x += enemyMargin;
			setting.angleY = 270;
			setting.limitRight = setting.initPos.x - _main.PlayerPos.x + 10f;
			setting.limitLeft -= enemyMargin;
			break;
			
		case DirectionType.LEFT :
			setting.initPos.x -= enemyMargin;
			setting.angleY = 90;
			setting.limitRight += enemyMargin;
			setting.limitLeft = setting.initPos.x - _main.PlayerPos.x - 10f;
			break;
		}
	}
}
