/*
 * One inventory cell in the blacksmith shop, showing an item's icon, grade frame, enchant level,
 * jewel sockets and lock mark, and routing a click to a callback. InitComponents caches the child
 * widgets, and it must run before Init because Init and SetItemData use those cached fields. Init
 * with null resets the cell to an empty look. Otherwise SetItemData chooses the display by item
 * kind: jewels get an icon and a click, ETC and promotion stones get an icon with no click, and
 * all other kinds get the full item info. For an item in the enchant state, the cell also stops
 * this component's coroutines and clears the press flag when the player's gold is below the
 * level-up price.
 */
using blame_messages;
using System.Collections.Generic;
using UnityEngine;

public class UI_BlacksmithShop_InventoryContent : MonoBehaviour {
    public int m_nContentIndex;

    private UISprite m_spItem;
    private UIButton m_btItemSlot;
    private UISprite m_kItemSlotButtonSprite;
    private UISprite m_kItemSlotBackSprite;
    private UISprite m_spUp;
    private GameObject m_goItemInfo;
    private Socket[] m_sockets;
    private UILabel m_lbLevel;
    private UILabel m_lbToughen;

    //강화 연타버튼
    public GameObject m_btUpgrade_Obj;
    /// <summary>
    /// Checked in SetItemData. When this flag is set and the player's gold falls below the level-up
    /// price, all coroutines on this component stop and the flag is cleared.
    /// </summary>
    public bool m_itemUpgrade_PressBool = false;
    public bool m_itemUp_CoroutinesBool = false;        //강화 코루틴
    private float m_ItemUpgread_DelayTime;
    private UISprite m_kLockIIconSprite;
    private static Dictionary<bool, string> LockSpriteName = new Dictionary<bool, string> {
        { true,             "lock_icon" },
        { false,            "lock_off_icon" },
    };
    public ItemData item { get; private set; }

    /// <summary>
    /// Only EQUIP and JEWEL have an info child path here. SetItemData calls SetItemLockButton only
    /// for these two kinds, so the lookup inside it finds its key.
    /// </summary>
    private static Dictionary<ItemData.eITEM_KIND, string> m_dicUiItemInfo = new Dictionary<ItemData.eITEM_KIND, string> {
        { ItemData.eITEM_KIND.EQUIP,    "UI_ItemInfo"       },
        { ItemData.eITEM_KIND.JEWEL,    "UI_JewelInfo"      },
    };
    private UI_Inventory_EquipedSlot.eSET m_EquipSetType;

    private void Awake() {
    }

    public void InitComponents() {
        // Every Find uses a fixed child path. If a child is missing, Find returns null and the
        // GetComponent call on it throws.
        m_spItem = transform.Find("Sp_Icon").GetComponent<UISprite>();
        m_btItemSlot = transform.Find("Bt_Background").GetComponent<UIButton>();
        m_kItemSlotButtonSprite = m_btItemSlot.GetComponent<UISprite>();
        m_kItemSlotBackSprite = m_btItemSlot.transform.FindChild("Sp_Back").GetComponent<UISprite>();
        m_goItemInfo = transform.Find("UI_ItemInfo").gameObject;
        m_lbToughen = transform.Find("Sp_Toughen/Lb_Toughen").GetComponent<UILabel>();
        m_lbLevel = transform.Find("Sp_Toughen/Lb_Lv").GetComponent<UILabel>();

        //보석
        m_sockets = new Socket[4];
        // The array holds four sockets, bound to UI_ItemInfo/UI_Jewels/Sp_Slot0 through Sp_Slot3.
        for(int i = 0; i < m_sockets.Length; ++i) {
            GameObject goSlot = transform.Find($"UI_ItemInfo/UI_Jewels/Sp_Slot{i}").gameObject;
            GameObject goJewel = goSlot.transform.Find("Sp_Jewel").gameObject;
            Socket socket = new Socket(goSlot, goJewel);
            m_sockets[i] = socket;
        }
    }

    public void Init(ItemData itemData, EventDelegate.Callback callBack = null) {
        item = itemData;
        // Empty cell: clears the click handlers and hides the icon, item info and level box.
        // SetGradeColor(Color.white) makes the button white and the back sprite (0.2, 0.2, 0.2)
        // with full alpha.
        if(null == itemData) {
            m_kItemSlotBackSprite.spriteName = "button_icon";
            m_spItem.gameObject.SetActive(false);
            m_goItemInfo.SetActive(false);
            m_btItemSlot.onClick.Clear();
            m_lbToughen.transform.parent.gameObject.SetActive(false);

            SetGradeColor(Color.white);
        } else {
            SetItemData(itemData, callBack);
        }
    }

