/// <summary>
/// Switches the enchant screen between the party-slot equipment panel and the inventory items
/// panel. The two buttons' onClick handlers call OnEquipments or OnInventory, and SelectType does
/// the same from code. Each handler turns one panel on and the other off, so exactly one is visible
/// after any call. The dictionary passed in must hold all four keys it reads, or construction
/// throws.
/// </summary>
internal class BlacksmithShopEnchantSubMenu : System.IDisposable
{
    private UnityEngine.GameObject m_kEquipments;
    private UnityEngine.GameObject m_kInventoryItems;
    private EEnchantSubMenuType m_eESubMenuType;

    public BlacksmithShopEnchantSubMenu(System.Collections.Generic.Dictionary<EBlacksmithShopObject, UnityEngine.GameObject> dicUiObject)
    {
        UIButton kButton = null;

        m_kEquipments = dicUiObject[EBlacksmithShopObject.UI_EQUIPMENTS_PARTY_SLOT];
        kButton = dicUiObject[EBlacksmithShopObject.BT_EQUIPMENTS_SUBMENU_EQUIPMENTS].GetComponent<UIButton>();
        EventDelegate.Add(kButton.onClick, new EventDelegate.Callback(OnEquipments));

        m_kInventoryItems = dicUiObject[EBlacksmithShopObject.UI_EQUIPMENTS_INVENTORYITEMS];
        kButton = dicUiObject[EBlacksmithShopObject.BT_EQUIPMENTS_SUBMENU_INVENTORYITEMS].GetComponent<UIButton>();
        EventDelegate.Add(kButton.onClick, new EventDelegate.Callback(OnInventory));
    }

    public void SelectType(EEnchantSubMenuType eESubMenuType)
    {
        // The type is stored even for a value neither case matches; such a value leaves both
        // panels as they were.
        m_eESubMenuType = eESubMenuType;
        switch (m_eESubMenuType)
        {
            case EEnchantSubMenuType.EQUIPMENTS:
                OnEquipments();
                break;
            case EEnchantSubMenuType.INVENTORYITEMS:
                OnInventory();
                break;
            default:
                break;
        }
    }

    private void OnEquipments()
    {
        m_kEquipments.SetActive(true);
        m_kInventoryItems.SetActive(false);
    }

    private void OnInventory()
    {
        m_kEquipments.SetActive(false);
        m_kInventoryItems.SetActive(true);
    }

    #region Destroy
    private void Destroy()
    {
        m_kEquipments = null;
        m_kInventoryItems = null;
    }

    public void Dispose()
    {
        Destroy();
    }
    #endregion
}
