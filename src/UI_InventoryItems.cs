/*
 * Builds and drives an inventory grid with five category tabs (weapon, defence, accessory, jewel,
 * etc), a sort popup per tab, a sell mode and a popup for buying more inventory slots. Init must
 * run first: it finds every child object, wires toggle and button handlers and builds the table.
 * Switching a tab or picking a sort entry ends in SetTable, which fills m_currentSortedItems from
 * InventoryManager and pushes it into the UI_Inventory_Content slots. InventoryManager's selection
 * lists and mode flag are shared state, changed by the sell handlers and reset by ClickCancelSell.
 * Network replies come back through the public methods such as ShowSoldPopup and RefreshExtend.
 */
using System.Collections.Generic;
using UnityEngine;
using ObteVex;
using System;

public class UI_InventoryItems : BaseUIComponent {
    public delegate void Callback_ClickInvenItem(ItemData itemdata);  //인벤창 아이템 클릭시 콜백
    public delegate void Callback_Tab(eTAB eTab);  //인벤창 탭 클릭시 콜백

    //기본 탭
    public enum eOPTION {
        /// <summary>
        /// The first five values follow the same order as eTAB; SELL and POSSESSION_NUMBER are
        /// flags that Init reads to show the sell handler and the owned-count panel.
        /// </summary>
        WEAPON, DEFENCE, ACCESSORY, JEWEL, ETC,
        SELL, POSSESSION_NUMBER,
    }

    //장착 가능 탭
    public enum eTAB {
        /// <summary>
        /// The numeric value of each tab also indexes m_BtSort, and SetTable uses the order
        /// (everything below ETC) to decide which tabs honour the chosen sort.
        /// </summary>
        WEAPON, DEFENCE, ACCESSORY, JEWEL, ETC,
    }

    //탭 토글
    UIToggle m_tgJewel;
    UIToggle m_tgWeapon, m_tgDefence, m_tgAccessory, m_tgEtc;
    GameObject m_isNew_Weapon, m_isNew_Defence, m_isNew_Acc, m_isNew_Jewel, m_isNew_Etc;     //신규표시 이미지


    //- 인벤토리 슬롯 확장 버튼
    GameObject m_ExtendInvenSlotObj;

    /// <summary>
    /// Created in InitTable by attaching a KSTableUtil to the "UI_Table" child; it calls
    /// InitContent for each visible row.
    /// </summary>
    KSTableUtil m_tableUtill = null;
    public KSTableUtil TableUtill { get { return m_tableUtill; } }
    /// <summary>
    /// Null until the first SetTable call, so InsertItem and ClickWholeSell depend on a tab having
    /// been shown.
    /// </summary>
    List<ItemData> m_currentSortedItems = null;//현재 무기/방어구/액세서리/보석 테이블의 정렬된 아이템을 저장하고 있다면 다시 탭을 열었을때 동일한 순서로 정렬 할수 있도록 한다
    /// <summary>
    /// Holds the slot components recorded by InitContent, so that SetTable can refill the visible
    /// slots without rebuilding the table.
    /// </summary>
    public List<UI_Inventory_Content> contents { get; private set; }

    UILabel m_lbItemNumber = null; ///소유갯수(9/100)

    //판매 버튼
    UIButton m_BtSell;  //판매 토글
    UIButton m_BtWholeSell;     //전체선택
    UIButton m_BtDetSell; //선택판매
    UIButton m_BtCancelSell;    //선택판매 취소
    //sort button data list
    UIButton[] m_BtSort = new UIButton[5];

    //정렬 팝업
    KSPopupList m_plWeapon;   //정렬 팝업
    KSPopupList m_plDefence;
    KSPopupList m_plAccessory;
    KSPopupList m_plJewel;
    KSPopupList m_plEtc;

    //장착 불가 탭 , 빛 블로킹
    public GameObject m_goBlock_Weapon, m_goBlock_Defence, m_goBlock_Accessory, m_goBlock_Jewel;
    GameObject m_goBlock_Etc;

    /// <summary>
    /// Items to hide from every tab; SetTable removes each of them from the sorted list after
    /// sorting.
    /// </summary>
    List<ItemData> m_withoutItems;
    Callback_ClickInvenItem m_callbackClickInven;
    /// <summary>
    /// Snapshot of the character's extended slot count taken in Init; it fixes the table's row
    /// count and the scroll reset loop, while the label reads the live value instead.
    /// </summary>
    int m_nTotalSlot;
    eOPTION[] m_Options;
    /// <summary>
    /// Set only by ClickTab; before any tab click it holds WEAPON, the enum's default value.
    /// </summary>
    eTAB m_curTab;

    //콘튼츠 슬롯 구분
    public int inventoryStep;

    //인벤토리 슬롯 구매 팝업
    GameObject m_kInventorySlotPurchasePopupObject;
    UILabel m_kInventorySlotPurchaseCost;
    UILabel m_kInventorySlotCount;

    /// <summary>
    /// Order matters here: contents must exist before InitTable and InitSort, because their
    /// callbacks fill it, and InitTab must run before InitTabNewMark and SetTabState-based code,
    /// because it looks up the objects they toggle.
    /// </summary>
    public void Init(eOPTION[] eOptions, Callback_ClickInvenItem clickInvenItem, List<ItemData> withoutItems = null, Callback_Tab callback_tab = null) {
        m_callbackClickInven = clickInvenItem;
        m_withoutItems = withoutItems;
        // Read once; a later slot purchase updates only the label through RefreshExtend, not this
        // count.
        m_nTotalSlot = (int)UserManager.instance.m_CurPlayingCharInfo.m_ExtendInvenSlotCount;
        contents = new List<UI_Inventory_Content>();


        m_Options = eOptions;

        InitTab(eOptions, callback_tab);
        InitTable();
        InitSort();
        InitSellButton(eOptions);
        InitExtand(eOptions);

        /////ADD- 인벤토리 슬롯 구매 팔로필 로직 추가
        InitInventorySlotPurchase();

        InitTabNewMark();

    }

