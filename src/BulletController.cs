/*
 * Runs one pooled bullet from spawn to death. BulletMaker calls Init once after instantiating the
 * bullet and StartRun on every reuse, and the update manager then calls MyUpdate each frame.
 * StartRun rebuilds per-shot state from BulletData: the collision tag, material, particles, spin
 * and flash, and the missile, support or beam component the data asks for. Each frame the bullet
 * moves or follows its owner, lets those components adjust its speed, and spins its child mesh.
 * Hits, lifetime and distance from the player can lead to Die, which returns the bullet to the
 * maker and lowers its muzzle's live count.
 */
using UnityEngine;
using DG.Tweening;

public class BulletController : ChaseTarget
{
    protected EnemyController _ownerEnemy;
    public EnemyController OwnerEnemy { get { return _ownerEnemy; } }
    protected BulletData _bulletData;
    public BulletData BulletData { get { return _bulletData; } }

    protected MainController _main;

    protected BulletMaker _maker;
    protected MuzzleController _muzzle;

    protected MissileAttachment _missile;
    protected BeamAttachment _beam;
    protected SupportAttachment _support;

    protected MeshRenderer _renderer;
    protected Material _mainMaterial;
    protected Material _defMaterial;
    protected MaterialPropertyBlock _mpb;
    protected Sequence _seqFlush;

    protected float _defPosY;

    /// <summary>
    /// Remaining lifetime in seconds. MyUpdate counts it down only while it is positive, so zero or
    /// less means no limit.
    /// </summary>
    protected float _limitSecond = -1f;

    /// <summary>
    /// The offset from the tracked transform is captured in StartRun and used only when
    /// isOwnerTracking is set.
    /// </summary>
    protected Vector3 _offset;
    protected Transform _trackingTrans;

    protected Transform _rotateTrans;
    protected float _rotateSpeed;

    protected ParticleController _trailParticle;
    protected Transform _breakParticleTrans;

    /// <summary>
    /// Missiles steer toward this point; for a bullet it is the root position.
    /// </summary>
    public override Vector3 WorldColliderPos
    {
        get
        {
            return transform.position;
        }
    }

    public void Init()
    {
        _main = MainController.Instance;
        _renderer = GetComponentInChildren<MeshRenderer>();
        // The prefab's own material is kept so a reused bullet can return to it when the next
        // BulletData has no material.
        _defMaterial = _renderer.sharedMaterial;
        // The RotateObject child is optional; without it OrgUpdate applies no spin.
        _rotateTrans = transform.Find("RotateObject");
        // 爆散エフェクト発生用
        if (_rotateTrans != null)
        {
            _breakParticleTrans = _rotateTrans.Find("BreakMesh");
        }
        // Falls back to the root when the rotate child or its BreakMesh is absent, so the trail
        // and break particles still have a transform.
        if (_breakParticleTrans == null)
        {
            _breakParticleTrans = transform;
        }
        _mpb = new MaterialPropertyBlock();
    }

