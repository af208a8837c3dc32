using DG.Tweening;

//進行方向を左右に振る動き
public class EnemyZigzagData {
	public float[] angles;	//向きからの角度を順に回る
	public float duration;	//1回の向きを変える時間
	public float interval = 0.2f;	//向きを変えた後の待ち
	/// <summary>
	/// Easing for each turn; Linear turns at a constant rate.
	/// </summary>
	public Ease ease = Ease.Linear;
}
