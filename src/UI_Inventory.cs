/*
 * Runs the in-game inventory window. Awake finds its child widgets, fetches the item list and
 * socket-change components from SceneManager, adds the party slot and equipment components, and
 * wires the close button. SetActiveInventory(true) slides the item list in, resets it to the
 * weapon tab and reloads the party slots and equipment; closing cancels selling and restores the
 * time scale. Item clicks are routed by InventoryManager's mode: normal mode opens an item popup,
 * selling mode toggles the item's selection and check mark. The item list's inventoryStep is
 * shared state: a nonzero value blocks closing while a popup is up, and ClosePopup sets it back to
 * zero after a delay.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The set-item properties and the equip query and equip methods below all forward to the
/// UI_InventoryPartySlot added in Awake, so using them before Awake throws a
/// NullReferenceException.
/// </summary>
public class UI_Inventory : BaseUIComponent, IEquipmentAvailable
{
    /// <summary>
    /// Item grid fetched from SceneManager in Awake; its inventoryStep field decides whether a
    /// close request is honoured.
    /// </summary>
    public UI_InventoryItems m_inventoryItems;

    /// <summary>
    /// Assigned only when an item popup is opened from a click, so it stays null until then.
    /// </summary>
    public UI_ItemPopup m_ItemPopup;
    public UI_ChangeItemSocket m_ChangeItemSocket;
    public UI_ChangeJewelPopup m_ChangeJewelPopup;

    private Camera m_uiCam;

    /// <summary>
    /// Mirrors the last value passed to SetActiveInventory and is what GetActiveInventory reports.
    /// </summary>
    private bool m_bActive;

    public TweenPosition m_tweenPosition;

    /// <summary>
    /// Slide-in start: the item list begins 800 units along x and tweens to END_POS at the origin.
    /// </summary>
    private readonly Vector3 START_POS = new Vector3(800, 0, 0);
    private readonly Vector3 END_POS = Vector3.zero;

    private UILabel m_lbTitle;

    private UI_InventoryPartySlot m_kUiPartySlot;
    private UI_InventoryEquipments m_kUiEquipments;

    public List<int> CurrentEquipItemSetIndexs
    {
        get { return m_kUiPartySlot.CurrentEquipItemSetIndexs; }
        set { m_kUiPartySlot.CurrentEquipItemSetIndexs = value; }
    }

    public List<int> LeaderEquipItemSetIndexs
    {
        get { return m_kUiPartySlot.LeaderEquipItemSetIndexs; }
        set { m_kUiPartySlot.LeaderEquipItemSetIndexs = value; }
    }

    public List<SetItemData> CurrentSetItems
    {
        get { return m_kUiPartySlot.CurrentSetItems; }
        set { m_kUiPartySlot.CurrentSetItems = value; }
    }

    public List<SetItemData> LeaderSetItems
    {
        get { return m_kUiPartySlot.LeaderSetItems; }
        set { m_kUiPartySlot.LeaderSetItems = value; }
    }

    // Use this for initialization
    private void Awake()
    {
        // Child objects are found by fixed paths, so renaming them in the hierarchy makes
        // FindChild return null and Awake throw.
        m_lbTitle = transform.FindChild("UI_Deco/Lb_Title").GetComponent<UILabel>();
        m_lbTitle.text = CDataManager.m_LocalText["inven_full_en"];

        m_uiCam = transform.parent.FindChild("Camera").GetComponent<Camera>();

        m_inventoryItems =
            SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.InventoryItems) as UI_InventoryItems;

        // Tabs and options for the item list: five item categories plus the possession count and
        // the sell option.
        UI_InventoryItems.eOPTION[] invenSelOption =
            {
                UI_InventoryItems.eOPTION.WEAPON,
                UI_InventoryItems.eOPTION.DEFENCE,
                UI_InventoryItems.eOPTION.ACCESSORY,
                UI_InventoryItems.eOPTION.JEWEL,
                UI_InventoryItems.eOPTION.ETC,
                UI_InventoryItems.eOPTION.POSSESSION_NUMBER,
                UI_InventoryItems.eOPTION.SELL
            };


        m_ChangeItemSocket =
            (UI_ChangeItemSocket)
                SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.ChangeItemSocket);
        // The socket-change component is hidden right after it is fetched.
        m_ChangeItemSocket.SetActiveChangeItemSocket(false);

        // Shared manager state is reset to the weapon tab and NORMAL mode, which ClickInvenItem
        // reads on every click.
        InventoryManager.instance.m_SelTabOption = UI_InventoryItems.eOPTION.WEAPON;

        InventoryManager.instance.m_InvenMode = InventoryManager.eINVEN_MODE.NORMAL;

        // ClickInvenItem becomes the item click handler; the other two callbacks are left null.
        m_inventoryItems.Init(invenSelOption, ClickInvenItem, null, null);

        // The tween belongs to the item list's transform, so opening slides the list, not this
        // panel.
        m_tweenPosition = UI_Menu.GetTweener<TweenPosition>(m_inventoryItems.transform);

        Transform SlotsTransform = transform.FindChild("UI_Inventory_CharacterInfo/PartySlots");
        GameObject SlotsGameObject = SlotsTransform.gameObject;

        // The party slot and equipment components are added at runtime rather than found on the
        // objects.
        m_kUiPartySlot = SlotsGameObject.AddComponent<UI_InventoryPartySlot>();

        Transform slotListTransforom = transform.FindChild("UI_Inventory_CharacterInfo/Equipments");
        GameObject slotListGameObject = slotListTransforom.gameObject;

        m_kUiEquipments = slotListGameObject.AddComponent<UI_InventoryEquipments>();

        Transform closeButtonTransform = transform.FindChild("Bt_Close");
        UIButton closeButton = closeButtonTransform.GetComponent<UIButton>();
        // The close button goes through OnClose, which refuses while inventoryStep is nonzero.
        EventDelegate.Set(closeButton.onClick, OnClose);
    }

    // Update is called once per frame
    private void Update()
    {
    }

    public void Refresh()
    {
        m_inventoryItems.Refresh(null);
    }

    public void SetActiveInventory(bool bActive)
    {
        m_bActive = bActive;
        gameObject.SetActive(m_bActive);

        if (bActive)
        {
            // The completion callback pins the list at the origin once the tween finishes.
            UI_Menu.PlayTweenPosition(m_tweenPosition, START_POS, END_POS,
                () => { m_tweenPosition.transform.localPosition = Vector3.zero; }, m_tweenPosition.duration);

            // 인벤토리가 켜지면 기본이 무기탭 보이도록
            m_inventoryItems.InitTabWeapon();
            LoadPartySlot();
            m_kUiEquipments.Show(null);
        }
        else
        {
            InitSellMode();

            InGameManager.instance.SlowTimeScale(false);
        }

        // The item list follows this panel's active state in both branches, and SetTablePosition
        // runs after that state is set.
        m_inventoryItems.gameObject.SetActive(m_bActive);
        m_inventoryItems.SetTablePosition();
    }

    public bool GetActiveInventory()
    {
        return m_bActive;
    }
    public void CloseItemPopup()
    {
        // Does nothing until an item popup has been opened at least once.
        if(m_ItemPopup != null)
        {
            m_ItemPopup.ClickClose();
        }
    }

    public void ClickPopupClose()
    {
        // ClosePopup is invoked by name after the delay from InGameManager, so inventoryStep stays
        // 1 for that time and renaming ClosePopup silently breaks this call.
        Invoke("ClosePopup", InGameManager.instance.GetInvenCloseDelayTime());
    }

    public void InitSellMode()
    {
        m_inventoryItems.ClickCancelSell();
    }

    public void LoadPartySlot()
    {
        m_kUiPartySlot.Load();
    }

    /// <summary>
    /// Popup for the item the current character has equipped: SELL_BLOCK and UPGRADE buttons,
    /// comparison off, and, unlike the unequipped path, inventoryStep is left unchanged.
    /// </summary>
    private void ClickEquipedItem(ItemData itemData)
    {
        m_ItemPopup =
            SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.ItemPopup) as UI_ItemPopup;
        UI_Inventory_ItemPopup.eBUTTON[] onButton =
        {
            UI_Inventory_ItemPopup.eBUTTON.SELL_BLOCK,
            UI_Inventory_ItemPopup.eBUTTON.UPGRADE
        };
        m_ItemPopup.Init(itemData, onButton,
            UI_Inventory_ItemPopup.eCOMPARE.OFF);
    }

    private void ClickInvenItem(ItemData itemData)
    {
        switch (InventoryManager.instance.m_InvenMode)
        {
            case InventoryManager.eINVEN_MODE.NORMAL:
                {
                    // Opening an item clears its new flag.
                    if (itemData.itemIsNew)
                    {
                        itemData.itemIsNew = false;
                    }


                    // Jewels and ETC items get their own popup; other items are compared by
                    // reference with the current character's equipped item of the same sub-kind,
                    // and that sub-kind must be a key of m_dicItems or the indexer throws.
                    if (((itemData.ItemKind == ItemData.eITEM_KIND.JEWEL) || (itemData.ItemKind == ItemData.eITEM_KIND.ETC)))
                    {
                        UI_JewelEtcPopup tPopup = SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.JewelEtcPopup) as UI_JewelEtcPopup;
                        tPopup.Init(itemData);
                    }
                    else if (itemData == UserManager.instance.m_CurPlayingCharInfo.playerInfo.curEquipItems.m_dicItems[itemData.ItemSubKind])
                    {
                        ClickEquipedItem(itemData);
                    }
                    else
                    {
                        m_ItemPopup =
                        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.ItemPopup) as UI_ItemPopup;

                        UI_Inventory_ItemPopup.eBUTTON[] onButton = null;
                        // Locked items offer SELL_BLOCK in place of SELL; both variants offer
                        // EQUIP and show the comparison.
                        if (itemData.itemIsLock)
                        {
                            onButton = new UI_Inventory_ItemPopup.eBUTTON[]
                            {
                            UI_Inventory_ItemPopup.eBUTTON.SELL_BLOCK,
                            UI_Inventory_ItemPopup.eBUTTON.EQUIP
                            };
                        }
                        else
                        {
                            onButton = new UI_Inventory_ItemPopup.eBUTTON[]
                            {
                            UI_Inventory_ItemPopup.eBUTTON.SELL,
                            UI_Inventory_ItemPopup.eBUTTON.EQUIP
                            };
                        }

                        // Step 1 marks a popup as open, so OnClose and SetInvenActive ignore close
                        // requests until ClosePopup resets it.
                        m_inventoryItems.inventoryStep = 1;


                        m_ItemPopup.Init(itemData, onButton,
                            UI_Inventory_ItemPopup.eCOMPARE.ON);
                    }

                    break;
                }
            case InventoryManager.eINVEN_MODE.SELLING:
                {
                    // Only items in the NORMAL state can be picked for selling; any other state
                    // shows the cannot-sell message.
                    if (itemData.m_eState == blame_messages.ItemStatus.NORMAL)
                    {
                        if (itemData.itemIsLock == true)
                        {
                            // The OK button calls ClickPopupClose, which returns inventoryStep to
                            // 0 after the delay.
                            m_inventoryItems.inventoryStep = 1;
                            PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["cantLockItemSell_msg"],
                                CDataManager.m_LocalText["ok"],
                                () => { ClickPopupClose(); },
                                false);
                        }
                        else
                        {
                            // ETC items go to m_selectedMaterials and the rest to m_selectedItems;
                            // each click toggles membership, so a second click on the same item
                            // deselects it.
                            if (itemData.ItemKind == ItemData.eITEM_KIND.ETC)
                            {
                                if (InventoryManager.instance.m_selectedMaterials.Contains(itemData))
                                {
                                    InventoryManager.instance.m_selectedMaterials.Remove(itemData);
                                }
                                else
                                {
                                    InventoryManager.instance.m_selectedMaterials.Add(itemData);
                                }
                            }
                            else
                            {
                                if (InventoryManager.instance.m_selectedItems.Contains(itemData))
                                {
                                    InventoryManager.instance.m_selectedItems.Remove(itemData);
                                }
                                else
                                {
                                    InventoryManager.instance.m_selectedItems.Add(itemData);
                                }
                            }

                            // The check mark is flipped on every row holding this same item
                            // instance, for example first click adds and checks, second click
                            // removes and unchecks, keeping rows in step with the selection lists.
                            for (int i = 0; i < m_inventoryItems.contents.Count; i++)
                            {
                                UI_Inventory_Content content = m_inventoryItems.contents[i];

                                if (content.item == itemData)
                                {
                                    if (content.GetCheck())
                                    {
                                        content.SetCheck(false);
                                    }
                                    else
                                    {
                                        content.SetCheck(true);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        m_inventoryItems.inventoryStep = 1;
                        PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["cantsell_msg"],
                            CDataManager.m_LocalText["ok"],
                            () => { ClickPopupClose(); },
                            false);
                    }

                    break;
                }
        }
    }

    private void ClosePopup()
    {
        // Reached only through the delayed Invoke in ClickPopupClose; reopens closing.
        m_inventoryItems.inventoryStep = 0;
    }

    private void SetInvenActive(Collider hitCol)
    {
        // With step 0, a null hit or a hit on a collider not tagged UI_IngameMenu or TipPopup
        // closes the inventory; step 1 and any other value do nothing.
        int step = m_inventoryItems.inventoryStep;

        switch (step)
        {
            case 0:
                {
                    if (hitCol == null)
                    {
                        ClickInvenClose();
                    }
                    else
                    {
                        if ((!hitCol.CompareTag("UI_IngameMenu")) && (!hitCol.CompareTag("TipPopup")))
                        {
							ClickInvenClose();
						}
                    }

                    break;
                }
            case 1:
                {
                    break;
                }
        }
    }

    public void ClickInvenClose()
    {
        SetInventoryClose();
        // After the window is closed, NetworkPause(false) is called.
        InGameManager.instance.NetworkPause (false);
    }

    private void SetInventoryClose()
    {
        // Every inventory item loses its new flag before the list is refreshed, so no new markers
        // remain, and the menu's inventory new mark is then cleared.
        for (int i = 0; i < InventoryManager.instance.inventoryItems.Count; ++i)
        {
            if (InventoryManager.instance.inventoryItems[i].itemIsNew == true)
            {
                InventoryManager.instance.inventoryItems[i].itemIsNew = false;
            }
        }

        m_inventoryItems.Refresh(null);

        InGameManager.instance.m_uiIngameMenu.Set_isNewMark_Inven(false);
        InitSellMode();
        SetActiveInventory(false);
        // Called after the panel is deactivated.
        InGameManager.instance.SetHideUI(true);
    }



    public void RefreshEquipments()
    {
        // Skipped while the character info window reports itself open; the null checks let this
        // run when that menu or window does not exist.
        if (InGameManager.instance.m_uiMenu != null && InGameManager.instance.m_uiMenu.m_uiMyCharacterInfo != null &&
            InGameManager.instance.m_uiMenu.m_uiMyCharacterInfo.CheckOpenState())
        {
            return;
        }

        m_kUiEquipments.Refresh();
    }

    public PartySlot GetSelectedPartySlot()
    {
        return m_kUiPartySlot.SelectedSlot;
    }

    public PartySlot GetLeaderSlot()
    {
        return m_kUiPartySlot.LeaderSlot;
    }

    public EquipedItems GetEquipedItems()
    {
        return m_kUiPartySlot.GetEquipedItems();
    }

    public EquipedItems GetLeaderEquipedItems()
    {
        // Goes straight through LeaderSlot, so a leader slot must be set or this throws.
        return m_kUiPartySlot.LeaderSlot.GetEquipedItems();
    }

    public void TryEquip(ItemData kItemdata)
    {
        // The equip and unequip calls below forward the item unchanged to the party slot
        // component.
        m_kUiPartySlot.TryEquip(kItemdata);
    }

    public void TryUnEquip(ItemData kItemdata)
    {
        m_kUiPartySlot.TryUnEquip(kItemdata);
    }

    public void OnEquip(ItemData kItemdata)
    {
        m_kUiPartySlot.OnEquip(kItemdata);
    }

    public void OnUnEquip(ItemData kItemdata)
    {
        m_kUiPartySlot.OnUnEquip(kItemdata);
    }

    private void OnClose()
    {
        // Ignored while a popup holds inventoryStep above 0.
        if (m_inventoryItems.inventoryStep != 0)
        {
            return;
        }

        ClickInvenClose();
    }
}