    public void StartRun(BulletMaker maker, MuzzleController muzzle, Vector3 pos, Vector3 angle, BulletData data,
        EnemyController ownerEnemy)
    {
        _maker = maker;
        _muzzle = muzzle;
        _bulletData = data;
        _ownerEnemy = ownerEnemy;
        // Copied on each reuse, so the bullet gets a fresh lifetime rather than whatever the last
        // run left.
        _limitSecond = _bulletData.limitSecond;
        _isBreak = _bulletData.isBreak;

        // タグ
        if (_bulletData.playerBullet == true)
        {
            tag = "COLLIDER_BULLET_PLAYER";
        }
        else
        {
            // Player bullets that have breakBullet set cancel bullets carrying this tag in
            // OnTriggerEnter.
            tag = "COLLIDER_BULLET_ENEMY";
        }

        // 指定位置にセット
        _defPosY = pos.y;
        transform.position = pos;
        transform.eulerAngles = angle;

        // 追従
        if (_bulletData.isOwnerTracking == true)
        {
            // 親が指定されていない場合はプレイヤー
            if (ownerEnemy == null)
            {
                _trackingTrans = _main.CurPlayer.transform;
            }
            else
            {
                _trackingTrans = ownerEnemy.transform;
            }
            // Taken once here, so the bullet keeps the same relative spot as its owner moves;
            // spawned 2 units ahead of the player, it stays 2 units ahead.
            _offset = pos - _trackingTrans.position;
        }

        // マテリアル
        Material material = _defMaterial;
        if (_bulletData.material != null)
        {
            material = _bulletData.material;
        }
        // Setting sharedMaterial only when it changes swaps a pooled bullet's look without
        // creating a material instance.
        if (material != _renderer.sharedMaterial)
        {
            _renderer.sharedMaterial = material;
        }

        // パーティクル色変更対応
        _mainMaterial = null;
        // Stays null unless particle coloring is on. FlushLoop and FlushOne read colors from the
        // renderer's material instead.
        if (_bulletData.changeParticleColor == true)
        {
            _mainMaterial = material;
        }

        // 誕生エフェクト
        if (_bulletData.blastParticle != null)
        {
            _main.Particle.Play(_bulletData.blastParticle, transform.position + _bulletData.blastPos, _mainMaterial
                , false, 0f);
        }

        // 残光エフェクト
        _trailParticle = null;
        if (_bulletData.trailParticle != null)
        {
            // The trail is parented under the break transform, and this is how Die later
            // recognises a trail it should stop.
            _trailParticle = _main.Particle.PlayLocal(_bulletData.trailParticle, _bulletData.trailPos, _mainMaterial
                , false, _breakParticleTrans);
        }

        // 回転
        if (_bulletData.rotateSpeedAddRandom > 0f)
        {
            // The float Random.Range includes both bounds; rotateSpeed 90 with an extra 30 gives
            // 90 to 120 degrees per second.
            _rotateSpeed = Random.Range(_bulletData.rotateSpeed, _bulletData.rotateSpeed + _bulletData.rotateSpeedAddRandom);
        }
        else
        {
            _rotateSpeed = _bulletData.rotateSpeed;
        }

        // 点滅
        KillSeq();
        ResetColor();
        if (_bulletData.isFlush == true)
        {
            FlushLoop();
        }

        // SE
        if (_bulletData.muzzleSound != null)
        {
            _main.SoundMaker.PlaySE(_bulletData.muzzleSound.seData, _bulletData.muzzleSound.volume, _bulletData.muzzleSound.pitch, _bulletData.muzzleSound.timePitch, _bulletData.muzzleSound.timePitchRate, _bulletData.muzzleSound.killOld);
        }

        // ミサイル
        if (_bulletData.missileData != null)
        {
            // Each component is added once, stays on the pooled object, and is restarted on every
            // use.
            if (_missile == null)
            {
                _missile = gameObject.AddComponent<MissileAttachment>();
            }
            _missile.StartRun(_bulletData.missileData);
        }
        // 支援系
        if (_bulletData.supportData != null)
        {
            if (_support == null)
            {
                _support = gameObject.AddComponent<SupportAttachment>();
            }
            _support.StartRun(_bulletData.speed, _bulletData.supportData);
        }
        // ビーム
        if (_bulletData.beamData != null)
        {
            if (_beam == null)
            {
                _beam = gameObject.AddComponent<BeamAttachment>();
                // Only the beam gets a back reference, because its finished sequence calls Reset
                // on this bullet.
                _beam.SetParams(this);
            }
            _beam.StartRun(_bulletData.beamData);

            // ビームは一瞬で光る
            if (_bulletData.isFlush == false)
            {
                FlushOne();
            }
        }

        // initの後にも呼ばれるのでここで
        OrgUpdate();
    }

    /// <summary>
    /// The kill does not complete, so FlushOne's OnComplete does not run; _seqFlush keeps the
    /// killed reference, which OrgUpdate still tests against null.
    /// </summary>
    protected void KillSeq()
    {
        if(_seqFlush != null)
        {
            _seqFlush.Kill(false);
        }
    }

    protected void FlushLoop()
    {
        KillSeq();
        ResetColor();
        // Colors are read after ResetColor, so the flash is scaled from the material's unflashed
        // values.
        Color c = _renderer.sharedMaterial.GetColor("_Color");
        Color ec = _renderer.sharedMaterial.GetColor("_EmissionColor");
        // Brightens by 2.5 times, so a red channel of 0.4 becomes 1.0.
        c *= 2.5f;
        ec *= 2.5f;
        Sequence seq = DOTween.Sequence();
        // Loops until KillSeq: 0.1 s at normal color, 0.03 s bright, then normal again, a 0.13 s
        // cycle.
        seq.SetLoops(-1);
        seq.AppendInterval(0.1f);
        seq.AppendCallback(() => 
            FlushColor(c, ec)
        );
        seq.AppendInterval(0.03f);
        seq.AppendCallback(() =>
            ResetColor()
        );
        _seqFlush = seq;
        _seqFlush.Play();
    }

