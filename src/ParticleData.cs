//エフェクト1種類の設定
public class ParticleData {
	public float duration;	//表示時間（ゲーム内時間）
	public float scale = 1f;
	public bool isLoop;	//Stopされるまで続く
}