    /// <summary>
    /// Re-runs the current sort callback of whichever tab toggle is on, so the table is rebuilt
    /// with the same sort choice but the new exclusion list. The toggles are tested jewel first,
    /// then weapon, defence, accessory and etc; if none is on, only the count label and new marks
    /// change.
    /// </summary>
    public void Refresh(List<ItemData> withoutItems = null) {
        m_withoutItems = withoutItems;

        if (m_tgJewel.value) {
            m_plJewel.CurrentPopupDatabase.RunCurrentStateCallBack();
        } else if (m_tgWeapon.value) {
            m_plWeapon.CurrentPopupDatabase.RunCurrentStateCallBack();
        } else if (m_tgDefence.value) {
            m_plDefence.CurrentPopupDatabase.RunCurrentStateCallBack();
        } else if (m_tgAccessory.value) {
            m_plAccessory.CurrentPopupDatabase.RunCurrentStateCallBack();
        } else if (m_tgEtc.value) {
            m_plEtc.CurrentPopupDatabase.RunCurrentStateCallBack();
        }
        SetItemNumber(m_lbItemNumber);

        InitTabNewMark();
    }


    /// <summary>
    /// Updates only the owned/total label, for example after a slot purchase; the table's row count
    /// stays as set at Init.
    /// </summary>
    public void RefreshExtend() {
        SetItemNumber(m_lbItemNumber);

    }

    //장비 탭활성/블락 세팅
    public void SetTabState(eOPTION[] eOptions) {
        // A block overlay is shown for every tab whose option is missing; a null array blocks all
        // five, since IsOption returns false for null.
        m_goBlock_Weapon.SetActive(!IsOption(eOptions, eOPTION.WEAPON));
        m_goBlock_Defence.SetActive(!IsOption(eOptions, eOPTION.DEFENCE));
        m_goBlock_Accessory.SetActive(!IsOption(eOptions, eOPTION.ACCESSORY));
        m_goBlock_Jewel.SetActive(!IsOption(eOptions, eOPTION.JEWEL));
        m_goBlock_Etc.SetActive(!IsOption(eOptions, eOPTION.ETC));
    }

    /// <summary>
    /// Puts the item at index 0 so it appears first, but the visible slots are not refilled here;
    /// the next SetTable or InitContent pass shows it. It fails if no tab has been shown yet,
    /// because the list is still null.
    /// </summary>
    public void InsertItem(ItemData itemdata) {
        m_currentSortedItems.Insert(0, itemdata);           //마지막에 얻은 아이템이 인벤토리 맨앞으로 정렬
    }

    /// <summary>
    /// Sets only which toggle starts active; clearing all five first keeps at most one set. SELL or
    /// POSSESSION_NUMBER match no case and leave every toggle unset.
    /// </summary>
    public void SetActiveTab(eOPTION option) {
        //first 
        //오픈 부터 다 해제
        m_tgJewel.startsActive = false;
        m_tgWeapon.startsActive = false;
        m_tgDefence.startsActive = false;
        m_tgAccessory.startsActive = false;
        m_tgEtc.startsActive = false;

        switch (option) {
            case eOPTION.WEAPON: m_tgWeapon.startsActive = true; break;
            case eOPTION.DEFENCE: m_tgDefence.startsActive = true; break;
            case eOPTION.ACCESSORY: m_tgAccessory.startsActive = true; break;
            case eOPTION.JEWEL: m_tgJewel.startsActive = true; break;
            case eOPTION.ETC: m_tgEtc.startsActive = true; break;
        }
    }




    #region Init

    /// <summary>
    /// Row callback from KSTableUtil: each row object has four children named
    /// "UI_Inventory_Content0" to "3". The slot index is the real row times four plus the column,
    /// so row 3, column 2 shows item 14.
    /// </summary>
    void InitContent(GameObject go, int nWrapIndex, int nRealIndex) {
        for (int i = 0; i < 4; ++i) {
            UI_Inventory_Content itemContent = go.transform.Find("UI_Inventory_Content" + i).GetComponent<UI_Inventory_Content>();
            // A component is attached and recorded in contents only when the child lacks one, so a
            // row object that is reused keeps the component it already has.
            if (itemContent == null) {
                itemContent = go.transform.Find("UI_Inventory_Content" + i).gameObject.AddComponent<UI_Inventory_Content>();
                contents.Add(itemContent);
            }
            itemContent.InitComponents();

            int nContentIndex = nRealIndex * 4 + i;
            itemContent.m_nContentIndex = nContentIndex;

            // Slots past the end of the sorted list are cleared with null data and no click
            // handler, which leaves empty cells at the tail of the grid.
            if (nContentIndex < m_currentSortedItems.Count) {
                ItemData itemData = m_currentSortedItems[nContentIndex];
                // The lambda captures this iteration's itemData, so each slot reports its own item
                // to the click callback.
                itemContent.Init(itemData, delegate {
                    m_callbackClickInven(itemData);
                });
            } else {
                itemContent.Init(null, null);
            }
        }
    }


    /// <summary>
    /// Picks the manager's list for the tab, sorts it, drops excluded items and refills every
    /// recorded slot by its stored content index. A tab value outside the five cases leaves items
    /// null and m_currentSortedItems unchanged.
    /// </summary>
    void SetTable(eTAB eState, InventoryManager.eSORT eSort, KSPopupList.eVECTOR eVector) {
        List<ItemData> items = null;//eSort에 따라 정렬 될 아이템 리스트
        if (eState == eTAB.JEWEL) {
            items = InventoryManager.instance.Jewels;
        } else if (eState == eTAB.WEAPON) {
            items = InventoryManager.instance.WeaponsWithOutEquiped;
        } else if (eState == eTAB.DEFENCE) {
            items = InventoryManager.instance.DefencesWithOutEquiped;
        } else if (eState == eTAB.ACCESSORY) {
            items = InventoryManager.instance.AccessoriesWithOutEquiped;
        } else if (eState == eTAB.ETC) {
            items = InventoryManager.instance.EtcsWithOutEquiped;
        }

        //무기, 방어구, 액세서리 탭은 등급순과 기본 정렬을 선택 할 수 있기 때문에 인덱스에 해당하는 아이템 리스트를 만든다.
        if (eState < eTAB.ETC) {
            m_currentSortedItems = InventoryManager.instance.GetSortedItem(eSort, eVector, items);//condition 정렬 리스트
        } else if (eState == eTAB.ETC) {//기타아이템은 그 이후로 생성된다.
            m_currentSortedItems = InventoryManager.instance.GetSortedItem(InventoryManager.eSORT.INDEX, eVector, items);//condition 정렬 리스트
        }


        // Removal happens after sorting, so excluded items never take a position; List.Remove
        // deletes only the first match for each entry.
        if (m_withoutItems != null) {
            for (int i = 0; i < m_withoutItems.Count; ++i) {
                m_currentSortedItems.Remove(m_withoutItems[i]);
            }
        }

        // Only components already recorded in contents are refilled; rows the table builds later
        // get their data from InitContent.
        for (int i = 0; i < contents.Count; ++i) {
            if (contents[i].m_nContentIndex < m_currentSortedItems.Count) {
                ItemData item = m_currentSortedItems[contents[i].m_nContentIndex];
                contents[i].Init(item, delegate {
                    m_callbackClickInven(item);
                });
            } else {
                contents[i].Init(null, null);
            }
        }
    }

