using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// プレイヤー（キャラクター1体）のコントローラー
/// 現在のプレイヤーだけがUpdateManagerに登録され、ゲーム中にマズルを撃つ
/// </summary>
public class PlayerController : IUpdatable {

    //// VARIABLES ////
    protected MainController _main;
    protected PlayerMaker _maker;
    protected PlayerData _data;
    protected PlayerMuzzleMaker _muzzleMaker;
    protected PlayerLifeCounter _lifeCounter;
    protected BoxCollider _collider;
    protected Sequence _seq;

    protected DirectionType _direction = DirectionType.NONE;
    protected int _life;
    protected bool _isCurrent;
    protected bool _isSpitting;
    protected Rect _rect = new Rect();

    #region PROPERTIES
    public PlayerData Data {
        get { return _data; }
    }

    public DirectionType Direction {
        get { return _direction; }
    }

    // 残機（マイナスは無限）
    public int Life {
        get { return _life; }
        set {
            _life = value;
            _lifeCounter.SetText( _life );
        }
    }

    public bool ActivateLifeCounter {
        set { _lifeCounter.gameObject.SetActive( value ); }
    }

    // 地面（X/Z）上の当たり矩形。yはZ
    public Rect MyRect {
        get {
            Bounds bounds = _collider.bounds;
            _rect.xMin = bounds.min.x;
            _rect.xMax = bounds.max.x;
            _rect.yMin = bounds.min.z;
            _rect.yMax = bounds.max.z;
            return _rect;
        }
    }
    #endregion

    /// <summary>
    /// パラメータ設定
    /// </summary>
    public void SetParams( PlayerData data, PlayerMaker maker ) {

        _main = MainController.Instance;
        _data = data;
        _maker = maker;

        this.tag = "COLLIDER_PLAYER";
        _collider = this.GetComponent<BoxCollider>();
        _lifeCounter = this.GetComponentInChildren<PlayerLifeCounter>();

        // マズル
        _muzzleMaker = this.gameObject.AddComponent<PlayerMuzzleMaker>();
        _muzzleMaker.CreateInitMuzzles( _data.muzzleDataList );

        Life = _data.life;
    }

    /// <summary>
    /// ガチャから飛び出して着地点へ（同じ位置なら置くだけ）
    /// </summary>
    public void StartSpit( Vector3 startPos, Vector3 endPos ) {

        KillSeq();
        this.transform.position = startPos;

        if( startPos == endPos ) {
            return;
        }

        _isSpitting = true;
        _main.SoundMaker.PlaySE( _main.SoundMaker.seSpitGacha, 0.6f, 1f, false );

        Vector3 topPos = ( startPos + endPos ) / 2.0f;
        topPos.y += 8.0f;

        _seq = DOTween.Sequence()
            .OnComplete( () => {
                _isSpitting = false;
                _main.UITextMaker.DisplaySP( _data.name );
            } )
            .Append( this.transform.DOMove( topPos, 0.3f ).SetEase( Ease.OutSine ) )
            .Append( this.transform.DOMove( endPos, 0.3f ).SetEase( Ease.InCubic ) );
        _seq.Play();
    }

    /// <summary>
    /// 現在のプレイヤーになる。持っているアイテムでマズルを強化
    /// </summary>
    public void Elect( List<ItemType> itemList ) {

        _isCurrent = true;

        _muzzleMaker.Reset();
        foreach( ItemType item in itemList ) {
            _muzzleMaker.GradeUp( item );
        }
    }

    /// <summary>
    /// 現在のプレイヤーを降りる
    /// </summary>
    public void Reject() {

        _isCurrent = false;
        _muzzleMaker.Reset();
    }

    /// <summary>
    /// ゲーム終了後のリセット。残機がなくなったら退場
    /// </summary>
    public void Reset() {

        if( _life == 0 ) {
            _maker.EndLifePlayer( this );
            return;
        }

        this.gameObject.SetActive( true );
        SetDirection( DirectionType.NONE );
        SetPosition( Vector3.zero );
        _muzzleMaker.Reset();
    }

    /// <summary>
    /// 待機中のプレイヤーを立たせる
    /// </summary>
    public void WakeUp() {
        this.gameObject.SetActive( true );
    }

    /// <summary>
    /// 待機中のプレイヤーをゲーム中は休ませる
    /// </summary>
    public void Die() {
        KillSeq();
        _isSpitting = false;
        this.gameObject.SetActive( false );
    }

    /// <summary>
    /// 削除
    /// </summary>
    public void DestroyMe() {
        KillSeq();
        Destroy( this.gameObject );
    }

    public void SetDirection( DirectionType direction ) {
        _direction = direction;
    }

    public void SetPosition( Vector3 pos ) {
        KillSeq();
        _isSpitting = false;
        this.transform.position = pos;
    }

    protected void KillSeq() {
        if( _seq != null ) {
            _seq.Kill();
        }
    }

    public override void MyUpdate() {

        // ゲーム中のみ撃つ
        if( !_main.IsBegin || !_main.IsPlay ) {
            return;
        }

        _muzzleMaker.OrgUpdate();
    }

    private void OnTriggerEnter( Collider collider ) {

        // 待機中のプレイヤーは、現在のプレイヤーが触れると交代する
        if( !_isCurrent ) {
            if( _isSpitting || _main.IsBegin || _main.CurPlayer == null ) {
                return;
            }
            if( collider.gameObject == _main.CurPlayer.gameObject ) {
                _maker.ChangePlayer( this );
            }
            return;
        }

        if( !_main.IsPlay ) {
            return;
        }

        // 敵か敵の弾に当たったらゲームオーバー
        if( collider.tag == "COLLIDER_ENEMY" || collider.tag == "COLLIDER_BULLET_ENEMY" ) {
            _main.GameOver();
        }
    }
}
