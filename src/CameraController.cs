/*
 * Drives the camera rig: the root follows the player each frame during play, while the inner
 * "Child" object and the camera under it carry DOTween animations. Init must run first, because
 * every other method uses the main controller, child and camera it looks up, and the default local
 * pose it records. Camera moves and shakes share one slot, so CameraMove, Shake, GameOver and
 * Reset each kill the running camera tween before starting their own. Child moves and the unlock
 * sequence use separate sequences, so they run alongside camera tweens.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

public class CameraController : MonoBehaviour
{
	protected MainController _main;
	protected GameObject _child;
	protected Camera _camera;
	/// <summary>
	/// Local pose recorded at Init; Reset, Shake, PauseMove and the unlock sequence return the
	/// camera to it.
	/// </summary>
	protected Vector3 _defaultPos;
	protected Vector3 _defaultAngle;
	protected Sequence _seqMove;
	protected Sequence _seqCamera;
	protected Tweener _tweenShake;
	protected Sequence _seqUnlockGacha;
	/// <summary>
	/// Unlock requests that arrive while an unlock sequence is playing; the oldest is invoked when
	/// the running one completes.
	/// </summary>
	protected List<TweenCallback> _unlockGachaAnimList = new List<TweenCallback>();

	public Camera Camera {
		get { return _camera; }
	}

	public void Init()
	{
		_main = MainController.Instance;
		_child = transform.Find("Child").gameObject;
		_camera = transform.Find("Child/Camera").GetComponent<Camera>();
		_defaultPos = _camera.transform.localPosition;
		_defaultAngle = _camera.transform.localEulerAngles;
	}

	public void Reset(bool isAnimation = false)
	{
		if (isAnimation)
			CameraMove(_defaultPos, _defaultAngle, 0, 0.15f, Ease.OutExpo, () => { });
		else {
			KillCamTweens();
			_camera.transform.localPosition = _defaultPos;
			_camera.transform.localEulerAngles = _defaultAngle;
		}
	}

	protected void KillCamTweens()
	{
		if (_seqCamera != null)
			_seqCamera.Kill(false);
		if (_tweenShake != null)
			_tweenShake.Kill(false);
	}

	void LateUpdate()
	{
		if (!_main.IsPlay)
			return;
		transform.position = _main.PlayerPos;
	}

	public void ChangePlayer(Vector3 newPos)
	{
		if (_seqMove != null)
			_seqMove.Kill(false);
		// The root jumps to newPos while the child keeps its world position, then eases back to
		// local zero over 0.15 s, so the view slides instead of snapping.
		Vector3 childPos = _child.transform.position;
		transform.position = newPos;
		_child.transform.position = childPos;
		Sequence seq = DOTween.Sequence();
		seq.Append(_child.transform.DOLocalMove(Vector3.zero, 0.15f).SetEase(Ease.OutCubic));
		_seqMove = seq;
		_seqMove.Play();
	}

	public void Shake(float strength, bool setDefaultPos = true)
	{
		if (_main.IsPause)
			return;
		KillCamTweens();
		if (setDefaultPos) {
			_camera.transform.localPosition = _defaultPos;
			_camera.transform.localEulerAngles = _defaultAngle;
		}
		// Strength is scaled down, so 5 becomes 3; the shake lasts 0.15 s with 30 vibrations and
		// no randomness.
		strength *= 0.6f;
		_tweenShake = _camera.transform.DOShakePosition(0.15f, strength, 30, 0f).SetEase(Ease.InOutCubic);
	}

	public void CameraMove(Vector3 pos, Vector3 angle, float delay, float duration, Ease easetype, Action callBack)
	{
		KillCamTweens();
		Sequence seq = DOTween.Sequence();
		seq.OnComplete(() => callBack());
		seq.Insert(delay, _camera.transform.DOLocalMove(pos, duration).SetEase(easetype));
		// Rotation runs for 90% of the duration, so it settles first: with 0.15 s it ends at 0.135
		// s.
		seq.Insert(delay, _camera.transform.DOLocalRotate(angle, duration * 0.9f).SetEase(easetype));
		_seqCamera = seq;
		_seqCamera.Play();
	}

	public void PauseMove(bool isPause)
	{
		Vector3 pos = new Vector3(5.6f, 23.7f, -9.3f);
		Vector3 angle = new Vector3(57.2f, -21.6f, -3.25f);
		Ease easetype = Ease.OutCubic;
		if (!isPause) {
			pos = _defaultPos;
			angle = _defaultAngle;
			easetype = Ease.OutCubic;
		}
		CameraMove(pos, angle, 0, 0.15f, easetype, () => { });
	}

	public void GameOver(float distance)
	{
		KillCamTweens();
		Vector3 backPos = _camera.transform.localPosition;
		// The camera jumps back by distance along its facing direction, then springs elastically
		// to twice that distance ahead of its start. With distance 1 it goes from 1 behind to 2 in
		// front.
		backPos += _camera.transform.TransformDirection(Vector3.forward) * distance * 2f;
		_camera.transform.localPosition += _camera.transform.TransformDirection(Vector3.back) * distance;
		Sequence seq = DOTween.Sequence();
		seq.Append(_camera.transform.DOLocalMove(backPos, 0.25f).SetEase(Ease.OutElastic));
		_seqCamera = seq;
		_seqCamera.Play();
	}

	public void UnlockGacha(
		Vector3 gachaPos,
		TweenCallback start,
		TweenCallback gachaFall,
		TweenCallback playParticle,
		TweenCallback complete)
	{
		if (_seqUnlockGacha != null && _seqUnlockGacha.IsPlaying()) {
			_unlockGachaAnimList.Add(() =>
				UnlockGacha(gachaPos, start, gachaFall, playParticle, complete)
			);
			return;
		}
		// Timeline in seconds: start at 0, move to gachaPos at 0.5, gachaFall at 1.1, shake and
		// particles at 1.4, slow pull-back at 1.55, return to the default position at 3.05 and
		// completion at 3.65. Each step's CameraMove kills the previous camera tween, and the
		// angle stays at whatever the camera currently has.
		float t = 0;
		Sequence seq = DOTween.Sequence();
		seq.InsertCallback(t, start);
		t += 0.5f;
		seq.InsertCallback(t, () => {
			CameraMove(gachaPos, _camera.transform.localEulerAngles, 0, 0.6f, Ease.InOutQuart, () => { });
		});
		t += 0.6f;
		seq.InsertCallback(t, gachaFall);
		t += 0.3f;
		seq.Insert(t, _child.transform.DOShakePosition(0.2f, 3, 30, 0f));
		seq.InsertCallback(t, () => {
			playParticle();
			Vector3 backPos = _camera.transform.localPosition;
			// The camera is pushed 10 units forward and then eased back over 0.15 s, giving a
			// quick punch-in.
			_camera.transform.localPosition += _camera.transform.TransformDirection(Vector3.forward) * 10f;
			CameraMove(backPos, _camera.transform.localEulerAngles, 0, 0.15f, Ease.OutCubic, () => { });
		});
		t += 0.15f;
		seq.InsertCallback(t, () => {
			Vector3 targetPos = _camera.transform.localPosition + _camera.transform.TransformDirection(Vector3.back) * 2f;
			CameraMove(targetPos, _camera.transform.localEulerAngles, 0, 1.5f, Ease.OutSine, () => {
			});
		});
		t += 1.5f;
		seq.InsertCallback(t, () => {
			CameraMove(_defaultPos, _camera.transform.localEulerAngles, 0, 0.6f, Ease.InOutQuart, () => { });
		});
		t += 0.6f;
		seq.InsertCallback(t, () => {
			complete();
			if (_unlockGachaAnimList.Count > 0) {
				_unlockGachaAnimList[0]();
				_unlockGachaAnimList.Remove(_unlockGachaAnimList[0]);
			}
		});
		_seqUnlockGacha = seq;
		_seqUnlockGacha.Play();
	}
}