    protected void FlushOne(float duration = 0.1f)
    {
        KillSeq();
        ResetColor();
        // FlushOne is 1.5 times brighter and shown at once; its sequence only waits for duration
        // before restoring the color.
        Color c = _renderer.sharedMaterial.GetColor("_Color");
        Color ec = _renderer.sharedMaterial.GetColor("_EmissionColor");
        c *= 1.5f;
        ec *= 1.5f;
        FlushColor(c, ec);
        Sequence seq = DOTween.Sequence();
        seq.OnComplete(() =>
        {
            ResetColor();
        });
        seq.AppendInterval(duration);
        _seqFlush = seq;
        _seqFlush.Play();
    }

    protected void ResetColor()
    {
        // Passing null removes the per-renderer override, so the material's own colors show again.
        _renderer.SetPropertyBlock(null);
    }

    /// <summary>
    /// A property block changes only this renderer and leaves the shared material of other bullets
    /// untouched.
    /// </summary>
    protected void FlushColor(Color c, Color ec)
    {
        _mpb.SetColor("_Color", c);
        _mpb.SetColor("_EmissionColor", ec);
        _renderer.SetPropertyBlock(_mpb);
    }

    /// <summary>
    /// Public entry point used by the maker's Reset and by the beam when its sequence ends.
    /// </summary>
    public void Reset()
    {
        Die();
    }

    protected void Die()
    {
        if (_trailParticle != null)
        {
            // 通常は親が_breakParticleTransなので止める
            if(_trailParticle.transform.parent == _breakParticleTrans)
            {
                _trailParticle.Stop();
            }
        }

        KillSeq();
        Vector3 pos = Vector3.zero;
        pos.y = -3000f;
        // Parks the bullet at Y -3000, out of view, before the maker deactivates it.
        transform.localPosition = pos;
        // The maker pools the bullet first; the muzzle then lowers the live count that its
        // launchLimit and allDeadLaunch checks read.
        _maker.DieBullet(this);
        if(_muzzle != null)
        {
            _muzzle.DieBullet();
        }
    }

    public override void MyUpdate()
    {
        // 自機から一定以上離れたら破棄
        if(DistanceCheck() == true)
        {
            Die();
            return;
        }

        // 寿命
        if(_limitSecond > 0f)
        {
            // Counts down in scaled time, so a 2 s lifetime lasts 4 real seconds at TimeScale 0.5.
            // After it crosses zero the branch is skipped, so HitBreak fires once even if the
            // bullet survives it.
            _limitSecond -= Time.deltaTime * _main.TimeScale;
            if(_limitSecond <= 0f)
            {
                HitBreak();
            }
        }

        OrgUpdate();
    }

