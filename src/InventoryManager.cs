/*
 * Keeps the player's item list as one shared instance and answers queries on it: filtered views by
 * kind and equip state, lookups by kind plus server unique id or by item code, slot counts,
 * sorting, stat labels and values, and set-bonus checks over equipped items. Items come in through
 * InsertItemToInventory or PutBaseMaterialToInventory, which overwrite the entry with the same
 * kind and uid or else append. The replace methods also pass equipped items on to the player or a
 * summoned NPC through EquipItem. A second list holds upgrade candidates that ShowNewItemPopup
 * shows one per call. Lock replies must match a uid that ReserveLockItems stored first.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

/// <summary>
/// Across this class an item is identified by the pair of its ItemKind and m_lServerUniqueId. ETC
/// entries are stackable materials whose amount is kept in m_nCurrentStackCount.
/// </summary>
public class InventoryManager : ObteVex.IxbeTra
{
    public enum eCOMPARISON
    {
        UP = 0,
        DOWN,
        EQUAR,
    }

    public enum eINVENTORY_CLOSE_STATE : byte
    {
        CLOSE = 0,
        CLOSE_NOT = 1,
    }

    /// <summary>
    /// Sort keys accepted by GetSortedItem; with every key, equipped items come before the rest.
    /// </summary>
    public enum eSORT
    {
        DEFAULT = 0,
        KIND,
        GRADE,
        WEAPON_STAT,
        DEFENCE_STAT,
        INDEX,
    }

    public enum eITEM_INFO_MODE
    {
        FRIEND_INFO = 0,
        STAGELOBBY,
        ITEM_RECOM_POPUP,
    }

    public enum eINVEN_MODE
    {
        NORMAL = 0,
        SELLING,
    }

    public const int  INVENTORY_SLOT_MAX = 100;

    /// <summary>
    /// Created lazily by the instance getter and reused by every later call.
    /// </summary>
    private static InventoryManager     m_Instance;
    /// <summary>
    /// Only stored and returned through nInventoryMaxCount; nothing in this class compares the item
    /// count against it.
    /// </summary>
    private System.Int64                m_nInventoryMaxCount;
    /// <summary>
    /// Master item list that all the filtered views, lookups and counts scan in list order.
    /// </summary>
    private List<ItemData>              m_inventoryItems = new List<ItemData>();
    /// <summary>
    /// Upgrade candidates for the new-item popup; AddNewList is the only method here that adds to
    /// it, and it keeps at most one entry per sub kind.
    /// </summary>
    private List<ItemData>              m_newItems = new List<ItemData>();
    public  List<ItemData>              m_selectedItems = new List<ItemData>();
    public  List<ItemData>              m_selectedMaterials = new List<ItemData>();
    /// <summary>
    /// Items waiting for a lock or unlock reply, keyed by server uid: ReserveLockItems fills it,
    /// ItemLock drains it, CancelReserveLockItems empties it.
    /// </summary>
    private Dictionary<long, ItemData>  m_dicReservedLockItems = new Dictionary<long, ItemData>();

    public  blame_messages.EquipItemReq m_equipSendMessage;
    public  UI_InventoryItems.eOPTION   m_SelTabOption;
    public  eINVEN_MODE                 m_InvenMode = eINVEN_MODE.NORMAL;
    public  int                         m_IdxOfRewardSL;
    public  ShopData                    m_PopupGoldShopData = null;
    /// <summary>
    /// Compared against the uid in a gold-upgrade reply by VerifyGoldUpgradeItem, and reset to null
    /// after a match; it must be non-null when that method runs.
    /// </summary>
    private ItemData                    m_kSelectedGoldUpgradeItemData;
    public bool                         m_IngameEquipItem;

    // Singleton class로 생성되었지만, method로 객체를 직접 생성하기 위해 public 으로 수정
    public InventoryManager() {}

    public static InventoryManager instance
    {
        get
        {
            // The cast to object tests the plain reference; the second test uses Unity's
            // overloaded equality, which also reports a destroyed component as null, so a
            // destroyed manager is rebuilt while MainManager exists.
            if ((object)m_Instance == null || (MainManager.instance != null && m_Instance == null))
            {
                if (MainManager.instance != null)
                {
                    // With a MainManager present the manager lives as a component on the object
                    // CreateManager returns; without one the public constructor builds a plain
                    // instance.
                    m_Instance = CreateManager(typeof(InventoryManager).Name).AddComponent<InventoryManager>();
                } else
                {
                    m_Instance = new InventoryManager();
                }
                // Initialize runs once for each new instance, before any caller receives it.
                m_Instance.Initialize();
            }

            return m_Instance;
        }
    }

    public List<ItemData> inventoryItems
    {
        get { return m_inventoryItems; }
        // Replaces the list reference itself, so lists returned earlier from the getter no longer
        // follow later changes.
        set { m_inventoryItems = value; }
    }

    public long nInventoryMaxCount
    {
        get { return m_nInventoryMaxCount; }
        set { m_nInventoryMaxCount = value; }
    }

    /// <summary>
    /// Builds a new list on each call with every entry in ACT_ST_INVENTORY state, ETC entries
    /// included, in inventory order.
    /// </summary>
    public List<ItemData> AllItemsWithOutEquiped
    {
        get
        {
            List<ItemData> itemList = new List<ItemData>();
            for (int i = 0; i < m_inventoryItems.Count; i++)
            {
                if (m_inventoryItems[i].m_eState == blame_messages.ItemStatus.ACT_ST_INVENTORY)
                {
                    itemList.Add(m_inventoryItems[i]);
                }
            }

            return itemList;
        }
    }

    /// <summary>
    /// Right and left hand items count as weapons; equipped ones are left out by the state check.
    /// </summary>
    public List<ItemData> WeaponsWithOutEquiped
    {
        get
        {
            List<ItemData> itemList = new List<ItemData>();
            for (int i = 0; i < m_inventoryItems.Count; i++)
            {
                if (m_inventoryItems[i].ItemSubKind == ItemData.eITEM_SUB_KIND.HAND_RIGHT
                || m_inventoryItems[i].ItemSubKind == ItemData.eITEM_SUB_KIND.HAND_LEFT)
                {
                    if (m_inventoryItems[i].m_eState == blame_messages.ItemStatus.ACT_ST_INVENTORY)
                    {
                        itemList.Add(m_inventoryItems[i]);
                    }
                }
            }

            return itemList;
        }
    }

    /// <summary>
    /// Chest, gloves, helmet, pants and shoes are the armor sub kinds gathered here, again only in
    /// ACT_ST_INVENTORY state.
    /// </summary>
    public List<ItemData> DefencesWithOutEquiped
    {
        get
        {
            List<ItemData> itemList = new List<ItemData>();
            for (int i = 0; i < m_inventoryItems.Count; i++)
            {
                if (m_inventoryItems[i].ItemSubKind == ItemData.eITEM_SUB_KIND.CHEST
                || m_inventoryItems[i].ItemSubKind == ItemData.eITEM_SUB_KIND.GLOVES
                || m_inventoryItems[i].ItemSubKind == ItemData.eITEM_SUB_KIND.HELMET
                || m_inventoryItems[i].ItemSubKind == ItemData.eITEM_SUB_KIND.PANTS
                || m_inventoryItems[i].ItemSubKind == ItemData.eITEM_SUB_KIND.SHOES)
                {
                    if (m_inventoryItems[i].m_eState == blame_messages.ItemStatus.ACT_ST_INVENTORY)
                    {
                        itemList.Add(m_inventoryItems[i]);
                    }
                }
            }

            return itemList;
        }
    }

    /// <summary>
    /// Earring, necklace and ring form the accessory group.
    /// </summary>
    public List<ItemData> AccessoriesWithOutEquiped
    {
        get
        {
            List<ItemData> itemList = new List<ItemData>();
            for (int i = 0; i < m_inventoryItems.Count; i++)
            {
                if (m_inventoryItems[i].ItemSubKind == ItemData.eITEM_SUB_KIND.EARRING
                || m_inventoryItems[i].ItemSubKind == ItemData.eITEM_SUB_KIND.NECKLACE
                || m_inventoryItems[i].ItemSubKind == ItemData.eITEM_SUB_KIND.RING)
                {
                    if (m_inventoryItems[i].m_eState == blame_messages.ItemStatus.ACT_ST_INVENTORY)
                    {
                        itemList.Add(m_inventoryItems[i]);
                    }
                }
            }

            return itemList;
        }
    }

    /// <summary>
    /// Unlike the views above there is no state check: every ETC and PROMOTION_STONE entry is
    /// returned.
    /// </summary>
    public List<ItemData> EtcsWithOutEquiped
    {
        get
        {
            List<ItemData> itemList = new List<ItemData>();
            for (int i = 0; i < m_inventoryItems.Count; i++)
            {
                if (m_inventoryItems[i].ItemKind == ItemData.eITEM_KIND.ETC || m_inventoryItems[i].ItemKind == ItemData.eITEM_KIND.PROMOTION_STONE)
                {
                    itemList.Add(m_inventoryItems[i]);
                }
            }

            return itemList;
        }
    }

    /// <summary>
    /// Every JEWEL entry, with no state filter.
    /// </summary>
    public List<ItemData> Jewels
    {
        get
        {
            List<ItemData> itemList = new List<ItemData>();
            for (int i = 0; i < m_inventoryItems.Count; i++)
            {
                if (m_inventoryItems[i].ItemKind == ItemData.eITEM_KIND.JEWEL)
                {
                    itemList.Add(m_inventoryItems[i]);
                }
            }

            return itemList;
        }
    }

    /// <summary>
    /// The old item must be in the list, because an index of -1 would make the assignment throw;
    /// the new item then goes to its owner's equipment if EquipItem finds it equipped.
    /// </summary>
    public void ReplaceItem(ItemData oldItem, ItemData newItem)
    {
        int idx = GetIndexOfInvenItemlist(oldItem.ItemKind, oldItem.m_lServerUniqueId);
        m_inventoryItems[idx] = newItem;
        EquipItem(newItem);
    }

    /// <summary>
    /// Overwrites the first entry whose kind and uid match and reports whether one was found. It
    /// does not call EquipItem, so the owner's equipment keeps the old object.
    /// </summary>
    public bool ReplaceItemByUid(ItemData newItem)
    {
        for (int i = 0; i < m_inventoryItems.Count; ++i)
        {
            if (m_inventoryItems[i].ItemKind == newItem.ItemKind
                && m_inventoryItems[i].m_lServerUniqueId == newItem.m_lServerUniqueId)
            {
                m_inventoryItems[i] = newItem;
                return true;
            }

        }
        return false;
    }
    

    /// <summary>
    /// Linear scan that returns the first position matching both kind and uid, or -1.
    /// </summary>
    public int GetIndexOfInvenItemlist(ItemData.eITEM_KIND kind, long uid)
    {
        for (int i = 0; i < m_inventoryItems.Count; i++)
        {
            if (m_inventoryItems[i].ItemKind == kind && m_inventoryItems[i].m_lServerUniqueId == uid)
            {
                return i;
            }
        }

        // match item is not found.
        return -1;
    }

    /// <summary>
    /// Counts through the shared instance rather than this object. Example: 3 unowned swords in the
    /// inventory, 1 equipped helmet and 2 material stacks of 50 give 3 + 2 = 5, since each ETC
    /// entry counts as one slot whatever its stack size.
    /// </summary>
    public int GetCurrentInvenSlotCount()
    {
        int unEquipItemSlotCount = instance.GetUnEquipItemCount(ItemData.eITEM_KIND.NONE);
        int etcSlotCount = instance.GetUnEquipItemCount(ItemData.eITEM_KIND.ETC);
        return unEquipItemSlotCount + etcSlotCount;
    }
    /// <summary>
    /// Only ETC selects the first branch; any other kind passed in, NONE included, gives the same
    /// count of non-ETC items that are in ACT_ST_INVENTORY state and owned by no one
    /// (IO_NOT_HAVING).
    /// </summary>
    public int GetUnEquipItemCount(ItemData.eITEM_KIND itemKind)
    {
        int itemCount = 0;

        for (int i = 0; i < m_inventoryItems.Count; i++)
        {
            if (itemKind == ItemData.eITEM_KIND.ETC)
            {
                if (m_inventoryItems[i].ItemKind == ItemData.eITEM_KIND.ETC)
                {
                    itemCount++;
                }
            }
            else if ( m_inventoryItems[i].ItemKind != ItemData.eITEM_KIND.ETC
                && m_inventoryItems[i].m_eState == blame_messages.ItemStatus.ACT_ST_INVENTORY
                && m_inventoryItems[i].m_ItemOwner == blame_messages.ItemOwner.IO_NOT_HAVING )
            {
                itemCount++;
            }
        }

        return itemCount;
    }

    /// <summary>
    /// Same steps as ReplaceItem: locate by the old item's kind and uid, overwrite that slot, then
    /// hand the new item to EquipItem.
    /// </summary>
    public void ReplaceItemByUID(ItemData oldItem, ItemData newItem)
    {
        int idx = GetIndexOfInvenItemlist(oldItem.ItemKind, oldItem.m_lServerUniqueId);
        m_inventoryItems[idx] = newItem;
        EquipItem(newItem);
    }

    /// <summary>
    /// The slot is found by the new item's own kind and uid, so that entry must already exist. ETC
    /// entries skip EquipItem because materials are never equipped.
    /// </summary>
    public void ReplaceNewItemBySameUid(ItemData newItem)
    {
        int idx = GetIndexOfInvenItemlist(newItem.ItemKind, newItem.m_lServerUniqueId);
        m_inventoryItems[idx] = newItem;
        if (newItem.ItemKind != ItemData.eITEM_KIND.ETC)
        {
            EquipItem(newItem);
        }
    }

    /// <summary>
    /// 인벤토리내에 있는 BaseMaterial.
    /// </summary>
    public void SetBaseMaterialCount(long itemUid, long materialCount)
    {
        // Overwrites the stack count rather than adding to it, and silently does nothing when no
        // ETC entry has this uid.
        int idx = GetIndexOfInvenItemlist(ItemData.eITEM_KIND.ETC, itemUid);
        if (idx == -1)
            return;

        m_inventoryItems[idx].m_nCurrentStackCount = materialCount;
    }

    /// <summary>
    /// Returns the ETC entry with this uid, or null when there is none.
    /// </summary>
    public ItemData GetBaseMaterialItemByUid(long itemUid)
    {
        for (int i = 0; i < m_inventoryItems.Count; ++i)
        {
            if (m_inventoryItems[i].ItemKind == ItemData.eITEM_KIND.ETC
                 && itemUid == m_inventoryItems[i].m_lServerUniqueId)
            {
                return m_inventoryItems[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 인벤내 가지고 있는 아이템 List 중 해당 UniqueID를 갖는 아이템을 반환
    /// </summary>
    /// <param name="nUniqueID"></param>
    /// <returns></returns>
    public ItemData GetInventoryItemByUid(int nUniqueID)
    {
        for (int i = 0; i < m_inventoryItems.Count; i++)
        {
            if (m_inventoryItems[i].ItemKind != ItemData.eITEM_KIND.ETC 
                && m_inventoryItems[i].m_lServerUniqueId == nUniqueID 
                && m_inventoryItems[i].StackCount == 1)
            {
                return m_inventoryItems[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Several entries can share an item code; the first in list order is returned, or null.
    /// </summary>
    public ItemData GetInventoryItemByUnCode(uint unItemCode)
    {
        for (int i = 0; i < m_inventoryItems.Count; i++)
        {
            if (m_inventoryItems[i].ItemCode == unItemCode)
            {
                return m_inventoryItems[i];
            }
        }
        return null;
    }

    /// <summary>
    /// A count at or above the stack removes the whole entry; otherwise the stack shrinks. Example:
    /// a stack of 10 minus 3 leaves 7, while removing 10 or 12 drops the entry.
    /// </summary>
    public void InventoryItemRemove(ItemData p_Item, int p_nCount)
    {
        if (p_nCount >= p_Item.m_nCurrentStackCount)
        {
            m_inventoryItems.Remove(p_Item);
        }
        else
        {
            p_Item.m_nCurrentStackCount -= p_nCount;
        }
    }

    public void BaseMaterialRemove(ItemData material)
    {
        m_inventoryItems.Remove(material);
    }

    public void RemoveAllBaseMaterials()
    {
        // Walks backward so that RemoveAt does not shift entries the loop has yet to visit.
        for (int i = m_inventoryItems.Count - 1; i >= 0; --i)
        {
            if (m_inventoryItems[i].ItemKind == ItemData.eITEM_KIND.ETC)
            {
                m_inventoryItems.RemoveAt(i);
            }
        }    
    }

    public void RemoveAllInventoryItems()
    {
        m_inventoryItems.Clear();
    }

    /// <summary>
    /// Keeps at most one entry per kind and uid by replacing before appending. When
    /// bReserveNewPopup is set the item may also become a new-item popup candidate.
    /// </summary>
    public void InsertItemToInventory(ItemData itemData, bool bReserveNewPopup)
    {
        // The mission check runs on every insert, replacements included.
        MissionManager.instance.CheckMission(eMISSION_KIND.eGET_ITEM);
        bool hasReplaced = ReplaceItemByUid(itemData);

        if (hasReplaced == false)
        {
            m_inventoryItems.Add(itemData);
        }

        if (bReserveNewPopup)
        {
            AddNewList(itemData);
        }
    }

    /// <summary>
    /// A uid not yet held is inserted without a popup; a known uid only takes the incoming stack
    /// count, and the existing entry's other fields stay as they were.
    /// </summary>
    public void PutBaseMaterialToInventory(ItemData baseMat)
    {
        int baseIdx = instance.GetIndexOfInvenItemlist(ItemData.eITEM_KIND.ETC, baseMat.m_lServerUniqueId);
        if (baseIdx == -1)
        {
            InsertItemToInventory(baseMat, false);
        } else
        {
            SetBaseMaterialCount(baseMat.m_lServerUniqueId, baseMat.m_nCurrentStackCount);
        }
    }

    /// <summary>
    /// Only weapons and the five armor sub kinds are considered; accessories, jewels and materials
    /// never reach the popup list.
    /// </summary>
    private void AddNewList(ItemData item)
    {
        if (   item.ItemSubKind == ItemData.eITEM_SUB_KIND.CHEST
            || item.ItemSubKind == ItemData.eITEM_SUB_KIND.HAND_LEFT
            || item.ItemSubKind == ItemData.eITEM_SUB_KIND.HAND_RIGHT
            || item.ItemSubKind == ItemData.eITEM_SUB_KIND.HELMET
            || item.ItemSubKind == ItemData.eITEM_SUB_KIND.PANTS
            || item.ItemSubKind == ItemData.eITEM_SUB_KIND.SHOES
            || item.ItemSubKind == ItemData.eITEM_SUB_KIND.GLOVES
            )
        {
            // For equipment the stat is attack for weapons and defense for armor, as chosen in
            // GetItemStatAverageValue.
            float itemStat = GetItemStatAverageValue(item, item.enchantLevel);
            ItemData equipItem = GetSameItemInSlot(item);
            // A null slot counts as an upgrade; an item that only ties the equipped one is
            // dropped.
            if (equipItem != null)
            {
                float equipItemStat = GetItemStatAverageValue(equipItem, equipItem.enchantLevel);
                if (itemStat <= equipItemStat)
                    return;
            }

            ItemData newListItem = null;
            // No break is needed, since the list holds at most one entry per sub kind.
            for (int i = 0; i < m_newItems.Count; i++)
            {
                if (m_newItems[i].ItemSubKind == item.ItemSubKind)
                {
                    newListItem = m_newItems[i];
                }
            }

            if (newListItem == null)
            {
                m_newItems.Add(item);
            }
            else
            {
                float newListItemStat = GetItemStatAverageValue(newListItem, newListItem.enchantLevel);
                // Strict comparison, so on a tie the older candidate stays. Example: equipped
                // helmet 40, pending helmet 50 and new helmet 55 leave the 55 helmet as the only
                // helmet candidate.
                if (newListItemStat < itemStat)
                {
                    m_newItems.Remove(newListItem);
                    m_newItems.Add(item);
                }
            }
        }
    }

    /// <summary>
    /// Sorts the given list in place and returns that same list. Every key first applies
    /// CompareItemState, and the vector sign flips the direction of the key that follows.
    /// </summary>
    public List<ItemData> GetSortedItem(InventoryManager.eSORT eSort, KSPopupList.eVECTOR eVector, List<ItemData> items)
    {
        // Declared outside the delegate so the GRADE comparer can set it before returning it; both
        // branches that read it write it first.
        int iCompareValue = 0;
        switch (eSort)
        {
            case eSORT.DEFAULT:
                {
                    // DOWN gives -1, so larger m_lGetTime values come first.
                    int vector = ((int)eVector == (int)KSPopupList.eVECTOR.DOWN ? -1 : 1);
                    items.Sort(
                        delegate(ItemData itemA, ItemData itemB)
                        {
                            int iReturnValue = CompareItemState(itemA, itemB);
                            if (iReturnValue != 0)
                            {
                                return iReturnValue;
                            }

                            return (itemA.m_lGetTime.CompareTo(itemB.m_lGetTime) * vector);
                        } );
                }
                break;
            case eSORT.GRADE:
                {
                    int vector = ((int)eVector == (int)KSPopupList.eVECTOR.DOWN ? -1 : 1);
                    items.Sort(
                        delegate(ItemData itemA, ItemData itemB)
                        {
                            int iReturnValue = CompareItemState(itemA, itemB);
                            if (iReturnValue != 0)
                            {
                                return iReturnValue;
                            }

                            // Different grades decide the order alone: the higher grade gets
                            // +vector. Equal grades fall back to sub kind and then name id, both
                            // ascending whatever the direction.
                            if (itemA.Grade > itemB.Grade)
                            {
                                if (itemA.ItemSubKind != itemB.ItemSubKind)
                                {
                                    itemA.ItemSubKind.CompareTo(itemB.ItemSubKind);
                                }
                                else
                                {
                                    itemA.ItemNameId.CompareTo(itemB.ItemNameId);
                                }
                                iCompareValue = 1 * vector;
                            }
                            else if (itemA.Grade < itemB.Grade)
                            {
                                if (itemA.ItemSubKind != itemB.ItemSubKind)
                                {
                                    itemA.ItemSubKind.CompareTo(itemB.ItemSubKind);
                                }
                                else
                                {
                                    itemA.ItemNameId.CompareTo(itemB.ItemNameId);
                                }

                                iCompareValue = -1 * vector;
                            }
                            else if (itemA.Grade == itemB.Grade)
                            {
                                if (itemA.ItemSubKind != itemB.ItemSubKind)
                                {
                                    return itemA.ItemSubKind.CompareTo(itemB.ItemSubKind);
                                }
                                else
                                {
                                    return itemA.ItemNameId.CompareTo(itemB.ItemNameId);
                                }
                            }

                            return iCompareValue;
                        }
                        );
                }
                break;
            case eSORT.KIND:
                {
                    int vector = ((int)eVector == (int)KSPopupList.eVECTOR.DOWN ? -1 : 1);
                    items.Sort(
                        delegate(ItemData itemA, ItemData itemB)
                        {
                            int iReturnValue = CompareItemState(itemA, itemB);
                            if (iReturnValue != 0)
                            {
                                return iReturnValue;
                            }

                            // Orders by sub kind enum value, reversed for DOWN.
                            return (itemA.ItemSubKind.CompareTo(itemB.ItemSubKind) * vector);
                        }
                        );
                }
                break;
            case eSORT.WEAPON_STAT:
                {
                    // The sign is the reverse of DEFAULT, so DOWN puts lower attack first and any
                    // other direction puts higher attack first.
                    int vector = ((int)eVector == (int)KSPopupList.eVECTOR.DOWN ? 1 : -1);
                    items.Sort(
                        delegate(ItemData itemA, ItemData itemB)
                        {
                            int iReturnValue = CompareItemState(itemA, itemB);
                            if (iReturnValue != 0)
                            {
                                return iReturnValue;
                            }

                            float fItemAUpgradeValue = ItemManager.instance.GetUpgradedValue(itemA, itemA.enchantLevel);
                            float fItemBUpgradeValue = ItemManager.instance.GetUpgradedValue(itemB, itemB.enchantLevel);

                            // Midpoint of fixed min and max attack plus the enchant upgrade.
                            // Example: min 10, max 20 and upgrade 5 give 20.
                            float itemAAverageAttack = ((itemA.fITEM_FIX_ATTACK_MIN + itemA.fITEM_FIX_ATTACK_MAX) / 2) + fItemAUpgradeValue;
                            float itemBAverageAttack = ((itemB.fITEM_FIX_ATTACK_MIN + itemB.fITEM_FIX_ATTACK_MAX) / 2) + fItemBUpgradeValue;

                            return itemAAverageAttack.CompareTo(itemBAverageAttack) * vector;
                        }
                        );
                }
                break;
            case eSORT.DEFENCE_STAT:
                {
                    // Same sign convention as WEAPON_STAT: DOWN sorts lower HP first.
                    int vector = ((int)eVector == (int)KSPopupList.eVECTOR.DOWN ? 1 : -1);
                    items.Sort(
                        delegate(ItemData itemA, ItemData itemB)
                        {
                            int iReturnValue = CompareItemState(itemA, itemB);
                            if (iReturnValue != 0)
                            {
                                return iReturnValue;
                            }

                            float fItemAUpgradeValue = ItemManager.instance.GetUpgradedValue(itemA, itemA.enchantLevel);
                            float fItemBUpgradeValue = ItemManager.instance.GetUpgradedValue(itemB, itemB.enchantLevel);
                            // HP plus upgrade is cut to uint before comparing, so 100.2 and 100.9
                            // tie.
                            uint newItemAHp = (uint)(itemA.usItemMaxHP + fItemAUpgradeValue);
                            uint newItemBHp = (uint)(itemB.usItemMaxHP + fItemBUpgradeValue);
                            return (newItemAHp.CompareTo(newItemBHp) * vector);
                        }
                        );
                }
                break;
            case eSORT.INDEX:
                {
                    // DOWN gives +1 here, so item codes rise for DOWN and fall otherwise.
                    int vector = (eVector != KSPopupList.eVECTOR.DOWN ? -1 : 1);
                    items.Sort(
                        delegate(ItemData itemA, ItemData itemB)
                        {
                            int iReturnValue = CompareItemState(itemA, itemB);
                            if (iReturnValue != 0)
                            {
                                return iReturnValue;
                            }

                            return (itemA.ItemCode.CompareTo(itemB.ItemCode) * vector);
                        }
                        );
                }
                break;
        }
        return items;
    }

    /// <summary>
    /// Equipment labels depend on sub kind: weapons, then accessories, and every other equip sub
    /// kind falls into the last branch. A jewel's label comes from its first random option's affect
    /// code, so that option must exist and the code must be in the dictionary.
    /// </summary>
    public string GetItemStatName(ItemData itemData)
    {
        switch(itemData.ItemKind)
        {
            case ItemData.eITEM_KIND.EQUIP:
                if (itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.HAND_RIGHT
                    || itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.HAND_LEFT)
                {
                    return "공격력";
                }
                else if(itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.RING
                    || itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.NECKLACE
                    || itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.EARRING)
                {
                    return "최대 체력";
                }
                else{
                    return "방어력";
                }
            case ItemData.eITEM_KIND.JEWEL:
                return CDataManager.m_affectCodeNameDic[itemData.m_randomOptions[0].affectCode];
            default:
                return "?";
        }
    }

    /// <summary>
    /// Display text for the same stat GetItemStatName labels. A jewel's value goes through the
    /// format string kept for its affect code; accessory and armor values are rounded before
    /// NumToUnitStr formats them. Kinds other than JEWEL and EQUIP yield "?".
    /// </summary>
    public string GetItemStatValue(ItemData itemData, int nLevel)
    {
        switch (itemData.ItemKind)
        {
            case ItemData.eITEM_KIND.JEWEL:
                {
                    float fJewelValue = itemData.m_randomOptions[0].value;
                    string str = CDataManager.m_affectCodeValFormatDic[itemData.m_randomOptions[0].affectCode];
                    return string.Format(str, fJewelValue);
                }
            case ItemData.eITEM_KIND.EQUIP:
                if (itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.HAND_RIGHT
                    || itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.HAND_LEFT)
                {
                    // 무기 - 공격력
                    return UI_Menu.NumToUnitStr(itemData.unItemAttack);
                }
                else if(itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.EARRING
                     || itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.NECKLACE
                     || itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.RING)
                {
                    // 장신구 - 최대 체력
                    return UI_Menu.NumToUnitStr(Mathf.Round(itemData.fITEM_FIX_MAX_HP));
                }
                else{
                    // 방어력
                    return UI_Menu.NumToUnitStr(Mathf.Round(itemData.fITEM_FIX_DEFENSE));
                }
            default:
                return "?";
        }
    }

    /// <summary>
    /// Only the jewel branch adds the upgrade value for nLevel; equipment returns the stored base
    /// stat, and other kinds return 0.
    /// </summary>
    public double GetItemStatValueAsDouble(ItemData itemData, int nLevel)
    {
        switch (itemData.ItemKind)
        {
            case ItemData.eITEM_KIND.JEWEL:
                {
                    float fItemUpgradeValue = ItemManager.instance.GetUpgradedValue(itemData, nLevel);
                    return itemData.m_randomOptions[0].value + fItemUpgradeValue;
                }
            case ItemData.eITEM_KIND.EQUIP:
                if (itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.HAND_RIGHT
                    || itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.HAND_LEFT)
                {
                    // 무기 - 공격력
                    return itemData.unItemAttack;
                }
                else if (itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.EARRING
                     || itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.NECKLACE
                     || itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.RING)
                {
                    // 장신구 - 최대 체력
                    return itemData.fITEM_FIX_MAX_HP;
                }
                else
                {
                    // 방어력
                    return itemData.fITEM_FIX_DEFENSE;
                }
            default:
                return 0;
        }    
    }

    /// <summary>
    /// Same stat choice as the equipment branch of GetItemStatValueAsDouble, as a float; AddNewList
    /// uses it to rank candidates, and every non-EQUIP kind scores 0.
    /// </summary>
    public float GetItemStatAverageValue(ItemData itemData, int nLevel)
    {
        switch (itemData.ItemKind)
        {
            case ItemData.eITEM_KIND.EQUIP:
                if (itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.HAND_RIGHT
                    || itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.HAND_LEFT)
                {
                    // 무기 - 공격력
                    return itemData.unItemAttack;
                }
                else if (itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.NECKLACE
                     || itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.RING
                     || itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.EARRING)
                {
                    // 장신구 - 최대 체력
                    return itemData.fITEM_FIX_MAX_HP;
                }
                else
                {
                    // 방어력
                    return itemData.fITEM_FIX_DEFENSE;
                }
            default:
                return 0;
        }
    }

    /// <summary>
    /// Reads the local player's equipment for the same sub kind; the value may be null for an empty
    /// slot, but the key must exist or the dictionary indexer throws.
    /// </summary>
    public ItemData GetSameItemInSlot(ItemData item)
    {
        return PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].curEquipItems.m_dicItems[item.ItemSubKind];
    }


    /// <summary>
    /// Groups equipped items by setGroupId in a SortedDictionary, so ids come out ascending; group
    /// 0 is skipped. A group is kept once its piece count reaches the setCount of the first
    /// SetItemData entry for that group. Example: 3 pieces of group 7 against a first entry needing
    /// 2 adds 7.
    /// </summary>
    public List<int> GetSetItemIndexs(EquipedItems kEquipItems)
    {

        SortedDictionary<int, List<ItemData>> sortingDic = new SortedDictionary<int, List<ItemData>>();
        // equip items

        foreach (KeyValuePair<ItemData.eITEM_SUB_KIND, ItemData> item in kEquipItems.m_dicItems)
        {
            ItemData itemData = item.Value;
            if (itemData == null)
                continue;;
            
            if (sortingDic.ContainsKey(itemData.setGroupId) == false)
                sortingDic.Add(itemData.setGroupId, new List<ItemData>());

            sortingDic[itemData.setGroupId].Add(item.Value);
        }

        List<int> nIndexs = new List<int>();
        
        foreach (KeyValuePair<int, List<ItemData>> item in sortingDic)
        {
            // Equals the group key, since every list holds only items of that group.
            int setItemCode = item.Value[0].setGroupId;
            if ( setItemCode == 0 )           // setName이 없는 경우. 셋트 아이템이 아님.
                continue;

            // CDataManager.setItemDatas must hold at least one entry for each group id that
            // reaches this line.
            SetItemData kSetItemData = CDataManager.setItemDatas[setItemCode][0];
            if (kSetItemData.setCount <= item.Value.Count)    // 셋트 이펙트
            {
                nIndexs.Add(item.Key);
            }
            
        }
        return nIndexs;
    }

    /// <summary>
    /// Returns every tier of each equipped group whose setCount is met. Example: tiers needing 2
    /// and 4 pieces with 3 pieces worn add only the first tier. Unlike GetSetItemIndexs, group 0 is
    /// not skipped, so it is looked up like any other id.
    /// </summary>
    public List<SetItemData> GetSetItemDatas(EquipedItems kEquipItems)
    {

        SortedDictionary<int, List<ItemData>> sortingDic = new SortedDictionary<int, List<ItemData>>();
        // equip items

        foreach (KeyValuePair<ItemData.eITEM_SUB_KIND, ItemData> item in kEquipItems.m_dicItems)
        {
            if (item.Value == null)
                continue;

            if (sortingDic.ContainsKey(item.Value.setGroupId) == false)
                sortingDic.Add(item.Value.setGroupId, new List<ItemData>());

            sortingDic[item.Value.setGroupId].Add(item.Value);
        }

        List<SetItemData> setItemDatas = new List<SetItemData>();

        foreach (KeyValuePair<int, List<ItemData>> item in sortingDic)
        {
            int setItemCode = item.Value[0].setGroupId;
            for (int i = 0; i < CDataManager.setItemDatas[setItemCode].Count; ++i)      // 2개 효과를 보기위해서
            {
                SetItemData kSetItemData = CDataManager.setItemDatas[setItemCode][i];
                if (sortingDic[setItemCode].Count >= kSetItemData.setCount)
                {
                    setItemDatas.Add(kSetItemData);
                }
            }
        }
        return setItemDatas;
    }


    /// <summary>
    /// Relies on the ascending order from GetSetItemIndexs: the first listed group maps to SET1 and
    /// any later one to SET2; a null item or an unlisted group gives NONE.
    /// </summary>
    public UI_Inventory_EquipedSlot.eSET IsSet(List<int> nSetIndexs, ItemData item)
    {
        if (item != null && nSetIndexs.Contains(item.setGroupId))
        {
            if (nSetIndexs.IndexOf(item.setGroupId) == 0)
                return UI_Inventory_EquipedSlot.eSET.SET1;
            else
                return UI_Inventory_EquipedSlot.eSET.SET2;
        }
        return UI_Inventory_EquipedSlot.eSET.NONE;
    }

    /// <summary>
    /// Takes the oldest candidate, removes it, and shows it; each call shows at most one popup, so
    /// callers repeat it to go through the list.
    /// </summary>
    public void ShowNewItemPopup()
    {
        if(0 < m_newItems.Count)
        {
            ItemData item = m_newItems[0];
            m_newItems.RemoveAt(0);
            
            /// show popup
            UI_NewItemPopup newItemPopup = (UI_NewItemPopup)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.NewItemPopup);
            newItemPopup.Init(item);
        }
    }

    public void CleanNewItemPool()
    {
        m_newItems.Clear();
    }

    /// <summary>
    /// A uid mismatch throws and leaves the selection in place; only a match clears it.
    /// </summary>
    public void VerifyGoldUpgradeItem(blame_messages.ItemGoldUpgradeRepl kUpgradeRepl)
    {
        // verify information.
        blame_messages.ItemInfo itemInfo = kUpgradeRepl.upgraded_item;

        bool isValidUid = (m_kSelectedGoldUpgradeItemData.m_lServerUniqueId == itemInfo.uid);
        if (!isValidUid)
        {
            throw new Exception("!![VALSANO]Exception >> invalid gold upgrade item");
        }
        m_kSelectedGoldUpgradeItemData = null;
    }

    /// <summary>
    /// Passes straight to the in-game inventory UI, which must exist at call time.
    /// </summary>
    public void EquipInvenItem(ItemData item)
    {
        InGameManager.instance.m_uiInven.OnEquip(item);
    }

    public void UnEquipInvenItem(ItemData item)
    {
        InGameManager.instance.m_uiInven.OnUnEquip(item);
    }


    /// <summary>
    /// A second reservation for the same uid throws, so each item has at most one pending lock
    /// request.
    /// </summary>
    public void ReserveLockItems(ItemData kItemData)
    {
        bool isAlreadyExist = m_dicReservedLockItems.ContainsKey(kItemData.m_lServerUniqueId);
        if (isAlreadyExist)
        {
            throw new Exception("!![VALSANO]Exception >> already item lock uniqueID");
        }
        m_dicReservedLockItems.Add(kItemData.m_lServerUniqueId, kItemData);
    }

    public void CancelReserveLockItems()
    {
        m_dicReservedLockItems.Clear();
    }

    /// <summary>
    /// Lock and unlock replies both go to the same private ItemLock.
    /// </summary>
    public void ItemLock(blame_messages.LockItemRepl kRecv)
    {
        ItemLock(kRecv.item_uid);
    }

    public void ItemLock(blame_messages.UnLockItemRepl kRecv)
    {
        ItemLock(kRecv.item_uid);
    }

    /// <summary>
    /// The uid must have been reserved or this throws; on success the reserved ItemData object gets
    /// Lock() and its reservation is removed.
    /// </summary>
    private void ItemLock(long lItemID)
    {
        bool hasReservedItemUniqueId = m_dicReservedLockItems.ContainsKey(lItemID);
        if (hasReservedItemUniqueId == false)
        {
            throw new Exception("!![VALSANO]Exception >> invalid item lock uniqueID");
        }
        ItemData itemData = m_dicReservedLockItems[lItemID];
        itemData.Lock();
        m_dicReservedLockItems.Remove(lItemID);
    }
    /// <summary>
    /// Only the equipped state is ranked: when states differ, an equipped itemA goes first and any
    /// other itemA gets 1. Equal states return 0 so the caller's own key decides.
    /// </summary>
    private int CompareItemState(ItemData itemA, ItemData itemB)
    {
        if (itemA.m_eState != itemB.m_eState)
        {
            if (itemA.m_eState == blame_messages.ItemStatus.ACT_ST_EQUIPMENT)
            {
                return -1;
            }
            else
            {
                return 1;
            }
        }

        return 0;
    }

    /// <summary>
    /// Continues when the item is in equipment state or has any owner other than IO_NOT_HAVING. A
    /// player-owned item goes into the local player's current equipment. Any other owner is treated
    /// as the NPC in the party slot selected in the in-game inventory UI, matched by that NPC's
    /// summon content index, so a slot must be selected.
    /// </summary>
    private void EquipItem(ItemData equipItem)
    {
        bool isEquip = equipItem.m_eState == blame_messages.ItemStatus.ACT_ST_EQUIPMENT ||
            equipItem.m_ItemOwner != blame_messages.ItemOwner.IO_NOT_HAVING;

        if(isEquip == false)
        {
            return;
        }

        if (equipItem.m_ItemOwner == blame_messages.ItemOwner.IO_PLAYER)
        {
            //Player 의 장비를 찾아 넣어준다.
            PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].curEquipItems.SetEquip(equipItem);
        }
        else
        {
            //NPC 의 장비를 찾아 넣어준다.
            PartySlot choicedPartySlot = InGameManager.instance.m_uiInven.GetSelectedPartySlot();

            CharacterBase Character = choicedPartySlot.Character;
            NpcInfo.NpcProp prop = Character.m_CharAi.GetNpcProp();
            NpcManager.instance.SetSummonEquipItems(equipItem, prop.Summon_nContentIndex);
        }
    }
}