    /// <summary>
    /// Hides all five sort popups, then shows the chosen tab's popup and re-runs its current sort
    /// callback, which ends in SetTable. ETC gets no sort button shown here.
    /// </summary>
    void ClickTab(eTAB eState) {
        m_plJewel.gameObject.SetActive(false);
        m_plWeapon.gameObject.SetActive(false);
        m_plDefence.gameObject.SetActive(false);
        m_plAccessory.gameObject.SetActive(false);
        m_plEtc.gameObject.SetActive(false);
        m_curTab = eState;

        switch (eState) {
            case eTAB.WEAPON: //무기
                m_plWeapon.gameObject.SetActive(true);
                // Running the current state callback keeps whatever sort entry and direction the
                // popup last had, instead of resetting to the default.
                m_plWeapon.CurrentPopupDatabase.RunCurrentStateCallBack();
                m_BtSort[(int)eTAB.WEAPON].gameObject.SetActive(true);
                break;

            case eTAB.DEFENCE: //방어구
                m_plDefence.gameObject.SetActive(true);
                m_plDefence.CurrentPopupDatabase.RunCurrentStateCallBack();
                m_BtSort[(int)eTAB.DEFENCE].gameObject.SetActive(true);
                break;

            case eTAB.ACCESSORY: //액세서리
                m_plAccessory.gameObject.SetActive(true);
                m_plAccessory.CurrentPopupDatabase.RunCurrentStateCallBack();
                m_BtSort[(int)eTAB.ACCESSORY].gameObject.SetActive(true);
                break;

            case eTAB.JEWEL: //보석
                m_plJewel.gameObject.SetActive(true);
                m_plJewel.CurrentPopupDatabase.RunCurrentStateCallBack();
                m_BtSort[(int)eTAB.JEWEL].gameObject.SetActive(true);
                break;

            case eTAB.ETC: //기타
                m_plEtc.gameObject.SetActive(true);
                m_plEtc.CurrentPopupDatabase.RunCurrentStateCallBack();
                break;
        }

        SetTablePosition();
        SoundManager.instance.PlayFx("Button_Positive_1", new Vector3(0, 0, 0));
    }

    /// <summary>
    /// Calls ResetPosition once per six slots using integer division: 60 slots give 10 calls, and
    /// fewer than 6 slots give none.
    /// </summary>
    public void SetTablePosition() {
        for (int i = 0; i < m_nTotalSlot / 6; ++i) {
            m_tableUtill.ScrollView.ResetPosition();
        }
    }

    void SetItemNumber(UILabel label) {
        int itemCount = InventoryManager.instance.GetCurrentInvenSlotCount();
        // The localized format takes the current used-slot count as {0} and the extended slot
        // total as {1}, for example "37/100".
        label.text = String.Format(CDataManager.m_LocalText["inven_num"], itemCount, UserManager.instance.m_CurPlayingCharInfo.m_ExtendInvenSlotCount);//"{0}/{1}";
    }


    /// <summary>
    /// Linear search; a null array counts as no option at all.
    /// </summary>
    bool IsOption(eOPTION[] eOptions, eOPTION eTarget) {
        if (eOptions == null) return false;

        for (int i = 0; i < eOptions.Length; ++i) {
            if (eOptions[i] == eTarget)
                return true;
        }
        return false;
    }

