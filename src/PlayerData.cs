using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// キャラクターのデータ
/// </summary>
public class PlayerData {

    public PlayerType type = PlayerType.DEFAULT;
    public string name;

    // プレイヤーのプレハブと表示用モデルのプレハブ
    public GameObject prefab;
    public GameObject model;

    // 出てきたときの残機（マイナスは無限）
    public int life = 3;

    // 持っているマズル
    public List<MuzzleData> muzzleDataList;

    // 個別のリーダーボード（"NONE"はなし）
    public string leaderBordID = "NONE";

    // 他のアプリから来たキャラクター
    public bool isCrossOver;

    // リザルトでライトを反対側から当てる
    public bool modelLightingFlag;
}
