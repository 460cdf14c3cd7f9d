/// <summary>
/// Two enchant submenu tabs: equipped items and inventory items.
/// </summary>
public enum EEnchantSubMenuType
{
    EQUIPMENTS,
    INVENTORYITEMS,
}