    //탭 초기화
    void InitTab(eOPTION[] eOptions, Callback_Tab callback) {
        // All five lookups assume the "UI_Tab" hierarchy exists; a missing child makes
        // GetComponent throw on the null Transform.
        m_tgWeapon = transform.Find("UI_Tab/UI_Weapon").GetComponent<UIToggle>();
        m_tgDefence = transform.Find("UI_Tab/UI_Defence").GetComponent<UIToggle>();
        m_tgAccessory = transform.Find("UI_Tab/UI_Accessory").GetComponent<UIToggle>();
        m_tgJewel = transform.Find("UI_Tab/UI_Jewel").GetComponent<UIToggle>();
        m_tgEtc = transform.Find("UI_Tab/UI_Etc").GetComponent<UIToggle>();

        //복귀창 확인
        if (InventoryManager.instance.m_SelTabOption == eOPTION.JEWEL) {
            m_tgJewel.startsActive = true;
        } else if (IsOption(eOptions, eOPTION.WEAPON)) {
            m_tgWeapon.startsActive = true;
        } else if (IsOption(eOptions, eOPTION.DEFENCE)) {
            m_tgDefence.startsActive = true;
        } else if (IsOption(eOptions, eOPTION.ACCESSORY)) {
            m_tgAccessory.startsActive = true;
        } else if (IsOption(eOptions, eOPTION.ETC)) {
            m_tgEtc.startsActive = true;
        }

        // UIToggle raises onChange both when a toggle turns on and when it turns off; the value
        // check makes only the newly selected tab run ClickTab and the optional callback.
        EventDelegate.Add(m_tgWeapon.onChange, delegate {
            if (m_tgWeapon.value) {
                ClickTab(eTAB.WEAPON);
                if (callback != null) callback(eTAB.WEAPON);
            }
        });

        EventDelegate.Add(m_tgDefence.onChange, delegate {
            if (m_tgDefence.value) {
                ClickTab(eTAB.DEFENCE);
                if (callback != null) callback(eTAB.DEFENCE);
            }
        });

        EventDelegate.Add(m_tgAccessory.onChange, delegate {
            if (m_tgAccessory.value) {
                ClickTab(eTAB.ACCESSORY);
                if (callback != null) callback(eTAB.ACCESSORY);
            }
        });

        EventDelegate.Add(m_tgJewel.onChange, delegate {
            if (m_tgJewel.value) {
                ClickTab(eTAB.JEWEL);
                if (callback != null) callback(eTAB.JEWEL);
            }
        });

        EventDelegate.Add(m_tgEtc.onChange, delegate {
            if (m_tgEtc.value) {
                ClickTab(eTAB.ETC);
                if (callback != null) callback(eTAB.ETC);
            }
        });

        // Each tab has its own "Sp_Block" overlay and "Sp_New" badge as children; SetTabState and
        // InitTabNewMark switch them.
        m_goBlock_Weapon = transform.Find("UI_Tab/UI_Weapon/Sp_Block").gameObject;
        m_goBlock_Defence = transform.Find("UI_Tab/UI_Defence/Sp_Block").gameObject;
        m_goBlock_Accessory = transform.Find("UI_Tab/UI_Accessory/Sp_Block").gameObject;
        m_goBlock_Jewel = transform.Find("UI_Tab/UI_Jewel/Sp_Block").gameObject;
        m_goBlock_Etc = transform.Find("UI_Tab/UI_Etc/Sp_Block").gameObject;

        m_isNew_Weapon = transform.Find("UI_Tab/UI_Weapon/Sp_New").gameObject;
        m_isNew_Defence = transform.Find("UI_Tab/UI_Defence/Sp_New").gameObject;
        m_isNew_Acc = transform.Find("UI_Tab/UI_Accessory/Sp_New").gameObject;
        m_isNew_Jewel = transform.Find("UI_Tab/UI_Jewel/Sp_New").gameObject;
        m_isNew_Etc = transform.Find("UI_Tab/UI_Etc/Sp_New").gameObject;

        // Runs after the block overlays are found, since SetTabState switches them.
        SetTabState(eOptions);
    }

    void InitTable() {
        // AddComponent adds a fresh KSTableUtil every time Init runs, so Init is meant to run once
        // per instance.
        m_tableUtill = transform.Find("UI_Table").gameObject.AddComponent<KSTableUtil>();
        // The table gets one row per four slots, rounded up. Example: 100 slots gives 25.
        m_tableUtill.SetInit(InitContent, (m_nTotalSlot + 3) / 4);
    }

    /// <summary>
    /// Each popup gets a "base" entry and, apart from etc, a "grade" entry; each entry carries an
    /// UP and a DOWN callback that call SetTable with the matching tab, sort and direction.
    /// </summary>
    void InitSort() {
        m_plWeapon = transform.Find("UI_Sort/UI_PopupList_Weapon").gameObject.AddComponent<KSPopupList>();
        List<KSPopupContentDataBase> popupDatabaseList = new List<KSPopupContentDataBase>();
        // The callbacks reach SetTable only when a tab or sort change runs them, so no slot is
        // filled at this point.
        popupDatabaseList.Add(new KSPopupContentDataBase(CDataManager.m_LocalText["sort_base"], true, delegate {
            SetTable(eTAB.WEAPON, InventoryManager.eSORT.DEFAULT, KSPopupList.eVECTOR.UP);
        }, delegate {
            SetTable(eTAB.WEAPON, InventoryManager.eSORT.DEFAULT, KSPopupList.eVECTOR.DOWN);
        }));
        popupDatabaseList.Add(new KSPopupContentDataBase(CDataManager.m_LocalText["sort_grade"], true, delegate {
            SetTable(eTAB.WEAPON, InventoryManager.eSORT.GRADE, KSPopupList.eVECTOR.UP);
        }, delegate {
            SetTable(eTAB.WEAPON, InventoryManager.eSORT.GRADE, KSPopupList.eVECTOR.DOWN);
        }));
        m_plWeapon.Init(popupDatabaseList, KSPopupList.eVECTOR.UP);


        m_plDefence = transform.Find("UI_Sort/UI_PopupList_Defence").gameObject.AddComponent<KSPopupList>();
        popupDatabaseList = new List<KSPopupContentDataBase>();
        popupDatabaseList.Add(new KSPopupContentDataBase(CDataManager.m_LocalText["sort_base"], true, delegate {
            SetTable(eTAB.DEFENCE, InventoryManager.eSORT.DEFAULT, KSPopupList.eVECTOR.UP);
        }, delegate {
            SetTable(eTAB.DEFENCE, InventoryManager.eSORT.DEFAULT, KSPopupList.eVECTOR.DOWN);
        }));
        popupDatabaseList.Add(new KSPopupContentDataBase(CDataManager.m_LocalText["sort_grade"], true, delegate {
            SetTable(eTAB.DEFENCE, InventoryManager.eSORT.GRADE, KSPopupList.eVECTOR.UP);
        }, delegate {
            SetTable(eTAB.DEFENCE, InventoryManager.eSORT.GRADE, KSPopupList.eVECTOR.DOWN);
        }));
        m_plDefence.Init(popupDatabaseList, KSPopupList.eVECTOR.UP);


        m_plAccessory = transform.Find("UI_Sort/UI_PopupList_Accessory").gameObject.AddComponent<KSPopupList>();
        popupDatabaseList = new List<KSPopupContentDataBase>();
        popupDatabaseList.Add(new KSPopupContentDataBase(CDataManager.m_LocalText["sort_base"], true, delegate {
            SetTable(eTAB.ACCESSORY, InventoryManager.eSORT.DEFAULT, KSPopupList.eVECTOR.UP);
        }, delegate {
            SetTable(eTAB.ACCESSORY, InventoryManager.eSORT.DEFAULT, KSPopupList.eVECTOR.DOWN);
        }));
        popupDatabaseList.Add(new KSPopupContentDataBase(CDataManager.m_LocalText["sort_grade"], true, delegate {
            SetTable(eTAB.ACCESSORY, InventoryManager.eSORT.GRADE, KSPopupList.eVECTOR.UP);
        }, delegate {
            SetTable(eTAB.ACCESSORY, InventoryManager.eSORT.GRADE, KSPopupList.eVECTOR.DOWN);
        }));
        m_plAccessory.Init(popupDatabaseList, KSPopupList.eVECTOR.UP);

        m_plJewel = transform.Find("UI_Sort/UI_PopupList_Jewel").gameObject.AddComponent<KSPopupList>();
        popupDatabaseList = new List<KSPopupContentDataBase>();
        popupDatabaseList.Add(new KSPopupContentDataBase(CDataManager.m_LocalText["sort_base"], true, delegate {
            SetTable(eTAB.JEWEL, InventoryManager.eSORT.DEFAULT, KSPopupList.eVECTOR.UP);
        }, delegate {
            SetTable(eTAB.JEWEL, InventoryManager.eSORT.DEFAULT, KSPopupList.eVECTOR.DOWN);
        }));
        popupDatabaseList.Add(new KSPopupContentDataBase(CDataManager.m_LocalText["sort_grade"], true, delegate {
            SetTable(eTAB.JEWEL, InventoryManager.eSORT.GRADE, KSPopupList.eVECTOR.UP);
        }, delegate {
            SetTable(eTAB.JEWEL, InventoryManager.eSORT.GRADE, KSPopupList.eVECTOR.DOWN);
        }));
        m_plJewel.Init(popupDatabaseList, KSPopupList.eVECTOR.UP);

        m_plEtc =  transform.Find("UI_Sort/UI_PopupList_Etc").gameObject.AddComponent<KSPopupList>();
        popupDatabaseList = new List<KSPopupContentDataBase>();
        popupDatabaseList.Add(new KSPopupContentDataBase(CDataManager.m_LocalText["sort_base"], true, delegate {
            SetTable(eTAB.ETC, InventoryManager.eSORT.DEFAULT, KSPopupList.eVECTOR.UP);
        }, delegate {
            SetTable(eTAB.ETC, InventoryManager.eSORT.DEFAULT, KSPopupList.eVECTOR.DOWN);
        }));
        //기타는 기본만 있다. 
        m_plEtc.Init(popupDatabaseList, KSPopupList.eVECTOR.UP);
    }

