/*
 * Handles party slot selection in the blacksmith shop and finds which party slot has a given item
 * equipped. Selecting a non-empty slot other than the current one resets the enchant state to
 * READY and moves the selection highlight. It then recomputes the slot's set item indexes and set
 * data from its equipped items and refreshes the shop's equipment view.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_BlacksmithShop_PartySlot : UI_InventoryPartySlot
{
    public override void OnSelected(PartySlot kPartySlot)
    {
        bool bIsEmpty = kPartySlot.IsEmpty();

        UI_BlacksmithShop kUiBlackSmithShop = InGameManager.instance.m_uiBlacksmithShop;
        BlacksmithShop kBlackSmithShop      = kUiBlackSmithShop.BlackSmithShop;
        BlacksmithShopState_Enchant kEnchantState = (BlacksmithShopState_Enchant)kBlackSmithShop.GetState(EBlacksmithShopState.ENCHANT);

        if ( bIsEmpty )
        {
            return;
        }

        // Picking the slot that is already selected does nothing, so the enchant state is not
        // reset.
        if (m_kSelectedSlot == kPartySlot)
        {
            return;
        }

        kEnchantState.SetEnchantState(EBlacksmithShopEnchantState.READY, false);

        // m_kSelectedSlot must already hold a slot, since it is unselected without a null check.
        m_kSelectedSlot.UnSelected();
        m_kSelectedSlot = kPartySlot;

        m_kSelectedSlot.OnSelected();

        EquipedItems kEquipedItems = m_kSelectedSlot.GetEquipedItems();
        m_kSelectedSlot.EquipItemSetIndexs = InventoryManager.instance.GetSetItemIndexs(kEquipedItems);
        m_kSelectedSlot.SetItems = InventoryManager.instance.GetSetItemDatas(kEquipedItems);

        InGameManager.instance.m_uiBlacksmithShop.RefreshEquipments();
    }

    // 해당 아이템을 장착하고 있는 파티 슬롯을 반환합니다.
    public PartySlot GetSlotToEquipItem(ItemData kItemData)
    {
        PartySlot kSlot             = null;
        EquipedItems kEquipedItems  = null;
        bool bIsEquiped             = false;
        bool bIsEmpty               = false;

        // Empty slots are skipped, and the first slot in PartySlots enumeration order that has the
        // item equipped is returned; null means no slot equips it.
        foreach( KeyValuePair<int/*key*/, PartySlot/*item*/> item in PartySlots)
        {
            kSlot       = item.Value;
            bIsEmpty    = kSlot.IsEmpty();
            if ( bIsEmpty )
            {                
                // 빈 슬롯인경우 아무런 작업도 하지 않습니다.
            }
            else
            {
                kEquipedItems     = kSlot.GetEquipedItems();
                bIsEquiped    = kEquipedItems.IsEquipItem(kItemData);
                if ( bIsEquiped == false)
                {
                    continue;
                }

                return kSlot;
            }
        }

        return null;
    }

}
