/// <summary>
/// Shop categories; Player casts 0 to 3 to this and ShopMgr indexes its arrays of 4 with it.
/// </summary>
public enum SHOP_ITEM_TYPE
{
    ITEM_COSTUME,
    ITEM_WEAPON,
    ITEM_ACCESSORY,
    ITEM_TITAN,
    ITEM_END
}
