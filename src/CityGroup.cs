/*
 * Layout settings for a group of buildings of one type and size.
 */
using UnityEngine;

public class CityGroup {
	public BuilType builType;
	public int countW;	//横
	public int countH;	//高さ
	public Vector3 size;
	public float distance;	//生成後、視界から消えるまでの距離
}
