/// <summary>
/// The side a hit came from; GachaController.Hide sets NONE to clear it.
/// </summary>
public enum HitPotentialType {
	NONE, UP, DOWN, RIGHT, LEFT
}