    //인벤토리 아이템 선택 팝업
    public void InitTabWeapon() {
        // Group toggles normally refuse to leave none on; allowing none while the values are
        // forced keeps the assignments from being blocked, and the rule is restored right after.
        InitTabToggle(true);
        m_tgWeapon.value = true;
        m_tgDefence.value = false;
        m_tgAccessory.value = false;
        m_tgJewel.value = false;
        m_tgEtc.value = false;
        InitTabToggle(false);

        SetActiveTab(eOPTION.WEAPON);
        // ClickTab is also called directly, so the weapon table is refreshed even when the toggle
        // was already on and setting it raised no change event.
        ClickTab(eTAB.WEAPON);
        SetItemNumber(m_lbItemNumber);
    }

    /// <summary>
    /// 인벤토리 슬롯 확장 버튼 노출/비노출
    /// </summary>
    public void SetActiveExtendButton() {


        // The extend button hides once the number of extensions done reaches the restriction
        // table's count, read at row 0.
        if (UserManager.instance.m_CurPlayingCharInfo.m_ExtendInvenCount >= CExcelData_RESTRICTION_DATA.instance.RESTRICTION_DATABASE_GetADD_INVEN_COUNT(0)) {
            m_ExtendInvenSlotObj.SetActive(false);
        } else {
            m_ExtendInvenSlotObj.SetActive(true);
        }
    }

    /// <summary>
    /// Applies the same none-allowed flag to all five tab toggles; InitTabWeapon sets it to true
    /// only while it forces values.
    /// </summary>
    public void InitTabToggle(bool OptionCanBeNone) {
        m_tgWeapon.optionCanBeNone = OptionCanBeNone;
        m_tgDefence.optionCanBeNone = OptionCanBeNone;
        m_tgAccessory.optionCanBeNone = OptionCanBeNone;
        m_tgJewel.optionCanBeNone = OptionCanBeNone;
        m_tgEtc.optionCanBeNone = OptionCanBeNone;
    }

    //소팅버튼은 한개만 활성화 한다 
    void SetSortButtons(bool bActive) {
        //각 버튼에 Index를 할당해서 버튼중 구분
        m_BtSort[((int)m_curTab)].gameObject.SetActive(bActive);
    }

    void InitSellButton(eOPTION[] eOptions) {

        m_BtSell = transform.Find("Bt_Sell").GetComponent<UIButton>();
        UILabel sellLabel = transform.Find("Bt_Sell/Label").GetComponent<UILabel>();

        // The whole-sell button is wired regardless of options, while the sell-select button below
        // gets a handler only when SELL is given.
        m_BtWholeSell = transform.Find("Bt_WholeSell").GetComponent<UIButton>();
        EventDelegate.Add(m_BtWholeSell.onClick, delegate {
            ClickWholeSell();
        });
        sellLabel.text = CDataManager.m_LocalText["sell_select"]; // "판매선택";

        m_BtDetSell = transform.Find("Bt_DetSell").GetComponent<UIButton>();
        UILabel detSellLabel = transform.Find("Bt_DetSell/Label").GetComponent<UILabel>();
        detSellLabel.text = CDataManager.m_LocalText["sell"]; // "판매";
  

        m_BtCancelSell = transform.Find("Bt_CancelSell").GetComponent<UIButton>();

        m_BtSort[(int)eTAB.WEAPON] = transform.Find("UI_Sort/UI_PopupList_Weapon/Bt_Base").GetComponent<UIButton>();
        m_BtSort[(int)eTAB.DEFENCE] = transform.Find("UI_Sort/UI_PopupList_Defence/Bt_Base").GetComponent<UIButton>();
        m_BtSort[(int)eTAB.ACCESSORY] = transform.Find("UI_Sort/UI_PopupList_Accessory/Bt_Base").GetComponent<UIButton>();
        m_BtSort[(int)eTAB.JEWEL] = transform.Find("UI_Sort/UI_PopupList_Jewel/Bt_Base").GetComponent<UIButton>();
        m_BtSort[(int)eTAB.ETC] = transform.Find("UI_Sort/UI_PopupList_Etc/Bt_Base").GetComponent<UIButton>();


        // All five sort buttons start hidden, then SetSortButtons shows only the current tab's
        // one.
        for (int i = 0; i < m_BtSort.Length; i++) {
            m_BtSort[i].gameObject.SetActive(false);
        }

        m_BtSell.gameObject.SetActive(true);
        m_BtWholeSell.gameObject.SetActive(true);
        m_BtDetSell.gameObject.SetActive(false);
        m_BtCancelSell.gameObject.SetActive(false);

        SetSortButtons(true);

        if (IsOption(eOptions, eOPTION.SELL)) {
            // EventDelegate.Set replaces any earlier handlers, so calling Init again does not add
            // a second sell-select handler.
            EventDelegate.Set(m_BtSell.onClick, delegate {
                ClickSelectedSell();
            });
        }
    }

