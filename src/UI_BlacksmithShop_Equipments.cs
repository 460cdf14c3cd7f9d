/*
 * Equipment panel in the blacksmith shop that shows the player's ten equipped items. Awake adds a
 * slot component to each child from UI_Slot/Sp_Slot1 to Sp_Slot10, in order. InitSlot reads the
 * shop's equipped items and fills slots 0 to 9 with helmet, chest, gloves, pants, shoes, right
 * hand, left hand, necklace, ring and earring. Each click is wired to the given callback with that
 * slot's item, and each slot is flagged when its item is part of a set. Load activates the panel
 * and then runs Init.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 장비 창
/// </summary>
public class UI_BlacksmithShop_Equipments : UI_InventoryEquipments {

    private void Awake() {
        // The loop runs from 1, so Sp_Slot1 becomes m_slots[0]. InitSlot depends on this order,
        // since it fills index 0 with the helmet through index 9 with the earring.
        for(int i = 1; i <= 10; ++i) {
            UI_Inventory_EquipedSlot slot = transform.FindChild("UI_Slot/Sp_Slot" + i).gameObject.AddComponent<UI_Inventory_EquipedSlot>();
            m_slots.Add(slot);
        }
    }

    public override void Init(ClickEquipedItem clickEquipedItem) {
        m_clickEquipedItem = clickEquipedItem;
        InitSlot(clickEquipedItem);
    }

    protected override void InitSlot(ClickEquipedItem clickEquipedItem) {
        EquipedItems equipedItems = InGameManager.instance.m_uiBlacksmithShop.GetEquipedItems();
        ItemData helmetItem = equipedItems.m_dicItems[ItemData.eITEM_SUB_KIND.HELMET];
        ItemData chestItem = equipedItems.m_dicItems[ItemData.eITEM_SUB_KIND.CHEST];
        ItemData glovesItem = equipedItems.m_dicItems[ItemData.eITEM_SUB_KIND.GLOVES];
        ItemData pantsItem = equipedItems.m_dicItems[ItemData.eITEM_SUB_KIND.PANTS];
        ItemData shoesItem = equipedItems.m_dicItems[ItemData.eITEM_SUB_KIND.SHOES];
        ItemData handRightItem = equipedItems.m_dicItems[ItemData.eITEM_SUB_KIND.HAND_RIGHT];
        ItemData handLeftItem = equipedItems.m_dicItems[ItemData.eITEM_SUB_KIND.HAND_LEFT];
        ItemData necklaceItem = equipedItems.m_dicItems[ItemData.eITEM_SUB_KIND.NECKLACE];
        ItemData ringItem = equipedItems.m_dicItems[ItemData.eITEM_SUB_KIND.RING];
        ItemData earringItem = equipedItems.m_dicItems[ItemData.eITEM_SUB_KIND.EARRING];

        // The set indexes are computed once from all equipped items and then shared by the ten
        // IsSet checks.
        List<int> setItemIndexs = InventoryManager.instance.GetSetItemIndexs(equipedItems);

        // Each lambda captures its own local, so a click passes the item that was read when Init
        // ran.
        m_slots[0].Init(helmetItem, () => { clickEquipedItem(helmetItem); }, InventoryManager.instance.IsSet(setItemIndexs, helmetItem));
        m_slots[1].Init(chestItem, () => { clickEquipedItem(chestItem); }, InventoryManager.instance.IsSet(setItemIndexs, chestItem));
        m_slots[2].Init(glovesItem, () => { clickEquipedItem(glovesItem); }, InventoryManager.instance.IsSet(setItemIndexs, glovesItem));
        m_slots[3].Init(pantsItem, () => { clickEquipedItem(pantsItem); }, InventoryManager.instance.IsSet(setItemIndexs, pantsItem));
        m_slots[4].Init(shoesItem, () => { clickEquipedItem(shoesItem); }, InventoryManager.instance.IsSet(setItemIndexs, shoesItem));
        m_slots[5].Init(handRightItem, () => { clickEquipedItem(handRightItem); }, InventoryManager.instance.IsSet(setItemIndexs, handRightItem));
        m_slots[6].Init(handLeftItem, () => { clickEquipedItem(handLeftItem); }, InventoryManager.instance.IsSet(setItemIndexs, handLeftItem));
        m_slots[7].Init(necklaceItem, () => { clickEquipedItem(necklaceItem); }, InventoryManager.instance.IsSet(setItemIndexs, necklaceItem));
        m_slots[8].Init(ringItem, () => { clickEquipedItem(ringItem); }, InventoryManager.instance.IsSet(setItemIndexs, ringItem));
        m_slots[9].Init(earringItem, () => { clickEquipedItem(earringItem); }, InventoryManager.instance.IsSet(setItemIndexs, earringItem));
    }

    public void Load(ClickEquipedItem funcClickEquipItem) {
        bool bActive = gameObject.activeSelf;
        // The panel is activated before Init, so the slots are refreshed while they are visible.
        gameObject.SetActive(true);

        Init(funcClickEquipItem);
    }
}
