/*
 * Runs the tutorial as a small state machine: Init, only while MainController reports training,
 * registers five state methods in `_stateList`, and Update calls the one indexed by `_state` every
 * frame. Each state moves on by incrementing `_state`. State1 allows only vertical input and
 * starts the upward pointer hint. State2 watches nearby enemies through GetTarget and switches the
 * pointer between hints. State3 allows only horizontal input until the player leaves the band
 * −5..5 on x. State4 restores both inputs, ends training, switches the enemy level list and shuts
 * the guide down.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// チュートリアルガイド
/// </summary>

public class GuidController : MonoBehaviour
{
    //親
    protected MainController _main;
    
    //ステート
    protected int _state;
    /// <summary>
    /// Index positions match `_state`: 0 is the idle State0, and 1 to 4 are the steps the tutorial
    /// walks through in order.
    /// </summary>
    protected List<System.Action> _stateList = new List<System.Action>();
    
    //射程圏内にいるかどうか
    protected bool _isTargetting;
    
    public GuidPointController point;
    public TrainingTextController guidText;


    public void Init()
    {
        _main = MainController.Instance;
        
        //ガイド中ではない
        if(!_main.IsTraining)
        {
            // Outside training the guide hides itself without filling `_stateList`, so Update
            // returns at once if it ever runs.
            Die();
            return;
        }
        
        //点初期化
        point.Init();
        
        // Clearing first keeps the list at exactly five entries when Init is called again.
        _stateList.Clear();
        _stateList.Add(State0);
        _stateList.Add(State1);
        _stateList.Add(State2);
        _stateList.Add(State3);
        _stateList.Add(State4);

        guidText.SetEnable(true);
    }


    public void GameOver()
    {
        //ガイド中ではない
        if(!_main.IsTraining)
        {
            return;
        }
        
        // Falls back to the idle State0 and hides the pointer, so nothing advances until Reset
        // sets the state back to 1.
        _state = 0;
        point.Hide();
        
        //ガイド中ではない
        if(!_main.IsTraining)
        {
            Die();
            return;
        }
    }
    
    
    //ステージ再開時
    public void Reset()
    {
        //ガイド中ではない
        if(!_main.IsTraining)
        {
            return;
        }
        
        // Restarts at State1, which reapplies the vertical-only input and the up hint; State0
        // never advances on its own.
        _state = 1;
    }

    
    protected void Die()
    {
        guidText.SetEnable(false);
        // Deactivating the GameObject also stops Update, so no state runs afterwards.
        gameObject.SetActive(false);
    }



    //-------------------------------------

    
    protected void State0()
    {
        
    }
    
    /// <summary>
    /// Runs once: it sets up input and the hint, then moves straight on to State2 in the same call.
    /// </summary>
    protected void State1()
    {
        _main.Input.WidthPermit = false;
        _main.Input.HeightPermit = true;
        
        point.StartRun();
        point.MoveUps();
        _state ++;
    }

    protected void State2()
    {
        // First phase: look for any qualifying enemy within 26 units.
        if(!_isTargetting)
        {
            //上キー
            GameObject target = GetTarget(26);
            if(target != null)
            {
                // An enemy at rotation 0 advances the tutorial to the sideways-dodge step. Any
                // other qualifying enemy switches to the up-down hint instead and does not
                // advance.
                if(Mathf.Round(target.transform.eulerAngles.y) == 0)
                {
                    point.MoveRights();
                    _state ++;
                }
                else
                {
                    _isTargetting = true;
                    point.MoveUpDowns();
                }
            }
            return;
        }


        //横狙いだった
        if(GetTarget(45) == null)
        {
            _isTargetting = false;
            point.MoveUps();
        }
    }
    
    
    /// <summary>
    /// 避ける訓練へ移行
    /// </summary>
    protected void State3()
    {
        _main.Input.WidthPermit = true;
        _main.Input.HeightPermit = false;
        
        Vector3 pos = _main.CurPlayer.transform.position;
        // Example: x at −5.2 or 5.1 passes and advances; x at 4.9 keeps the player in this step.
        if(pos.x < -5 || pos.x > 5)
        {
            _state ++;
        }
    }

    /// <summary>
    /// ゲーム開始
    /// </summary>
    protected void State4()
    {
        _main.Input.WidthPermit = true;
        _main.Input.HeightPermit = true;
        
        // After this flag is cleared, the next Update still calls State4 until Die deactivates the
        // object in this same call.
        _main.IsTraining = false;
        
        _main.EnemyMaker.SwitchLevelList();

        point.Hide();
        Die();
    }



    //ターゲットがいる場合は棒人間返すよ
    protected GameObject GetTarget(float disLimit)
    {
        // Returns the first live enemy within `disLimit` of the player that either has y rotation
        // 0 (anywhere in range), or lies at or ahead of the player on z and is one of these:
        // rotation 90 and left of the player, rotation 270 and right of the player, or rotation
        // 180. When several qualify, the order of `LiveEnemies` decides. Example: with the player
        // at the origin, an enemy at (−3, 0, 10) with rotation 90 is returned, while the same
        // enemy at (3, 0, 10) is skipped.
        if(_main.LiveEnemies.Count < 1)
        {
            return null;
        }
        
        Vector3 pos = _main.CurPlayer.transform.position;
        
        foreach(EnemyController item in _main.LiveEnemies)
        {
            
            if(Vector3.Distance(pos, item.transform.position) > disLimit)
            {
                continue;
            }
            
            
            //上
            if(Mathf.Round(item.transform.eulerAngles.y) == 0)
            {
                return item.gameObject;
            }

            
            //横
            if(item.transform.position.z < pos.z)
            {
                continue;
            }
            
            if(Mathf.Round(item.transform.eulerAngles.y) == 90 && item.transform.position.x < pos.x)
            {
                return item.gameObject;
            }
            if(Mathf.Round(item.transform.eulerAngles.y) == 270 && item.transform.position.x > pos.x)
            {
                return item.gameObject;
            }
            
            if(Mathf.Round(item.transform.eulerAngles.y) == 180)
            {
                return item.gameObject;
            }
        }
        
        return null;
    }



    //##############################################
    
    
    void Update()
    {
        // Nothing runs until Init has filled the list.
        if(_stateList.Count < 1)
        {
            return;
        }
        
        _stateList[_state]();
    }
}
