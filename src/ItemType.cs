/// <summary>
/// アイテム（武器）の種類。マズルの種類も兼ねる
/// </summary>
public enum ItemType {
    LINE,
    BEAM,
    DOUBLE,
    WIDE,
    SIDE,
    HOMING,
    MINE,
    ROCKET,
    MISSILE,
    STASIS,
    ABB,
    SUPPORT,
    /// <summary>
    /// NONE is the last value, so every value before it indexes ItemManager.icons from 0.
    /// </summary>
    NONE
}
