/*
 * Runs the jewel enhancement screen. The right-hand table lists the player's jewels; one is chosen
 * as the item to enhance, and up to five others go into material slots. Awake wires the buttons,
 * slots, sort popup and table, and Init(itemData) fills the left panel for the chosen item. A
 * table click either opens the side popup (nothing selected yet) or moves the jewel into the first
 * empty slot, after which price, projected level and table are recomputed through
 * MaterialNextDataInfo. Confirming sends the upgrade request, and ShowToughenResult shows the
 * outcome and re-runs Init with the upgraded item; m_selectedItem, m_materials and
 * m_currentSortedItems are the shared state behind every refresh.
 */
using ObteVex;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class UI_ToughenJewel : BaseUIComponent
{
    /// <summary>
    /// Each slot is found in Awake by the child name Sp_Slot0 to Sp_Slot4, so the array length must
    /// match the slot objects in the hierarchy. Items held here are kept out of the table list and
    /// are the materials passed to MaterialNextDataInfo.
    /// </summary>
    public UI_Inventory_EquipedSlot[] m_materials = new UI_Inventory_EquipedSlot[5];
    public enum eTAB
    {
        JEWEL
    }
    private ItemData m_selectedItem;
    public ItemData SelectedItem { get { return m_selectedItem; } }
    private KSTableUtil m_tableUtill;
    private UILabel m_lbPrice; //가격
    private UISlider m_slExp; //경험치
    private UILabel m_lbToughen; //강화표시
    private UILabel m_lbStat_Name; //분류명
    private UILabel m_lbStat_Current; //현재 스텟
    private UILabel m_lbStat_Next; //성장 스텟
    private UISprite m_spItem; //강화아이템
    private UISprite m_spGradeBack; //등급 배경
    private GameObject m_goInfo; //강화창
    private UIButton m_btToughen; //강화하기 버튼
    /// <summary>
    /// Filled lazily by InitContent the first time each row object is seen; SetTable refills these
    /// contents by their stored index instead of recreating them.
    /// </summary>
    private List<UI_ToughenJewel_Content> m_contents = new List<UI_ToughenJewel_Content>(); //테이블에 올라간 confent들
    private UIToggle m_tgJewel;//탭버튼 - 보석
    private KSPopupList m_plJewel; //팝업 - 보석
    /// <summary>
    /// Sorted jewels minus the selected item and the slotted materials; InitContent and SetTable
    /// index into it, so it must be assigned before rows are initialised.
    /// </summary>
    private List<ItemData> m_currentSortedItems; //현재 테이블에 올라간 아이템 리스트
    private UIButton m_btSeletedItem;//강화석 선택 버튼
    /// <summary>
    /// Two items per table row, so the table is set up with 300 / 2 = 150 rows.
    /// </summary>
    private int m_nTotalSlot = 300; //최대 아이템 갯수
    private GameObject m_goToughenMax; //강화 MAX를 알림
    private GameObject m_goHighlightEffect;
    private GameObject m_goRunEffect;
    private UILabel m_lbName;


    private void Awake()
    {
        //강화아이템 선택버튼 초기화
        m_btSeletedItem = transform.Find("UI_Left/UI_Item/Bt_Icon").GetComponent<UIButton>();
        // Set replaces any earlier handler; clicking the shown item icon deselects the item.
        EventDelegate.Set(m_btSeletedItem.onClick, delegate ()
        {
            ClickSeletedItem();
        });
        // Stays hidden until Init selects an item.
        m_btSeletedItem.gameObject.SetActive(false);

        //강화 아이템
        m_spItem = transform.Find("UI_Left/UI_Item/Bt_Icon/Sp_Item").GetComponent<UISprite>();
        m_spGradeBack = transform.Find("UI_Left/UI_Item/Bt_Icon/Sp_Rank").GetComponent<UISprite>();

        //강화하기 버튼
        m_btToughen = transform.Find("UI_Left/Bt_Toughen").GetComponent<UIButton>();
        EventDelegate.Set(m_btToughen.onClick, delegate ()
        {
            ClickToughen(m_selectedItem);
        });

        //가격
        m_lbPrice = transform.Find("UI_Left/UI_Price/Lb_Price_Value").GetComponent<UILabel>();
        m_lbPrice.text = "-";

        //강화정보
        m_goInfo = transform.Find("UI_Left/UI_Info/UI_Active").gameObject;
        m_goInfo.SetActive(false);
        m_slExp = m_goInfo.transform.Find("Progress Bar").GetComponent<UISlider>();
        m_lbToughen = m_goInfo.transform.Find("Lb_Toughen").GetComponent<UILabel>();
        m_lbStat_Name = m_goInfo.transform.Find("Lb_Stat").GetComponent<UILabel>();
        m_lbStat_Current = m_goInfo.transform.Find("Lb_Before").GetComponent<UILabel>();
        m_lbStat_Next = m_goInfo.transform.Find("Lb_After").GetComponent<UILabel>();
        m_goToughenMax = m_goInfo.transform.Find("Lb_ToughenMax").gameObject;

        //강화 재료 슬롯 초기화
        for (int i = 0; i < m_materials.Length; i++)
        {
            // Attaches a fresh slot component to each named child; Init with nulls leaves it
            // empty.
            UI_Inventory_EquipedSlot slot = transform.Find("UI_Left/UI_Info/UI_Materials/Sp_Slot" + i).gameObject.AddComponent<UI_Inventory_EquipedSlot>();
            slot.Init(null, null, UI_Inventory_EquipedSlot.eSET.NONE);
            m_materials[i] = slot;
        }

        //탭 버튼 (현재는 보석만 표시)
        m_tgJewel = transform.Find("UI_Right/UI_Tab/UI_Jewel").GetComponent<UIToggle>();
        // onChange fires on both check and uncheck; ClickTab ignores the uncheck.
        EventDelegate.Add(m_tgJewel.onChange, delegate ()
        {
            ClickTab(eTAB.JEWEL, m_tgJewel.value);
        });

        //강화 효과
        m_goHighlightEffect = transform.Find("UI_Left/UI_Item/Bt_Icon/UI_FX_02").gameObject;
        m_goHighlightEffect.SetActive(false);
        m_goRunEffect = transform.Find("UI_Left/UI_FX_05").gameObject;
        m_goRunEffect.SetActive(false);

        //강화석 이름
        m_lbName = transform.Find("UI_Left/UI_Item/Sp_Name/Label").GetComponent<UILabel>();
        m_lbName.text = string.Empty;

        //보석 팝업리스트
        m_plJewel = transform.Find("UI_Right/UI_Sort/UI_PopupList_Jewel").gameObject.AddComponent<KSPopupList>();
        List<KSPopupContentDataBase> arContentData = new List<KSPopupContentDataBase>();
        // Single sort entry whose two callbacks are the UP and DOWN directions, both rebuilding
        // the jewel table with DEFAULT sort; RefreshTable and ClickTab replay one of them through
        // RunCurrentStateCallBack.
        arContentData.Add(new KSPopupContentDataBase("기본정렬", true, delegate ()
        {
            SetTable(eTAB.JEWEL, InventoryManager.eSORT.DEFAULT, KSPopupList.eVECTOR.UP);
        }, delegate ()
        {
            SetTable(eTAB.JEWEL, InventoryManager.eSORT.DEFAULT, KSPopupList.eVECTOR.DOWN);
        }));
        m_plJewel.Init(arContentData, KSPopupList.eVECTOR.UP);

        //팝업 테이블
        m_tableUtill = transform.Find("UI_Right/UI_Table").gameObject.AddComponent<KSTableUtil>();
        // InitContent is called per row with its wrap index and real index.
        m_tableUtill.SetInit(InitContent, m_nTotalSlot / 2);
    }
    /// <summary>
    /// Makes itemData the item to enhance and resets the left panel: icon, grade backdrop (sprite
    /// name built from the upper-cased Grade), name, exp bar, level text and stats. It then empties
    /// every material slot and rebuilds the table so the new selection drops out of it.
    /// ShowToughenResult calls it again with the upgraded item.
    /// </summary>
    public void Init(ItemData itemData)
    {
        m_selectedItem = itemData; //선택된 강화석
        m_spItem.atlas = ResourceManager.instance.GetAtlas(itemData.AtlasName);
        m_spItem.spriteName = itemData.SpriteName;
        m_spGradeBack.spriteName = "img_forge_grade_" + itemData.Grade.ToString().ToUpper();
        m_btSeletedItem.gameObject.SetActive(true);
        m_goInfo.SetActive(true);
        m_lbName.text = itemData.ItemNameId;
        {
            uint nStepExp = ItemManager.instance.GetExp(itemData);
            // Fraction of the current step's exp, e.g. 30 of 120 gives 0.25; a step of 0 shows a
            // full bar instead of dividing by zero.
            m_slExp.value = (nStepExp != 0) ? (itemData.m_fExp / nStepExp) : 1f;
        }
        SetToughenText(m_selectedItem, m_lbToughen, m_goToughenMax, itemData.enchantLevel);
        // Reads the first random option, so the item must have at least one.
        m_lbStat_Name.text = itemData.m_randomOptions[0].text;
        m_lbStat_Current.text = InventoryManager.instance.GetItemStatValue(itemData, itemData.enchantLevel);
        m_lbStat_Next.text = InventoryManager.instance.GetItemStatValue(itemData, itemData.enchantLevel);
        for (int i = 0; i < m_materials.Length; i++) //선택된거 제거후 초기화.
        {
            if (m_materials != null)
                m_materials[i].Init();
        }
        // The highlight stays on until ShowToughenResult turns it off.
        m_goHighlightEffect.SetActive(true);
        RefreshTable();
    }

    /// <summary>
    /// Coroutine that blocks input with a transparent layer and restarts the run effect, then hides
    /// the highlight after 0.3 s. After another 4 s it opens the result popup comparing the current
    /// selection with toughenedItem, re-initialises the screen with toughenedItem and removes the
    /// block. The popup must be initialised before Init, because Init replaces m_selectedItem,
    /// which the popup reads as the old item.
    /// </summary>
    public IEnumerator ShowToughenResult(ItemData toughenedItem, bool bAddExp)
    {
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.TransparencyBlock);
        // Turning it off first makes the effect object go through activation again even if it was
        // still active.
        m_goRunEffect.SetActive(false);
        m_goRunEffect.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        m_goHighlightEffect.SetActive(false);
        yield return new WaitForSeconds(4f);
        UI_ToughenResultPopup resultPopup = (UI_ToughenResultPopup)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.ToughenResultPopup);
        resultPopup.Init(m_selectedItem, toughenedItem, bAddExp);
        Init(toughenedItem);
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.TransparencyBlock);
    }

    #region Table관련
    /// <summary>
    /// Each table row holds two contents, UI_Inventory_Content0 and UI_Inventory_Content1. Row
    /// nRealIndex shows items nRealIndex * 2 and nRealIndex * 2 + 1, so row 3 shows items 6 and 7.
    /// Contents past the end of the list are cleared.
    /// </summary>
    private void InitContent(GameObject go, int nWrapIndex, int nRealIndex) //슬롯초기화
    {
        for (int i = 0; i < 2; i++)
        {
            UI_ToughenJewel_Content content = go.transform.Find("UI_Inventory_Content" + i).GetComponent<UI_ToughenJewel_Content>();
            // The component is added only once per content object and recorded in m_contents so
            // that SetTable can refill it later.
            if (content == null)
            {
                content = go.transform.Find("UI_Inventory_Content" + i).gameObject.AddComponent<UI_ToughenJewel_Content>();
                m_contents.Add(content);
            }
            int contentIndex = nRealIndex * 2 + i;
            content.m_nContentIndex = contentIndex;
            if (contentIndex < m_currentSortedItems.Count) //아이템이있으면 정보 초기화
            {
                var item = m_currentSortedItems[contentIndex];
                content.Init(item, delegate ()
                {
                    ClickInvenItem(item);
                });
            }
            else
                content.Init(null);
        }
    }
    /// <summary>
    /// Rebuilds m_currentSortedItems from the inventory's jewels, sorted by eSort and direction. It
    /// removes the selected item and every slotted material so nothing appears twice, then refills
    /// each known content from its stored index.
    /// </summary>
    private void SetTable(eTAB eState, InventoryManager.eSORT eSort, KSPopupList.eVECTOR eVector) //테이블의 슬롯 리스트 초기화
    {
        List<ItemData> arItemData = null;

        if (eState == eTAB.JEWEL)
        {
            arItemData = InventoryManager.instance.Jewels;
        }

        m_currentSortedItems = InventoryManager.instance.GetSortedItem(eSort, eVector, arItemData);
        // List.Remove returns false and leaves the list unchanged when the item is null or absent,
        // so this is harmless with no selection.
        m_currentSortedItems.Remove(m_selectedItem);//강화석은 뺌
        for (int i = 0; i < m_materials.Length; i++)
        {
            if (m_materials[i] != null)
                m_currentSortedItems.Remove(m_materials[i].Item);//강화재료는 뺌
        }

        // Refills existing contents without waiting for InitContent, so the visible rows match the
        // new list at once.
        for (int i = 0; i < m_contents.Count; i++) //테이블 슬롯 초기화
        {
            if (m_contents[i].m_nContentIndex < m_currentSortedItems.Count)
            {
                var item = m_currentSortedItems[m_contents[i].m_nContentIndex];
                m_contents[i].Init(item, delegate ()
                {
                    ClickInvenItem(item);
                });
            }
            else
                m_contents[i].Init(null);
        }
    }
    #endregion
    #region 버튼 클릭 함수들
    /// <summary>
    /// Acts only when the toggle turns on. It shows the jewel sort popup and replays its current
    /// sort callback, which rebuilds the table through SetTable. The loop then resets the scroll
    /// position 300 / 6 = 50 times.
    /// </summary>
    private void ClickTab(eTAB eState, bool bActive)
    {
        if (bActive == false)
            return;
        m_plJewel.gameObject.SetActive(false);
        switch (eState)
        {
            case eTAB.JEWEL:
                {
                    m_plJewel.gameObject.SetActive(true);
                    m_plJewel.CurrentPopupDatabase.RunCurrentStateCallBack();
                }
                break;
            default:
                break;
        }
        for (int i = 0; i < m_nTotalSlot / 6; i++)
        {
            m_tableUtill.ScrollView.ResetPosition();
        }
    }
    /// <summary>
    /// With no item selected, opens the side popup for the clicked jewel instead. Otherwise it
    /// refuses when the selected item is at or above MaxLevel, or when the materials already
    /// slotted project to MaxLevel. If neither applies, it puts the jewel into the first empty slot
    /// and recomputes price, projection and table.
    /// </summary>
    private void ClickInvenItem(ItemData itemData)
    {
        if (m_selectedItem == null) //강화석을 아직설정하지 않았으면 오른쪽 팝업을 띄움
        {
            UI_ToughenJewel_RightPopup popup = (UI_ToughenJewel_RightPopup)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.ToughenJewel_RightPopup);
            popup.Init(itemData);
            return;
        }

        // 강화상한선에 도달하였으면 더 이상 강화할 수 없음
        if (m_selectedItem.MaxLevel <= m_selectedItem.enchantLevel)
        {
            PopupManager.instance.ShowPopupOneButton("최대 강화 수치에 도달하였습니다.", CDataManager.m_LocalText["ok"]);
            return;
        }

        List<ItemData> arItem = new List<ItemData>();
        for (int i = 0; i < m_materials.Length; i++)
        {
            if (m_materials[i].Item != null)
            {
                arItem.Add(m_materials[i].Item);
            }
        }
        MaterialNextDataInfo nextMaterialInfo = new MaterialNextDataInfo(m_selectedItem, arItem);
        // The projection covers only the materials already slotted, not the clicked jewel, so
        // adding stops once the existing materials reach MaxLevel exactly.
        if (nextMaterialInfo.resultLevel == m_selectedItem.MaxLevel)
        {
            PopupManager.instance.ShowPopupOneButton("최대 강화 수치에 도달하였습니다.", CDataManager.m_LocalText["ok"]);
            return;
        }

        for (int i = 0; i < m_materials.Length; i++) //빈슬롯에 재료를 넣음
        {
            if (m_materials[i].Item == null)
            {
                // The slot is captured in a local so its click handler returns this jewel from
                // this slot.
                UI_Inventory_EquipedSlot slot = m_materials[i];
                m_materials[i].Init(itemData, delegate ()
                {
                    ClickSlotItem(itemData, slot);
                }, UI_Inventory_EquipedSlot.eSET.NONE);
                // Removed at once; RefreshTable rebuilds the list while the jewel tab is on, and
                // that rebuild also leaves out slotted materials.
                m_currentSortedItems.Remove(itemData);
                SetPrice(m_lbPrice);
                SetNextInfo();
                RefreshTable();
                return;
            }
        }

        // Reached only when all five slots hold items.
        PopupManager.instance.ShowPopupOneButton("재료칸이 꽉 찼습니다.", CDataManager.m_LocalText["ok"]);
    }

    /// <summary>
    /// Replays the sort popup's current callback (SetTable) only while the jewel toggle is on;
    /// otherwise the table is left as it is.
    /// </summary>
    private void RefreshTable()
    {
        if (m_tgJewel.value)
            m_plJewel.CurrentPopupDatabase.RunCurrentStateCallBack();
    }
    /// <summary>
    /// Guards against no item, an item exactly at MaxLevel and empty material slots, then asks for
    /// confirmation; the yes button calls ClickToughenYes.
    /// </summary>
    private void ClickToughen(ItemData itemData)
    {
        if (itemData == null)
            return;
        // 강화 수치가 이미 MAX인지 체크
        if (itemData.enchantLevel == itemData.MaxLevel)
        {
            PopupManager.instance.ShowPopupOneButton("최대 강화 수치에 도달하였습니다.", CDataManager.m_LocalText["ok"]);
            return;
        }

        if (true == CanToughen())
        {
            PopupManager.instance.ShowPopupTwoButton(
                "아이템을 강화하시겠습니까?\n재료 아이템은\n복구되지 않습니다.",
                "아니오",
                "예",
                null,
                delegate ()
                {
                    ClickToughenYes(itemData);
                });
        }
        else
            PopupManager.instance.ShowPopupOneButton("재료 아이템을 하나 이상 넣어야 합니다.", CDataManager.m_LocalText["ok"]);
    }
    /// <summary>
    /// Collects slotted materials in slot order and recomputes the price from them. It sends the
    /// selected item's server id, the materials' ids cast to int, and that price.
    /// </summary>
    private void ClickToughenYes(ItemData itemData)
    {
        List<ItemData> arItemData = new List<ItemData>();
        for (int i = 0; i < m_materials.Length; i++)
        {
            if (m_materials[i].Item != null)
                arItemData.Add(m_materials[i].Item);
        }

        MaterialNextDataInfo nextMaterialInfo = new MaterialNextDataInfo(itemData, arItemData);

        List<int> materialServerIds = new List<int>();
        for (int i = 0; i < arItemData.Count; i++)
        {
            materialServerIds.Add((int)arItemData[i].m_lServerUniqueId);
        }
        NetworkManager.instance.networkSender.SendUpgradeItem(itemData.m_lServerUniqueId, materialServerIds, (int)nextMaterialInfo.price);
    }
    /// <summary>
    /// Empties the clicked slot and puts the jewel back at the front of the table list. It then
    /// recomputes price, projection and table; the refresh re-sorts, so the front position does not
    /// last when the jewel tab is on.
    /// </summary>
    private void ClickSlotItem(ItemData itemData, UI_Inventory_EquipedSlot slot) //슬롯을 눌렀을 때 슬롯 초기화와 배열재설정
    {
        slot.Init(null,null, UI_Inventory_EquipedSlot.eSET.NONE);
        m_currentSortedItems.Insert(0, itemData);
        SetPrice(m_lbPrice);
        SetNextInfo();
        RefreshTable();
    }
    /// <summary>
    /// Shows the selected item as it would be with the current materials: projected exp bar, level
    /// text and next stat. An expPercent of 0 shows a full bar, as a zero step does in Init.
    /// </summary>
    private void SetNextInfo() //강화 정보의 증감량 재설정
    {
        List<ItemData> arItemData = new List<ItemData>();
        for (int i = 0; i < m_materials.Length; i++)
        {
            if (m_materials[i].Item != null)
                arItemData.Add(m_materials[i].Item);
        }
        MaterialNextDataInfo nextMaterialInfo = new MaterialNextDataInfo(m_selectedItem, arItemData);
        m_slExp.value = nextMaterialInfo.expPercent != 0 ? nextMaterialInfo.expPercent : 1; //스텟경험치
        SetToughenText(m_selectedItem, m_lbToughen, m_goToughenMax, nextMaterialInfo.resultLevel);
        m_lbStat_Next.text = InventoryManager.instance.GetItemStatValue(m_selectedItem, (int)nextMaterialInfo.resultLevel);
    }
    /// <summary>
    /// At exactly MaxLevel the MAX marker replaces the level label; otherwise level 3, for example,
    /// reads as "강화 +3".
    /// </summary>
    private void SetToughenText(ItemData itemData, UILabel lbToughen, GameObject goMax, long nToughenLevel)
    {
        if (nToughenLevel == itemData.MaxLevel)//MAX일 경우 lbToughen은 [강화 MAX] 로 표시
        {
            goMax.SetActive(true); ;
            lbToughen.gameObject.SetActive(false);
        }
        else
        {
            goMax.SetActive(false);
            lbToughen.gameObject.SetActive(true);
            lbToughen.text = "강화 +" + nToughenLevel;
        }
    }
    /// <summary>
    /// True as soon as any slot holds an item.
    /// </summary>
    private bool CanToughen()
    {
        for(int i=0; i < m_materials.Length; i++)
        {
            if (m_materials[i].Item != null)
                return true;
        }
        return false;
    }
    #endregion
    #region 강화석 선택 함수들
    /// <summary>
    /// Deselects the item: clears the name, hides the icon and info panel, empties the slots,
    /// resets the price to "-" and refreshes so the item returns to the table. With m_selectedItem
    /// null, the next table click opens the side popup.
    /// </summary>
    private void ClickSeletedItem()
    {
        m_selectedItem = null;
        m_lbName.text = string.Empty;
        m_btSeletedItem.gameObject.SetActive(false);
        for (int i = 0; i < m_materials.Length; i++)
            m_materials[i].Init();
        m_goInfo.gameObject.SetActive(false);
        m_lbPrice.text = "-";
        RefreshTable();
    }
    /// <summary>
    /// Takes the price from MaterialNextDataInfo for the selected item and the slotted materials,
    /// shown as a plain number.
    /// </summary>
    private void SetPrice(UILabel lbPrice) //가격 초기화
    {
        List<ItemData> arItemData = new List<ItemData>();
        for (int i = 0; i < m_materials.Length; i++)
        {
            if (m_materials[i].Item != null)
                arItemData.Add(m_materials[i].Item);
        }
        MaterialNextDataInfo nextMaterialInfo = new MaterialNextDataInfo(m_selectedItem, arItemData);
        lbPrice.text = nextMaterialInfo.price.ToString();
    }
    #endregion
}
