/*
 * Shared materials assigned in the scene; the class has no logic.
 */
using UnityEngine;

//共有のマテリアル（シーンで設定）
public class MaterialManager : MonoBehaviour {
	public Material enemy1;
	public Material enemy2;
	public Material enemy3;
	public Material orangeSuper;
}
