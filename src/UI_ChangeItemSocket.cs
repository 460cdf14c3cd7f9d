/*
 * Runs the jewel socket change window for one item. Awake binds four socket rows and an old/new
 * result panel from fixed child paths. Init_ItemJewelSocketInfo then fills the rows from an item's
 * sockets and reads its grade's limits. Ticking a socket's checkbox runs SetSocketChange, which
 * keeps the pending ticks within the grade's maximum and shows the cash cost. The change button
 * confirms the choice and sends the ticked indices to the server. ChangeInvenItem and
 * SetChangeResult read the stored index list and current item, and ClickCloseResultUI then
 * promotes the new item and clears that list, so it must run after both.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Debug = AsyncDebug;

public class UI_ChangeItemSocket : BaseUIComponent
{
    // 소켓 초기화 아이템
    private const int SOCKET_INIT_MATERIAL_INDEX = 10001;
    /// <summary>
    /// One row of socket widgets; main-window rows use the icon, equip mark, name, option and
    /// checkbox, while result rows use icon, name and option, plus arrow and bar on the old side.
    /// </summary>
    private struct ItemJewelSocketInfo
    {
        public GameObject m_uiJewelObj;                 // UI 오브젝트
        public UISprite m_spJewel_Icon;                 // 보석 이미지
        public UISprite m_spEquip;                      // 장착 이미지
        public UILabel m_lbJewelName;                   // 보석 이름
        public UILabel m_lbOption;                      // 보석 옵션
        public UIToggle m_tgCheckBox;                   // 교체할 보석 체크
        public GameObject m_ArrowObj;                   // 화살표
        public GameObject m_BgBarObj;                   // 바 Bg
    }

    /// <summary>
    /// Four main-window rows; only the first SocketCount of them are shown for a given item.
    /// </summary>
    private ItemJewelSocketInfo[] m_ItemJewelSocketInfo;        //  보석 슬롯
    private UIButton m_btChangeSocket;                      // 소켓 교체 버튼
    private UIButton m_btInitChangeSocket;                  // 소켓 초기화 버튼
    private UILabel m_LbOriHalconCount;                     // 엔첸트스톤 보유갯수
    /// <summary>
    /// Covers the reset button when the player lacks enchant stones for the reset price and the
    /// change limit is already reached.
    /// </summary>
    private UISprite m_SpChangeSocketBlock;					// 인첸스톤갯수 부족할때 막기위함
    private UILabel m_LbOriHalconCountBlock;					// 보유갯수의 Ui랑 같음

    private GameObject m_ResultObj;                      // 결과 UI;
    private ItemJewelSocketInfo[] m_OldItemInfo;                // OldItem 보석 슬롯
    private ItemJewelSocketInfo[] m_NewItemInfo;                // NewItem 보석 슬롯

    private UILabel m_lbChangeCount;                        // 교체가능횟수
    /// <summary>
    /// Changes already used on the current item, copied from the item in Init_ItemJewelSocketInfo.
    /// </summary>
    private int m_ChangeCount;                              // 교체횟수
    /// <summary>
    /// Boxes ticked in this session on top of m_ChangeCount; it is reset to zero by every
    /// Init_ItemJewelSocketInfo call, and unticking never drops it below zero.
    /// </summary>
    private int m_AddCheckCount;                            // 추가 체크 횟수
    private bool m_DontCount;                               // 카운트금지

    /// <summary>
    /// Per-grade limit loaded in Init_ItemJewelSocketInfo; it stays zero until that runs.
    /// </summary>
    private int CHANGE_MAX_COUNT;                           // 최대 교체 가능 횟수

    private UILabel m_lbPayCash;                            // 유료 캐쉬    
    /// <summary>
    /// Cash cost per ticked socket, so the total scales with the number of ticks.
    /// </summary>
    private int m_payCash;                                 // 종류에 따른 유료캐쉬 교체비용

    /// <summary>
    /// Indices of the sockets ticked when the change was requested; the result and inventory
    /// methods read it later, so it must not be cleared until the result panel is closed.
    /// </summary>
    private List<int> m_ChangeSocketIndex = new List<int>();          // 교체될 소켓 넘버


    /// <summary>
    /// The item as it was before the change; SetChangeResult draws the old column from it and
    /// ChangeInvenItem unequips jewels from it.
    /// </summary>
    private ItemData m_CurItemData;                         // 교체할 아이템 정보
    private ItemData m_NewItemData;                         // 교체된 아이템 정보

    private void Awake()
    {   
        // Fixed at four rows; every loop bounded by an item's SocketCount assumes the item has no
        // more than four sockets.
        m_ItemJewelSocketInfo = new ItemJewelSocketInfo[4];

        // FindChild returns null for a missing path, so a renamed child in the prefab makes the
        // chained GetComponent throw here.
        UILabel lbTitle = transform.FindChild("Panel/Sp_Name/Lb_Name").GetComponent<UILabel>();
        lbTitle.text = CDataManager.m_LocalText["change_socket"];

        UILabel lbNotice = transform.FindChild("Panel/Sp_Name/Lb_Notice").GetComponent<UILabel>();
        lbNotice.text = CDataManager.m_LocalText["select_jewel_socket"];

        for (int i = 0; i < m_ItemJewelSocketInfo.Length; i++)
        {
            // Each row is found by the suffix of its numeric index, so prefab children must be
            // named UI_Socket_0 to UI_Socket_3.
            m_ItemJewelSocketInfo[i].m_uiJewelObj = transform.FindChild("Panel/UI_Jewels/UI_Socket_" + i).gameObject;
            m_ItemJewelSocketInfo[i].m_spJewel_Icon = transform.FindChild("Panel/UI_Jewels/UI_Socket_" + i + "/Sp_Jewel").GetComponent<UISprite>();
            m_ItemJewelSocketInfo[i].m_spEquip = transform.FindChild("Panel/UI_Jewels/UI_Socket_" + i + "/Sp_Equip").GetComponent<UISprite>();
            m_ItemJewelSocketInfo[i].m_spEquip.gameObject.SetActive(false);
            m_ItemJewelSocketInfo[i].m_lbJewelName = transform.FindChild("Panel/UI_Jewels/UI_Socket_" + i + "/UI_Info/Lb_JewelName").GetComponent<UILabel>();
            m_ItemJewelSocketInfo[i].m_lbOption = transform.FindChild("Panel/UI_Jewels/UI_Socket_" + i + "/UI_Info/Lb_JewelOption").GetComponent<UILabel>();
            m_ItemJewelSocketInfo[i].m_tgCheckBox = transform.FindChild("Panel/UI_Jewels/UI_Socket_" + i + "/UI_CheckBox").GetComponent<UIToggle>();
            // Rows start unticked and hidden until an item is loaded.
            m_ItemJewelSocketInfo[i].m_tgCheckBox.value = false;
            m_ItemJewelSocketInfo[i].m_uiJewelObj.SetActive(false); 
        }       

        m_lbChangeCount = transform.FindChild("Panel/UI_PayInfo/Lb_Count").GetComponent<UILabel>();
        // Placeholder until DisplayChangeCount replaces it with the used/maximum count.
        m_lbChangeCount.text = CDataManager.m_LocalText["change_count"];
        m_lbPayCash = transform.FindChild("Panel/UI_PayInfo/Sp_Cash/Lb_Cash").GetComponent<UILabel>();

        UIButton btClose = transform.FindChild("Panel/UI_Buttons/Bt_Close").GetComponent<UIButton>();
        EventDelegate.Set(btClose.onClick, delegate
        {
            SetActiveChangeItemSocket(false);
        });

        UIButton btCancel = transform.FindChild("Panel/UI_Buttons/Bt_Cancel").GetComponent<UIButton>();
        UILabel lbCancel = transform.FindChild("Panel/UI_Buttons/Bt_Cancel/Label").GetComponent<UILabel>();
        lbCancel.text = CDataManager.m_LocalText["cancel"];
        EventDelegate.Set(btCancel.onClick, delegate
        {
            SetActiveChangeItemSocket(false);
        });

        m_btChangeSocket = transform.FindChild("Panel/UI_Buttons/Bt_ChangeSocket").GetComponent<UIButton>();
        UILabel lbChangeSocket = transform.FindChild("Panel/UI_Buttons/Bt_ChangeSocket/Label").GetComponent<UILabel>();
        lbChangeSocket.text = CDataManager.m_LocalText["change_socket"];

        m_btInitChangeSocket = transform.FindChild("Panel/UI_Buttons/Bt_InitChangeSocket").GetComponent<UIButton>();
        UILabel lbInitChangeSocket = transform.FindChild("Panel/UI_Buttons/Bt_InitChangeSocket/Label").GetComponent<UILabel>();
        lbInitChangeSocket.text = CDataManager.m_LocalText["Init_socket_change_count"];
        m_LbOriHalconCount = transform.FindChild("Panel/UI_Buttons/Bt_InitChangeSocket/Label_count").GetComponent<UILabel>();
        m_SpChangeSocketBlock = transform.FindChild("Panel/UI_Buttons/Sp_InitChangeSocketBlock").GetComponent<UISprite>();
        m_LbOriHalconCountBlock = transform.FindChild("Panel/UI_Buttons/Sp_InitChangeSocketBlock/Label_count").GetComponent<UILabel>();


        m_ResultObj = transform.FindChild("Panel/UI_Result").gameObject;
        UILabel lbResult = m_ResultObj.transform.FindChild("Lb_Result").GetComponent<UILabel>();
        lbResult.text = CDataManager.m_LocalText["change_result"];
        UIButton btChanged = m_ResultObj.transform.FindChild("Bt_Changed").GetComponent<UIButton>();
        // The result panel's confirm button closes the panel and commits the new item as current.
        EventDelegate.Set(btChanged.onClick, delegate
        {
            ClickCloseResultUI();
        });

        m_OldItemInfo = new ItemJewelSocketInfo[4];
        m_NewItemInfo = new ItemJewelSocketInfo[4];    
        for (int i = 0; i < m_OldItemInfo.Length; i++)
        {
            // Old and new result rows are built in the same loop because both columns use four
            // slots with matching paths.
            m_OldItemInfo[i].m_uiJewelObj = m_ResultObj.transform.FindChild("UI_OldItem/UI_Socket_" + i).gameObject;
            m_OldItemInfo[i].m_uiJewelObj.SetActive(false);
            m_OldItemInfo[i].m_spJewel_Icon = m_ResultObj.transform.FindChild("UI_OldItem/UI_Socket_" + i + "/Sp_Icon").GetComponent<UISprite>();
            m_OldItemInfo[i].m_lbJewelName = m_ResultObj.transform.FindChild("UI_OldItem/UI_Socket_" + i + "/Lb_Name").GetComponent<UILabel>();
            m_OldItemInfo[i].m_lbOption = m_ResultObj.transform.FindChild("UI_OldItem/UI_Socket_" + i + "/Lb_Option").GetComponent<UILabel>();
            m_OldItemInfo[i].m_ArrowObj = m_ResultObj.transform.FindChild("UI_OldItem/UI_Socket_" + i + "/Sp_Arrow").gameObject;
            m_OldItemInfo[i].m_BgBarObj = m_ResultObj.transform.FindChild("UI_OldItem/UI_Socket_" + i + "/Sp_Bg").gameObject;
            // Arrows and bars stay hidden until SetChangeResult marks the changed slots.
            m_OldItemInfo[i].m_ArrowObj.gameObject.SetActive(false);
            m_OldItemInfo[i].m_BgBarObj.gameObject.SetActive(false);

            m_NewItemInfo[i].m_uiJewelObj = m_ResultObj.transform.FindChild("UI_NewItem/UI_Socket_" + i).gameObject;
            m_NewItemInfo[i].m_uiJewelObj.SetActive(false);
            m_NewItemInfo[i].m_spJewel_Icon = m_ResultObj.transform.FindChild("UI_NewItem/UI_Socket_" + i + "/Sp_Icon").GetComponent<UISprite>();
            m_NewItemInfo[i].m_lbJewelName = m_ResultObj.transform.FindChild("UI_NewItem/UI_Socket_" + i + "/Lb_Name").GetComponent<UILabel>();
            m_NewItemInfo[i].m_lbOption = m_ResultObj.transform.FindChild("UI_NewItem/UI_Socket_" + i + "/Lb_Option").GetComponent<UILabel>();
        }        
    }

    
    private void Update()
    {
        
    }   

    // 소켓 교체
    private void ClickChangeItemSocket(ItemData item)
    {
        // The index list is rebuilt from the checkboxes on every click.
        m_ChangeSocketIndex.Clear();

        // Only the item's real sockets are scanned, so ticks on hidden rows are ignored.
        for(int i =0; i < item.SocketCount; i ++)
        {
            if (m_ItemJewelSocketInfo[i].m_tgCheckBox.value)
            {
                m_ChangeSocketIndex.Add(i);
            }
        }

        // Checks run in order: nothing ticked, then limit reached (m_ChangeCount alone, not
        // counting the current ticks), then a confirmation popup.
        if (m_ChangeSocketIndex.Count <= 0)
        {
            PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["select_jewel_socket"], CDataManager.m_LocalText["ok"], null, false);
        }
        else if(m_ChangeCount >= CHANGE_MAX_COUNT )
        {
            ShowPopupOverMaxCount();
        }
        else
        {
            // The change runs only from the confirm popup's ok callback, through GoChangeSocket.
            PopupManager.instance.ShowPopupTwoButton(CDataManager.m_LocalText["change_warn_equip"], CDataManager.m_LocalText["cancel"], CDataManager.m_LocalText["ok"], null, delegate
            { 
                GoChangeSocket(item);
            }, string.Empty);   
        }    
    }
    // 소켓 교체 진행
    void GoChangeSocket(ItemData item)
    {
        int cashPrice = 0;
        // Total price is the per-socket price times the ticked count; for example, 3 sockets at 50
        // cash cost 150.
        cashPrice = m_payCash * m_ChangeSocketIndex.Count;

        // The request is sent only when the player's cash covers the full price; otherwise only a
        // popup appears and nothing is sent.
        if (UserManager.instance.cash >= cashPrice)
        {
            NetworkManager.instance.networkSender.SendChangeItemSocket(item.m_lServerUniqueId, m_ChangeSocketIndex);
        }
        else
        {
            PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["not_enough_gem"], CDataManager.m_LocalText["ok"], null, false);
        }
    }

    // 소켓 교체 횟수 초기화
    private void ClickInitItemSocketChangeCount(ItemData item)
    {
        // Sends a request to reset the change count; this class does not update the count itself.
        NetworkManager.instance.networkSender.SendInitItemSocketChangeCount(item.m_lServerUniqueId);
    }

    // 결과 UI 닫기
    void ClickCloseResultUI()
    {
        // The changed item becomes current, so the next change starts from the updated sockets.
        m_CurItemData = m_NewItemData;
        m_ChangeSocketIndex.Clear();
        // Old-column markers are cleared so they do not carry over to the next result.
        for (int i = 0; i < m_OldItemInfo.Length; i++)
        {
            m_OldItemInfo[i].m_ArrowObj.SetActive(false);
            m_OldItemInfo[i].m_BgBarObj.SetActive(false);
        }
        SetActiveResultUI(false);
    }

    // Toggle 갯수에 따른 소요 캐쉬 
    int GetCurrentCashPrice(uint totalCount)
    {
        int checkedCount = 0;

        // Scans the first totalCount rows; for example, 2 ticks at a price of 50 give 100.
        for (int i = 0; i < totalCount; i++)
        {
            if(m_ItemJewelSocketInfo[i].m_tgCheckBox.value)
            {
                checkedCount++;
            }
        }

        return (checkedCount * m_payCash);
    }

    // 소켓 교체 토글 
    void SetSocketChange(UIToggle toggle, uint totalCount)
    {
        int currCount = 0;

        // The flag is cleared at the start of every toggle event.
        m_DontCount = false;

        if (toggle.value)
        {
            // A new tick is refused if used plus pending changes would pass the limit; with 2
            // used, 1 pending and a limit of 3, 2+1+1=4 > 3, so the box is unticked again and a
            // warning appears.
            if (m_ChangeCount + m_AddCheckCount + 1 > CHANGE_MAX_COUNT)
            {
                toggle.value = false;
                ShowPopupOverMaxCount();

                m_DontCount = true;
                return;
            }
            m_AddCheckCount++;
        }
        else
        {
            // Unticking lowers the pending count only when this call has not just refused a tick,
            // and never below zero.
            if (!m_DontCount)
            {
                if (m_AddCheckCount > 0)
                {
                    m_AddCheckCount--;
                }
            }
        }

        // The shown count includes pending ticks; with 2 used and 1 ticked it reads 3 of the
        // maximum.
        currCount = m_ChangeCount + m_AddCheckCount;

        // The price is recounted from the checkbox states, not from m_AddCheckCount.
        m_lbPayCash.text = GetCurrentCashPrice(totalCount).ToString();

        DisplayChangeCount(currCount);
    }

    // 소켓 교체 횟수 표시
    void DisplayChangeCount(int count)
    {
        // The localized label is followed by used/maximum, for example "… : 2/3".
        m_lbChangeCount.text = string.Format(CDataManager.m_LocalText["change_count"] + " : {0}/{1}", count, CHANGE_MAX_COUNT);
    }

    // 더이상 소켓 교체 할 수 없음 팝업
    void ShowPopupOverMaxCount()
    {
        PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["change_warn_maxcount"], CDataManager.m_LocalText["ok"], null, false);
    }


    public void SetActiveChangeItemSocket(bool bActive)
    {
        gameObject.SetActive(bActive);
    }

    public bool GetActiveChangeItemSocket()
    {
        // activeSelf reflects this object's own flag and ignores whether a parent is active.
        return gameObject.activeSelf;
    }

    public void SetActiveResultUI(bool bActive)
    {
        m_ResultObj.SetActive(bActive);
    }

    // 소켓 교체 횟수 초기화 버튼 활성화
    public void SetActiveInitItemSocketChangeCountButton(int count)
    {
        // The reset button is shown only once the change count has reached the grade's limit.
        if (count >= CHANGE_MAX_COUNT)
        {
            m_btInitChangeSocket.gameObject.SetActive(true);
        }
        else
        {
            m_btInitChangeSocket.gameObject.SetActive(false);
        }
    }

    // 소켓교체 UI 초기화
    public void Init_ItemJewelSocketInfo(ItemData item, bool bRefresh)
    {
        m_AddCheckCount = 0;
        m_DontCount = false;

        // The item grade is the key into the per-grade change table for the limit, cash price and
        // reset price; a grade missing from the table throws KeyNotFoundException.
        int grade = (int)item.Grade;

        // 소켓 교체 최대 가능 횟수
        CHANGE_MAX_COUNT = CDataManager.m_JewelSocketChangeDataDic[grade].countMax;

        // 현재 소켓 교체 횟수
        m_ChangeCount = item.m_SocketChangeCount;
        DisplayChangeCount(m_ChangeCount);

        // 소켓 교체 횟수 초기화 버튼 활성화
        SetActiveInitItemSocketChangeCountButton(m_ChangeCount);

        // 유료캐쉬 소비 가격
        m_payCash = CDataManager.m_JewelSocketChangeDataDic[grade].price_Cash;
        m_lbPayCash.text = "0";

        // The player's enchant stone count is compared below against the grade's reset price.
        double enchantStoneCount = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].EnchantStone;

        // 첫 교체시 비용
        int price_Init = CDataManager.m_JewelSocketChangeDataDic[grade].price_Init;
        
        string enchantStoneCountStr = UI_Menu.NumToUnitStr(enchantStoneCount);
        // The stone label shows the held count formatted by UI_Menu.NumToUnitStr, followed by the
        // reset price.
        m_LbOriHalconCount.text = string.Format(enchantStoneCountStr+"/{0})", price_Init);

        // The block cover appears only when both are true: there are too few stones and the limit
        // is reached. For example, 5 stones against a price of 10 with 3 of 3 changes used shows
        // the cover.
        if (enchantStoneCount < price_Init)
        {
            // 최초 소켓 교체 가능 횟수, 인첸트스톤 갯수랑 구하는 비용이 다를때
            if (m_ChangeCount >= CHANGE_MAX_COUNT)
            {
                m_LbOriHalconCountBlock.text = m_LbOriHalconCount.text;
                m_SpChangeSocketBlock.gameObject.SetActive(true);
            }
            else
            {
                m_SpChangeSocketBlock.gameObject.SetActive(false);
            }
        }
        else
        {
            m_SpChangeSocketBlock.gameObject.SetActive(false);
        }

        // 기본 UI 끄기
        for(int i = 0; i < m_ItemJewelSocketInfo.Length; i++)
        {
            m_ItemJewelSocketInfo[i].m_uiJewelObj.SetActive(false);
        }

        // 해당 아이템에 등록
        for (int i = 0; i < item.SocketCount; i++)
        {
            // UI 활성화
            m_ItemJewelSocketInfo[i].m_uiJewelObj.SetActive(true);

            // 보석 아이콘, 이름, 옵션 이름 담기
            m_ItemJewelSocketInfo[i].m_spJewel_Icon.atlas = ResourceManager.instance.GetAtlas("GEMSTONE_B");
            // The socket grade is the key into three lookups: sprite name, group name and effect
            // code. jewelGroupName is indexed by the grade minus 11.
            m_ItemJewelSocketInfo[i].m_spJewel_Icon.spriteName = ItemManager.instance.m_JewelSpriteNameDic[item.SocketProp[i].grade];
            m_ItemJewelSocketInfo[i].m_lbJewelName.text = item.jewelGroupName[item.SocketProp[i].grade - 11];
            m_ItemJewelSocketInfo[i].m_lbOption.text = CDataManager.m_affectCodeNameDic[(eAffectCode)ItemManager.instance.m_JewelAffectDic[item.SocketProp[i].grade]];

            // 교체 체크 해제
            m_ItemJewelSocketInfo[i].m_tgCheckBox.value = false;

            // Equip Sprite
            if (item.m_jewels[i] != null)
            {
                m_ItemJewelSocketInfo[i].m_spEquip.gameObject.SetActive(true);
            }
            else
            {
                m_ItemJewelSocketInfo[i].m_spEquip.gameObject.SetActive(false);
            }

            // Delegates are bound only when bRefresh is false, so on a refresh the checkboxes and
            // buttons keep closures that captured the item from the earlier non-refresh call.
            if (!bRefresh)
            {
                // The index is copied into a local so each closure keeps its own slot; C# shares
                // the for-loop variable across all iterations.
                int index = i;
                EventDelegate.Set(m_ItemJewelSocketInfo[i].m_tgCheckBox.onChange, delegate
                {
                    SetSocketChange(m_ItemJewelSocketInfo[index].m_tgCheckBox, item.SocketCount);
                });
            }
        }

        if (!bRefresh)
        {
            // m_CurItemData is set only when bRefresh is false; a refresh call leaves the stored
            // current item unchanged.
            m_CurItemData = item;

            EventDelegate.Set(m_btChangeSocket.onClick, delegate
            {
                ClickChangeItemSocket(item);
            }); 

            EventDelegate.Set(m_btInitChangeSocket.onClick, delegate
            {
                ClickInitItemSocketChangeCount(item);
            }); 

            // A fresh (non-refresh) open always starts with the result panel hidden.
            SetActiveResultUI(false);
        }        
    }

    // 아이템 교체결과 보여주기
    public void SetChangeResult(ItemData newItem)
    {
        // Arrows and bars mark only the changed slots, using the indices stored when the change
        // was requested.
        for (int i = 0; i < m_ChangeSocketIndex.Count; i++)
        {
            m_OldItemInfo[m_ChangeSocketIndex[i]].m_ArrowObj.SetActive(true);
            m_OldItemInfo[m_ChangeSocketIndex[i]].m_BgBarObj.SetActive(true);
        }

        // 기본 UI 끄기
        for (int i = 0; i < m_OldItemInfo.Length; i++)
        {
            m_OldItemInfo[i].m_uiJewelObj.SetActive(false);
            m_NewItemInfo[i].m_uiJewelObj.SetActive(false);
        }

        // The old column is drawn from m_CurItemData, so this must run before ClickCloseResultUI
        // replaces it with the new item.
        for (int i = 0; i < m_CurItemData.SocketCount; i++)
        {
            // UI 활성화
            m_OldItemInfo[i].m_uiJewelObj.SetActive(true);


            // 보석 아이콘, 이름, 옵션 이름 담기
            m_OldItemInfo[i].m_spJewel_Icon.atlas = ResourceManager.instance.GetAtlas("GEMSTONE_B");
            m_OldItemInfo[i].m_spJewel_Icon.spriteName = ItemManager.instance.m_JewelSpriteNameDic[m_CurItemData.SocketProp[i].grade];
            m_OldItemInfo[i].m_lbJewelName.text = m_CurItemData.jewelGroupName[m_CurItemData.SocketProp[i].grade - 11];
            m_OldItemInfo[i].m_lbOption.text = CDataManager.m_affectCodeNameDic[(eAffectCode)ItemManager.instance.m_JewelAffectDic[m_CurItemData.SocketProp[i].grade]];
        }

        // The new column is drawn from the server's item, using the same sprite, name and effect
        // lookups as the main rows.
        for (int i = 0; i < newItem.SocketCount; i++)
        {
            // UI 활성화
            m_NewItemInfo[i].m_uiJewelObj.SetActive(true);

            // 보석 아이콘, 이름, 옵션 이름 담기
            m_NewItemInfo[i].m_spJewel_Icon.atlas = ResourceManager.instance.GetAtlas("GEMSTONE_B");
            m_NewItemInfo[i].m_spJewel_Icon.spriteName = ItemManager.instance.m_JewelSpriteNameDic[newItem.SocketProp[i].grade];
            m_NewItemInfo[i].m_lbJewelName.text = newItem.jewelGroupName[newItem.SocketProp[i].grade - 11];
            m_NewItemInfo[i].m_lbOption.text = CDataManager.m_affectCodeNameDic[(eAffectCode)ItemManager.instance.m_JewelAffectDic[newItem.SocketProp[i].grade]];
        }
    }

    // 변경된 아이템 너어놓기
    public void ChangeInvenItem(ItemData newItem)
    {
        // The new item is stored here and only becomes current when the result panel is closed.
        m_NewItemData = newItem;

        // Jewels in the changed sockets are unequipped from the old item before the inventory
        // entry is replaced.
        for (int i = 0; i < m_ChangeSocketIndex.Count; i++)
        {
            InGameItemManager.instance.UnEquipJewel(m_CurItemData, m_ChangeSocketIndex[i]);
        }

        // The item selected in the inventory popup is swapped for the new item, so that popup must
        // still hold the item being changed.
        InventoryManager.instance.ReplaceItem(InGameManager.instance.m_uiInven.m_ItemPopup.selectedItem, newItem);

        UI_Inventory_ItemPopup.eBUTTON[] buttonOption = InGameManager.instance.m_uiInven.m_ItemPopup.buttonsOption;
        UI_Inventory_ItemPopup.eCOMPARE compare = InGameManager.instance.m_uiInven.m_ItemPopup.compare;

        // The popup is reopened with the new item, keeping its earlier button and compare
        // settings.
        InGameManager.instance.m_uiInven.m_ItemPopup.Init(newItem, buttonOption, compare);
    }
}
