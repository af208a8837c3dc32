/*
 * Boss spawn rules for one level: candidate groups, a cap on live bosses, and a random gap range
 * between spawns.
 */
using System.Collections.Generic;

//レベルごとのボスの出し方
public class BossLevelData {
	public List<EnemyGroupData> groupList = new List<EnemyGroupData>();
	public int maxCount;	//同時にいられるボスの数
	public float intervalMin;	//ボスの生成間隔（この間の乱数）
	public float intervalMax;
}