    private void SetItemData(ItemData itemData, EventDelegate.Callback callBack) {
        // Used only in the gold check for items in the enchant state.
        double levelUpPrice = InGameItemManager.instance.GetLevelUpPrice(itemData);
        Color itemGradeColor = ItemManager.instance.GetColorOfGrade(itemData.Grade);
        m_spItem.atlas = ResourceManager.instance.GetAtlas(itemData.AtlasName);
        m_spItem.spriteName = itemData.SpriteName;
        // Sizing depends on the atlas. GEMSTONE_B keeps its native size, ItemIcon1_A and
        // ItemIcon_A become 96x96, and any other atlas becomes 78x78. MakePixelPerfect runs first
        // so that the explicit sizes override it.
        if(itemData.AtlasName.Equals("GEMSTONE_B")) {
            m_spItem.MakePixelPerfect();
        } else if(itemData.AtlasName.Equals("ItemIcon1_A") || itemData.AtlasName.Equals("ItemIcon_A")) {
            m_spItem.MakePixelPerfect();
            m_spItem.height = 96;
            m_spItem.width = 96;
        } else {
            m_spItem.MakePixelPerfect();
            m_spItem.height = 78;
            m_spItem.width = 78;
        }
        m_spItem.gameObject.SetActive(true);
        // Caches the first shop entry of type INVENTORY_POPUP_GOLD on InventoryManager. Later
        // calls skip the scan while the cache is non-null, but if no entry matches it stays null
        // and the scan repeats on the next call.
        if(InventoryManager.instance.m_PopupGoldShopData == null) {
            foreach(ShopData data in CDataManager.ShopDatas) {
                if(data.ShopType == ShopData.eNSHOP_TYPE.INVENTORY_POPUP_GOLD) {
                    InventoryManager.instance.m_PopupGoldShopData = data;
                    break;
                }
            }
        }

        //값이 있을때만 켜기
        if(m_dicUiItemInfo.ContainsKey(itemData.ItemKind)) {
            // For other kinds the lock sprite is neither looked up nor changed.
            SetItemLockButton(itemData);
        }

        // Jewels hide the item info and the level labels but keep the click callback.
        if(itemData.ItemKind == ItemData.eITEM_KIND.JEWEL) {
            m_goItemInfo.SetActive(false);
            m_lbLevel.gameObject.SetActive(false);
            m_lbToughen.gameObject.SetActive(false);
            EventDelegate.Set(m_btItemSlot.onClick, callBack);
        } else if(itemData.ItemKind == ItemData.eITEM_KIND.ETC
            || itemData.ItemKind == ItemData.eITEM_KIND.PROMOTION_STONE) {
            // ETC items and promotion stones lose their click handlers, so the cell cannot be
            // selected.
            m_goItemInfo.SetActive(false);
            m_btItemSlot.onClick.Clear();
        } else {
            m_goItemInfo.SetActive(true);
            double statValue = InventoryManager.instance.GetItemStatValueAsDouble(itemData, itemData.enchantLevel);
            string strItemStat = InventoryManager.instance.GetItemStatValue(itemData, itemData.enchantLevel);

            EventDelegate.Set(m_btItemSlot.onClick, callBack);
            int i = 0;
            // All four sockets are hidden first, then one is shown for each jewel slot the item
            // has, with the jewel image shown only where that slot holds a jewel. For example,
            // m_jewels [gem, null] shows Sp_Slot0 and Sp_Slot1, with a jewel only in Sp_Slot0.
            for(; i < m_sockets.Length; ++i) {
                m_sockets[i].m_goSlot.SetActive(false);
            }
            for(i = 0; i < itemData.m_jewels.Length; ++i) {
                m_sockets[i].m_goSlot.SetActive(true);
                m_sockets[i].m_goJewel.SetActive(itemData.m_jewels[i] != null);
            }
            //레벨 / 강화 수치
            m_lbToughen.transform.parent.gameObject.SetActive(true);
            m_lbLevel.gameObject.SetActive(true);
            m_lbToughen.gameObject.SetActive(true);

            SetToughen(itemData, m_lbToughen);

            //강화시 보유량에 따라 강화 Ui 동작
            if(itemData.m_eState == blame_messages.ItemStatus.ENCHANT) {
                // For example, with 900 gold and a level-up price of 1000, a held press is stopped
                // here.
                if(PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].gold < levelUpPrice) {
                    //다른상황에서 비활성화를 할때
                    if(m_itemUpgrade_PressBool == true) {
                        base.StopAllCoroutines();
                        m_itemUpgrade_PressBool = false;
                    }
                }
            }

            string gradeSpriteName = string.Empty;
            // A grade not listed leaves the sprite name empty.
            switch(itemData.Grade) {
                case ItemData.eGRADE.IMMORTAL: gradeSpriteName = "ico_grade_immortal"; break;
                case ItemData.eGRADE.MYTH: gradeSpriteName = "ico_grade_myth"; break;
                case ItemData.eGRADE.LEGEND: gradeSpriteName = "ico_grade_legend"; break;
                case ItemData.eGRADE.ANCIENT: gradeSpriteName = "ico_grade_ancient"; break;
                case ItemData.eGRADE.HERO: gradeSpriteName = "ico_grade_hero"; break;
                case ItemData.eGRADE.RARE: gradeSpriteName = "ico_grade_rare"; break;
                case ItemData.eGRADE.PREMIUM: gradeSpriteName = "ico_grade_premium"; break;
                case ItemData.eGRADE.NORMAL: gradeSpriteName = "ico_grade_normal"; break;
            }

            // The button takes the grade color, and the back sprite is reset to white so the grade
            // sprite keeps its own colors.
            m_kItemSlotButtonSprite.color = itemGradeColor;
            m_kItemSlotBackSprite.color = new Color(1f, 1f, 1f);
            m_kItemSlotBackSprite.spriteName = gradeSpriteName;
        }
    }
    private void SetToughen(ItemData itemData, UILabel lbToughen) {
        // Level 0 hides both labels and empties the text. Level 7 shows both labels with the text
        // "7".
        int iToughen = itemData.enchantLevel;
        if(iToughen == 0) {
            m_lbLevel.gameObject.SetActive(false);
            lbToughen.gameObject.SetActive(false);
            lbToughen.text = string.Empty;
        } else {
            m_lbLevel.gameObject.SetActive(true);
            lbToughen.gameObject.SetActive(true);
            lbToughen.text = iToughen.ToString();
        }
    }

    private void SetItemStat(ItemData itemData) {
        // Both branches end in SetToughen.
        if(itemData.ItemKind == ItemData.eITEM_KIND.JEWEL) {
            string strItemStat = InventoryManager.instance.GetItemStatValue(itemData, itemData.enchantLevel);
            SetToughen(itemData, m_lbToughen);
        } else {
            SetToughen(itemData, m_lbToughen);
        }
    }

    private void SetGradeColor(Color kColor) {
        m_kItemSlotButtonSprite.color = kColor;
        // Multiplying by 0.2 scales alpha as well as RGB, so alpha is set back to 1 on the next
        // line.
        m_kItemSlotBackSprite.color = kColor * 0.2f;
        m_kItemSlotBackSprite.alpha = 1f;
    }

    private void SetItemLockButton(ItemData kItemData) {
        // Builds "UI_ItemInfo/Sp_Locked" or "UI_JewelInfo/Sp_Locked" and caches its sprite. Any
        // kind other than EQUIP or JEWEL would throw on this indexer.
        var infoName = m_dicUiItemInfo[kItemData.ItemKind];
        string lockButtonPath = $"{infoName}/Bt_Lock";
        string lockSpriteName = "Lock_icon";
        string lockedSpritePath = $"{infoName}/Sp_Locked";

        Transform kLockButtonIconTransform = transform.FindChild(lockedSpritePath);
        m_kLockIIconSprite = kLockButtonIconTransform.GetComponent<UISprite>();
        ChangeLockItemUi(kItemData);
    }

    private void OnClickItemLock(ItemData kItem) {
        bool bReverse = true;
        InventoryManager.instance.ReserveLockItems(kItem);
        // XOR with true flips the flag, so the request asks for the opposite of the current state.
        // A locked item (true) sends false.
        bool lockItemState = kItem.itemIsLock ^ bReverse;
        NetworkManager.instance.networkSender.SendItemLock(kItem.m_lServerUniqueId, lockItemState);
    }

    //아이템 상태에 따른 잠금,해제버튼 표시
    public void ChangeLockItemUi(ItemData kItem) {
        // Needs SetItemLockButton to have run first so that m_kLockIIconSprite is set. The sprite
        // is shown only while the item is locked.
        GameObject lockObj = m_kLockIIconSprite.gameObject;
        lockObj.SetActive(kItem.itemIsLock);
    }

    public class Option {
        public UISprite m_spOption;
        public UILabel m_lbOption;

        public Option(UISprite spOption, UILabel lbOption) {
            m_spOption = spOption;
            m_lbOption = lbOption;
        }
    }

    /// <summary>
    /// The slot object marks that a socket exists, and the jewel object marks that the socket is
    /// filled.
    /// </summary>
    public class Socket {
        public GameObject m_goSlot;
        public GameObject m_goJewel;

        public Socket(GameObject goSlot, GameObject goJewel) {
            m_goSlot = goSlot;
            m_goJewel = goJewel;
        }
    }
}
