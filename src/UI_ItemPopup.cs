/*
 * Fills the inventory's item detail popup from one ItemData and wires its action buttons to the
 * Click handlers it inherits. Init first finds the inventory window and the camera and sets the
 * inventory step to 1. It then fills each section in a fixed order: position, name, icon, main
 * stat, base options, random options, jewel sockets, set bonus, buttons and the optional compare
 * window. Closing deletes both the popup and the compare component and sets the step back to 0.
 * Refresh redraws the enchant level, stat and set rows from the stored selection, using widgets
 * cached during Init.
 */
using UnityEngine;
using System.Collections.Generic;



using blame_messages;

/// <summary>
/// Gives, per item, the button list and compare mode that Init takes as its eButtons and eCompare
/// arguments.
/// </summary>
public interface IItemPopupButtonRule
{
    UI_Inventory_ItemPopup.eBUTTON[] Rule(ItemData itemdata);
    UI_Inventory_ItemPopup.eCOMPARE ComRule(ItemData itemdata);
}

public class UI_ItemPopup : UI_Inventory_ItemPopup {

    // Data Members -->
    private ItemData _selectedItem;
    /// <summary>
    /// Holds the equipped item of the same type. It is set only when InitComparePopup runs for a
    /// NORMAL-state item with compare ON.
    /// </summary>
    private ItemData _equipedSameTypeItem;
    private eBUTTON[] _buttonsOption;
    private eCOMPARE _compare;

    // Refs -->
    private UI_InventoryItems           m_InvenItems;
    private UI_Inventory_Compare        m_InvenCompare;
    private Camera                      m_uiCam;
    UILabel lbToughen;


    /// <summary>
    /// Turns the item's lock flag into a sprite name: true gives "lock_icon" and false gives
    /// "lock_off_icon".
    /// </summary>
    public static Dictionary<bool , string > LockSpriteName = new Dictionary<bool, string>()
    { { true, "lock_icon" }, { false, "lock_off_icon" } };

    private UIButton m_kLockButton;
    private UISprite m_kLockButtonSprite;

    /// <summary>
    /// The sell-block overlay is kept in a field so that SetActiveSellBlock can toggle it after the
    /// popup is built.
    /// </summary>
    private GameObject m_SellBlockObj;

    public ItemData selectedItem
    {
        get { return _selectedItem; }
        set { _selectedItem = value; }
    }

    public ItemData equipedSameTypeItem
    {
        get { return _equipedSameTypeItem; }
        set { _equipedSameTypeItem = value; }
    }

    public eBUTTON[] buttonsOption
    {
        get { return _buttonsOption; }
        private set { _buttonsOption = value; }
    }

    public eCOMPARE compare
    {
        get { return _compare; }
        private set { _compare = value; }
    }
    // Data Members <--



	// Methods -->
	public void Init(ItemData itemdata,  eBUTTON[] eButtons,  eCOMPARE eCompare)
	{
        // Init Refs
        m_InvenItems = (UI_InventoryItems)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.InventoryItems);
        // The camera is found by the name "Camera" under the popup's own parent.
        m_uiCam = this.transform.parent.FindChild("Camera").GetComponent<Camera>();

        // The step stays 1 while the popup is open, and CloseItemPopup sets it back to 0.
        m_InvenItems.inventoryStep = 1;

        selectedItem = itemdata;
        buttonsOption = eButtons;
        compare = eCompare;
        InitPosition(itemdata, eCompare);
		InitName(itemdata);

        // InitItemIcon caches lbToughen, which Refresh later writes to, so Refresh is usable only
        // after Init.
        InitItemIcon(itemdata);

        InitStat(itemdata, eCompare);

        InitBaseOption(itemdata, eCompare);

        InitRandomOption(itemdata, eCompare);

        InitJewels(itemdata);

        InitSet(itemdata);

        InitButtons(itemdata, eButtons);

