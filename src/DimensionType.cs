/// <summary>
/// X is first, so an unset field of this type reads as X.
/// </summary>
public enum DimensionType {
	X, Y, Z
}
