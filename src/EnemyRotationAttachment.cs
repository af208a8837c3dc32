/*
 * Spins its transform on each OrgUpdate call by _angleSpeed degrees per second, scaled by frame
 * time, the stored time scale and the animation scale passed in.
 */
using UnityEngine;

/*
 * 回転する部位（車輪、プロペラなど）を回す
 */
public class EnemyRotationAttachment : MonoBehaviour {

	//1秒あたりの回転角
	[SerializeField] protected Vector3 _angleSpeed = new Vector3(0f, 360f, 0f);

	protected float _orgTimeScale = 1f;

	public float OrgTimeScale {
		set {
			_orgTimeScale = value;
		}
	}

	public void OrgUpdate (float animScale) {
		transform.Rotate(_angleSpeed * (Time.deltaTime * _orgTimeScale * animScale));
	}
}
