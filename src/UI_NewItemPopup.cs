/*
 * Shows a popup for one newly obtained item. Init places an equipped-slot view of the item and
 * prints how its average stat differs from the item already in the same slot. It also wires the
 * close and item-info buttons. Closing removes any open item-info popup, deletes this popup
 * through SceneManager, then calls InventoryManager.ShowNewItemPopup.
 */
using UnityEngine;

public class UI_NewItemPopup : BaseUIComponent
{
    public void Init(ItemData item)
    {
        // The slot component is added at runtime and initialized with no callback and set mode
        // NONE.
        UI_Inventory_EquipedSlot slot = transform.Find("UI_Slot").gameObject.AddComponent<UI_Inventory_EquipedSlot>();
        slot.Init(item, null, UI_Inventory_EquipedSlot.eSET.NONE);
        
        UIButton btnEquip = transform.Find("Bt_Equip").GetComponent<UIButton>();
        
        UIButton btnClose = transform.Find("Bt_Close").GetComponent<UIButton>();
        EventDelegate.Set(btnClose.onClick, () =>
                          {
                            ClickClose();
                          });

        UILabel lbVal = transform.Find("Lb_Stat").GetComponent<UILabel>();

        float fVal = InventoryManager.instance.GetItemStatAverageValue(item, item.enchantLevel);
        var sameItem = InventoryManager.instance.GetSameItemInSlot(item);
        // With nothing in the same slot the baseline is 0, so the label shows the new item's full
        // average.
        float fCurVal = (sameItem == null) ? 0 : InventoryManager.instance.GetItemStatAverageValue(sameItem, sameItem.enchantLevel);
        string sStatName = InventoryManager.instance.GetItemStatName(item);
        // The int cast truncates toward zero: 12.7 - 10.2 shows "2", and a drop of 1.6 shows "-1".
        int nGradeVal = (int)(fVal - fCurVal);
        lbVal.text = string.Format("{0}", nGradeVal);

        UILabel lbStatName = transform.FindChild("Lb_StatName").GetComponent<UILabel>();
        lbStatName.text = sStatName;

        UIButton btInfo = transform.FindChild("UI_Slot/Bt_Item").GetComponent<UIButton>();
        EventDelegate.Set(btInfo.onClick, () =>
                          {
                              ClickItemInfo(item);
                          });

    }

    void ClickClose()
    {
        removePopup();
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.NewItemPopup);
        InventoryManager.instance.ShowNewItemPopup();
    }

    void ClickItemInfo(ItemData itemData)
    {
        UI_ItemPopup_Friend itemPopupFriend = (UI_ItemPopup_Friend)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.ItemPopup_Friend); 
        // Opens the item-info popup in recommendation-popup mode for this item.
        itemPopupFriend.Init(itemData, InventoryManager.eITEM_INFO_MODE.ITEM_RECOM_POPUP);
    }

    void removePopup()
    {
        // The item-info popup is deleted only if SceneManager currently has one.
        UI_ItemPopup_Friend itemPopupFriend = (UI_ItemPopup_Friend)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.ItemPopup_Friend);
        if (itemPopupFriend != null)
        {
            SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.ItemPopup_Friend);
        }
    }
}
