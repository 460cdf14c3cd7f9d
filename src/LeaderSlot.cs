/*
 * Party slot for the local player's own character, whose portrait, item status and equipment all
 * come from the player's PlayerInfo rather than from the inserted character. Equipping happens in
 * two phases. TryEquip and TryUnEquip only send a request tagged with the player's item-owner id.
 * OnEquip and OnUnEquip then apply the change locally: they update the visible part, rebuild
 * set-item bonuses, recompute party and damage options and refresh the inventory UI.
 * InsertCharacter must first run with a non-null character, because the getters and the On methods
 * read m_kPlayerInfo.
 */
using UnityEngine;
using System.Collections.Generic;
using blame_messages;

public class LeaderSlot : PartySlot
{
    /// <summary>
    /// Set by InsertCharacter from the local player's entry and set to null by OnClear.
    /// </summary>
    private PlayerInfo              m_kPlayerInfo;


    public LeaderSlot(UISprite kPotrait, GameObject kSeletedObject)
        : base(kPotrait, kSeletedObject)
    {
    }

    public override void InsertCharacter(CharacterBase kCharacterBase)
    {
        m_kCharacterBase = kCharacterBase;

        // A null character only resets the portrait and returns; m_kPlayerInfo keeps whatever it
        // held before.
        if (m_kCharacterBase == null)
        {
            SetDefaultPotrait();
            return;
        }

        // The passed character is kept for its damage data, but portrait, status and equipment
        // always come from the local player's entry at MYPLAYER_INDEX.
        m_kPlayerInfo = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];
        // The sprite name is the job type's enum name, so the atlas needs one sprite per job type
        // name.
        m_kPotrait.spriteName = m_kPlayerInfo.jobType.ToString();
    }

    public override ItemStatus GetItemStatus()
    {
        return m_kPlayerInfo.m_ItemStatus;
    }

    public override EquipedItems GetEquipedItems()
    {
        return m_kPlayerInfo.curEquipItems;
    }

    public override void TryEquip(ItemData kItemData)
    {
        // Only sends the request and changes nothing locally; the owner id is the player's
        // item-owner value, where MemberSlot sends a summon content index instead.
        NetworkManager.instance.networkSender.SendEquipItem(kItemData.m_lServerUniqueId, blame_messages.ItemStatus.ITEM_STATE_EQUIP, (int)PlayerManager.instance.m_PlayerItemOwner);
    }

    public override void TryUnEquip(ItemData kItemData)
    {
        NetworkManager.instance.networkSender.SendEquipItem(kItemData.m_lServerUniqueId, blame_messages.ItemStatus.ITEM_STATE_UN_EQUIP, (int)PlayerManager.instance.m_PlayerItemOwner);
    }

    public override void OnEquip(ItemData kItemData)
    {
        List<SetItemData> listSetItems = null;
        EquipedItems kEquipedItems = m_kPlayerInfo.curEquipItems;
        ItemStatus kItemStatus = m_kPlayerInfo.m_ItemStatus;

        // Runs before SetEquip, so the status change sees the equipment as it was before this
        // item.
        kItemStatus.SetChangeEquipItemStatus(kEquipedItems, kItemData);
        CharacterFactory.EquipParts(m_kPlayerInfo, m_kPlayerInfo.playerObj, kItemData, kItemData.ItemSubKind, SceneManager.eMAP_CREATE_TYPE.IN_GAME);        
        // Read before SetEquip overwrites the slot, so kPreItem is the item previously in this sub
        // kind; the damage data below needs it.
        ItemData kPreItem = kEquipedItems.m_dicItems[kItemData.ItemSubKind];
        // Set list of the old equipment, captured now so its bonuses can be taken off after
        // SetEquip.
        listSetItems = m_kInventoryManager.GetSetItemDatas(kEquipedItems);
        kEquipedItems.SetEquip(kItemData);
        // Old set bonuses come off before the set lists are rebuilt from the new equipment and
        // added back, so the status reflects only the sets active after the change.
        kItemStatus.ReduceSetItem_AffectValue(listSetItems);
        m_listEquipItemSetIndexs = m_kInventoryManager.GetSetItemIndexs(kEquipedItems);
        m_listSetItems = m_kInventoryManager.GetSetItemDatas(kEquipedItems);
        kItemStatus.AddSetItem_AffectValue(m_listSetItems);
        // Calculate Party Defence On Equip / Unequip
        PartyMemberAbilities kPartyMemberAbilities = PlayerManager.instance.GetPartyMemberAbilities();
        // Party-wide options are recomputed only after the item status has changed.
        kPartyMemberAbilities.SetPartyAffectOption(0);

        // Just calculate damage
        m_kCharacterBase.damageCalculationData.Set_SetsItemOption(kItemStatus, listSetItems);
        // Called first with the old set list and then with the new one, matching the
        // reduce-then-add order used on the item status.
        m_kCharacterBase.damageCalculationData.Set_SetsItemOption(kItemStatus, m_listSetItems);
        m_kCharacterBase.damageCalculationData.SetItemOptionDataOnEquip(m_kPlayerInfo.m_ItemStatus, true, kItemData, kPreItem);

        // Refreshes the inventory and its item popup, then closes the popup.
        InGameManager.instance.m_uiInven.Refresh();
        InGameManager.instance.m_uiInven.m_ItemPopup.Refresh();
        InGameManager.instance.m_uiInven.CloseItemPopup();
    }

    public override void OnUnEquip(ItemData kItemData)
    {
        List<SetItemData> listSetItems = null;
        EquipedItems kEquipedItems = m_kPlayerInfo.curEquipItems;
        ItemStatus kItemStatus = m_kPlayerInfo.m_ItemStatus;

        // Same order as OnEquip: the status change, part update, kPreItem read and old set list
        // all happen before SetUnEquip removes the item.
        kItemStatus.SetUnEquipItemStatus(kEquipedItems, kItemData);
        CharacterFactory.EquipParts(m_kPlayerInfo, m_kPlayerInfo.playerObj, kItemData, kItemData.ItemSubKind, SceneManager.eMAP_CREATE_TYPE.IN_GAME);

        ItemData kPreItem = kEquipedItems.m_dicItems[kItemData.ItemSubKind];
        listSetItems = m_kInventoryManager.GetSetItemDatas(kEquipedItems);
        kEquipedItems.SetUnEquip(kItemData);
        kItemStatus.ReduceSetItem_AffectValue(listSetItems);
        m_listEquipItemSetIndexs = m_kInventoryManager.GetSetItemIndexs(kEquipedItems);
        m_listSetItems = m_kInventoryManager.GetSetItemDatas(kEquipedItems);
        kItemStatus.AddSetItem_AffectValue(m_listSetItems);

        PartyMemberAbilities kPartyMemberAbilities = PlayerManager.instance.GetPartyMemberAbilities();
        kPartyMemberAbilities.SetPartyAffectOption(0);

        // Just calculate damage
        m_kCharacterBase.damageCalculationData.Set_SetsItemOption(kItemStatus, listSetItems);
        m_kCharacterBase.damageCalculationData.Set_SetsItemOption(kItemStatus, m_listSetItems);
        // false tells the damage data this is an unequip.
        m_kCharacterBase.damageCalculationData.SetItemOptionDataOnEquip(m_kPlayerInfo.m_ItemStatus, false, kItemData, kPreItem);

        InGameManager.instance.m_uiInven.Refresh();
        InGameManager.instance.m_uiInven.m_ItemPopup.Refresh();
        InGameManager.instance.m_uiInven.CloseItemPopup();
    }

    protected override void OnClear()
    {
        // Called from PartySlot.Clear before the shared fields are reset.
        m_kPlayerInfo = null;
    }
}
