/*
 * Drives one player gacha machine. SetParams stores the maker, the roster data and the last
 * dispensed type, then hands the data to the base Init with Spit as the callback. Spit picks a
 * random roster entry and asks PlayerMaker to launch that player out in front of the machine.
 * StartDisplayModels and StartDisplayModels2 form a timed loop that shows each roster model in
 * turn and hides the previous one; Close stops that loop and hides the current model.
 */
using UnityEngine;
using DG.Tweening;


/// <summary>
/// ガチャを購入したときの、排出処理を行う
/// </summary>
public class PlayerGachaController : GachaController {


    //// CONSTANTS ////
    //// VARIABLES ////
    protected PlayerMaker _playerMaker;
    protected PlayerGachaData _gachaData;
    protected PlayerType _lastSpitPlayer;
    protected Sequence _seq;
    protected ModelPlayerController _curModel;


    //// METHODS ////
    public PlayerGachaData GachaData {
        get { return _gachaData; }
    }
    public PlayerType LastSpitPlayer {
        get { return _lastSpitPlayer; }
    }

    /// <summary>
    /// パラメータ設定
    /// </summary>
    /// <param name="playerMaker"></param>
    /// <param name="gachaData"></param>
    /// <param name="isUnlock"></param>
    /// <param name="lastSpitPlayer"></param>
    public void SetParams( PlayerMaker playerMaker, PlayerGachaData gachaData, bool isUnlock, PlayerType lastSpitPlayer ) {

        _playerMaker = playerMaker;
        _gachaData = gachaData;
        _lastSpitPlayer = lastSpitPlayer;

        // 継続処理
        Init( _gachaData, isUnlock, Spit );
    }

    /// <summary>
    /// プレイヤーの排出を行う
    /// </summary>
    protected void Spit() {

        Vector3 endPos = this.transform.position;
        // The landing point is up to 3 units left or right of the machine and 8 to 10 units toward
        // negative z. For example, a machine at (5, 0, 20) lands players with x in 2..8 and z in
        // 10..12.
        endPos.x += Random.Range( -3.0f, 3.0f );
        endPos.z -= Random.Range( 8.0f, 10.0f );

        PlayerData player = ChoosePlayer();
        // There is only one reroll, so the same type can still come out twice in a row. With a
        // roster of 3 that holds the previous type, the chance is 1/3 × 1/3 = 1/9.
        if( player.type == _lastSpitPlayer ) {
            player = ChoosePlayer();
        }

        _playerMaker.CreateOne( player, this.transform.position, endPos );
        _lastSpitPlayer = player.type;

        _main.AnalyticsData.SendDataPlayGacha( false, _data.id );
    }

    /// <summary>
    /// 排出するプレイヤーの選定
    /// </summary>
    /// <returns></returns>
    protected PlayerData ChoosePlayer() {
        // The integer Random.Range excludes its upper bound, so the index is 0..Count-1. The
        // roster must not be empty.
        return _gachaData.playerDataList[ Random.Range( 0, _gachaData.playerDataList.Count ) ];
    }

    /// <summary>
    /// ガチャのモデル表示を開始する
    /// </summary>
    /// <param name="count"></param>
    /// <param name="removeModel"></param>
    public void StartDisplayModels( int count = 0, ModelPlayerController removeModel = null, float bodyAngle = -90.0f ) {

        if( count >= _gachaData.playerDataList.Count ) {
            count = 0;
        }

        if(removeModel == null)  {
            StartDisplayModels2( count );
        }
        else {
            _playerMaker.ModelMaker.HideOne( removeModel, 0.14f, () => {

                StartDisplayModels2( count );
            } );
        }

    }
    protected void StartDisplayModels2( int count ) {

        // Killing the old sequence first means only one display loop runs on each machine.
        if( _seq != null )
            _seq.Kill();

        // 前回のモデルを再生成
        float curBodyAngle = -90.0f;
        // Passing the shown model's body angle to the next model keeps its rotation going across
        // the swap.
        if( _curModel != null ) 
            curBodyAngle = _curModel.BodyAngle;


        _curModel = _playerMaker.ModelMaker.ShowGachaPosition( this.gameObject, _gachaData.playerDataList[ count ].type, curBodyAngle, 0.01f, 0.15f );

        // The sequence is only a 1.15 second wait. When it completes it advances count and calls
        // StartDisplayModels again with the current model to hide, so the loop cycles until Close
        // or a new call kills _seq.
        _seq = DOTween.Sequence()
            .OnComplete( () => {
                count++;
                StartDisplayModels( count, _curModel );
            } )
            .AppendInterval( 1.15f );

        _seq.Play();

    }

    /// <summary>
    /// 削除処理
    /// </summary>
    public override void Close() {

        // Tween削除
        if( _seq != null ) 
            _seq.Kill();

        // モデルの削除
        if( _curModel != null )
            _playerMaker.ModelMaker.HideOne( _curModel );

        base.Close();

    }
}
