/*
 * Shows or hides the blacksmith shop's equipment widgets for a chosen layout, called as an
 * extension method on the layout value. NORMAL shows the party slot, the inventory list and both
 * submenu buttons and hides decompose-all. SINGLE_INVENTORY keeps only the inventory list and
 * decompose-all visible.
 */
using UnityEngine;

public static class EquipmentUiType
{
    public static void Select( this EEquipmentUiType eEquipmentUiType, BlacksmithShopUiLayer kUiLayer )
    {
        GameObject kUiEquipPartySlot    = kUiLayer.GetObject( EBlacksmithShopObject.UI_EQUIPMENTS_PARTY_SLOT );
        GameObject kUiEquipItem         = kUiLayer.GetObject( EBlacksmithShopObject.UI_EQUIPMENTS_INVENTORYITEMS );
        GameObject kUiEquipMenu         = kUiLayer.GetObject( EBlacksmithShopObject.BT_EQUIPMENTS_SUBMENU_EQUIPMENTS );
        GameObject kUiEquipItemMenu     = kUiLayer.GetObject( EBlacksmithShopObject.BT_EQUIPMENTS_SUBMENU_INVENTORYITEMS );
        GameObject kUiDecompositionAll  = kUiLayer.GetObject( EBlacksmithShopObject.BT_DECOMPOSITION_ALL );

        // Any value other than these two cases leaves every object as it was, even though all five
        // were already looked up.
        switch ( eEquipmentUiType )
        {
            case EEquipmentUiType.NORMAL:
            {
                kUiEquipPartySlot.SetActive( true );
                kUiEquipItem.SetActive( true );
                kUiEquipMenu.SetActive( true );
                kUiEquipItemMenu.SetActive( true );
                kUiDecompositionAll.SetActive( false );                
            }
            break;

            case EEquipmentUiType.SINGLE_INVENTORY:
            {
                kUiEquipPartySlot.SetActive( false );
                kUiEquipItem.SetActive( true );
                kUiEquipMenu.SetActive( false );
                kUiEquipItemMenu.SetActive( false );                
                kUiDecompositionAll.SetActive( true );
            }
            break;
        }
    }

}
