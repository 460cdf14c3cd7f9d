/*
 * Draws one inventory grid cell for an ItemData: icon, grade colouring, enchant level, socket
 * markers, stack count, and lock, check, inserted and new markers. InitComponents caches the child
 * objects and must run before Init, SetCheck, SetInserted or GetCheck. Init either clears the cell
 * for a null item or passes the item to SetItemData. SetItemData picks one of three layouts by
 * ItemKind (jewel, material for ETC or PROMOTION_STONE, or equipment) and sets the slot button to
 * the caller's callback in each. The lock marker is found by SetItemLockButton and toggled by
 * ChangeLockItemUi.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_Inventory_Content : MonoBehaviour
{
    public int m_nContentIndex;

    private UISprite m_spCheck;
    private UISprite m_spItem;

    private UIButton m_btItemSlot;

    private UI_Inventory m_uiInventory;
    public ItemData item { get; private set; }

    private UISprite m_kItemSlotButtonSprite;
    private UISprite m_kItemSlotBackSprite;
    private UISprite m_spUp;

    private GameObject m_goItemInfo;

    private GameObject m_goJewelInfo;

    private GameObject m_goMaterialInfo;

    /// <summary>
    /// Four socket markers, in the order of Sp_Slot0 to Sp_Slot3 under UI_ItemInfo/UI_Jewels.
    /// </summary>
    private UI_Inventory_Content.Socket[] m_sockets;

    private UILabel m_lbLevel;
    private UILabel m_lbToughen;
    private UILabel m_lbMaterialNumber;

    private GameObject m_goInserted;

    public GameObject m_btUpgrade_Obj;

    /// <summary>
    /// Cleared, together with StopAllCoroutines, in SetItemData when a LOCK-state item's level-up
    /// price exceeds the player's gold.
    /// </summary>
    public bool m_itemUpgrade_PressBool = false;
    public bool m_itemUp_CoroutinesBool;

    private float m_ItemUpgread_DelayTime;

    private void Awake()
    {
    }

    /// <summary>
    /// Finds every child by fixed path, so a renamed or missing child makes Find return null and
    /// the GetComponent call throws. The check, inserted and new markers start hidden.
    /// </summary>
    public void InitComponents()
    {
        m_spItem = transform.Find("Sp_Icon").GetComponent<UISprite>();
        m_spCheck = transform.Find("Sp_Check").GetComponent<UISprite>();
        m_btItemSlot = transform.Find("Bt_Background").GetComponent<UIButton>();
        m_kItemSlotButtonSprite = m_btItemSlot.GetComponent<UISprite>();
        m_kItemSlotBackSprite = m_btItemSlot.transform.FindChild("Sp_Back").GetComponent<UISprite>();

        m_goItemInfo = transform.Find("UI_ItemInfo").gameObject;

        m_goJewelInfo = transform.Find("UI_JewelInfo").gameObject;

        m_goMaterialInfo = transform.Find("UI_MaterialInfo").gameObject;

        // Each Socket pairs a slot frame with the jewel object inside it, so the two can be
        // toggled separately.
        m_sockets = new Socket[4];

        for (int k = 0; k < m_sockets.Length; k++)
        {
            GameObject goSlot = transform.Find("UI_ItemInfo/UI_Jewels/Sp_Slot" + k).gameObject;
            GameObject goJewel = goSlot.transform.Find("Sp_Jewel").gameObject;
            Socket socket = new Socket(goSlot, goJewel);
            m_sockets[k] = socket;
        }

        m_lbToughen = transform.Find("Sp_Toughen/Lb_Toughen").GetComponent<UILabel>();
        m_lbLevel = transform.Find("Sp_Toughen/Lb_Lv").GetComponent<UILabel>();

        m_lbMaterialNumber = transform.Find("UI_MaterialInfo/Lb_Number").GetComponent<UILabel>();

        m_spCheck.gameObject.SetActive(false);

        m_goInserted = transform.Find("Sp_Inserted").gameObject;
        m_goInserted.SetActive(false);

        m_newObj = transform.Find("Sp_New").gameObject;
        m_newObj.SetActive(false);
    }

    /// <summary>
    /// The inserted marker is reset on every call, so callers set it again with SetInserted after
    /// Init if they need it.
    /// </summary>
    public void Init(ItemData itemData, EventDelegate.Callback callBack = null)
    {
        item = itemData;
        m_goInserted.SetActive(false);

        if (itemData != null)
        {
            this.SetItemData(itemData, callBack);
        }
        else
        {
            // A null item empties the cell: it hides all overlays, removes the click handlers and
            // resets the back sprite to the plain button image.
            m_spCheck.gameObject.SetActive(false);
            m_spItem.gameObject.SetActive(false);
            m_goItemInfo.SetActive(false);
            m_goJewelInfo.SetActive(false);
            m_goMaterialInfo.SetActive(false);
            m_btItemSlot.onClick.Clear();
            m_lbToughen.transform.parent.gameObject.SetActive(false);
            m_newObj.SetActive(false);

            // White goes through SetGradeColor's gray path. The empty cell gets a half-strength
            // button tint and a dark back sprite.
            SetGradeColor(Color.white);
            m_kItemSlotBackSprite.spriteName = "button_icon";
        }
    }

    /// <summary>
    /// The checked state is stored only as the check sprite's active flag; there is no separate
    /// bool.
    /// </summary>
    public bool GetCheck()
    {
        if (m_spCheck.gameObject.activeSelf)
        {
            return true;
        }

        return false;
    }

    public void SetCheck(bool bActive)
    {
        m_spCheck.gameObject.SetActive(bActive);
    }

    public void SetInserted(bool bActive)
    {
        m_goInserted.SetActive(bActive);
    }

    private void SetItemData(ItemData itemData, EventDelegate.Callback callBack)
    {
        // This price is used only by the LOCK-state gold check in the equipment branch.
        double levelUpPrice = InGameItemManager.instance.GetLevelUpPrice(itemData);
        Color gradeColor = ItemManager.instance.GetColorOfGrade(itemData.Grade);

        m_spItem.atlas = ResourceManager.instance.GetAtlas(itemData.AtlasName);
        m_spItem.spriteName = itemData.SpriteName;

        // Icon size depends on the atlas. GEMSTONE_B keeps its pixel-perfect size, ItemIcon1_A and
        // ItemIcon_A become 96x96, and any other atlas becomes 78x78.
        if (itemData.AtlasName.Equals("GEMSTONE_B"))
        {
            m_spItem.MakePixelPerfect();
        }
        else if (itemData.AtlasName.Equals("ItemIcon1_A") || itemData.AtlasName.Equals("ItemIcon_A"))
        {
            m_spItem.MakePixelPerfect();
            m_spItem.height = 96;
            m_spItem.width = 96;
        }
        else
        {
            m_spItem.MakePixelPerfect();
            m_spItem.height = 78;
            m_spItem.width = 78;
        }

        m_spItem.gameObject.SetActive(true);

        // The INVENTORY_POPUP_GOLD shop entry is found once and cached on InventoryManager. Later
        // cells skip the search, and if no entry matches, the cache stays null and the search runs
        // again next time.
        if (InventoryManager.instance.m_PopupGoldShopData == null)
        {
            for (int n = 0; n < CDataManager.ShopDatas.Count; n++)
            {
                var dataShop = CDataManager.ShopDatas[n];
                if (dataShop.ShopType == ShopData.eNSHOP_TYPE.INVENTORY_POPUP_GOLD)
                {
                    InventoryManager.instance.m_PopupGoldShopData = dataShop;
                    break;
                }
            }
        }

        // ETC items and promotion stones are skipped because SetItemLockButton's lookup table has no
        // key for them and would throw.
        if( itemData.ItemKind != ItemData.eITEM_KIND.ETC && itemData.ItemKind != ItemData.eITEM_KIND.PROMOTION_STONE )
        {
            SetItemLockButton(itemData);
        }

        // The check marker is cleared only in NORMAL mode. In other inventory modes it keeps
        // whatever SetCheck last set.
        if (InventoryManager.instance.m_InvenMode == InventoryManager.eINVEN_MODE.NORMAL)
        {
            m_spCheck.gameObject.SetActive(false);
        }

        if (itemData.itemIsNew)
        {
            m_newObj.SetActive(true);
        }
        else 
        {
            m_newObj.SetActive(false);
        }

        // Jewels show only the jewel overlay and hide the level and enchant labels. They still
        // take the grade colour and the plain back sprite.
        if (itemData.ItemKind == ItemData.eITEM_KIND.JEWEL)
        {
            m_goItemInfo.SetActive(false);
            m_goJewelInfo.SetActive(true);
            m_goMaterialInfo.SetActive(false);
            m_lbToughen.gameObject.SetActive(false);
            m_lbLevel.gameObject.SetActive(false);
            m_lbLevel.gameObject.SetActive(false);
            // The callback may be null, the default of Init.
            EventDelegate.Set(m_btItemSlot.onClick, callBack);

            SetGradeColor(gradeColor);
            m_kItemSlotBackSprite.spriteName = "button_icon";
        }
        else if (itemData.ItemKind == ItemData.eITEM_KIND.ETC || itemData.ItemKind == ItemData.eITEM_KIND.PROMOTION_STONE)
        {
            m_goItemInfo.SetActive(false);
            m_goJewelInfo.SetActive(false);
            m_goMaterialInfo.SetActive(true);
            m_lbToughen.gameObject.SetActive(false);
            m_lbLevel.gameObject.SetActive(false);
            m_lbMaterialNumber.text = string.Format("x{0}", itemData.m_nCurrentStackCount);

            EventDelegate.Set(m_btItemSlot.onClick, callBack);

            SetGradeColor(gradeColor);
            m_kItemSlotBackSprite.spriteName = "button_icon";
        }
        else
        {
            m_goItemInfo.SetActive(true);
            m_goJewelInfo.SetActive(false);
            m_goMaterialInfo.SetActive(false);

            double baseValue = InventoryManager.instance.GetItemStatValueAsDouble(itemData, itemData.enchantLevel);
            string enchantStrValue = InventoryManager.instance.GetItemStatValue(itemData, itemData.enchantLevel);

            EventDelegate.Set(m_btItemSlot.onClick, callBack);

            // All four socket frames are hidden first. Then one frame is shown per socket the item
            // has, and each jewel marker is shown only if that socket holds a jewel.
            for (int i = 0; i < m_sockets.Length; i++)
            {
                m_sockets[i].m_goSlot.SetActive(false);
            }

            for (int i = 0; i < itemData.m_jewels.Length; i++)
            {
                m_sockets[i].m_goSlot.SetActive(true);
                m_sockets[i].m_goJewel.SetActive(itemData.m_jewels[i] == null ? false : true);
            }

            // For a LOCK-state item whose level-up price exceeds the player's current gold, any
            // coroutines on this cell are stopped and the press flag cleared, but only while that
            // flag is set.
            if (itemData.m_eState == blame_messages.ItemStatus.LOCK)
            {
                if (PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].gold < levelUpPrice)
                {
                    if (m_itemUpgrade_PressBool == true)
                    {
                        StopAllCoroutines();
                        m_itemUpgrade_PressBool = false;
                    }
                }
            }
         
            // The labels are switched on first, then SetToughen hides them again when the enchant
            // level is 0.
            m_lbLevel.gameObject.SetActive(true);
            m_lbToughen.transform.parent.gameObject.SetActive(true);
            m_lbToughen.gameObject.SetActive(true);
            m_lbLevel.gameObject.SetActive(true);
            SetToughen(itemData, m_lbToughen);

            string strGrade = string.Empty;

            // Picks the back sprite by grade. A grade not listed leaves the name empty.
            switch (itemData.Grade)
            {
                case ItemData.eGRADE.IMMORTAL:
                    strGrade = "ico_grade_immortal";
                    break;
                case ItemData.eGRADE.MYTH:
                    strGrade = "ico_grade_myth";
                    break;
                case ItemData.eGRADE.LEGEND:
                    strGrade = "ico_grade_legend";
                    break;
                case ItemData.eGRADE.ANCIENT:
                    strGrade = "ico_grade_ancient";
                    break;
                case ItemData.eGRADE.HERO:
                    strGrade = "ico_grade_hero";
                    break;
                case ItemData.eGRADE.RARE:
                    strGrade = "ico_grade_rare";
                    break;
                case ItemData.eGRADE.PREMIUM:
                    strGrade = "ico_grade_premium";
                    break;
                case ItemData.eGRADE.NORMAL:
                    strGrade = "ico_grade_normal";
                    break;
                default:
                    break;
            }

            // Equipment uses the raw grade colour directly instead of SetGradeColor. The back
            // sprite stays plain white under its grade icon.
            m_btItemSlot.defaultColor = gradeColor;
            m_kItemSlotButtonSprite.color = gradeColor;
            m_kItemSlotBackSprite.color = new Color(1f, 1f, 1f);
            m_kItemSlotBackSprite.spriteName = strGrade;
        }
    }

    /// <summary>
    /// Enchant level 0 hides the level and number labels and empties the text. Any other level
    /// shows its number, for example 7 shows "7".
    /// </summary>
    private void SetToughen(ItemData itemData, UILabel lbToughen)
    {
        int toughen = itemData.enchantLevel;

        if (toughen == 0)
        {
            m_lbLevel.gameObject.SetActive(false);            
            lbToughen.gameObject.SetActive(false);
            lbToughen.text = string.Empty;
        }
        else
        {
            m_lbLevel.gameObject.SetActive(true);
            lbToughen.gameObject.SetActive(true);
            lbToughen.text = toughen.ToString();
        }
    }

    private void SetItemStat(ItemData itemData)
    {
        if (itemData.ItemKind == ItemData.eITEM_KIND.JEWEL)
        {
            string enchantStrValue = InventoryManager.instance.GetItemStatValue(itemData, itemData.enchantLevel);
            SetToughen(itemData, m_lbToughen);
        }
        else if (itemData.ItemKind == ItemData.eITEM_KIND.ETC || itemData.ItemKind == ItemData.eITEM_KIND.PROMOTION_STONE)
        {
            m_lbMaterialNumber.text = itemData.m_nCurrentStackCount.ToString();
        }
        else
        {
            SetToughen(itemData, m_lbToughen);
        }
    }

    /// <summary>
    /// Unity's Color times a float scales all four channels, alpha included. White gives a button
    /// tint of (0.5, 0.5, 0.5, 0.5) and a back colour of (0.1, 0.1, 0.1) with alpha then forced
    /// back to 1. Any other colour is used as is on the button, and the back sprite becomes one
    /// tenth of it, fully opaque.
    /// </summary>
    private void SetGradeColor(Color kColor)
    {
        if (kColor == Color.white)
        {
            m_btItemSlot.defaultColor = kColor * 0.5f;
            m_kItemSlotButtonSprite.color = kColor * 0.5f;
        }
        else
        {
            m_btItemSlot.defaultColor = kColor;
            m_kItemSlotButtonSprite.color = kColor;
        }

        m_kItemSlotBackSprite.color = kColor * 0.1f;
        m_kItemSlotBackSprite.alpha = 1.0f;
    }

    public class Option
    {
        public UISprite m_spOption;
        public UILabel m_lbOption;

        public Option(UISprite spOption, UILabel lbOption)
        {
            m_spOption = spOption;
            m_lbOption = lbOption;
        }
    }

    public class Socket
    {
        public GameObject m_goSlot;
        public GameObject m_goJewel;

        public Socket(GameObject goSlot, GameObject goJewel)
        {
            m_goSlot = goSlot;
            m_goJewel = goJewel;
        }
    }

    private static Dictionary<bool, string> LockSpriteName = new Dictionary<bool, string>()
    {
        {true, "lock_icon"},
        {false, "lock_off_icon"},
    };

    private UISprite m_kLockIIconSprite;

    /// <summary>
    /// Only EQUIP and JEWEL have entries; the lookup in SetItemLockButton throws
    /// KeyNotFoundException for any other kind.
    /// </summary>
    private static Dictionary<ItemData.eITEM_KIND, string> m_dicUiItemInfo = new Dictionary<ItemData.eITEM_KIND, string>()
    {
        {ItemData.eITEM_KIND.EQUIP, "UI_ItemInfo"},
        {ItemData.eITEM_KIND.JEWEL, "UI_JewelInfo"},
    };

    private void SetItemLockButton(ItemData kItemData)
    {
        // The overlay root is picked by kind. For example, EQUIP resolves the marker at
        // "UI_ItemInfo/Sp_Locked".
        string _uiParentName = m_dicUiItemInfo[kItemData.ItemKind];

        string _strButton = _uiParentName + "/Bt_Lock";
        string _spriteName = "Lock_icon";
        string _sprite = _uiParentName + "/Sp_Locked";
        Transform _kTransform = null;

        _kTransform = transform.FindChild(_sprite);
        m_kLockIIconSprite = _kTransform.GetComponent<UISprite>();

        // Sets the marker from the item's current lock flag right after finding it.
        ChangeLockItemUi(kItemData);
    }

    private void OnClickItemLock(ItemData kItem)
    {
        bool _bChangeState = true;
        InventoryManager.instance.ReserveLockItems(kItem);

        bool _bLock = kItem.itemIsLock ^ _bChangeState;

        NetworkManager.instance.networkSender.SendItemLock(kItem.m_lServerUniqueId, _bLock);
    }

    /// <summary>
    /// Depends on SetItemLockButton having found the marker first. The marker shows exactly when
    /// the item is locked.
    /// </summary>
    public void ChangeLockItemUi(ItemData kItem)
    {
        GameObject _kObject = m_kLockIIconSprite.gameObject;
        _kObject.SetActive(kItem.itemIsLock);
    }

    private GameObject m_newObj;

    private UI_Inventory_EquipedSlot.eSET m_EquipSetType;
}
