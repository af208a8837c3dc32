/*
 * Plays sound effects through Android's SoundPool over JNI. Init fetches the current activity's
 * AssetManager, CreateSoundPool makes a pool, and Load opens an asset file and returns the sound
 * ID that PlaySE later plays. Init must run before Load.
 */
using UnityEngine;

/// <summary>
/// AndroidのSoundPoolでSEを鳴らす（遅延が少ない）
/// </summary>
public class AndroidAudioManager : MonoBehaviour
{
	//AudioManager.STREAM_MUSIC
	protected const int STREAM_MUSIC = 3;

	//アプリのアセット（StreamingAssetsの中身）
	protected AndroidJavaObject _assets;

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init()
	{
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		_assets = activity.Call<AndroidJavaObject>("getAssets");
	}

	/// <summary>
	/// 同時にmaxStreams音まで鳴らせるSoundPoolを作る
	/// </summary>
	public AndroidJavaObject CreateSoundPool(int maxStreams)
	{
		// The arguments are the maximum number of streams, the music stream type and sample
		// quality 0.
		return new AndroidJavaObject("android.media.SoundPool", maxStreams, STREAM_MUSIC, 0);
	}

	/// <summary>
	/// アセットの音をプールに読み込んでサウンドIDを返す
	/// </summary>
	public int Load(AndroidJavaObject pool, string path)
	{
		AndroidJavaObject fd = _assets.Call<AndroidJavaObject>("openFd", path);
		int id = pool.Call<int>("load", fd, 1);
		// The descriptor is closed once load has been given it, and the sound ID is returned.
		fd.Call("close");
		return id;
	}

	/// <summary>
	/// 鳴らす（pitchは再生速度）
	/// </summary>
	public void PlaySE(AndroidJavaObject pool, int id, float volume, float pitch, int priority)
	{
		// The same volume goes to left and right, loop 0 plays once, and pitch is the playback
		// rate.
		pool.Call<int>("play", id, volume, volume, priority, 0, pitch);
	}
}
