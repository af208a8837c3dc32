/*
 * Loads and plays sound effects and a background noise loop. Init builds an SeAudioData per
 * effect, each with its own AudioSource and, for pooled effects, an Android SoundPool id. It also
 * creates two noise AudioSources and the clip lists, applies the saved settings and starts the
 * noise. PlaySE marks each effect as requested and ignores further requests until LateUpdate
 * clears the marks, so an effect starts at most once per frame. StartNoise crossfades between the
 * two noise sources and schedules itself again before the clip ends, keeping the noise going
 * without a gap.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// サウンド関連
/// </summary>

public class SoundMaker : MonoBehaviour
{
    
    //オブジェクトの作成
    protected AndroidAudioManager _androidAudio;
    
    //SE設定------------------------------------------------------
    public SeAudioData seMuzzle;
    public SeAudioData seHitEnemy;
    public SeAudioData seHitBuil;
    public SeAudioData seHitStasis;
    public SeAudioData seBreakEnemy;
    public SeAudioData seBreakBuil;
    public SeAudioData seGetCoin;
    public SeAudioData seGetItem;
    public SeAudioData seSpitGacha;
    public SeAudioData seBonusLine;
    public SeAudioData seContinue;
    public SeAudioData seUnlockGacha;
    public SeAudioData seShortageCoin;
    public SeAudioData seNewBest;
    public SeAudioData seNewBestIngame;
    public SeAudioData seCamera;
    public SeAudioData seAdsButton;
    public SeAudioData seHitRocket;
    public SeAudioData seHitBeam;
    public SeAudioData seHitMine;
    /// <summary>
    /// These effects are all assigned in Init, which replaces whatever values were set before it
    /// runs.
    /// </summary>
    public SeAudioData seShareCoin;
    
    //ノイズ
    protected AudioSource _newNoiseAudioSource;
    protected AudioSource _oldNoiseAudioSource;
    protected Sequence _noiseSeq;
    /// <summary>
    /// Records which list the current noise was picked from; only StartNoise changes it.
    /// </summary>
    protected bool _isBossNoise;
    
    //管理
    protected bool _useSoundPool;
    protected bool _isMute;
    /// <summary>
    /// Effects played during the current frame, whose `isRequest` flags LateUpdate resets.
    /// </summary>
    protected List<SeAudioData> _requestSeList = new List<SeAudioData>();
    /// <summary>
    /// An entry added several times is picked more often; see the `rate` parameter of
    /// CreateNoiseClipData.
    /// </summary>
    protected List<NoiseClipData> _noiseClipDataList = new List<NoiseClipData>();
    protected List<NoiseClipData> _bossNoiseClipDataList = new List<NoiseClipData>();
    //=========================================================



    //ボスノイズかどうか（外部参照のみ。変えたいなら、直接いじるみたいに仕様変更）
    public bool IsBossNoise
    {
        get
        {
            return _isBossNoise;
        }
    }
    
    //全SEを即時で鳴らすver
    public bool UseSoundPool
    {
        get
        {
            return _useSoundPool;
        }
        set
        {
            _useSoundPool = value;
        }
    }
    
    //ミュート
    public bool IsMute
    {
        get
        {
            return _isMute;
        }
    }
    
    
    public void SwitchMute(bool isMute)
    {
        _isMute = isMute;
        
        if(isMute)
        {
            // AudioListener.volume is global, so this silences all Unity audio, including the
            // noise. `_isMute` also makes PlaySE skip starting any effect, on the SoundPool path
            // too.
            AudioListener.volume = 0;
        }
        else
        {
            AudioListener.volume = 1;
        }
    }
    
    
    /// <summary>
    /// ノイズのミュート切替
    /// </summary>
    public void SwitchNoiseMute(bool isMute)
    {
        // Both sources exist only after Init; it mutes whichever one is fading in or out.
        _oldNoiseAudioSource.mute = isMute;
        _newNoiseAudioSource.mute = isMute;
    }
    //==============================================================

    
    
    
    /// <summary>
    /// 初期化処理
    /// </summary>
    public void Init(MainSaveData loadData)
    {
        
        //オブジェクトの作成
        _androidAudio = GetComponent<AndroidAudioManager>();
        // The manager must be initialised before any pool is created or loaded.
        _androidAudio.Init();
        
        //SoundPool作成
        AndroidJavaObject pool1 = _androidAudio.CreateSoundPool(1);
        AndroidJavaObject pool2 = _androidAudio.CreateSoundPool(2);
        AndroidJavaObject pool3 = _androidAudio.CreateSoundPool(2);
        
        
        //プール1---------------------
        //弾発射音
        seMuzzle = CreateSeData("Muzzle", pool1, 0.9f);
        
        
        
        //プール2-------------------
        //敵ヒット音
        seHitBuil = CreateSeData("NewPa_Simple", pool2, 1.4f);
        seBreakBuil = CreateSeData("pon", pool2, 1.4f);
        
        //敵ヒット音
        seHitEnemy = CreateSeData("NewKachi2", pool2, 1.4f);
        seBreakEnemy = CreateSeData("newPa_3", pool2, 1.4f);
        
        
        
        //プール3------------------
        //敵ヒット音
        seHitBeam = CreateSeData("BeamSCI", pool3, 1.2f);
        seHitMine = CreateSeData("Mine", pool3, 1.2f);
        seHitRocket = CreateSeData("bumb", pool3, 1.4f);
        seHitStasis = CreateSeData("Stasis3", pool3, 1.4f);
        
        
        //アイテム取得音
        seGetCoin = CreateSeData("coin2", pool3, 1.4f);
        seGetItem = CreateSeData("reload3", pool3, 1.2f);
        seBonusLine = CreateSeData("Alarm", pool3, 1.4f);
        seShortageCoin = CreateSeData("select07", pool3, 1.2f);
        seSpitGacha = CreateSeData("Gacha", pool3, 1.2f);
        



        //プールなし-------------------------
        //コンティニュー
        seContinue = CreateSeData("Continue2");
        
        //ガチャアイテム開封時
        seUnlockGacha = CreateSeData("Unlock");
        seNewBest = CreateSeData("Line");
        seNewBestIngame = CreateSeData("NewBest2");
        seCamera = CreateSeData("camera");
        seAdsButton = CreateSeData("Movie");

        seShareCoin = CreateSeData("ShareCoin");

        
        //ノイズ音----------------------
        _newNoiseAudioSource = CreateNoiseSouce();
        _oldNoiseAudioSource = CreateNoiseSouce();
        
        // The rate repeats an entry in the normal list. Jungle1 ×3 and Rain1 ×1 give four entries,
        // so Jungle1 is chosen three times in four.
        CreateNoiseClipData(false, "Noise_Jungle1", 0.25f, 3);
        CreateNoiseClipData(false, "Noise_Rain1", 0.4f, 1);
        
        CreateNoiseClipData(true, "Noise_Factry2", 0.35f, 1);
        
        
        //--------------------------------
        _useSoundPool = loadData.useSoundPool;        
        // During training the pool is forced on for devices whose model name starts with the given
        // prefix. The saved choice is kept everywhere else.
        if(MainController.Instance.IsTraining)
        {
            //チュートはラグるので、固定で短時間で鳴らす
            if(SystemInfo.deviceModel.StartsWith("samsung"))
            {
                _useSoundPool = true;
            }
        }
        
        
        //ミュート
        SwitchMute(loadData.isMute);
        
        
        //ノイズ
        StartNoise(false);
    }
    
    
    /// <summary>
    /// AndroidのSoundPoolを使うかもデータを作成
    /// </summary>
    protected SeAudioData CreateSeData(string clipName, AndroidJavaObject soundPool = null, float addVolume = 1.2f)
    {
        //音源を持つオブジェクトの生成
        SeAudioData data = new SeAudioData();
        
        data.audioSource = gameObject.AddComponent<AudioSource>();
        data.audioSource.clip = Resources.Load("Sounds/" + clipName) as AudioClip;
        data.audioSource.playOnAwake = false;
        data.isRequest = false;
        
        
        //SoundPoolはAndroid限定なので、プールなしの場合はnull
        if(soundPool != null)
        {
            data.pool = soundPool;
            // The returned id is what PlaySE later passes back to the pool to play this sound.
            data.id = _androidAudio.Load(soundPool, "Wav_Mix_22/" + clipName + ".wav");
            data.priority = 1;
            // Only the SoundPool path multiplies the volume by this factor; the AudioSource path
            // uses the volume unchanged.
            data.addVolume = addVolume;
        }
        
        return data;
    }
    //================================================================
    
    
    /// <summary>
    /// AudioSourceの生成
    /// </summary>
    protected AudioSource CreateNoiseSouce()
    {
        AudioSource audioSource = gameObject.AddComponent<AudioSource>();
        audioSource.playOnAwake = false;
        
        return audioSource;
    }
    //================================
    
    
    
    /// <summary>
    /// ノイズのリソース作成
    /// </summary>
    protected void CreateNoiseClipData(bool isBoss, string clipName, float volume, int rate)
    {
        NoiseClipData data = new NoiseClipData();
        
        data.clip = Resources.Load("Sounds/_NoiseWav/" + clipName) as AudioClip;
        data.volume = volume;
        
        if(isBoss)
        {
            //ボスで聞くノイズ
            _bossNoiseClipDataList.Add(data);
        }
        else
        {
            //通常ステージ
            for(int i = 0; i < rate; i ++)
            {
                // Repeated entries weight the random choice in StartNoise.
                _noiseClipDataList.Add(data);
            }   
        }
    }
    
    //########################################################
    
    
    
    /// <summary>
    /// SEを鳴らす
    /// </summary>
    public void PlaySE(SeAudioData audioData, float volume, float pitch = 1f, bool timePitch = false, float timePitchRate = 1f, bool killOld = false)
    {
        //ミュート中は鳴らさない
        if(_isMute)
        {
            return;
        }
        
        //1フレーム以内の連続再生は鳴らさない
        if(audioData.isRequest)
        {
            // A second call in the same frame is ignored, whatever its volume or pitch, until
            // LateUpdate resets the flag.
            return;
        }
        
        //時間停止演出用ピッチ
        if(timePitch)
        {
            // Example: with base pitch 1 and timePitchRate 1, a TimeScale of 1 gives 1.5 and a
            // TimeScale of 0 leaves it at 1.
            pitch += MainController.Instance.TimeScale * 0.5f * timePitchRate;
        }
        
        audioData.isRequest = true;
        _requestSeList.Add(audioData);
        
        
        //SoundPoolが使えるなら使う
        if(_useSoundPool && audioData.pool != null)
        {
            _androidAudio.PlaySE(audioData.pool, audioData.id, volume * audioData.addVolume, pitch, audioData.priority);
        }
        else
        {
            audioData.audioSource.pitch = pitch;
            audioData.audioSource.volume = volume;
            
            if(killOld)
            {
                // Play restarts the source's single voice and cuts any earlier sound, while
                // PlayOneShot layers the new sound over it.
                audioData.audioSource.Play();
            }
            else
            {
                audioData.audioSource.PlayOneShot(audioData.audioSource.clip);
            }
        }
    }
    
    
    /// <summary>
    /// ノイズを鳴らす
    /// </summary>
    public void StartNoise(bool isBoss)
    {
        //リソース決定
        NoiseClipData nextClipData = _noiseClipDataList[Random.Range(0, _noiseClipDataList.Count)];
        if(isBoss)
        {
            nextClipData = _bossNoiseClipDataList[Random.Range(0, _bossNoiseClipDataList.Count)];
        }
        

        //2音切り替えてフェードさせる
        AudioSource newSource = _newNoiseAudioSource;
        AudioSource oldSource = _oldNoiseAudioSource;
        // After this swap, the field named new holds the source now fading out, so the next call
        // fades in the other one.
        _newNoiseAudioSource = oldSource;
        _oldNoiseAudioSource = newSource;

        newSource.clip = nextClipData.clip;
        newSource.volume = 0;
        newSource.Play();
        


        //フェード
        if(_noiseSeq != null)
        {
            // Kill(false) stops the earlier fades where they are without completing them, so an
            // interrupted fade leaves its volume part-way.
            _noiseSeq.Kill(false);
        }
        Sequence seq = DOTween.Sequence();
        seq.Insert(0.0f, newSource.DOFade(nextClipData.volume, 2.0f)
            .SetEase(Ease.Linear));
        seq.Insert(0.0f, oldSource.DOFade(0.0f, 2.0f)
            .SetEase(Ease.Linear));
        // Starts the next crossfade 2 s before the clip ends, so the 2 s fade-out finishes with
        // it. Example: a 30 s clip triggers the next call at 28 s.
        seq.InsertCallback(newSource.clip.length - 2.0f,
            () => 
            {
                StartNoise(isBoss);
            } );
            
        _noiseSeq = seq;
        
            
            
        _noiseSeq.Play();
        
        
        //ボスフラグ判定
        _isBossNoise = isBoss;
    }
    
    
    
    /// <summary>
    /// Runs after every Update, so all PlaySE calls in a frame see the flags before they are reset
    /// here.
    /// </summary>
    void LateUpdate()
    {
        //リクエスト処理
        if(_requestSeList.Count < 1)
        {
            return;
        }
        
        foreach(SeAudioData item in _requestSeList)
        {
            item.isRequest = false;
        }
        
        _requestSeList.Clear();
    }

}
