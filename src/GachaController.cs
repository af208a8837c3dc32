/*
 * Runs one gacha machine in the yard. Init adds a HitObject whose hit calls Buy, then hides the
 * machine until StartRun places it. On the first StartRun after unlocking, the machine drops from
 * above; input and hits stay off during the drop, and the game saves when it ends. Buy charges
 * coins unless the data is a store, calls the spit callback given to Init, then blocks hits for
 * half a second. Close and Die both move the hit rect out of reach; Close shrinks the machine
 * first, while Die deactivates it at once. Every tween is held in _seqGacha and killed before a
 * new one starts.
 */
using UnityEngine;
using System;
using DG.Tweening;

/// <summary>
/// ガチャマシーンの共通処理
/// プレイヤーがぶつかるとコインを払って排出する。累計スコアで解除され、解除演出は一度だけ
/// </summary>
public class GachaController : MonoBehaviour {

    //// CONSTANTS ////
    // 停止中の当たり矩形（プレイヤーが届かない場所）
    protected static readonly Rect HIDE_RECT = new Rect( -10000.0f, -10000.0f, 0.0f, 0.0f );

    //// VARIABLES ////
    protected MainController _main;
    protected GachaData _data;
    protected Action _spit;
    protected HitObject _hitObj;
    /// <summary>
    /// Starts as the saved unlock flag and becomes true when the drop animation finishes, so the
    /// drop plays at most once per controller.
    /// </summary>
    protected bool _playedUnlockAnim;
    /// <summary>
    /// The scale at Init, restored on StartRun and Buy because Close shrinks the machine to zero
    /// and the punch tween changes the scale.
    /// </summary>
    protected Vector3 _defScale;
    protected Sequence _seqGacha;

    #region PROPERTIES
    public GachaData Data {
        get { return _data; }
    }

    public bool PlayedUnlockAnim {
        get { return _playedUnlockAnim; }
    }
    #endregion

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init( GachaData data, bool isUnlock, Action spit ) {

        // Init must run before any other call, since every method uses _main, _data or _hitObj.
        _main = MainController.Instance;
        _data = data;
        _playedUnlockAnim = isUnlock;
        _spit = spit;
        _defScale = this.transform.localScale;

        _hitObj = this.gameObject.AddComponent<HitObject>();
        _hitObj.ForceInit();
        _hitObj.HitAction = Buy;

        // Starts hidden and inactive; only StartRun shows the machine.
        Die();
    }

    /// <summary>
    /// 累計スコアで解除されているか
    /// </summary>
    public bool CheckUnlock() {
        // Uses >=, so an exact match unlocks: a total of 300 against an unlockScore of 300 returns
        // true.
        return _main.Score.TotalScore >= _data.unlockScore;
    }

    /// <summary>
    /// 指定位置に出す。解除演出がまだなら演出する
    /// </summary>
    public void StartRun( Vector3 pos ) {

        // Killing the old tween first stops a pending Close from deactivating the machine after it
        // has been shown again.
        KillSeq();
        this.gameObject.SetActive( true );
        this.transform.position = pos;
        this.transform.localScale = _defScale;
        _hitObj.ResetRect();
        _hitObj.HitActionEnable = true;

        if( !_playedUnlockAnim ) {
            UnlockAnimation( pos );
        }
    }

    /// <summary>
    /// 解除演出（カメラがガチャへ寄り、ガチャが落ちてくる）
    /// </summary>
    protected void UnlockAnimation( Vector3 pos ) {

        // Hits stay off until the last camera callback, so the player cannot buy during the drop.
        _hitObj.HitActionEnable = false;
        // Starts 40 units above the target; the second callback drops it there in 0.3 s with
        // InCubic easing.
        this.transform.position = pos + Vector3.up * 40.0f;

        // カメラのローカル位置で、今のずれのままガチャの位置へ
        Vector3 cameraPos = pos - _main.MainCamera.transform.position + _main.MainCamera.Camera.transform.localPosition;

        // CameraController.UnlockGacha decides when each of the four callbacks runs. The first
        // locks input and the last unlocks it, so input stays locked unless the last callback is
        // reached.
        _main.MainCamera.UnlockGacha( cameraPos,
            () => {
                _main.Input.InputPermit = false;
            },
            () => {
                _seqGacha = DOTween.Sequence().Append( this.transform.DOMove( pos, 0.3f ).SetEase( Ease.InCubic ) );
                _seqGacha.Play();
            },
            () => {
                _main.Particle.Play( _main.Particle.dataEnemyBreak4, pos, null, false, 0f );
                _main.SoundMaker.PlaySE( _main.SoundMaker.seUnlockGacha, 1.0f, 1.0f, false );
            },
            () => {
                _playedUnlockAnim = true;
                _hitObj.HitActionEnable = true;
                _main.Input.InputPermit = true;
                _main.SaveManager.SaveAll();
            } );
    }

    /// <summary>
    /// プレイヤーがぶつかった：コインを払って排出（道具屋は払わずに開く）
    /// </summary>
    protected void Buy() {

        // 連続で買わないように少しの間止める
        _hitObj.HitActionEnable = false;
        // Kills a running lock timer so it cannot turn hits back on early; a new timer starts
        // below.
        KillSeq();

        // Stores skip payment. Otherwise, if AddCoin with the negative price returns false, only
        // the shortage sound plays and nothing is spit out.
        if( !_data.isStore && !_main.Score.AddCoin( -_data.price, false ) ) {
            _main.SoundMaker.PlaySE( _main.SoundMaker.seShortageCoin, 1.0f, 1.0f, false );
        }
        else {
            _main.SoundMaker.PlaySE( _main.SoundMaker.seSpitGacha, 1.0f, 1.0f, false );
            // Resetting the scale first keeps repeated punches from building on a partly punched
            // scale.
            this.transform.localScale = _defScale;
            this.transform.DOPunchScale( _defScale * 0.2f, 0.3f, 10, 1f );
            _spit();
        }

        // Whether or not the purchase went through, hits come back only after an empty 0.5 s
        // interval.
        _seqGacha = DOTween.Sequence()
            .OnComplete( () => {
                _hitObj.HitActionEnable = true;
            } )
            .AppendInterval( 0.5f );
        _seqGacha.Play();
    }

    /// <summary>
    /// 閉じる（ゲーム開始時など）
    /// </summary>
    public virtual void Close() {

        KillSeq();
        Hide();

        // Shrinks to zero in 0.2 s with InBack easing, then deactivates; StartRun restores the
        // scale.
        _seqGacha = DOTween.Sequence()
            .OnComplete( () => {
                this.gameObject.SetActive( false );
            } )
            .Append( this.transform.DOScale( Vector3.zero, 0.2f ).SetEase( Ease.InBack ) );
        _seqGacha.Play();
    }

    /// <summary>
    /// すぐに消す（未解除など）
    /// </summary>
    public void Die() {

        KillSeq();
        Hide();
        // Unlike Close, there is no tween; the machine deactivates at once.
        this.gameObject.SetActive( false );
    }

    // 当たり判定を届かない所へ（前回の接触方向も消す）
    protected void Hide() {
        _hitObj.HitActionEnable = false;
        _hitObj.ForceSetRect( HIDE_RECT );
        _hitObj.HitPotential = HitPotentialType.NONE;
    }

    protected void KillSeq() {
        if( _seqGacha != null ) {
            _seqGacha.Kill();
        }
    }
}
