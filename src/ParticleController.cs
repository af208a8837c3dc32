using UnityEngine;

/*
 * エフェクト1つ。時間が来たら（ループはStopで）プールに戻る
 */
public class ParticleController : MonoBehaviour {

	protected MainController _main;
	protected ParticleManager _manager;
	protected ParticleData _data;
	protected Renderer _renderer;
	protected Material _defMaterial;
	protected bool _unscaled;
	protected float _time;

	public void StartRun (ParticleManager manager, ParticleData data, Material material, bool unscaled) {
		if (_renderer == null) {
			_main = MainController.Instance;
			_renderer = GetComponentInChildren<Renderer>();
			_defMaterial = _renderer.sharedMaterial;
		}
		_manager = manager;
		_data = data;
		_unscaled = unscaled;
		_time = data.duration;
		transform.localScale = Vector3.one * data.scale;
		//色はマテリアルに合わせる
		_renderer.sharedMaterial = material != null ? material : _defMaterial;
	}

	void Update () {
		if (_data.isLoop) {
			return;
		}
		_time -= Time.deltaTime * (_unscaled ? 1f : _main.TimeScale);
		if (_time <= 0f) {
			Stop();
		}
	}

	public void Stop () {
		if (!gameObject.activeSelf) {
			return;
		}
		_manager.DieParticle(this);
	}
}