    //소유갯수 
    void InitExtand(eOPTION[] eOptions) {
        // The owned-count panel is active exactly when POSSESSION_NUMBER is among the options.
        bool bActive = true;

        m_lbItemNumber = transform.Find("UI_Extend/Sprite/Lb_Number").GetComponent<UILabel>();
        SetItemNumber(m_lbItemNumber);

        GameObject goUIExtend = transform.FindChild("UI_Extend").gameObject;
        goUIExtend.SetActive(IsOption(eOptions, eOPTION.POSSESSION_NUMBER) == bActive);
    }

    void InitInventorySlotPurchase() {
        Transform xTransformButton = null;
        Transform xTransformPopup = null;
        Transform xTransformTitle = null;
        Transform xTransformButtons = null;
        UIButton xUIButton = null;
        UILabel xUILabel = null;



        //인벤토리 슬롯 구매 활성화 버튼
        xTransformButton = transform.Find("UI_Extend/Bt_PurchaseInventorySlot");
        // Kept so SetActiveExtendButton can hide this button once extensions reach their limit.
        m_ExtendInvenSlotObj = xTransformButton.gameObject;
        xUIButton = xTransformButton.GetComponent<UIButton>();
        EventDelegate.Set(xUIButton.onClick, delegate {
            ClickInventorySlotPurchase();
        });

        //팝업
        xTransformPopup = transform.Find("UI_PurchaseInventorySlotPopup");
        m_kInventorySlotPurchasePopupObject = xTransformPopup.gameObject;
        // The purchase popup starts hidden; ShowInventorySlotPurchasePopup is the only place that
        // shows or hides it.
        m_kInventorySlotPurchasePopupObject.SetActive(false);

        //팝업 버튼
        xTransformButtons = xTransformPopup.Find("Buttons");
        //[Left]
        xTransformButton = xTransformButtons.Find("Bt_Left");
        xUIButton = xTransformButton.GetComponent<UIButton>();
        EventDelegate.Set(xUIButton.onClick, delegate {
            // The left button passes true, meaning cancel: PurchaseInventorySlot only closes the
            // popup.
            PurchaseInventorySlot(true);
        });
        xTransformButton = xTransformButton.Find("Lb_Left");
        xUILabel = xTransformButton.GetComponent<UILabel>();
        xUILabel.text = CDataManager.m_LocalText["cancel"];

        //[Right]
        xTransformButton = xTransformButtons.Find("Bt_Right");
        xUIButton = xTransformButton.GetComponent<UIButton>();
        EventDelegate.Set(xUIButton.onClick, delegate {
            // The right button passes false, which runs the cash check and the purchase request.
            PurchaseInventorySlot(false);
        });
        xTransformButton = xTransformButton.Find("Lb_Right");
        xUILabel = xTransformButton.GetComponent<UILabel>();
        xUILabel.text = CDataManager.m_LocalText["buy"];

        //팝업 타이틀
        xTransformTitle = xTransformPopup.Find("Title");
        //[Title]
        xTransformButton = xTransformTitle.Find("Label");
        xUILabel = xTransformButton.GetComponent<UILabel>();
        xUILabel.text = CDataManager.m_LocalText["inventorySlotPurchase"];
        //[SlotCount]
        xTransformButton = xTransformTitle.Find("Label_SlotCount");
        m_kInventorySlotCount = xTransformButton.GetComponent<UILabel>();

        //팝업 코스트
        xTransformButton = xTransformButtons.Find("Bt_Right");
        xTransformButton = xTransformButton.Find("Cost");
        xTransformButton = xTransformButton.Find("Lb_Value");
        m_kInventorySlotPurchaseCost = xTransformButton.GetComponent<UILabel>();
        // The cost label is filled now and refreshed again on each open, since the price depends
        // on the extension count at that moment.
        int nValue = GetPayCashOnInvenExtend();
        SetInventorySlotPurchaseCost(nValue);

        SetActiveExtendButton();
    }

    /// <summary>
    /// The price grows with each extension and stops at a cap: price = (extensions done + 1) ×
    /// per-step cash, limited to count limit × per-step cash. With 50 cash per step and a limit of
    /// 5, two extensions give 150, and six give 350, which is capped to 250.
    /// </summary>
    int GetPayCashOnInvenExtend() {
        int nExtendCount = (int)UserManager.instance.m_CurPlayingCharInfo.m_ExtendInvenCount;// 현재 인벤토리 슬롯 확장을 한 횟수
        int nPayCash = (((nExtendCount + 1) * CExcelData_RESTRICTION_DATA.instance.RESTRICTION_DATABASE_GetADD_INVEN_CASH(0)));
        int nPayCashLimit = CExcelData_RESTRICTION_DATA.instance.RESTRICTION_DATABASE_GetADD_INVEN_COUNT_LIMIT(0) * CExcelData_RESTRICTION_DATA.instance.RESTRICTION_DATABASE_GetADD_INVEN_CASH(0);
        if (nPayCash >= nPayCashLimit) {
            nPayCash = nPayCashLimit;
        }

        return nPayCash;
    }

