/// <summary>
/// Building size classes; CityMaker gives each its own grid, size and despawn distance.
/// </summary>
public enum BuilType {
	HOUSE, BUILDING, TOWER
}
