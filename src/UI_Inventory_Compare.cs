/*
 * Fills a fixed layout of labels, sprites and buttons under this popup with one item's name, icon,
 * main stat, base and random options, jewel sockets, action buttons and set bonuses. Init is the
 * entry point. It places the panel, stores the item in selectedItem and then runs each section
 * builder in turn. Each builder finds its child objects by path and passes them to the
 * UI_Inventory_ItemPopup helpers. Button handlers are lambdas that capture the item, and for
 * sockets a copy of the socket index. The lock button works both ways: a click goes to
 * OnClickItemLock, and the item's LockAction points back at ChangeLockItemUi so a lock change can
 * redraw the icon.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Most of the formatting (InitOption, InitDiff_Option, InitItemIcon, SetItemInfo, the Click
/// handlers) comes from UI_Inventory_ItemPopup; this class finds the child objects and feeds them
/// in.
/// </summary>
public class UI_Inventory_Compare : UI_Inventory_ItemPopup
{
    /// <summary>
    /// Kept so ClickOpenChangeJewelByPopup can hand the item shown by the latest Init to the base
    /// class without capturing it in the lambda.
    /// </summary>
    public ItemData selectedItem { get; private set; }

    /// <summary>
    /// Every section is rebuilt on each call. Buttons are wired with NGUI's EventDelegate.Set,
    /// which replaces the existing handlers, so calling Init again with another item rewires
    /// everything to that item instead of stacking handlers.
    /// </summary>
    public void Init(ItemData itemdata)
    {
        transform.localPosition = new Vector3(-258f, 0, 0);

        selectedItem = itemdata;

        InitName(itemdata);
        InitItemIcon(itemdata);
        InitStat(itemdata);
        InitBaseOption(itemdata);
        InitRandomOption(itemdata);
        InitJewels(itemdata);
        InitButtons(itemdata);
        InitSet(itemdata);
    }

    #region Name

    private void InitName(ItemData itemdata)
    {
        // Each of the two weapon effect objects is checked for null on its own, so either one may
        // be absent without stopping the name from being set.
        if (PlayerManager.instance.m_WeaponEffObj != null)
        {
            PlayerManager.instance.m_WeaponEffObj.SetActive(false);
        }
        if (PlayerManager.instance.m_WeaponEffObj_2nd != null)
        {
            PlayerManager.instance.m_WeaponEffObj_2nd.SetActive(false);
        }

        var _NameLabel = transform.Find("Sp_Name/Lb_Name").GetComponent<UILabel>();

        _NameLabel.text = itemdata.ItemNameId;
    }

    #endregion

    #region ItemIcon

    private void InitItemIcon(ItemData itemdata)
    {
        UISprite spIcon = transform.Find("Sp_Item/Sp_Icon").GetComponent<UISprite>();
        UISprite itemBackSprite = transform.Find("Sp_Item").GetComponent<UISprite>();
        UILabel lbPlus = transform.Find("Sp_Item/Sp_Toughen").GetComponent<UILabel>();
        lbPlus.text = "+";
        UILabel lbToughen = transform.Find("Sp_Item/Sp_Toughen/Lb").GetComponent<UILabel>();
        UILabel lbGrade = transform.Find("Sp_Item/Lb_Grade").GetComponent<UILabel>();
        UILabel lbPosition = transform.Find("Sp_Item/Lb_Position").GetComponent<UILabel>();
        UILabel lbName = transform.Find("Sp_Item/Lb_Sub").GetComponent<UILabel>();

        InitItemIcon(spIcon, itemBackSprite, lbGrade, lbToughen, lbPlus, lbPosition, itemdata, lbName);
    }

    #endregion

    #region Exp

    private void InitExp(ItemData itemdata)
    {
        UILabel _Toughen = transform.Find("Sl_Exp/Lb_Exp").GetComponent<UILabel>();
        UISlider _sl = transform.Find("Sl_Exp").GetComponent<UISlider>();

        InitToughen(_Toughen, _sl, itemdata);
    }

    #endregion

    #region Stat

    private void InitStat(ItemData itemdata)
    {
        UILabel lbStat = transform.Find("Sp_Stat/Lb_Stat").GetComponent<UILabel>();
        UILabel lbValue = transform.Find("Sp_Stat/Lb_Value").GetComponent<UILabel>();
        InitStat(itemdata, lbStat, lbValue);

        UILabel lbDiff = transform.Find("Sp_Stat/Lb_Diff").GetComponent<UILabel>();
        UISprite spDiff = transform.Find("Sp_Stat/Sp_Diff").GetComponent<UISprite>();

        InitDiff_Stat(itemdata, eCOMPARE.OFF, lbDiff, spDiff);
    }

    #endregion

    #region Base Option

    private void InitBaseOption(ItemData itemdata)
    {
        // Two fixed rows, UI_Option0 and UI_Option1. InitOption gets the whole list plus the row
        // index, so row n shows option n.
        int a_MaxCount = 2;

        for (int n = 0; n < a_MaxCount; n++)
        {
            UILabel lbStat = transform.Find("Sp_BaseOption/UI_Option" + n + "/Lb_Stat").GetComponent<UILabel>();
            UILabel lbValue = transform.Find("Sp_BaseOption/UI_Option" + n + "/Lb_Value").GetComponent<UILabel>();
            InitOption(itemdata.m_baseOptions, n, lbStat, lbValue);

            UILabel lbDiff = transform.Find("Sp_BaseOption/UI_Option" + n + "/Lb_Diff").GetComponent<UILabel>();
            UISprite spDiff = transform.Find("Sp_BaseOption/UI_Option" + n + "/Sp_Diff").GetComponent<UISprite>();

            // Diff display is built with eCOMPARE.OFF and no second item, so this panel draws the
            // item's own options without a comparison target.
            InitDiff_Option(itemdata.m_baseOptions, n, eCOMPARE.OFF, null, lbDiff, spDiff);
        }

        // The "none" label shows only when the item has no base options at all.
        transform.Find("Sp_BaseOption/Lb_None").gameObject.SetActive((itemdata.m_baseOptions.Count == 0));
    }

    #endregion

    #region Random Option

    private void InitRandomOption(ItemData itemdata)
    {
        // Three fixed rows for random options, filled the same way as the two base option rows.
        int a_MaxCount = 3;

        for (int n = 0; n < a_MaxCount; n++)
        {
            UILabel lbStat = transform.Find("Sp_RandomOption/UI_Option" + n + "/Lb_Stat").GetComponent<UILabel>();
            UILabel lbValue = transform.Find("Sp_RandomOption/UI_Option" + n + "/Lb_Value").GetComponent<UILabel>();
            InitOption(itemdata.m_randomOptions, n, lbStat, lbValue);

            UILabel lbDiff = transform.Find("Sp_RandomOption/UI_Option" + n + "/Lb_Diff").GetComponent<UILabel>();
            UISprite spDiff = transform.Find("Sp_RandomOption/UI_Option" + n + "/Sp_Diff").GetComponent<UISprite>();

            InitDiff_Option(itemdata.m_randomOptions, n, eCOMPARE.OFF, null, lbDiff, spDiff);
        }

        transform.Find("Sp_RandomOption/Lb_None").gameObject.SetActive((itemdata.m_randomOptions.Count == 0));
    }

    #endregion

    #region Jewels

    private void InitJewels(ItemData itemdata)
    {
        // socket 
        for (int nSocketIndex = 0; nSocketIndex < 4; nSocketIndex++)
        {
            // Always walks four socket rows, UI_Socket0 to UI_Socket3, whatever the item's socket
            // count.
            GameObject goEquiped = transform.Find("Sp_Jewels/UI_Socket" + nSocketIndex + "/UI_Equiped").gameObject;
            GameObject goUnEquiped = transform.Find("Sp_Jewels/UI_Socket" + nSocketIndex + "/UI_UnEquiped").gameObject;

            // Rows past the item's socket count hide both variants. For example, with 2 sockets,
            // rows 2 and 3 show nothing.
            if (nSocketIndex < itemdata.m_jewels.Length)
            {
                if (itemdata.m_jewels[nSocketIndex] == null) // 비어 있는 경우
                {                    
                    goEquiped.SetActive(false);
                    goUnEquiped.SetActive(true);
                    var btEquip = goUnEquiped.transform.Find("Bt").GetComponent<UIButton>();
                    var lbSlot = goUnEquiped.transform.FindChild("Lb").GetComponent<UILabel>();

                    // The group name is chosen by the socket's grade minus PREMIUM. A PREMIUM
                    // socket reads entry 0, and each step in value above PREMIUM reads the next
                    // entry.
                    lbSlot.text = itemdata.jewelGroupName[itemdata.SocketProp[nSocketIndex].grade - (long) ItemData.eGRADE.PREMIUM] + " : " + CDataManager.m_LocalText["enable_equip"];

                    // The loop variable is copied because a C# for-loop variable is shared by all
                    // iterations. Without the copy, every handler would see the final value, 4.
                    int nIndex = nSocketIndex;
                    EventDelegate.Set(btEquip.onClick, () => { ClickEquipJewel(itemdata, nIndex); });
                }
                else // 보주가 끼워져 있는 경우
                {
                    goEquiped.SetActive(true);
                    goUnEquiped.SetActive(false);
                    UISprite spSprite = goEquiped.transform.FindChild("Sp/Sp_On").GetComponent<UISprite>();
                    // Jewel icons are always drawn from the GEMSTONE_B atlas, using the jewel's
                    // own sprite name.
                    spSprite.atlas = ResourceManager.instance.GetAtlas("GEMSTONE_B");
                    spSprite.spriteName = itemdata.m_jewels[nSocketIndex].SpriteName;

                    var lbStat = goEquiped.transform.Find("Lb_Stat").GetComponent<UILabel>();
                    var lbValue = goEquiped.transform.Find("Lb_Value").GetComponent<UILabel>();
                    var lbJewel = goEquiped.transform.Find("Lb_jewel").GetComponent<UILabel>();

                    // The jewel's name label is coloured by the jewel's own grade, not the host
                    // item's grade.
                    Color cColor = ItemManager.instance.GetColorOfGrade(itemdata.m_jewels[nSocketIndex].Grade);
                    lbJewel.color = cColor;
                    lbJewel.text = itemdata.m_jewels[nSocketIndex].ItemNameId;
                    // Only the jewel's first random option (index 0) is shown on its socket row.
                    InitOption(itemdata.m_jewels[nSocketIndex].m_randomOptions, 0, lbStat, lbValue);

                    var btUnEquip = goEquiped.transform.Find("Bt").GetComponent<UIButton>();

                    int nIndex = nSocketIndex;
                    EventDelegate.Set(btUnEquip.onClick, () => { ClickUnequipJewel(itemdata, nIndex); });

                    var btChangeJewel = goEquiped.transform.Find("Bt_ChangeJewel").GetComponent<UIButton>();

                    // This handler takes only the index; the item comes from selectedItem when the
                    // button is clicked.
                    EventDelegate.Set(btChangeJewel.onClick, () => { ClickOpenChangeJewelByPopup(nIndex); });
                }
            }
            else
            {
                goEquiped.SetActive(false);
                goUnEquiped.SetActive(false);
            }
        }

        // description
        var lbDescription = transform.Find("Sp_Jewels/Lb_info").GetComponent<UILabel>();
        lbDescription.text = CDataManager.m_LocalText["change_jewel_msg"];

        // "None" shows only for items with zero sockets.
        transform.Find("Sp_Jewels/Lb_None").gameObject.SetActive((itemdata.m_jewels.Length == 0));
    }

    #endregion

    #region Button

    private void InitButtons(ItemData itemdata)
    {

        UIButton btChangeSocket = transform.Find("UI_Buttons/Bt_ChangeSocket").GetComponent<UIButton>();
        EventDelegate.Set(btChangeSocket.onClick, () => { ClickChangeItemSocket(itemdata); });

        GameObject SpChangeSocket = transform.Find("UI_Buttons/Sp_ChangeSocket").gameObject;

        // The change-socket marker shows only for grades that compare above IMMORTAL in enum
        // order.
        if (itemdata.Grade > ItemData.eGRADE.IMMORTAL)
        {
            SpChangeSocket.SetActive(true);
        }
        else
        {
            SpChangeSocket.SetActive(false);
        }

        UIButton btEnchant = transform.Find("UI_Buttons/Bt_Enchant").GetComponent<UIButton>();
        EventDelegate.Set(btEnchant.onClick, () => { ClickEnchantItem(itemdata); });

        SetItemLockButton(itemdata);
    }

    private void SetItemLockButton(ItemData kItemData)
    {
        string _strButton = "UI_Buttons/Bt_Lock";
        string _spriteName = "Lock_icon";

        Transform _kTransform = null;

        _kTransform = transform.FindChild(_strButton);
        m_kLockButton = _kTransform.GetComponent<UIButton>();

        _kTransform = m_kLockButton.transform;
        _kTransform = _kTransform.FindChild(_spriteName);
        m_kLockButtonSprite = _kTransform.GetComponent<UISprite>();

        // Points the item's LockAction at this popup's ChangeLockItemUi, so lock-state updates on
        // the item redraw this button.
        kItemData.LockAction = ChangeLockItemUi;
        EventDelegate.Set(m_kLockButton.onClick, () => { OnClickItemLock(kItemData); });
        
        // Draws the current lock state right away instead of waiting for the first LockAction
        // call.
        ChangeLockItemUi(kItemData);
    }

    public void ChangeLockItemUi(ItemData kItem)
    {
        // The lock sprite is chosen from LockSpriteName by the item's lock flag. The width is
        // reset to 21 after each sprite swap.
        m_kLockButtonSprite.spriteName = LockSpriteName[kItem.itemIsLock];
        m_kLockButtonSprite.width = 21;
    }

    private bool IsOption(eBUTTON[] eButtons, eBUTTON eTarget)
    {
        for (int n = 0; n < eButtons.Length; n++)
        {
            if (eButtons[n] == eTarget)
            {
                return true;
            }
        }

        return false;
    }

    #endregion

    #region Set

    /// <summary>
    /// Maps the item's lock flag to the lock button sprite: true gives the locked icon and false
    /// gives the unlocked one.
    /// </summary>
    public static Dictionary<bool, string> LockSpriteName = new Dictionary<bool, string>()
    {
        {true, "lock_icon"},
        {false, "lock_off_icon"},
    };

    /// <summary>
    /// Both fields are set by SetItemLockButton and read by ChangeLockItemUi, so that method
    /// depends on SetItemLockButton having run first.
    /// </summary>
    private UIButton m_kLockButton;
    private UISprite m_kLockButtonSprite;

    void InitSet(ItemData itemdata)
    {
        UILabel[] TitleLabels = new UILabel[3];
        UILabel[] DescriptionLabels = new UILabel[3];

        // The set bonus state comes from the set indexes currently equipped in the inventory UI,
        // so the descriptions reflect what the player wears now.
        UI_Inventory_EquipedSlot.eSET EquipSetType = InventoryManager.instance.IsSet(InGameManager.instance.m_uiInven.CurrentEquipItemSetIndexs,itemdata);
        var LabelNone = transform.Find("Sp_Set/Lb_None");

        // All three info slots are hidden first, so slots not reused for this item's set stay
        // hidden.
        for (int n = 0; n < 3; n++)
        {
            TitleLabels[n] = transform.Find("Sp_Set/UI_Info" + n + "/Lb0").GetComponent<UILabel>();
            DescriptionLabels[n] = transform.Find("Sp_Set/UI_Info" + n + "/Lb1").GetComponent<UILabel>();

            TitleLabels[n].gameObject.SetActive(false);
            DescriptionLabels[n].gameObject.SetActive(false);
        }

        // A setGroupId of 0 marks an item with no set; only non-zero groups look up set data.
        if (itemdata.setGroupId == 0)
        {
            LabelNone.gameObject.SetActive(false);
        }
        else
        {
            // Each entry of the group's set data fills the title and description pair at the same
            // index, in order.
            for (int n = 0; n < CDataManager.setItemDatas[itemdata.setGroupId].Count; n++)
            {
                LabelNone.gameObject.SetActive(false);

                TitleLabels[n].gameObject.SetActive(true);
                DescriptionLabels[n].gameObject.SetActive(true);

                SetItemInfo(itemdata, EquipSetType, CDataManager.setItemDatas[itemdata.setGroupId][n], TitleLabels[n], DescriptionLabels[n]);
            }
        }
    }

    #endregion

    /// <summary>
    /// Passes the stored selectedItem with the socket index to the base class's change-jewel popup.
    /// </summary>
    void ClickOpenChangeJewelByPopup(int socketIndex)
    {
        ClickChangeJewelByPopup(selectedItem, socketIndex);
    }
}
