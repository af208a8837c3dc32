//跳んで進む動き
public class EnemyJumpData {
	/// <summary>
	/// Move divides by duration, so it must be above zero.
	/// </summary>
	public float duration;	//1回の跳躍の時間（この間だけ進む）
	public float interval;	//着地してから次に跳ぶまで
	public float intervalChaseSpeed;	//着地中にプレイヤーへ向く早さ
}
