/*
 * Fires bursts of bullets from one muzzle. SetParams places the muzzle, from its data for the
 * player or its scene position for an enemy, optionally moves it under a RotateMuzzleController,
 * and resets the counters. OrgUpdate counts a timer down in scaled time and calls ShotOne at zero.
 * Each shot spawns a row of lineGrade bullets, then waits rapidInterval inside a burst and
 * restInterval after rapidGrade shots. Dying bullets call DieBullet, which lowers the live count
 * that launchLimit and allDeadLaunch read.
 */
using UnityEngine;

public class MuzzleController : MonoBehaviour
{
    protected MuzzleData _data;

    protected int _rapidGrade;
    protected int _lineGrade;
    protected int _rapidCounter;

    protected float _timeCounter;
    protected int _liveBulletCount;

    protected MainController _main;
    protected EnemyController _ownerEnemy;

    protected RotateMuzzleController _rotateMuzzle;

    protected Vector3 _defPos;
    public MuzzleData Data { get { return _data; } }
    protected bool _isAlive = true;
    public bool Alive { get { return _isAlive; } set { _isAlive = value; } }

    public void SetParams(MuzzleData data, EnemyController ownerEnemy = null)
    {
        _main = MainController.Instance;
        _data = data;
        _ownerEnemy = ownerEnemy;

        // プレイヤーの場合のみ
        if (ownerEnemy == null)
        {
            _defPos = _data.pos;
            transform.localPosition = _defPos;
            transform.eulerAngles = new Vector3(_data.angleH, _data.angleW, 0f);
        }
        else
        {
            _defPos = transform.localPosition;
        }

        // 半回転対応
        if(_data.syncAngle == true)
        {
            // ルートの下横にいる想定
            _rotateMuzzle = transform.parent.parent.GetComponentInChildren<RotateMuzzleController>();
            _rotateMuzzle.Init();
            transform.parent = _rotateMuzzle.transform;
            // The rest position is read again because localPosition is now relative to the rotate
            // muzzle.
            _defPos = transform.localPosition;
        }

        Reset();
        // A zero timer makes the first shot fire on the first OrgUpdate.
        ResetTiming();
    }

    public void Reset()
    {
        _rapidGrade = _data.rapidCount;
        _lineGrade = _data.lineCount;
        _rapidCounter = _rapidGrade;
        _liveBulletCount = 0;
    }

    public void ResetTiming()
    {
        _timeCounter = 0f;
    }

    public void GradeUpRapidCount()
    {
        _rapidGrade++;
        // Grading up also zeroes the timer, so the next update fires at once.
        ResetTiming();
    }

    public void GradeUpLineCount()
    {
        _lineGrade++;
        ResetTiming();
    }

    public void OrgUpdate(float staySpeed = 1f)
    {
        // レート0で打たない
        if(_rapidGrade < 1)
        {
            return;
        }

        // 半回転対応
        if(_data.syncAngle == true && _rotateMuzzle != null)
        {
            _rotateMuzzle.OrgUpdate();
        }
        
        if (_data.allDeadLaunch == true)
        {
            // 全弾出し
            if (_liveBulletCount > 0)
            {
                // With allDeadLaunch, a new burst waits until every live bullet has died; the
                // block applies only when the burst counter is full, so shots inside a burst
                // continue.
                if(_rapidCounter >= _rapidGrade)
                {
                    return;
                }
            }
        }
        
        // カウントダウン
        _timeCounter -= Time.deltaTime * _main.TimeScale * staySpeed;
        if (_timeCounter <= 0f)
        {
            ShotOne();
        }
    }

    protected void ShotOne()
    {
        // 上限発射状態のチェック
        if (_data.launchLimit == true)
        {
            // 上限を超えている
            if(_liveBulletCount >= _rapidGrade)
            {
                // The timer is not reset here, so a blocked shot retries every frame until enough
                // bullets die.
                return;
            }
        }

        Vector3 angle = transform.eulerAngles;
        if (_data.angleWAddRandom > 0f)
        {
            angle.y = Random.Range(_data.angleW, _data.angleW + _data.angleWAddRandom);
        }

        // Centres the row; with 3 lines and margin 2, halfWidth is 2 and the offsets along the
        // muzzle's right are -2, 0 and +2.
        float halfWidth = (_lineGrade - 1) * (_data.lineMargin / 2f);
        for (int l = 0; l < _lineGrade; l ++)
        {
            transform.localPosition = _defPos;
            transform.localPosition += transform.TransformDirection(Vector3.right) * (l * _data.lineMargin - halfWidth);
            _main.CreateBullet(this, _data.bulletData, transform.position, angle, _ownerEnemy);

            _liveBulletCount ++;
        }

        transform.localPosition = _defPos;

        // With rapidGrade 3, shots at counters 3, 2 and 1 wait rapidInterval, rapidInterval and
        // then restInterval, and the counter refills to 3.
        _rapidCounter --;
        if(_rapidCounter < 1)
        {
            _rapidCounter = _rapidGrade;
            _timeCounter = _data.restInterval;
        }
        else
        {
            _timeCounter = _data.rapidInterval;
        }
    }

    public void DieBullet()
    {
        _liveBulletCount --;
        // Clamped at zero because Reset can zero the count while earlier bullets are still alive.
        if(_liveBulletCount < 0)
        {
            _liveBulletCount = 0;
        }
    }
}
