/*
 * Settings for one enemy type, shared by every EnemyController spawned with it. Null muzzle,
 * zigzag or jump data turn that behaviour off.
 */
using UnityEngine;

//敵1種類の設定（EnemyDataManagerが値を入れる）
public class EnemyData {
	public GameObject prefab;
	public Material material;
	public ParticleData particle;	//破壊時のパーティクル
	public MuzzleData muzzleData;	//nullなら撃たない
	public EnemyZigzagData zigzagData;
	public EnemyJumpData jumpData;

	public bool isBoss;
	public bool isStageOutDie;	//出現位置がステージ外なら出さない

	/// <summary>
	/// Defaults to 1, so a single point of damage breaks the enemy unless set higher.
	/// </summary>
	public int hp = 1;
	public int score;
	public int displayCountLimit = 99;	//同時に出せる数

	public float speed;
	/// <summary>
	/// Each spawn draws its speed from speed − speedRange to speed + speedRange in
	/// EnemyController.StartRun.
	/// </summary>
	public float speedRange;	//speedの±の幅
	public float chaseSpeed;	//プレイヤーへ向く早さ（0で向かない）
	public float chaseSpeedRange;
	public float animScale = 1f;	//アニメ（回転する部位）の早さ

	public float zMargin;	//出現位置を外へずらす大きさ
	public float limitDistanceExteW;	//消える距離の追加分（横）
	public float limitDistanceExteH;	//消える距離の追加分（縦）
}