    /// <summary>
    /// Badges are cleared first, then each tab's badge is turned on if any item in its list has
    /// itemIsNew set; the scan stops at the first match.
    /// </summary>
    void InitTabNewMark() {
        m_isNew_Weapon.SetActive(false);
        m_isNew_Defence.SetActive(false);
        m_isNew_Acc.SetActive(false);
        m_isNew_Jewel.SetActive(false);
        m_isNew_Etc.SetActive(false);

        //무기
        for (int i = 0; i < InventoryManager.instance.WeaponsWithOutEquiped.Count; ++i) {
            if (InventoryManager.instance.WeaponsWithOutEquiped[i].itemIsNew) {
                m_isNew_Weapon.SetActive(true);
                break;
            }
        }

        //방어구
        for (int i = 0; i < InventoryManager.instance.DefencesWithOutEquiped.Count; ++i) {
            if (InventoryManager.instance.DefencesWithOutEquiped[i].itemIsNew) {
                m_isNew_Defence.SetActive(true);
                break;
            }
        }

        //악세서리
        for (int i = 0; i < InventoryManager.instance.AccessoriesWithOutEquiped.Count; ++i) {
            if (InventoryManager.instance.AccessoriesWithOutEquiped[i].itemIsNew) {
                m_isNew_Acc.SetActive(true);
                break;
            }
        }

        //보석
        for (int i = 0; i < InventoryManager.instance.Jewels.Count; ++i) {
            if (InventoryManager.instance.Jewels[i].itemIsNew) {
                m_isNew_Jewel.SetActive(true);
                break;
            }
        }

        //기타
        for (int i = 0; i < InventoryManager.instance.EtcsWithOutEquiped.Count; ++i) {
            if (InventoryManager.instance.EtcsWithOutEquiped[i].itemIsNew) {
                m_isNew_Etc.SetActive(true);
                break;
            }
        }


    }

    /// <summary>
    /// Checks the user's cash against the current price, then shows either a confirmation popup
    /// that sends the extend request or a popup that leads to the cash shop.
    /// </summary>
    void ClickInvenSlotExtend() {
        int cash = GetPayCashOnInvenExtend();

        if (UserManager.instance.cash >= cash) { //캐쉬가 충분하면
            string message = String.Format("인벤토리 슬롯을 10개 더 구매하시겠습니까?" + "\n\n" + "[2fc7e2]루비 {0}[-]이(가) 소모됩니다.", cash);
            PopupManager.instance.ShowPopupTwoButton(message, CDataManager.m_LocalText["cancel"], CDataManager.m_LocalText["ok"], null, delegate {
                ClickConfirm();
            }, string.Empty);
        } else { //캐쉬가 부족하면
            PopupManager.instance.ShowPopupTwoButton("소지 CASH가 부족합니다.\n상점으로 이동하여 CASH를 구입 하시겠습니까?", CDataManager.m_LocalText["cancel"], CDataManager.m_LocalText["ok"], null, delegate {
                ClickGoShop();
            }, string.Empty);
        }
    }

    /// <summary>
    /// Opens the shop on its cash page if it is hidden, or switches an open shop to that page.
    /// </summary>
    void ClickGoShop() {
        if (!InGameManager.instance.m_uiShop.gameObject.activeSelf) {
            InGameManager.instance.m_uiShop.Show(UI_Shop.eSTATE.CASH);
        } else {
            InGameManager.instance.m_uiShop.SetState(UI_Shop.eSTATE.CASH);
        }
    }

    /// <summary>
    /// Only sends the request; the slot count and label change when the reply is handled elsewhere,
    /// for example through RefreshExtend.
    /// </summary>
    void ClickConfirm() {
        NetworkManager.instance.networkSender.SendExtendInvenSlotReq();
    }

    /// <summary>
    /// Enters selling mode: swaps the select/whole-sell pair for the confirm/cancel pair, hides
    /// every sort button and sets the manager's mode to SELLING. EventDelegate.Set replaces the
    /// handlers, so repeated entries don't stack them.
    /// </summary>
    void ClickSelectedSell() {

        m_BtSell.gameObject.SetActive(false);
        m_BtWholeSell.gameObject.SetActive(false);
        m_BtDetSell.gameObject.SetActive(true);
        m_BtCancelSell.gameObject.SetActive(true);

        for (int i = 0; i < m_BtSort.Length; i++) { //소팅버튼 끔
            m_BtSort[i].gameObject.SetActive(false);
        }

        InventoryManager.instance.m_InvenMode = InventoryManager.eINVEN_MODE.SELLING;
        EventDelegate.Set(m_BtDetSell.onClick, delegate {
            ClickDetermineSell();
        });

        EventDelegate.Set(m_BtCancelSell.onClick, delegate {
            ClickCancelSell();
        });
    }

