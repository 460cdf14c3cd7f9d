/*
 * Base for a party slot that shows a character's portrait and highlight and routes equipment
 * changes for that character. Subclasses decide where item status and equipment live and how equip
 * requests are sent and applied. The set-item lists they build are kept here, so Clear can reset
 * them together with the rest of the slot.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class PartySlot : IEquipmentAvailable
{
    protected InventoryManager              m_kInventoryManager;

    protected CharacterBase                 m_kCharacterBase;

    protected eCharacter                    m_eCharacter;
    protected UISprite                      m_kPotrait;

    private GameObject                      m_kHighlightObject;

    protected List<int>                     m_listEquipItemSetIndexs;
    protected List<SetItemData>             m_listSetItems;

    /// <summary>
    /// Sprite shown for an empty or cleared slot.
    /// </summary>
    private string DEFAULT_POTRAIT_SPRIT = "deco_btn_frame";


    /// <summary>
    /// Takes the InventoryManager singleton once; subclasses use it to rebuild the set-item lists.
    /// </summary>
    public PartySlot(UISprite kPotrait, GameObject kHighlightObject)
    {
        m_kInventoryManager = InventoryManager.instance;
        m_kPotrait = kPotrait;
        m_kHighlightObject = kHighlightObject;
    }

    public CharacterBase Character
    {
        get { return m_kCharacterBase; }
    }

    public List<int>          EquipItemSetIndexs
    {
        get { return m_listEquipItemSetIndexs; }
        set { m_listEquipItemSetIndexs = value; }
    }
    public List<SetItemData> SetItems
    {
        get { return m_listSetItems; }
        set { m_listSetItems = value; }
    }

    protected void SetDefaultPotrait()
    {
        m_kPotrait.spriteName = DEFAULT_POTRAIT_SPRIT;
    }

    public abstract void InsertCharacter(CharacterBase kCharacterBase);

    public bool IsEmpty()
    {
        // Emptiness depends only on the character reference, which InsertCharacter sets and Clear
        // resets.
        return m_kCharacterBase == null;
    }

    public void OnSelected()
    {
        m_kHighlightObject.SetActive(true);
    }

    public void UnSelected()
    {
        m_kHighlightObject.SetActive(false);
    }

    public abstract ItemStatus GetItemStatus();
    public abstract EquipedItems GetEquipedItems();

    public abstract void TryEquip(ItemData kItemdata);

    public abstract void TryUnEquip(ItemData kItemdata);

    public abstract void OnEquip(ItemData kItemdata);

    public abstract void OnUnEquip(ItemData kItemdata);

    protected abstract void OnClear();

    public void Clear()
    {
        // Subclass state is dropped first, then the shared fields.
        OnClear();

        SetDefaultPotrait();

        m_kCharacterBase = null;
        m_eCharacter = eCharacter.NONE;

        // The lists are emptied in place before the references are dropped, so any caller still
        // holding them through EquipItemSetIndexs or SetItems sees them empty too.
        if (m_listEquipItemSetIndexs != null)
            m_listEquipItemSetIndexs.Clear();
        m_listEquipItemSetIndexs = null;
        if (m_listSetItems != null)
            m_listSetItems.Clear();
        m_listSetItems = null;
    }
}
