/// <summary>
/// 道具屋で売っている商品の種類
/// </summary>
public enum StoreType {
    BIG_COIN
}