        InitComparePopup(itemdata, eCompare);
    }
    // Methods <--

    public void ClickClose()
    {
        // The compare window exists only if InitComparePopup created it, so it is hidden only when
        // present.
        if (m_InvenCompare != null)
        {
            m_InvenCompare.gameObject.SetActive(false);
        }

        // Both weapon effect objects are re-enabled when the popup closes, each only if it exists.
        if (PlayerManager.instance.m_WeaponEffObj != null)
            PlayerManager.instance.m_WeaponEffObj.SetActive(true);
        if (PlayerManager.instance.m_WeaponEffObj_2nd != null)
            PlayerManager.instance.m_WeaponEffObj_2nd.SetActive(true);

        CloseItemPopup();

        // Refresh(null) redraws the inventory list once the popup is gone.
        if (m_InvenItems != null)
            m_InvenItems.Refresh(null);

        // Schedules CloseItemPopup by name after the delay from GetInvenCloseDelayTime, in
        // seconds.
        Invoke("CloseItemPopup", InGameManager.instance.GetInvenCloseDelayTime());
    }

    private void CloseItemPopup()
    {
        // The compare window is removed together with the popup, since it is tied to the popup.
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.ItemPopup);
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Inventory_Compare);
        m_InvenItems.inventoryStep = 0;
    }

	private void InitPosition(ItemData itemdata, eCOMPARE eCompare)
	{
        Vector3 vec3P0 = new Vector3(307.87f, 0, 0);
        Vector3 vec3P0_OnCompare = new Vector3(-306.55f, 0, 0);

        // All three branches assign vec3P0, so the popup sits at x = 307.87 in every compare mode.
        if (eCompare == eCOMPARE.OFF)
        {
            transform.localPosition = vec3P0;
        }
        else if (itemdata.m_eState == blame_messages.ItemStatus.NORMAL && GetEquipedItem(itemdata) != null)
        {
            transform.localPosition = vec3P0;
        }
        else
        {
            transform.localPosition = vec3P0;
        }
    }

	// Content -->
	private void InitName(ItemData itemdata)
	{
		UILabel lbName				= transform.Find("Sp_Name/Lb_Name").GetComponent<UILabel>();
		lbName.text					= itemdata.ItemNameId;
	}

	private void InitItemIcon(ItemData itemdata)
	{
		UISprite	spIcon			= transform.Find("Sp_Item/Sp_Icon").GetComponent<UISprite>();
		UISprite	spIconBack		= transform.Find("Sp_Item").GetComponent<UISprite>();

        UILabel lbToughenTitle = transform.Find("Sp_Item/Sp_Toughen").GetComponent<UILabel>();
        // The "+" title sits in front of the enchant number that lbToughen shows.
        lbToughenTitle.text = "+";

		lbToughen					= transform.Find("Sp_Item/Sp_Toughen/Lb").GetComponent<UILabel>();

		UILabel	lbGrade 			= transform.Find("Sp_Item/Lb_Grade").GetComponent<UILabel>();
		UILabel	lbPosition 			= transform.Find("Sp_Item/Lb_Position").GetComponent<UILabel>();
		UILabel	lbSub 				= transform.Find("Sp_Item/Lb_Sub").GetComponent<UILabel>();

		// The base class fills the icon, background, grade, enchant, position and sub labels from
		// the found widgets.
		InitItemIcon(spIcon, spIconBack, lbGrade, lbToughen, lbToughenTitle, lbPosition, itemdata, lbSub);
	}

	private void InitExp(ItemData itemdata)
	{
		UILabel lbExp 						= transform.Find("Sl_Exp/Lb_Exp").GetComponent<UILabel>();
		UISlider sl_Exp 					= transform.Find ("Sl_Exp").GetComponent<UISlider>();

		InitToughen(lbExp, sl_Exp, itemdata);
	}

	private void InitStat(ItemData itemdata, eCOMPARE eCompare)
	{
		// Stat
		UILabel lbStat						= transform.Find("Sp_Stat/Lb_Stat").GetComponent<UILabel>();
		UILabel lbValue						= transform.Find("Sp_Stat/Lb_Value").GetComponent<UILabel>();

		// The base class writes the main stat first, then the difference against the equipped item
		// according to eCompare.
		InitStat(itemdata, lbStat, lbValue);

		UILabel lbDiff						= transform.Find("Sp_Stat/Lb_Diff").GetComponent<UILabel>();
		UISprite spDiff						= transform.Find("Sp_Stat/Sp_Diff").GetComponent<UISprite>();

		InitDiff_Stat(itemdata, eCompare, lbDiff, spDiff);
	}

	private void InitBaseOption(ItemData itemdata, eCOMPARE eCompare)
	{
		// There are always two base-option rows, UI_Option0 and UI_Option1. Each row gets the
		// whole option list and its own index i.
		for(int i = 0; i < 2; i++)
		{
			UILabel lbStat						= transform.Find("Sp_BaseOption/UI_Option" + i + "/Lb_Stat").GetComponent<UILabel>();
			UILabel lbValue						= transform.Find("Sp_BaseOption/UI_Option" + i + "/Lb_Value").GetComponent<UILabel>();

			InitOption(itemdata.m_baseOptions, i, lbStat, lbValue);

			// Diff Label & Sprite
			UILabel lbDiff						= transform.Find("Sp_BaseOption/UI_Option" + i + "/Lb_Diff").GetComponent<UILabel>();
			UISprite spDiff						= transform.Find("Sp_BaseOption/UI_Option" + i + "/Sp_Diff").GetComponent<UISprite>();

			// When no equipped item matches, a null list goes to InitDiff_Option in place of the
			// equipped options.
			ItemData selectedItem_Equiped = GetEquipedItem(itemdata);

			if(selectedItem_Equiped == null)
			{
                InitDiff_Option(itemdata.m_baseOptions, i, eCompare, null, lbDiff, spDiff);
			}
			else
			{
                InitDiff_Option(itemdata.m_baseOptions, i, eCompare, selectedItem_Equiped.m_baseOptions, lbDiff, spDiff);
			}
		}
        // The "None" label is shown only when the item has no base options.
        transform.Find("Sp_BaseOption/Lb_None").gameObject.SetActive(itemdata.m_baseOptions.Count == 0);
	}

    private void InitRandomOption(ItemData itemdata, eCOMPARE eCompare)
	{
        // There are always three random-option rows, handled the same way as the base options.
        for (int i = 0; i < 3; i++)
        {
            UILabel lbStat = transform.Find("Sp_RandomOption/UI_Option" + i + "/Lb_Stat").GetComponent<UILabel>();
            UILabel lbValue = transform.Find("Sp_RandomOption/UI_Option" + i + "/Lb_Value").GetComponent<UILabel>();

            InitOption(itemdata.m_randomOptions, i, lbStat, lbValue);

            // Diff Label & Sprite
            UILabel lbDiff = transform.Find("Sp_RandomOption/UI_Option" + i + "/Lb_Diff").GetComponent<UILabel>();
            UISprite spDiff = transform.Find("Sp_RandomOption/UI_Option" + i + "/Sp_Diff").GetComponent<UISprite>();

            ItemData selectedItem_Equiped = GetEquipedItem(itemdata);

            if (selectedItem_Equiped == null)
            {
                InitDiff_Option(itemdata.m_randomOptions, i, eCompare, null, lbDiff, spDiff);
            }
            else
            {
                InitDiff_Option(itemdata.m_randomOptions, i, eCompare, selectedItem_Equiped.m_randomOptions, lbDiff, spDiff);
            }
        }
        // The "None" label is shown only when the list of random options is empty.
        transform.Find("Sp_RandomOption/Lb_None").gameObject.SetActive(itemdata.m_randomOptions.Count == 0);
    }

    private void InitJewels(ItemData itemdata)
    {
        // There are always four socket widgets. A socket index at or beyond m_jewels.Length hides
        // both its equipped and unequipped halves.
        for (int i = 0; i < 4; i++)
        {
            GameObject Enabled = transform.Find("Sp_Jewels/UI_Socket" + i + "/UI_Equiped").gameObject;
            GameObject Disabled = transform.Find("Sp_Jewels/UI_Socket" + i + "/UI_UnEquiped").gameObject;
            if (i < itemdata.m_jewels.Length)
            {
                if (itemdata.m_jewels[i] == null)
                {
                    Enabled.SetActive(false);
                    Disabled.SetActive(true);
                    UIButton btn = Disabled.transform.Find("Bt").GetComponent<UIButton>();
                    UILabel lb = Disabled.transform.FindChild("Lb").GetComponent<UILabel>();
                    // The socket's grade minus 11 picks the group name, so grade 11 reads entry 0
                    // and grade 12 reads entry 1.
                    lb.text = itemdata.jewelGroupName[itemdata.SocketProp[i].grade - 11] + " : " + CDataManager.m_LocalText["enable_equip"];

                    // Copying i gives each lambda its own socket index. Capturing the loop
                    // variable would hand every handler the value i has when the loop ends.
                    int nIndex = i;
                    EventDelegate.Set(btn.onClick, new EventDelegate.Callback(() => { this.ClickEquipJewel(itemdata, nIndex); }));
                }
                else
                {
                    Enabled.SetActive(true);
                    Disabled.SetActive(false);
                    UISprite spr = Enabled.transform.FindChild("Sp/Sp_On").GetComponent<UISprite>();
                    // Jewel icons always come from the "GEMSTONE_B" atlas, and the jewel's name is
                    // coloured by its grade.
                    spr.atlas = ResourceManager.instance.GetAtlas("GEMSTONE_B");
                    spr.spriteName = itemdata.m_jewels[i].SpriteName;

                    UILabel lb_Base = Enabled.transform.Find("Lb_Stat").GetComponent<UILabel>();
                    UILabel lb_BaseValue = Enabled.transform.Find("Lb_Value").GetComponent<UILabel>();

                    UILabel lb_jewel = Enabled.transform.Find("Lb_jewel").GetComponent<UILabel>();
                    Color gradeColor = ItemManager.instance.GetColorOfGrade(itemdata.m_jewels[i].Grade);
                    lb_jewel.color = gradeColor;
                    lb_jewel.text = itemdata.m_jewels[i].ItemNameId;

                    // Only the first random option of the jewel is shown, in the socket's stat
                    // row.
                    InitOption(itemdata.m_jewels[i].m_randomOptions, 0, lb_Base, lb_BaseValue);

                    UIButton btn = Enabled.transform.Find("Bt").GetComponent<UIButton>();
                    
                    int nIndex = i;
                    EventDelegate.Set(btn.onClick, new EventDelegate.Callback(() => { this.ClickUnequipJewel(itemdata, nIndex); }));

                    UIButton btChangeJewel = Enabled.transform.Find("Bt_ChangeJewel").GetComponent<UIButton>();
                    // The change-jewel handler passes only the index and reads selectedItem when
                    // clicked.
                    EventDelegate.Set(btChangeJewel.onClick, new EventDelegate.Callback(() => { this.ClickOpenChangeJewelByPopup(nIndex); }));
                }
            }
            else
            {
                Enabled.SetActive(false);
                Disabled.SetActive(false);
            }
        }

        UILabel Lb_ChangeJewelInfo = transform.Find("Sp_Jewels/Lb_info").GetComponent<UILabel>();
        Lb_ChangeJewelInfo.text = CDataManager.m_LocalText["change_jewel_msg"];

        // The "None" label is shown only when the item has no sockets at all.
        transform.Find("Sp_Jewels/Lb_None").gameObject.SetActive(itemdata.m_jewels.Length == 0);
    }

    private GameObject m_LbSetNoneObj;
    /// <summary>
    /// There are three set-bonus rows, filled during InitSet and reused by Refresh.
    /// </summary>
    private UILabel[] m_LbOption = new UILabel[3];
    private UILabel[] m_LbValue = new UILabel[3];

    private void InitSet(ItemData itemdata)
    {
        // Every row is found and hidden first, so rows from earlier data do not stay visible.
        m_LbSetNoneObj = transform.Find("Sp_Set/Lb_None").gameObject;
        
        for (int i = 0; i < m_LbOption.Length; ++i)
        {
            m_LbOption[i] = transform.Find("Sp_Set/UI_Info" + i + "/Lb0").GetComponent<UILabel>();
            m_LbValue[i] = transform.Find("Sp_Set/UI_Info" + i + "/Lb1").GetComponent<UILabel>();
            m_LbOption[i].gameObject.SetActive(false);
            m_LbValue[i].gameObject.SetActive(false);
        }
        
        // A setGroupId of 0 means the item belongs to no set, so only the "None" label is shown.
        if (itemdata.setGroupId == 0)
        {
            m_LbSetNoneObj.SetActive(true);
            return;
        }
        m_LbSetNoneObj.SetActive(false);
        SetSetItemInfo(itemdata);
    }

    private void SetSetItemInfo(ItemData itemdata)
    {
        // The set data is indexed by group id. An empty entry list falls back to the "None" label.
        if (CDataManager.setItemDatas[itemdata.setGroupId].Count == 0)
        {
            m_LbSetNoneObj.SetActive(true);
            return;
        }

        UI_Inventory_EquipedSlot.eSET eSET = UI_Inventory_EquipedSlot.eSET.NONE;

        // IsSet checks the currently equipped set indexes against this item. The resulting eSET is
        // passed to every row so that each can show whether it is active.
        eSET = InventoryManager.instance.IsSet(InGameManager.instance.m_uiInven.CurrentEquipItemSetIndexs, itemdata);
        // Each entry of the set's list fills the row with the same index.
        for (int i = 0; i < CDataManager.setItemDatas[itemdata.setGroupId].Count; ++i)
        {
            m_LbOption[i].gameObject.SetActive(true);
            m_LbValue[i].gameObject.SetActive(true);
            SetItemInfo(itemdata, eSET,
                        CDataManager.setItemDatas[itemdata.setGroupId][i], m_LbOption[i], m_LbValue[i]);
        }
    }



	private void InitButtons(ItemData itemdata, eBUTTON[] eButtons)
	{
       // Close
        UIButton btClose = transform.Find("Bt_Close").GetComponent<UIButton>();
        EventDelegate.Set(btClose.onClick, delegate()
        {
            ClickClose();
        });

		// equip button
		UIButton btEquip 			= transform.Find("UI_Buttons/Bt_Equip").GetComponent<UIButton>();

        EventDelegate.Set(btEquip.onClick, delegate()
        {
            ClickEquipItem(itemdata);
        });

		// The Equip button and its block overlay are each shown only when the matching flag is in
		// eButtons.
		bool bFlag 					= IsOption(eButtons, eBUTTON.EQUIP);
		btEquip.gameObject.SetActive(bFlag);

		GameObject goEquipBlock 	= transform.Find("UI_Buttons/Sp_EquipBlock").gameObject;
		goEquipBlock.SetActive(IsOption(eButtons, eBUTTON.EQUIP_BLOCK));

		// Sell button
		UIButton btSell 			= transform.Find("UI_Buttons/Bt_Sell").GetComponent<UIButton>();

        m_SellBlockObj              = transform.Find("UI_Buttons/Sp_Sell_Block").gameObject;
        // The sell block follows SELL_BLOCK here and may be hidden again below, for a non-leader
        // slot.
        m_SellBlockObj.SetActive(IsOption(eButtons, eBUTTON.SELL_BLOCK));

		// UnEquip button
		UIButton btUnEquip 			= transform.Find("UI_Buttons/Bt_UnEquip").GetComponent<UIButton>();

        // A NORMAL item hides Unequip and wires Sell.
        if (itemdata.m_eState == blame_messages.ItemStatus.NORMAL)
        {
            btUnEquip.gameObject.SetActive(false);

            EventDelegate.Set(btSell.onClick, delegate()
            {
                ClickSell(itemdata);
            });
        }
        else
        {
            PartySlot _selectedPartySlot = InGameManager.instance.m_uiInven.GetSelectedPartySlot();
            PartySlot _leaderPartySlot = InGameManager.instance.m_uiInven.GetLeaderSlot();

            // For an equipped item, a party slot other than the leader's hides Sell and its block
            // and wires Unequip. The leader's slot hides Unequip and wires Sell.
            if (_selectedPartySlot != _leaderPartySlot)
            {
                btSell.gameObject.SetActive(false);
                m_SellBlockObj.SetActive(false);

                EventDelegate.Set(btUnEquip.onClick, delegate()
                {
                    ClickUnEquipItem(itemdata);
                });
            }
            else
            {
                btUnEquip.gameObject.SetActive(false);

                EventDelegate.Set(btSell.onClick, delegate()
                {
                    ClickSell(itemdata);
                });
            }
        }

        // Socket change Button
       	UIButton btChangeSocket		= transform.Find("UI_Buttons/Bt_ChangeSocket").GetComponent<UIButton>();

        EventDelegate.Set(btChangeSocket.onClick, new EventDelegate.Callback(() => this.ClickChangeItemSocket(itemdata)));

        GameObject	goChangeSocketBlock	= transform.Find("UI_Buttons/Sp_ChangeSocket").gameObject;
        // The socket-change block is shown for grades above Grade_05 and hidden otherwise.
        if ((int)itemdata.Grade > (int)blame_messages.Grade.Grade_05)
            goChangeSocketBlock.SetActive(true);
       	else
            goChangeSocketBlock.SetActive(false);

		// Enchant Button
		UIButton btEnchant 			= transform.Find("UI_Buttons/Bt_Enchant").GetComponent<UIButton>();

        EventDelegate.Set(btEnchant.onClick, delegate()
        {
            ClickEnchantItem(itemdata);
        });

        // Dismantle Button
        UIButton btDismantle		= transform.Find("UI_Buttons/Bt_Dismantle").GetComponent<UIButton>();
        EventDelegate.Set(btDismantle.onClick, new EventDelegate.Callback(() => this.ClickDismantleItem(itemdata) ));
        

        GameObject goDismantleBlock	= transform.Find("UI_Buttons/Sp_DismantleBlock").gameObject;
        // The dismantle block is shown only when DECOMPOSITION_BLOCK is in eButtons.
        goDismantleBlock.SetActive(IsOption(eButtons, eBUTTON.DECOMPOSITION_BLOCK));

        SetItemLockButton(itemdata);
    }

    private void SetItemLockButton(ItemData kItemData)
    {
        string BtLockBtName = "UI_Buttons/Bt_Lock";
        string LockSprite = "Lock_icon";
        Transform kTransform = null;


        kTransform = this.transform.FindChild(BtLockBtName);
        m_kLockButton = kTransform.GetComponent<UIButton>();

        kTransform = m_kLockButton.transform;
        kTransform = kTransform.FindChild(LockSprite);
        m_kLockButtonSprite = kTransform.GetComponent<UISprite>();


        // Handing ChangeLockItemUi to the item means a later lock change redraws this popup's lock
        // sprite.
        kItemData.LockAction = ChangeLockItemUi;
       
        EventDelegate.Set(m_kLockButton.onClick, new EventDelegate.Callback(() => this.OnClickItemLock(kItemData) ));
        // Applies the current lock state at once, before any click happens.
        this.ChangeLockItemUi(kItemData);
    }

    public void ChangeLockItemUi(ItemData kItem)
    {
        this.m_kLockButtonSprite.spriteName = LockSpriteName[kItem.itemIsLock];
        // The width is set back to 21 after every sprite swap.
        this.m_kLockButtonSprite.width = 21;
    }

    public bool GetActiveItemPopup()
    {
        return this.gameObject.activeSelf;
    }
   
    public void SetActiveSellBlock(long itemUid)
    {
        // The uid is cast to int for the lookup. The sell block is then shown exactly when that
        // item is locked.
        var item = InventoryManager.instance.GetInventoryItemByUid((int)itemUid);

        m_SellBlockObj.SetActive( item.itemIsLock);
    }

    public void Refresh()
    {
        // Re-reads selectedItem and redraws the enchant number and main stat with the stored
        // compare mode.
        lbToughen.text = this.selectedItem.enchantLevel.ToString();
        InitStat(this.selectedItem, this.compare);
        // Set rows are redrawn only for items that belong to a set.
        if (this.selectedItem.setGroupId != 0)
            SetSetItemInfo(this.selectedItem);
    }

    

	/// <summary>
	/// A linear search: an empty array returns false.
	/// </summary>
	private bool IsOption(eBUTTON[] eButtons, eBUTTON eTarget)
	{
		for(int i = 0; i < eButtons.Length; i++)
		{
			if(eButtons[i] == eTarget)
			{
				return true;
			}
		}

		return false;
	}

	private void InitComparePopup(ItemData itemdata, eCOMPARE eCompare)
	{
		// Compare runs only when it is ON, the selected item is not equipped, and an equipped item
		// of the same type exists.
		if(eCompare == eCOMPARE.ON && itemdata.m_eState == blame_messages.ItemStatus.NORMAL)
		{
			equipedSameTypeItem = GetEquipedItem(itemdata);

			if(equipedSameTypeItem != null)
			{
                // The created window is kept so that ClickClose can hide it.
                m_InvenCompare = (UI_Inventory_Compare)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Inventory_Compare);
                m_InvenCompare.Init(equipedSameTypeItem);
			}	
		}
	}
    
    void ClickOpenChangeJewelByPopup(int socketIndex)
    {
        // Uses the stored selection rather than a captured item.
        ClickChangeJewelByPopup(selectedItem, socketIndex);
    }
}
