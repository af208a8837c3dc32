using UnityEngine;
using DG.Tweening;

/// <summary>
/// コインやアイテムを吐き出し、プレイヤーに吸い込ませる
/// </summary>
public class PowerMaker : MonoBehaviour {

    // プレハブ
    public GameObject goCoin;
    public GameObject goItem;

    protected MainController _main;

    public void Init() {
        _main = MainController.Instance;
    }

    /// <summary>
    /// オブジェクトを吐き出す
    /// </summary>
    /// <param name="type">種類</param>
    /// <param name="itemType">アイテムの種類（コインはNONE）</param>
    /// <param name="pos">吐き出す位置</param>
    /// <param name="count">数</param>
    /// <param name="addPos">着地点のずれ</param>
    /// <param name="isRandom">着地点をばらけさせる</param>
    /// <param name="rate">コイン1枚の値</param>
    public void CreateObjects( ObjectType type, ItemType itemType, Vector3 pos, int count, Vector3 addPos, bool isRandom, int rate ) {

        for( int i = 0; i < count; i++ ) {
            CreateOne( type, itemType, pos, addPos, isRandom, rate );
        }
    }

    protected void CreateOne( ObjectType type, ItemType itemType, Vector3 pos, Vector3 addPos, bool isRandom, int rate ) {

        GameObject obj = Instantiate( type == ObjectType.COIN ? goCoin : goItem );
        obj.transform.parent = this.transform;
        obj.transform.position = pos;

        // 着地点
        Vector3 landPos = pos + addPos;
        landPos.y = 0.5f;
        if( isRandom ) {
            landPos.x += Random.Range( -4.0f, 4.0f );
            landPos.z += Random.Range( -4.0f, 4.0f );
        }

        // 飛び出して、着地したらプレイヤーに吸い込まれる
        obj.transform.DOMove( landPos, 0.1f ).SetEase( Ease.OutCubic ).OnComplete( () => {
            obj.transform.DOMove( _main.PlayerPos, 0.1f ).SetEase( Ease.InCubic ).OnComplete( () => {
                Destroy( obj );
                Get( type, itemType, rate );
            } );
        } );
    }

    /// <summary>
    /// プレイヤーが取得
    /// </summary>
    protected void Get( ObjectType type, ItemType itemType, int rate ) {

        if( type == ObjectType.COIN ) {
            _main.Score.AddCoin( rate, true );
            _main.SoundMaker.PlaySE( _main.SoundMaker.seGetCoin, 0.4f, 1.2f, false );
        }
        else {
            _main.SoundMaker.PlaySE( _main.SoundMaker.seGetItem, 0.3f, 1.1f, false );
            _main.PlayerMaker.GradeUpItem( itemType );
        }
    }
}
