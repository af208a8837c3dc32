/// <summary>
/// NONE is first, so an unset field of this type reads as NONE.
/// </summary>
public enum DirectionType {
	NONE, UP, DOWN, RIGHT, LEFT
}
