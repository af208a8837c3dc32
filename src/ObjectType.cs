/// <summary>
/// PowerMakerが吐き出すオブジェクトの種類
/// </summary>
public enum ObjectType {
    COIN,
    ITEM
}
