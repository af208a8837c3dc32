using UnityEngine;

/// <summary>
/// ガチャの共通データ
/// </summary>
public class GachaData {

    /// <summary>
    /// Shared fields for every machine kind.
    /// </summary>
    public bool isStore = false;
    public GameObject prefab;

    // ガチャの値段
    public int price = 10;

    // ガチャ解除に必要なスコア
    public int unlockScore = 0;

    // ID
    public GachaID id;

}
