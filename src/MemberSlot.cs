/*
 * Party slot for a summoned member, whose portrait, item status and equipment come from the
 * NpcProp held by the inserted character's AI. It follows the same two-phase flow as LeaderSlot,
 * with requests tagged by the summon's content index. Equipment is stored through NpcManager
 * rather than EquipedItems.SetEquip, and no visible part is swapped. InsertCharacter must first
 * run with a non-null character, because the other overrides dereference m_kNpcProp.
 */
using UnityEngine;
using System.Collections.Generic;
using blame_messages;

public class MemberSlot : PartySlot
{
    /// <summary>
    /// Set from the character's AI in InsertCharacter and set to null by OnClear.
    /// </summary>
    private NpcInfo.NpcProp     m_kNpcProp;

    public MemberSlot(UISprite kPotrait, GameObject kSeletedObject)
        : base(kPotrait, kSeletedObject)
    {

    }

    public override void InsertCharacter(CharacterBase kCharacterBase)
    {
        m_kCharacterBase = kCharacterBase;

        if (m_kCharacterBase == null)
        {
            SetDefaultPotrait();
            return;
        }

        // Unlike the leader slot, the data comes from the inserted character itself.
        m_kNpcProp = kCharacterBase.m_CharAi.GetNpcProp();
        m_kPotrait.spriteName = m_kNpcProp.Summon_IconPathName;
    }

    public override ItemStatus GetItemStatus()
    {
        return m_kNpcProp.summonItemStatus;
    }

    public override EquipedItems GetEquipedItems()
    {
        return m_kNpcProp.curSummonEquipItems;
    }

    public override void TryEquip(ItemData kItemData)
    {
        // The summon's content index tells the request which member the item goes to.
        NetworkManager.instance.networkSender.SendEquipItem(kItemData.m_lServerUniqueId, blame_messages.ItemStatus.ITEM_STATE_EQUIP, m_kNpcProp.Summon_nContentIndex);
    }

    public override void TryUnEquip(ItemData kItemData)
    {
        NetworkManager.instance.networkSender.SendEquipItem(kItemData.m_lServerUniqueId, blame_messages.ItemStatus.ITEM_STATE_UN_EQUIP, m_kNpcProp.Summon_nContentIndex);
    }

    public override void OnEquip(ItemData kItemData)
    {
        List<SetItemData> listSetItems = null;
        EquipedItems kEquipedItems = m_kNpcProp.curSummonEquipItems;
        ItemStatus kItemStatus = m_kNpcProp.summonItemStatus;

        // The content index is also used as the party index passed to NpcManager.
        int nPartyIndex = m_kNpcProp.Summon_nContentIndex;

        kItemStatus.SetChangeEquipItemStatus(kEquipedItems, kItemData);
        // Captured before NpcManager changes the equipment, so it is the item previously in this
        // sub kind.
        ItemData kPreItem = kEquipedItems.m_dicItems[kItemData.ItemSubKind];
        listSetItems = m_kInventoryManager.GetSetItemDatas(kEquipedItems);

        // Takes the place of SetEquip in LeaderSlot: set data is read before this call and
        // recomputed after it.
        NpcManager.instance.SetSummonEquipItems(kItemData, nPartyIndex);

        // Old set bonuses are removed first; the set lists are then rebuilt from the equipment and
        // their bonuses added.
        kItemStatus.ReduceSetItem_AffectValue(listSetItems);
        m_listEquipItemSetIndexs = m_kInventoryManager.GetSetItemIndexs(kEquipedItems);
        m_listSetItems = m_kInventoryManager.GetSetItemDatas(kEquipedItems);
        kItemStatus.AddSetItem_AffectValue(m_listSetItems);
        // Calculate Party Defence On Equip / Unequip
        PartyMemberAbilities kPartyMemberAbilities = PlayerManager.instance.GetPartyMemberAbilities();
        kPartyMemberAbilities.SetPartyAffectOption(0);

        // Just calculate damage
        m_kCharacterBase.damageCalculationData.Set_SetsItemOption(kItemStatus, listSetItems);
        m_kCharacterBase.damageCalculationData.Set_SetsItemOption(kItemStatus, m_listSetItems);
        m_kCharacterBase.damageCalculationData.SetItemOptionDataOnEquip(kItemStatus, true, kItemData, kPreItem);

        // Only the inventory is refreshed; unlike LeaderSlot, the item popup is closed without a
        // refresh.
        InGameManager.instance.m_uiInven.Refresh();
        InGameManager.instance.m_uiInven.CloseItemPopup();
    }

    public override void OnUnEquip(ItemData kItemData)
    {
        List<SetItemData> listSetItems = null;
        EquipedItems kEquipedItems = m_kNpcProp.curSummonEquipItems;
        ItemStatus kItemStatus = m_kNpcProp.summonItemStatus;

        int nPartyIndex = m_kNpcProp.Summon_nContentIndex;

        // Same order as OnEquip: status, previous item and old sets are all read before NpcManager
        // removes the item.
        kItemStatus.SetUnEquipItemStatus(kEquipedItems, kItemData);
        ItemData kPreItem = kEquipedItems.m_dicItems[kItemData.ItemSubKind];
        listSetItems = m_kInventoryManager.GetSetItemDatas(kEquipedItems);

        NpcManager.instance.SetSummonUnEquipItems(kItemData, nPartyIndex);

        kItemStatus.ReduceSetItem_AffectValue(listSetItems);
        m_listEquipItemSetIndexs = m_kInventoryManager.GetSetItemIndexs(kEquipedItems);
        m_listSetItems = m_kInventoryManager.GetSetItemDatas(kEquipedItems);
        kItemStatus.AddSetItem_AffectValue(m_listSetItems);
        // Calculate Party Defence On Equip / Unequip
        PartyMemberAbilities kPartyMemberAbilities = PlayerManager.instance.GetPartyMemberAbilities();
        kPartyMemberAbilities.SetPartyAffectOption(0);

        // Just calculate damage
        m_kCharacterBase.damageCalculationData.Set_SetsItemOption(kItemStatus, listSetItems);
        m_kCharacterBase.damageCalculationData.Set_SetsItemOption(kItemStatus, m_listSetItems);
        // false tells the damage data this is an unequip.
        m_kCharacterBase.damageCalculationData.SetItemOptionDataOnEquip(kItemStatus, false, kItemData, kPreItem);

        InGameManager.instance.m_uiInven.Refresh();
        InGameManager.instance.m_uiInven.CloseItemPopup();
    }

    protected override void OnClear()
    {
        // Runs inside PartySlot.Clear, before the shared fields are reset.
        m_kNpcProp = null;
    }
}