    void ClickDetermineSell() {

        // With no items and no materials selected, a notice popup opens instead of a request, and
        // its OK button closes the inventory popup.
        if (InventoryManager.instance.m_selectedItems.Count == 0 && InventoryManager.instance.m_selectedMaterials.Count == 0) {
            UI_Inventory inventoryScene = (UI_Inventory)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Inventory);
            inventoryStep = 1;
            PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["selecItem_msg"], CDataManager.m_LocalText["ok"], delegate {
                inventoryScene.ClickPopupClose();
            },false);
        } else {
            // Both selection lists are sent as they are; they are cleared only by ClickCancelSell,
            // not here.
            NetworkManager.instance.networkSender.SendSellItemReq(InventoryManager.instance.m_selectedItems, InventoryManager.instance.m_selectedMaterials);
        }
    }

    /// <summary>
    /// Closes through the inventory scene's ClickPopupClose; the cast assumes SceneManager returns
    /// a UI_Inventory for that key.
    /// </summary>
    public void ClickCancel() {
        UI_Inventory inventoryScene = (UI_Inventory)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Inventory);
        inventoryScene.ClickPopupClose();
    }

    /// <summary>
    /// Adds every item in the current tab's list, which already lacks excluded items. ETC-kind
    /// items are always added as materials; other items only when unlocked, in NORMAL state and
    /// with owner -1. Existing selections are kept and added to.
    /// </summary>
    void ClickWholeSell() {
        for (int i = 0; i < m_currentSortedItems.Count; ++i) {
            if (m_currentSortedItems[i].ItemKind == ItemData.eITEM_KIND.ETC) {
                InventoryManager.instance.m_selectedMaterials.Add(m_currentSortedItems[i]);
            } else {
                if (m_currentSortedItems[i].itemIsLock == false && m_currentSortedItems[i].m_eState == blame_messages.ItemStatus.NORMAL && (int)m_currentSortedItems[i].m_ItemOwner == -1) {
                    InventoryManager.instance.m_selectedItems.Add(m_currentSortedItems[i]);
                }
            }
        }

        // A request is sent if either list ends non-empty; otherwise a notice popup opens, whose
        // OK closes the inventory popup.
        if (InventoryManager.instance.m_selectedItems.Count > 0 || InventoryManager.instance.m_selectedMaterials.Count > 0) {
            NetworkManager.instance.networkSender.SendSellItemReq(InventoryManager.instance.m_selectedItems, InventoryManager.instance.m_selectedMaterials);
        } else {
            inventoryStep = 1;
            UI_Inventory inventoryScene = (UI_Inventory)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Inventory);
            PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["noselect_sell"], CDataManager.m_LocalText["ok"], delegate {
                inventoryScene.ClickPopupClose();
            },false);
        }
    }

    //- 인벤토리 슬롯 구매 팔로필 로직 추가
    void ClickInventorySlotPurchase() {
        // The price is computed again on each open because it grows after each extension.
        int nValue = GetPayCashOnInvenExtend();

        SetInventorySlotCount();
        SetInventorySlotPurchaseCost(nValue);
        ShowInventorySlotPurchasePopup(true);
    }

    void SetInventorySlotCount() {

        // Shows the current total and the total after one more extension, for example 50 and 10
        // more gives "50 > [00ff00]60[-]", where the bracket tags are NGUI colour markup.
        long nCount = UserManager.instance.m_CurPlayingCharInfo.m_ExtendInvenSlotCount;
        long nCount2 = nCount + CExcelData_RESTRICTION_DATA.instance.RESTRICTION_DATABASE_GetADD_INVEN_SLOT(0);

        m_kInventorySlotCount.text = string.Format("{0} > [00ff00]{1}[-]", nCount, nCount2);
    }
    /// <summary>
    /// 인벤토리 슬롯 구매 팝업 좌하단 보석갯수 셋팅
    /// </summary>
    /// <param name="nValue">책정된 보석 갯수</param>
    void SetInventorySlotPurchaseCost(int nValue) {
        // Writes only the number; the label's object holds the cost display.
        m_kInventorySlotPurchaseCost.text = string.Format("{0}", nValue);
    }

    /// <summary>
    /// Besides showing or hiding the popup, sets inventoryStep to 1 while it is open and 0 when it
    /// closes.
    /// </summary>
    void ShowInventorySlotPurchasePopup(bool bVisible = true) {
        if (bVisible) {
            inventoryStep = 1;
        } else {
            inventoryStep = 0;
        }
        m_kInventorySlotPurchasePopupObject.SetActive(bVisible);
    }

    void PurchaseInventorySlot(bool bCancel = false) {
        // The popup closes first for both buttons, so a cancel does nothing else.
        ShowInventorySlotPurchasePopup(false);

        if (bCancel == false) {
            int nValue = GetPayCashOnInvenExtend();
            // The cash check is done locally against the same price the popup showed; if it fails,
            // a popup offers the cash shop instead of sending a request.
            if (UserManager.instance.cash >= nValue) { //캐쉬가 충분하면
                NetworkManager.instance.networkSender.SendExtendInvenSlotReq();
            } else {
                PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["not_enough_gem"], CDataManager.m_LocalText["ok"], delegate {
                    UI_Menu.GotoShop(UI_Shop.eSTATE.CASH);
                }, false);
            }
        }
    }

    public void RemoveItemInLocalDB_Inventory(ItemData itemData) {
        // Removes a count of 1 of the given item from InventoryManager.
        InventoryManager.instance.InventoryItemRemove(itemData, 1);
    }

    public void SetGoodsData(long price) {
        // Passes the price straight to UserManager.SetGoods as a GOLD amount.
        UserManager.instance.SetGoods(blame_messages.RewardType.GOLD, price);
    }

    public void ShowSoldPopup(long gainGold) {
        UI_Inventory inventoryScene = (UI_Inventory)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Inventory);
        // Two localized strings are joined with a newline and used as one format, with the gold
        // shortened by UI_Menu.NumToUnitStr as {0}.
        string msg = string.Format(CDataManager.m_LocalText["sold_msg"] + "\n" + CDataManager.m_LocalText["rebirth_reward_0"], UI_Menu.NumToUnitStr(gainGold));

        PopupManager.instance.ShowPopupOneButton(msg, CDataManager.m_LocalText["ok"], delegate {
            inventoryScene.ClickPopupClose();
        },false);

        // The sell mode reset and the scene refresh run right away, without waiting for the OK
        // button.
        inventoryScene.InitSellMode();
        inventoryScene.Refresh();
    }

    /// <summary>
    /// Leaves sell mode: restores the select and whole-sell buttons and the current tab's sort
    /// button, unchecks slots, clears both selection lists and sets the mode back to NORMAL.
    /// </summary>
    public void ClickCancelSell() {

        m_BtSell.gameObject.SetActive(true);
        m_BtWholeSell.gameObject.SetActive(true);
        m_BtDetSell.gameObject.SetActive(false);
        m_BtCancelSell.gameObject.SetActive(false);
        SetSortButtons(true);


        //선택한 아이템들 체크박스 초기화
        for (int i = 0; i < InventoryManager.instance.m_selectedItems.Count; i++) {
            for (int j = 0; j < contents.Count; j++) {
                UI_Inventory_Content slot = contents[j];
                if (slot.item == InventoryManager.instance.m_selectedItems[i]) {
                    slot.SetCheck(false);
                }
            }
        }

        InventoryManager.instance.m_selectedMaterials.Clear();
        InventoryManager.instance.m_selectedItems.Clear();
        InventoryManager.instance.m_InvenMode = InventoryManager.eINVEN_MODE.NORMAL;
    }

    #endregion


}
