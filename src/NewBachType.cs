/// <summary>
/// NEWバッジの種類
/// </summary>
public enum NewBachType {
}
