/*
 * Drives a four-column inventory grid for the blacksmith shop, with weapon and defence tabs. Awake
 * must run before Init, because it creates the table helper and wires the decompose-all button;
 * Init then stores the click callback, reads the extended slot count, and builds the tabs and the
 * table. Choosing a tab fills m_currentSortedItems from the inventory manager, sorted by grade and
 * minus any excluded items, and every registered content cell re-binds itself by its stored index.
 * Decompose-all collects the eligible items of the current list and sends their server ids in one
 * request.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_BlacksmithShop_InventoryItems : BaseUIComponent
{
    /// <summary>
    /// Receives the item bound to a clicked cell; Init stores it, and every filled cell's click
    /// calls it.
    /// </summary>
    public delegate void Callback_ClickInvenItem(ItemData itemdata);

    public delegate void Callback_Tab(UI_InventoryItems.eTAB eTab);

    UIToggle m_tgWeapon;
    UIToggle m_tgDefence;
    ObteVex.KSTableUtil m_tableUtill;

    /// <summary>
    /// The list shown in the current tab, after sorting and exclusion; InitContent, SetTable and
    /// ClickDecompositionAll each index into it.
    /// </summary>
    List<ItemData> m_currentSortedItems;
    public GameObject m_goBlock_Weapon;
    public GameObject m_goBlock_Defence;

    /// <summary>
    /// Items to hide from the grid; null means hide nothing.
    /// </summary>
    List<ItemData> m_withoutItems = null;
    Callback_ClickInvenItem m_callbackClickInven;
    /// <summary>
    /// The playing character's extended inventory slot count, read once in Init; it sizes the table
    /// and the scroll reset loop.
    /// </summary>
    int m_nTotalSlot = 0;

    UI_InventoryItems.eOPTION[] m_Options;

    UI_InventoryItems.eTAB m_curTab;
    public int inventoryStep;

    /// <summary>
    /// Every content cell that InitContent attached a component to, so SetTable can re-bind cells
    /// without rebuilding rows.
    /// </summary>
    public List<UI_BlacksmithShop_InventoryContent> contents
    {
        get;
        private set;
    }

    public void Awake()
    {
        m_tableUtill = transform.Find("UI_Table").gameObject.AddComponent<ObteVex.KSTableUtil>();
        m_BtnDecompAll = transform.FindChild("Bt_DecompositionAll").GetComponent<UIButton>();
        EventDelegate.Set(m_BtnDecompAll.onClick, delegate()
        {
            ClickDecompositionAll();
        });
    }

    public void Init(UI_InventoryItems.eOPTION[] eOptions, Callback_ClickInvenItem clickInvenItem, List<ItemData> withoutItems = null, Callback_Tab callback_tab = null)
    {
        m_callbackClickInven = clickInvenItem;
        m_withoutItems = withoutItems;
        m_nTotalSlot = (int)UserManager.instance.m_CurPlayingCharInfo.m_ExtendInvenSlotCount;

        // This list is reset on each Init, and InitContent adds a cell to it only when it first
        // attaches the component.
        contents = new List<UI_BlacksmithShop_InventoryContent>();

        m_Options = eOptions;
        InitTab(eOptions, callback_tab);
        InitTable();
    }

    public void Refresh(List<ItemData> withoutItems = null)
    {
        m_withoutItems = withoutItems;

        // Re-reads whichever tab is on, always by grade with the UP direction; if neither toggle
        // is on, only the exclusion list is updated.
        if (m_tgWeapon.value)
        {
            SetTable(UI_InventoryItems.eTAB.WEAPON, InventoryManager.eSORT.GRADE, KSPopupList.eVECTOR.UP);
        }
        else if (m_tgDefence.value)
        {
            SetTable(UI_InventoryItems.eTAB.DEFENCE, InventoryManager.eSORT.GRADE, KSPopupList.eVECTOR.UP);
        }
    }

    public void SetTabState(UI_InventoryItems.eOPTION[] eOptions)
    {
        // A block overlay is shown over each tab whose option is missing, so null options block
        // both tabs.
        m_goBlock_Weapon.SetActive(!IsOption(eOptions, UI_InventoryItems.eOPTION.WEAPON));
        m_goBlock_Defence.SetActive(!IsOption(eOptions, UI_InventoryItems.eOPTION.DEFENCE));
    }

    public void SetActiveTab(UI_InventoryItems.eOPTION option)
    {
        // Only the starting flags change here; the toggle values are left alone, and an option
        // other than WEAPON or DEFENCE leaves both flags off.
        m_tgWeapon.startsActive = false;
        m_tgDefence.startsActive = false;

        switch (option)
        {
            case UI_InventoryItems.eOPTION.WEAPON:      m_tgWeapon.startsActive = true; break;
            case UI_InventoryItems.eOPTION.DEFENCE:     m_tgDefence.startsActive = true; break;
        }
    }

    void InitContent(GameObject go, int nWrapIndex, int nRealIndex)
    {
        // Each table row holds four cells, and cell i of row nRealIndex shows sorted item
        // nRealIndex*4+i. For example, row 2, cell 1 shows item 9, and indexes past the end bind
        // as empty.
        for (int i = 0; i < 4; i++)
        {
            UI_BlacksmithShop_InventoryContent script = go.transform.Find("UI_Inventory_Content" + i).GetComponent<UI_BlacksmithShop_InventoryContent>();
            // The component is added and registered in contents only the first time a cell is
            // seen, so reused row objects are not listed twice.
            if (script == null)
            {
                script = go.transform.Find("UI_Inventory_Content" + i).gameObject.AddComponent<UI_BlacksmithShop_InventoryContent>();
                contents.Add(script);
            }
            script.InitComponents();

            int nContentIndex = nRealIndex * 4 + i;
            script.m_nContentIndex = nContentIndex;
            if (nContentIndex < m_currentSortedItems.Count)
            {
                ItemData itemData = m_currentSortedItems[nContentIndex];
                // itemData is a fresh local on each pass, so each click closure reports its own
                // cell's item.
                script.Init(itemData, delegate()
                {
                    m_callbackClickInven(itemData);
                });
            }
            else
            {
                script.Init(null, null);
            }
        }
    }

    private void SetTable(UI_InventoryItems.eTAB eState, InventoryManager.eSORT eSort, KSPopupList.eVECTOR eVector)
    {
        // An unhandled tab leaves items null when it is passed on for sorting.
        List<ItemData> items = null;

        switch (eState)
        {
            case UI_InventoryItems.eTAB.WEAPON:      items = InventoryManager.instance.WeaponsWithOutEquiped; break;
            case UI_InventoryItems.eTAB.DEFENCE:     items = InventoryManager.instance.DefencesWithOutEquiped; break;
        }

        m_currentSortedItems = InventoryManager.instance.GetSortedItem(eSort, eVector, items);

        // Remove drops only the first equal entry for each excluded item, and excluded items not
        // in the list are ignored.
        if (m_withoutItems != null)
        {
            for (int i = 0; i < m_withoutItems.Count; i++)
            {
                m_currentSortedItems.Remove(m_withoutItems[i]);
            }
        }

        // Cells keep the index InitContent gave them, so a tab switch only re-binds existing
        // cells. For example, with 7 items the cell at index 9 is cleared.
        for (int i = 0; i < contents.Count; i++)
        {
            int idx = contents[i].m_nContentIndex;

            if (idx < m_currentSortedItems.Count)
            {
                ItemData itemData = m_currentSortedItems[idx];

                contents[i].Init(itemData, delegate()
                {
                    m_callbackClickInven(itemData);
                });
            }
            else
            {
                contents[i].Init(null, null);
            }
        }
    }

    void ClickTab(UI_InventoryItems.eTAB eState)
    {
        SetTable(eState, InventoryManager.eSORT.GRADE, KSPopupList.eVECTOR.UP);
        SetTablePosition();
        SoundManager.instance.PlayFx("Button_Positive_1");
    }

    public void SetTablePosition()
    {
        // Calls ResetPosition once for every full six slots; for example, 30 slots give five
        // calls, and fewer than 6 slots give none.
        for (int i = 0; i < (m_nTotalSlot / 6); i++)
        {
            m_tableUtill.ScrollView.ResetPosition();
        }
    }

    bool IsOption(UI_InventoryItems.eOPTION[] eOptions, UI_InventoryItems.eOPTION eTarget)
    {
        // Null options match no target.
        if (eOptions == null)
        {
            return false;
        }
        for (int i = 0; i < eOptions.Length; i++)
        {
            if (eOptions[i] == eTarget)
            {
                return true;
            }
        }
        return false;
    }

    void InitTab(UI_InventoryItems.eOPTION[] eOptions, Callback_Tab callback)
    {
        m_tgWeapon = transform.Find("UI_Tab/UI_Weapon").GetComponent<UIToggle>();
        m_tgDefence = transform.Find("UI_Tab/UI_Defence").GetComponent<UIToggle>();

        // When both options are given, the weapon tab starts active; with neither, no toggle
        // starts active.
        if (IsOption(eOptions, UI_InventoryItems.eOPTION.WEAPON))
        {
            m_tgWeapon.startsActive = true;
        }
        else if (IsOption(eOptions, UI_InventoryItems.eOPTION.DEFENCE))
        {
            m_tgDefence.startsActive = true;
        }

        // The handlers act only when a toggle turns on, so a tab being switched off does not
        // reload the table; the optional callback runs after the table is filled.
        EventDelegate.Add(m_tgWeapon.onChange, delegate()
        {
            if (m_tgWeapon.value)
            {
                ClickTab(UI_InventoryItems.eTAB.WEAPON);
                if (callback != null)
                    callback(UI_InventoryItems.eTAB.WEAPON);
            }
        });
        EventDelegate.Add(m_tgDefence.onChange, delegate()
        {
            if (m_tgDefence.value)
            {
                ClickTab(UI_InventoryItems.eTAB.DEFENCE);
                if (callback != null)
                    callback(UI_InventoryItems.eTAB.DEFENCE);
            }
        });

        // The block sprites are looked up here, replacing any assigned in the inspector, and
        // SetTabState needs them, so it runs last.
        m_goBlock_Weapon = transform.Find("UI_Tab/UI_Weapon/Sp_Block").gameObject;
        m_goBlock_Defence = transform.Find("UI_Tab/UI_Defence/Sp_Block").gameObject;

        SetTabState(eOptions);
    }

    void InitTable()
    {
        // One row per four extended slots, rounded up, so 23 slots give 6 rows.
        m_tableUtill.SetInit(InitContent, ((m_nTotalSlot + 3) / 4));
    }
    /// <summary>
    /// Button wired in Awake to run ClickDecompositionAll.
    /// </summary>
    UIButton m_BtnDecompAll;

    private void ClickDecompositionAll()
    {
        List<long> items = new List<long>();

        // The shared selection is cleared and refilled with exactly the items whose ids are sent,
        // so it mirrors the request.
        InventoryManager.instance.m_selectedItems.Clear();
        for (int i = 0; i < m_currentSortedItems.Count; i++)
        {
            // Only unlocked items in NORMAL state whose owner value is -1 qualify.
            if (m_currentSortedItems[i].itemIsLock == false &&
                m_currentSortedItems[i].m_eState == blame_messages.ItemStatus.NORMAL &&
                (int)m_currentSortedItems[i].m_ItemOwner == -1 &&
                m_currentSortedItems[i].itemIsLock == false)
            {
                InventoryManager.instance.m_selectedItems.Add(m_currentSortedItems[i]);
                items.Add(m_currentSortedItems[i].m_lServerUniqueId);
            }
        }

        // When nothing is eligible, a one-button popup is shown and nothing is sent, leaving the
        // shared selection empty.
        if (items.Count == 0)
        {
            string szMsg = "분해할 아이템이 없습니다.";
            PopupManager.instance.ShowPopupOneButton(szMsg, CDataManager.m_LocalText["ok"]);
            return;
        }

        NetworkManager.instance.networkSender.SendDismatleItem(items);
    }

    public void InitTabWeapon()
    {
        // Both toggles may briefly have none selected so their values can be set directly; the
        // restriction is restored before the tab is loaded.
        InitTabToggle(true);
        m_tgWeapon.value = true;
        m_tgDefence.value = false;
        InitTabToggle(false);

        // The starting flags are also updated so the weapon tab stays the default, and then the
        // grid is loaded and scrolled back.
        SetActiveTab(UI_InventoryItems.eOPTION.WEAPON);
        ClickTab(UI_InventoryItems.eTAB.WEAPON);
    }

    public void InitTabToggle(bool OptionCanBeNone)
    {
        m_tgWeapon.optionCanBeNone = OptionCanBeNone;
        m_tgDefence.optionCanBeNone = OptionCanBeNone;
    }

}
