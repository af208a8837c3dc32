/*
 * Display-only character model that pops in and out with scale tweens and can spin in place. Show
 * reparents and places it, starts it at zero scale and grows it to the scale saved in SetParams.
 * Hide shrinks it and then deactivates it, or deactivates it at once when the duration is zero.
 * IsShow stays true until the hide finishes, and the maker checks that flag before reusing a
 * model.
 */
using UnityEngine;
using System;
using DG.Tweening;

/// <summary>
/// 表示用のキャラクターモデル（ガチャの上、交代時、リザルト）
/// </summary>
public class ModelPlayerController : MonoBehaviour {

    //// CONSTANTS ////
    // 回転の速さ（度/秒）
    protected const float SPIN_SPEED = 90.0f;

    //// VARIABLES ////
    protected PlayerType _type;
    protected bool _isShow;
    protected bool _isSpin;
    protected Vector3 _defScale;
    protected Tweener _tween;

    public PlayerType Type {
        get { return _type; }
    }

    public bool IsShow {
        get { return _isShow; }
    }

    // 体の向き（Y角度）
    public float BodyAngle {
        get { return this.transform.localEulerAngles.y; }
    }

    public void SetParams( PlayerType type ) {
        _type = type;
        // Read once here, so SetParams must run before any Show shrinks the model to zero.
        _defScale = this.transform.localScale;
        Hide();
    }

    /// <summary>
    /// 表示（delay後にduration秒で大きくなる）
    /// </summary>
    public void Show( Transform parent, Vector3 localPos, float bodyAngle, float delay, float duration, bool isSpin ) {

        KillTween();
        _isShow = true;
        _isSpin = isSpin;

        this.transform.parent = parent;
        this.transform.localPosition = localPos;
        this.transform.localEulerAngles = new Vector3( 0.0f, bodyAngle, 0.0f );
        this.transform.localScale = Vector3.zero;
        this.gameObject.SetActive( true );

        // With OutBack easing the model grows slightly past _defScale before settling.
        _tween = this.transform.DOScale( _defScale, duration ).SetEase( Ease.OutBack ).SetDelay( delay );
    }

    /// <summary>
    /// 非表示（duration秒で小さくなってから消える）
    /// </summary>
    public void Hide( float duration = 0.0f, Action complete = null ) {

        KillTween();

        // A zero or negative duration hides at once and still runs complete.
        if( duration <= 0.0f ) {
            HideEnd( complete );
            return;
        }

        // If a later Show or Hide kills this tween, HideEnd and complete never run.
        _tween = this.transform.DOScale( Vector3.zero, duration ).SetEase( Ease.InBack ).OnComplete( () => HideEnd( complete ) );
    }

    protected void HideEnd( Action complete ) {

        _isShow = false;
        _isSpin = false;
        this.gameObject.SetActive( false );

        if( complete != null ) {
            complete();
        }
    }

    protected void KillTween() {
        if( _tween != null ) {
            _tween.Kill();
        }
    }

    void Update() {

        if( !_isSpin ) {
            return;
        }

        Vector3 angle = this.transform.localEulerAngles;
        // 90 degrees per second, so a quarter turn each second while spinning.
        angle.y += SPIN_SPEED * Time.deltaTime;
        this.transform.localEulerAngles = angle;
    }
}
