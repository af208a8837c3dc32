/*
 * Drives a beam bullet's visuals with one DOTween sequence per StartRun. The sequence shakes the
 * mesh and either sweeps the beam round while it grows and shrinks, or stretches it straight and
 * then narrows it. When the sequence completes it calls the owner's Reset, which sends the bullet
 * back to its pool. SetParams must run before StartRun, and OrgUpdate pins the beam to the player
 * each frame.
 */
using UnityEngine;
using DG.Tweening;

public class BeamAttachment : MonoBehaviour
{
    protected MainController _main;
    protected BulletController _owner;
    protected Vector3 _offset;
    protected Transform _meshTrans;
    protected Vector3 _defMeshPos;
    protected Vector3 _defMeshScale;
    protected Sequence _seq;

    public void SetParams(BulletController owner)
    {
        _main = MainController.Instance;
        _owner = owner;
        // The first Renderer found is scaled and shaken, while this object's transform carries the
        // rotation and the Z stretch.
        _meshTrans = GetComponentInChildren<Renderer>().transform;
        _defMeshPos = _meshTrans.localPosition;
        _defMeshScale = _meshTrans.localScale;
    }

    public void StartRun(BeamData data)
    {
        // 継続エフェクト撃ち落とし対応
        _offset = transform.position - _main.PlayerPos;

        // 回転と上下往復
        if (_seq != null)
        {
            // Killing without completing skips the old OnComplete, so restarting a beam does not
            // reset its owner early.
            _seq.Kill(false);
        }
        _meshTrans.localPosition = _defMeshPos;
        Vector3 angle = Vector3.zero;
        angle.y = transform.eulerAngles.y + data.startRotation;
        transform.eulerAngles = angle;
        Vector3 endAngle = angle;
        endAngle.y += data.addRotation;
        Sequence seq = DOTween.Sequence();
        seq.OnComplete(() =>
        {
            _owner.Reset();
        });
        // Both branches end at data.duration, because this shake spans the whole run.
        seq.Insert(0f, _meshTrans.DOPunchPosition(new Vector3(0.3f, 0f, 0.3f), data.duration, 10000, 1f, false));

        if (data.isRotate)
        {
            transform.localScale = Vector3.one;
            _meshTrans.localScale = new Vector3(0f, 0f, _defMeshScale.z);
            // The beam grows over the first tenth of the run and shrinks over the last tenth; with
            // duration 2 it grows for 0.2 s and shrinks from 1.8 s.
            seq.Insert(0f, _meshTrans.DOScaleX(_defMeshScale.x, data.duration * 0.1f).SetEase(Ease.OutExpo));
            seq.Insert(0f, _meshTrans.DOScaleY(_defMeshScale.y, data.duration * 0.1f).SetEase(Ease.OutExpo));
            // The target is addRotation past the start angle. FastBeyond360 lets values over 360
            // spin full turns instead of taking the short path.
            seq.Insert(0f, transform.DORotate(endAngle, data.duration, RotateMode.FastBeyond360).SetEase(Ease.Linear));
            seq.Insert(data.duration * 0.9f, _meshTrans.DOScaleX(0f, data.duration * 0.1f).SetEase(Ease.InExpo));
            seq.Insert(data.duration * 0.9f, _meshTrans.DOScaleY(0f, data.duration * 0.1f).SetEase(Ease.InExpo));
        }
        else
        {
            // 直線
            transform.localScale = new Vector3(1f, 1f, 0f);
            _meshTrans.localScale = _defMeshScale;
            // This tween is outside _seq, so it ignores the time scale copied in OrgUpdate.
            transform.DOScaleZ(1f, 0.1f).SetEase(Ease.OutExpo);
            seq.Insert(data.duration * 0.6f, _meshTrans.DOScaleX(0f, data.duration * 0.4f).SetEase(Ease.Linear));
            seq.Insert(data.duration * 0.6f, _meshTrans.DOScaleY(0f, data.duration * 0.4f).SetEase(Ease.Linear));
        }

        _seq = seq;
        _seq.Play();
    }

    /// <summary>
    /// Must run after StartRun, because _seq and _offset are only set there.
    /// </summary>
    public void OrgUpdate()
    {
        transform.position = _main.PlayerPos + _offset;
        // The game's time scale is copied every frame, so a slowed game slows the sweep as well.
        _seq.timeScale = _main.TimeScale;
    }
}
