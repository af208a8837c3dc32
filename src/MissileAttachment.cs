/*
 * Steers a missile bullet toward a target. StartRun picks a target either as the nearest one in
 * range or at random from candidates in a box ahead of the player. OrgUpdate, called by the bullet
 * each frame, retargets when the data asks and turns the bullet toward the target with a Slerp
 * whose rate keeps growing. It also builds a speed bonus that the bullet adds to its forward
 * speed. Candidates come from live enemies, or from live enemy bullets when bulletTargetting is
 * set, and only those whose IsBreak is true are kept.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissileAttachment : MonoBehaviour
{
    protected MainController _main;
    protected MissileData _missileData;
    public ChaseTarget _target;
    protected float _rotateSpeed;
    protected float _targetingUpSpeed;
    protected List<ChaseTarget> _targetChooseList = new List<ChaseTarget>();
    public float TargetingUpSpeed { get { return _targetingUpSpeed; } }

    public void StartRun(MissileData data)
    {
        _main = MainController.Instance;
        _missileData = data;
        _rotateSpeed = 0f;
        _target = null;

        if(_missileData.isAlwaysNearTarget == true)
        {
            SetNearTarget();
        }
        else
        {
            SetTarget();
        }
    }

    /// <summary>
    /// Runs whenever targeting restarts, so the turn rate returns to its base value and the speed
    /// bonus to zero.
    /// </summary>
    protected void ResetSpeeds()
    {
        _rotateSpeed = _missileData.rotateSpeed;
        _targetingUpSpeed = 0f;
    }

    protected bool CanTargetting()
    {
        // ターゲット狙い用に敵が存在しているか
        if(_missileData.bulletTargetting == true)
        {
            if(_main.LiveEnemyBullets.Count <= 0)
            {
                return false;
            }
        }
        else
        {
            if(_main.LiveEnemies.Count <= 0)
            {
                return false;
            }
        }
        return true;
    }

    protected bool CanBreak(ChaseTarget target)
    {
        if(target.IsBreak == false)
        {
            return false;
        }

        return true;
    }

    protected void ChooseTarget()
    {
        if(_targetChooseList.Count <= 0)
        {
            return;
        }

        // The int Random.Range excludes the upper bound, so with 3 candidates the index is 0, 1 or
        // 2; an empty list leaves _target unchanged.
        _target = _targetChooseList[Random.Range(0, _targetChooseList.Count)];
    }

    protected void SetTarget()
    {
        ResetSpeeds();

        if (CanTargetting() == false)
        {
            return;
        }

        _targetChooseList.Clear();

        // 全敵
        if (_missileData.bulletTargetting == false)
        {
            foreach (EnemyController enemy in _main.LiveEnemies)
            {
                SetTarget2(enemy);
            }
        }
        else
        {
            foreach (BulletController enemyBullet in _main.LiveEnemyBullets)
            {
                SetTarget2(enemyBullet);
            }
        }

        ChooseTarget();
    }

    protected void SetTarget2(ChaseTarget target)
    {
        if (CanBreak(target) == false)
        {
            return;
        }

        // A candidate must be ahead of the player, less than 35 units further in Z and within 25
        // units either side in X; a target at player Z + 40 is skipped.
        if (target.transform.position.z > _main.PlayerPos.z)
        {
            if (target.transform.position.z < _main.PlayerPos.z + 35f)
            {
                if (target.transform.position.x > _main.PlayerPos.x - 25f)
                {
                    if (target.transform.position.x < _main.PlayerPos.x + 25f)
                    {
                        _targetChooseList.Add(target);
                    }
                }
            }
        }
    }

    protected void ResetTarget()
    {
        ResetSpeeds();

        if (CanTargetting() == false)
        {
            return;
        }

        _targetChooseList.Clear();

        // 全敵
        if (_missileData.bulletTargetting == false)
        {
            foreach (EnemyController enemy in _main.LiveEnemies)
            {
                ResetTarget2(enemy);
            }
        }
        else
        {
            foreach (BulletController enemyBullet in _main.LiveEnemyBullets)
            {
                ResetTarget2(enemyBullet);
            }
        }

        ChooseTarget();
    }

    protected void ResetTarget2(ChaseTarget target)
    {
        if(CanBreak(target) == false)
        {
            return;
        }

        // Retargeting searches around the missile itself instead, taking any breakable target
        // closer than 15 units.
        if (Vector3.Distance(transform.position, target.transform.position) < 15f)
        {
            _targetChooseList.Add(target);
        }
    }

    protected void SetNearTarget()
    {
        // 見失った or 遠くなった場合再ターゲット
        if (_target == null || _target.gameObject.activeSelf == false 
            || Vector3.Distance(transform.position, _target.transform.position) > _missileData.nearTargetDistance)
        {
            // A lost, deactivated or out-of-range target is dropped. A target still in range is
            // kept, and the scan below replaces it only with a nearer one.
            _target = null;
            ResetSpeeds();
        }

        if (CanTargetting() == false)
        {
            return;
        }

        // 全敵
        if (_missileData.bulletTargetting == false)
        {
            foreach (EnemyController enemy in _main.LiveEnemies)
            {
                SetNearTarget2(enemy);
            }
        }
        else
        {
            foreach (BulletController enemyBullet in _main.LiveEnemyBullets)
            {
                SetNearTarget2(enemyBullet);
            }
        }
    }

    protected void SetNearTarget2(ChaseTarget target)
    {
        if (CanBreak(target) == false)
        {
            return;
        }

        float distance = Vector3.Distance(transform.position, target.transform.position);
        if (distance > _missileData.nearTargetDistance)
        {
            return;
        }

        // Across the loop this keeps the in-range target that is closest to the missile.
        if (_target == null)
        {
            _target = target;
        }
        else
        {
            float targetDistance = Vector3.Distance(transform.position, _target.transform.position);
            if (distance < targetDistance)
            {
                _target = target;
            }
        }
    }

    public void OrgUpdate()
    {
        // 追従し続けるタイプの場合は常に更新する
        if(_missileData.isAlwaysNearTarget == true)
        {
            // Runs first, so the checks below see the target it just chose.
            SetNearTarget();
        }

        // ターゲットがない場合
        if (_target == null)
        {
            if(_missileData.isInitResetTarget == true)
            {
                // With no target, this retries the local search every frame until one is found.
                ResetTarget();
            }
            return;
        }
        else
        {
            // ターゲットが消えた場合
            if (_target.gameObject.activeSelf == false)
            {
                if (_missileData.isResetTarget == true)
                {
                    ResetTarget();
                }
                return;
            }
        }

        // The bonus grows by targetingUpSpeed per scaled second up to its cap; a rate of 10 with a
        // cap of 5 reaches the cap after 0.5 s.
        _targetingUpSpeed += Time.deltaTime * _main.TimeScale * _missileData.targetingUpSpeed;
        if(_targetingUpSpeed >= _missileData.targetingLimitSpeed)
        {
            _targetingUpSpeed = _missileData.targetingLimitSpeed;
        }

        // The turn rate keeps growing and has no cap.
        _rotateSpeed += Time.deltaTime * _main.TimeScale * _missileData.rotateUpSpeed;

        // ターゲットに向く
        Vector3 vector = _target.WorldColliderPos - transform.position;
        Quaternion look = Quaternion.LookRotation(vector);
        // The Slerp factor is scaled delta times turn rate; at rate 10 and 60 fps it closes about
        // a sixth of the gap per frame. Slerp clamps factors above 1, so a high rate snaps the
        // missile onto the target.
        transform.rotation = Quaternion.Slerp(transform.rotation, look, Time.deltaTime * _main.TimeScale * _rotateSpeed);
    }
}
