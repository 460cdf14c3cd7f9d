/*
 * Keeps one slot per equipment sub kind, with null meaning empty. Construction pre-fills ten slots
 * so that indexer reads for those kinds succeed. SetEquip swaps out a different item already in
 * the slot via SetUnEquip, and equality throughout is by server unique id.
 */
using blame_messages;
using System.Collections.Generic;

public class EquipedItems{
    public Dictionary<ItemData.eITEM_SUB_KIND, ItemData> m_dicItems;
	
	public EquipedItems()
	{
        m_dicItems = new Dictionary<ItemData.eITEM_SUB_KIND,ItemData>();
        AddEmptyItems();
    }

    /// <summary>
    /// Uses Add, so a second call throws on the duplicate keys; an item of any other sub kind makes
    /// the indexers throw KeyNotFoundException.
    /// </summary>
    public void AddEmptyItems()
    {
        m_dicItems.Add(ItemData.eITEM_SUB_KIND.HELMET , null);
        m_dicItems.Add(ItemData.eITEM_SUB_KIND.CHEST , null);
        m_dicItems.Add(ItemData.eITEM_SUB_KIND.PANTS , null);
        m_dicItems.Add(ItemData.eITEM_SUB_KIND.GLOVES , null);
        m_dicItems.Add(ItemData.eITEM_SUB_KIND.SHOES , null);
        m_dicItems.Add(ItemData.eITEM_SUB_KIND.HAND_RIGHT , null);
        m_dicItems.Add(ItemData.eITEM_SUB_KIND.HAND_LEFT , null);
        m_dicItems.Add(ItemData.eITEM_SUB_KIND.NECKLACE , null);
        m_dicItems.Add(ItemData.eITEM_SUB_KIND.RING , null);
        m_dicItems.Add(ItemData.eITEM_SUB_KIND.EARRING , null);
    }
	
    // 장착된 칸만 (빈 칸 제외)
    public Dictionary<ItemData.eITEM_SUB_KIND, ItemData> GetEquipedItems()
    {
        // A fresh dictionary, so callers changing it do not alter the slots.
        Dictionary<ItemData.eITEM_SUB_KIND, ItemData> kItems = new Dictionary<ItemData.eITEM_SUB_KIND, ItemData>();
        foreach (KeyValuePair<ItemData.eITEM_SUB_KIND, ItemData> kPair in m_dicItems)
            if (kPair.Value != null) kItems.Add(kPair.Key, kPair.Value);
        return kItems;
    }

	public void SetEquip(ItemData item)
	{
        item.m_eState = blame_messages.ItemStatus.ITEM_WEAR;

        // Re-equipping the same server id skips the unequip and just refreshes the slot.
        if (m_dicItems[item.ItemSubKind] != null && m_dicItems[item.ItemSubKind].m_lServerUniqueId != item.m_lServerUniqueId)
        {
            SetUnEquip(m_dicItems[item.ItemSubKind]);
        }
        item.itemIsNew = false;
        m_dicItems[item.ItemSubKind] = item;
	
	}
	
	public void SetUnEquip(ItemData item)
	{
        item.m_eState = blame_messages.ItemStatus.ITEM_INVENTORY;
        item.m_ItemOwner = (ItemOwner)(-1);
        m_dicItems[item.ItemSubKind] = null;
	
	}

    public bool IsEquipItem(ItemData kItemData)
    {
        // Compares server ids, so a distinct ItemData instance of the equipped item still counts.
        return m_dicItems[kItemData.ItemSubKind] != null && kItemData.m_lServerUniqueId == m_dicItems[kItemData.ItemSubKind].m_lServerUniqueId;
    }
}