    protected void OrgUpdate()
    {
        // A missile adds its growing bonus to the base speed, and support then replaces the speed
        // outright, so support wins when both are set.
        float speed = _bulletData.speed;

        // ミサイル
        if(_bulletData.missileData != null)
        {
            speed += _missile.TargetingUpSpeed;
            _missile.OrgUpdate();
        }

        // 支援系
        if(_bulletData.supportData != null)
        {
            speed = _support.Speed;
            _support.OrgUpdate();
        }

        // 前進
        if (_bulletData.isOwnerTracking == true)
        {
            // Tracking ignores speed and holds the bullet at its spawn offset from the owner.
            transform.position = _trackingTrans.position + _offset;
        }
        else
        {
            // Moves along the bullet's forward axis by speed times scaled delta time; speed 20 at
            // 60 fps and TimeScale 1 moves about 0.33 units per frame.
            transform.localPosition += transform.TransformDirection(Vector3.forward) * (speed * Time.deltaTime * _main.TimeScale);
        }

        // Y軸固定
        if (_bulletData.keepPosY == true)
        {
            // Restores the spawn height after moving, so steering or a tilted forward axis cannot
            // change Y.
            Vector3 pos = transform.position;
            pos.y = _defPosY;
            transform.position = pos;
        }

        // ビーム存在中は位置と角度を調整
        if(_bulletData.beamData != null)
        {
            _beam.OrgUpdate();
        }

        // 回転
        if (_rotateTrans != null)
        {
            // Spins about one local axis by rotateSpeed degrees per scaled second; any other
            // dimension value leaves the angle unchanged.
            Vector3 angle = _rotateTrans.localEulerAngles;
            if (_bulletData.rotateDimention == DimensionType.X)
            {
                angle.x += _rotateSpeed * Time.deltaTime * _main.TimeScale;
            }
            else if (_bulletData.rotateDimention == DimensionType.Y)
            {
                angle.y += _rotateSpeed * Time.deltaTime * _main.TimeScale;
            }
            else if (_bulletData.rotateDimention == DimensionType.Z)
            {
                angle.z += _rotateSpeed * Time.deltaTime * _main.TimeScale;
            }
            _rotateTrans.localEulerAngles = angle;
        }

        // seqがあれば
        if (_seqFlush == null){
            return;
        }

        // ポーズ中は点滅を止める
        if(_main.IsPause == true)
        {
            // Comparing against 0.5 means the time scale is written only when switching between
            // paused (0) and running (1).
            if(_seqFlush.timeScale > 0.5f)
            {
                _seqFlush.timeScale = 0f;
            }
        }
        else
        {
            if (_seqFlush.timeScale < 0.5f)
            {
                _seqFlush.timeScale = 1f;
            }
        }
    }

    protected bool DistanceCheck()
    {
        // Compares local position with the player position, and a bullet past limitDistance dies
        // on that frame.
        float distance = Vector3.Distance(transform.localPosition, _main.PlayerPos);
        if(distance > _bulletData.limitDistance)
        {
            return true;
        }

        return false;
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (_main.IsPlay == false)
        {
            return;
        }

        if (collider.tag == "COLLIDER_ENEMY" || collider.tag == "COLLIDER_CITY")
        {
            // Enemy and city colliders are expected to carry a BreakObject.
            BreakObject breakObj = collider.GetComponent<BreakObject>();

            // ミサイルだと自分に当たることがあるので
            if (breakObj.OwnerEnemy != null && breakObj.OwnerEnemy == _ownerEnemy)
            {
                return;
            }

            // The bullet breaks first, then either holds the target with stasisData or damages it,
            // never both.
            HitBreak();

            // スタシス、ダメージ
            if(_bulletData.stasisData != null)
            {
                breakObj.Stay(_bulletData.stasisData, _mainMaterial, _bulletData.shakeStrength);
            }
            else
            {
                breakObj.Damage(_bulletData.damage, _bulletData.shakeStrength);
            }
        }
        else if (collider.tag == "COLLIDER_BULLET_ENEMY")
        {
            // 自機弾打ち消し
            if(_bulletData.playerBullet == true && _bulletData.breakBullet == true)
            {
                // Both bullets break, each under the rules of its own data, so a beam or an
                // isBreak-false bullet survives the exchange.
                BulletController bullet = collider.GetComponent<BulletController>();
                bullet.HitBreak();

                HitBreak();
            }
        }
        else if (collider.tag == "COLLIDER_BG")
        {
            HitBreak();
        }
    }

    /// <summary>
    /// Beams only flash and live on until their sequence resets them, and bullets with isBreak
    /// false also live on; all others play the break particle and die.
    /// </summary>
    public void HitBreak()
    {
        if(_bulletData.hitSound != null)
        {
            _main.SoundMaker.PlaySE(_bulletData.hitSound.seData, _bulletData.hitSound.volume, _bulletData.hitSound.pitch, _bulletData.hitSound.timePitch, _bulletData.hitSound.timePitchRate, _bulletData.hitSound.killOld);
        }

        if (_bulletData.isHitFlush == true)
        {
            FlushOne();
        }

        // ビームは爆散しない
        if (_bulletData.beamData != null)
        {
            // 光ってない場合は光る
            if (_bulletData.isFlush == false)
            {
                // With isHitFlush also set, this second call just restarts the same single flash.
                FlushOne();
            }
            return;
        }

        // 爆散させないなら終了
        if (_bulletData.isBreak == false)
            return;
        
        // 爆発
        _main.Particle.Play(_bulletData.particle, _breakParticleTrans.position, _mainMaterial, false, 0f);
        
        Die();
    }
}
