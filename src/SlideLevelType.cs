/// <summary>
/// スライドの強さ（指を滑らせた距離に対してプレイヤーが動く距離）
/// </summary>
public enum SlideLevelType
{
	NORMAL,
	FAST,
	SLOW,
}
