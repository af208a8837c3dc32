/// <summary>
/// Three enemy position kinds: FREE, WIDTH and HEIGHT.
/// </summary>
public enum EnemyPosType {
	FREE, WIDTH, HEIGHT
}
