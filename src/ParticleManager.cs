using UnityEngine;
using System.Collections.Generic;

/*
 * エフェクトの生成と使い回し
 */
public class ParticleManager : MonoBehaviour {

	//エフェクトの雛形（ParticleControllerを持つ）
	public GameObject prefab;

	public ParticleData dataEnemyBreak1;
	public ParticleData dataEnemyBreak2;
	public ParticleData dataEnemyBreak3;
	public ParticleData dataEnemyBreak4;
	public ParticleData dataBigBulletBreak;
	public ParticleData dataTrailBullet;

	protected List<ParticleController> _pool = new List<ParticleController>();

	public void Init () {
		dataEnemyBreak1 = CreateData(0.5f, 1f, false);
		dataEnemyBreak2 = CreateData(0.6f, 1.5f, false);
		dataEnemyBreak3 = CreateData(0.8f, 2.5f, false);
		dataEnemyBreak4 = CreateData(1.2f, 4f, false);
		dataBigBulletBreak = CreateData(0.4f, 1f, false);
		dataTrailBullet = CreateData(0f, 0.5f, true);
	}

	protected ParticleData CreateData (float duration, float scale, bool isLoop) {
		ParticleData data = new ParticleData();
		data.duration = duration;
		data.scale = scale;
		data.isLoop = isLoop;
		return data;
	}

	//ワールド座標に出す。unscaledならTimeScaleに関係なく進む
	public void Play (ParticleData data, Vector3 pos, Material material, bool unscaled, float angleY) {
		if (data == null) {
			return;
		}
		ParticleController particle = Take(data, material, unscaled, transform);
		particle.transform.position = pos;
		particle.transform.eulerAngles = new Vector3(0f, angleY, 0f);
	}

	//親の下に出す（親と一緒に動く）
	public ParticleController PlayLocal (ParticleData data, Vector3 localPos, Material material, bool unscaled, Transform parent) {
		ParticleController particle = Take(data, material, unscaled, parent);
		particle.transform.localPosition = localPos;
		particle.transform.localRotation = Quaternion.identity;
		return particle;
	}

	protected ParticleController Take (ParticleData data, Material material, bool unscaled, Transform parent) {
		ParticleController particle;
		if (_pool.Count > 0) {
			particle = _pool[_pool.Count - 1];
			_pool.RemoveAt(_pool.Count - 1);
		}
		else {
			particle = Instantiate(prefab).GetComponent<ParticleController>();
		}
		particle.transform.parent = parent;
		particle.gameObject.SetActive(true);
		particle.StartRun(this, data, material, unscaled);
		return particle;
	}

	//終わったものを戻す
	public void DieParticle (ParticleController particle) {
		particle.gameObject.SetActive(false);
		particle.transform.parent = transform;
		_pool.Add(particle);
	}
}
