using UnityEngine;

/// <summary>
/// 環境ノイズ一個分のデータ
/// </summary>
public class NoiseClipData
{
	public AudioClip clip;
	//フェードイン後の音量
	public float volume;
}
