using UnityEngine;

/// <summary>
/// SE一個分のデータ
/// </summary>
public class SeAudioData
{
	//SoundPoolを使わないときの音源
	public AudioSource audioSource;
	//このフレームで鳴らしたか
	public bool isRequest;
	//SoundPool（プールなしはnull）
	public AndroidJavaObject pool;
	//SoundPoolでのサウンドID
	public int id;
	public int priority;
	//SoundPoolで鳴らすときの音量倍率
	public float addVolume;
}
