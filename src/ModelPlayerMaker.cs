/*
 * Pools display models by character type. Init builds one model per PlayerData, and GetModel
 * reuses a hidden model of that type or builds another, so the pool only grows. Models can be
 * shown spinning on top of a gacha, spinning for one second in front of the camera after a
 * character change, or in front of a target camera pose for the result photo. Reset kills the
 * change sequence, hides every model and moves each one back under this object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// 表示用キャラクターモデルの管理
/// </summary>
public class ModelPlayerMaker : MonoBehaviour {

    //// VARIABLES ////
    protected MainController _main;
    protected List<PlayerData> _dataList;
    protected List<ModelPlayerController> _allModelList = new List<ModelPlayerController>();
    protected ModelPlayerController _changeModel;
    protected Sequence _seqChange;

    /// <summary>
    /// 初期化（キャラクターごとに1体ずつ作っておく）
    /// </summary>
    public void Init( List<PlayerData> dataList ) {

        _main = MainController.Instance;
        _dataList = dataList;

        foreach( PlayerData data in _dataList ) {
            CreateModel( data );
        }
    }

    protected ModelPlayerController CreateModel( PlayerData data ) {

        GameObject obj = Instantiate( data.model );
        obj.transform.parent = this.transform;
        obj.name = data.name;

        ModelPlayerController model = obj.GetComponent<ModelPlayerController>();
        model.SetParams( data.type );
        _allModelList.Add( model );
        return model;
    }

    /// <summary>
    /// 空いているモデルを取得（なければ作る）
    /// </summary>
    protected ModelPlayerController GetModel( PlayerType type ) {

        foreach( ModelPlayerController model in _allModelList ) {
            // Only hidden models are reused; a model that is still shrinking counts as shown until
            // its hide finishes.
            if( model.Type == type && !model.IsShow ) {
                return model;
            }
        }

        foreach( PlayerData data in _dataList ) {
            if( data.type == type ) {
                return CreateModel( data );
            }
        }
        // Null when no PlayerData has the requested type.
        return null;
    }

    /// <summary>
    /// 全て隠す
    /// </summary>
    public void Reset() {

        if( _seqChange != null ) {
            _seqChange.Kill();
        }

        foreach( ModelPlayerController model in _allModelList ) {
            model.Hide();
            // Show may have parented the model under a gacha or the camera, so it is moved back
            // under this object.
            model.transform.parent = this.transform;
        }
    }

    /// <summary>
    /// ガチャの上に表示する
    /// </summary>
    public ModelPlayerController ShowGachaPosition( GameObject gacha, PlayerType type, float bodyAngle, float delay, float duration ) {

        ModelPlayerController model = GetModel( type );
        // 5 units above the gacha's origin, spinning.
        model.Show( gacha.transform, new Vector3( 0.0f, 5.0f, 0.0f ), bodyAngle, delay, duration, true );
        return model;
    }

    /// <summary>
    /// 交代したキャラクターをカメラの前に少しの間表示する
    /// </summary>
    public void ShowChangePosition( GameObject cameraObj ) {

        if( _seqChange != null ) {
            _seqChange.Kill();
        }
        // The previous change model is hidden at once, so two are never on screen together.
        if( _changeModel != null ) {
            _changeModel.Hide();
        }

        ModelPlayerController model = GetModel( _main.CurPlayer.Data.type );
        // In camera space, 10 units ahead and 2 below, turned 180 degrees, growing in 0.15 s.
        model.Show( cameraObj.transform, new Vector3( 0.0f, -2.0f, 10.0f ), 180.0f, 0.0f, 0.15f, true );
        _changeModel = model;

        // After 1 s the model shrinks in 0.15 s. If another change comes first, this sequence is
        // killed and the next call hides the model instead.
        _seqChange = DOTween.Sequence()
            .OnComplete( () => {
                model.Hide( 0.15f );
            } )
            .AppendInterval( 1.0f );
        _seqChange.Play();
    }

    /// <summary>
    /// リザルトの写真用に、現在のキャラクターをカメラの行き先の前に表示する
    /// </summary>
    public void ShowSSPosition( Vector3 pos, Vector3 angle ) {

        ModelPlayerController model = GetModel( _main.CurPlayer.Data.type );
        Quaternion rot = Quaternion.Euler( angle );
        // Show sets the local position and angle, so the world pose is set right after it.
        model.Show( this.transform, Vector3.zero, 0.0f, 0.0f, 0.15f, false );
        // With angle (0, 90, 0), the model sits 12 units along +x from pos with a yaw of 270.
        model.transform.position = pos + rot * Vector3.forward * 12.0f;
        model.transform.eulerAngles = new Vector3( 0.0f, angle.y + 180.0f, 0.0f );
    }

    public void HideOne( ModelPlayerController model, float duration = 0.0f, Action complete = null ) {
        model.Hide( duration, complete );
    }
}
