/*
 * Runs the in-game shop panel. Awake builds one tab and one table for each eSTATE value and clones
 * a content cell for each visible ShopData row. It also indexes real-money rows both by shop
 * type/order and by product id. Show slides the panel in and selects a tab; after the tween it
 * asks the store for purchases it still reports, and SetState and RefreshShopContents bind every
 * cell to current user data with ClickBuy as its handler. ClickBuy checks affordability and, for
 * real-money items, queries and buys through IAPMgr, after which NetBuy sends a receipt check and
 * the server request while WaitForNetResult polls the static PurchaseState until COMPLETE or 60
 * seconds. ApplyValue applies a confirmed purchase, and static helpers price, name and describe
 * rows and compute potion cool-downs.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;
using SOLVITIX;

/// <summary>
/// Awake stores the instance in m_Instance, so Instance returns whichever shop woke last.
/// </summary>
public class UI_Shop : BaseUIComponent
{
    /// <summary>
    /// Tab ids. Value i matches the Tg_Tab{i} button, the Table{i} table and the i-th name in
    /// Awake's strStateNames, so reordering members means reordering those too. MAX is both the tab
    /// count and the 'no tab yet' value.
    /// </summary>
    public enum eSTATE : byte
    {
        STAT_ITEM = 0,
        MAGIC_ITEM,
        PACKAGE,
        CASH,
        GACHA,
        FIXED_PRICE,
        MAX,
    };
    /// <summary>
    /// Starts at MAX so the first SetState call always differs from it and triggers
    /// RefreshShopContents.
    /// </summary>
    private eSTATE m_eSTATE = eSTATE.MAX;
    
    /// <summary>
    /// Filled in Awake in tab order: m_btTabs[i], m_goActiveTabs[i] and m_goTables[i] all belong to
    /// tab i, and SetState walks all three by m_btTabs.Count.
    /// </summary>
    public List<UIButton> m_btTabs = new List<UIButton>();
    private List<GameObject> m_goActiveTabs = new List<GameObject>();
    private List<GameObject> m_goTables = new List<GameObject>();
    /// <summary>
    /// Cells per tab, filled once in Awake, partly by UI_Gacha and UI_FixedPrice, which are handed
    /// this dictionary. RefreshShopContents binds cell i to the i-th row GetShopDatas returns for
    /// that tab.
    /// </summary>
    public Dictionary<eSTATE,List<UI_ShopContent>> m_ShopContents = new Dictionary<eSTATE,List<UI_ShopContent>>();

    /// <summary>
    /// Show tweens the panel from 1280 units to the left to END_POS, and Hide tweens it back.
    /// </summary>
    private readonly Vector3 START_POS = new Vector3(-1280.0f, 0.0f, 0.0f);
    private readonly Vector3 END_POS = Vector3.zero;

    /// <summary>
    /// Public list of store product identifiers; this class resolves product ids through
    /// m_dicProductID and m_dicProductData, which are built from ShopData.
    /// </summary>
    public static string[] PRODUCT_IDS = {   
                                            "dontstoprpg.gem.15000",
                                            "dontstoprpg.gem.4000",
                                            "dontstoprpg.gem.1200",
                                            "dontstoprpg.gem.550",
                                            "dontstoprpg.gem.110",
                                            "1st_gem_package",
                                            "dontstoprpg.pkg.battle",
                                            "dontstoprpg.pkg.starter",
                                            "dontstoprpg.pkg.master",
                                            "dontstoprpg.pkg.premium",
                                            "dontstoprpg.pkg.event3",
                                            "dontstoprpg.pkg.event4",
                                            "dontstoprpg.fpkg.speed3x",
                                            "dontstoprpg.fpkg.power3x",
                                            "dontstoprpg.fpkg.speed3xlight",
                                            "dontstoprpg.fpkg.power3xlight",
    };

    // NONE << READY(클릭) << WAITING(구글영수증 끊었을때~ 서버 결제처리까지) << COMPLETE(서버로부터 결제처리받은 것에 따라 아이템 지급)
    public enum ePURCHASE_STATE
    {
        /// <summary>
        /// Ordered so WaitForNetResult can loop while the state is &lt;= WAITING; only COMPLETE
        /// ends that wait without a timeout.
        /// </summary>
        NONE = 0,
        READY,
        WAITING,
        COMPLETE
    }

    // readonly variables
    private const float NET_WAIT_SEC = 60.0f;
    private const int SIDX_PACKAGE = 6;
    private const int SIDX_FPACKAGE = 6;
    /// <summary>
    /// Sentinel value: MakeProduct skips rows whose Google product id equals it, and NetBuy passes
    /// it as filler for receipt fields that do not apply.
    /// </summary>
    private const string INVALID_PRODUCTID = "NONE";

    /// <summary>
    /// Built by MakeProduct; ClickBuy and ApplyValue use it through GetProductID to turn a row into
    /// its store product id.
    /// </summary>
    private Dictionary<ShopData.eNSHOP_TYPE, Dictionary<int, string>> m_dicProductID;  // eNSHOP_TYPE과 Index에 따라 ProductID를 찾는다.
    /// <summary>
    /// Its keys are also the full product list sent to the store by the parameterless
    /// QueryInventory.
    /// </summary>
    private Dictionary<string,ShopData> m_dicProductData;  // 클릭시 ProductID로 구매 데이터를 찾는다.

    // Cached Component
    private TweenPosition m_TweenPosition;

    // FirstPurchaseEvent 관련
    private UILabel m_lbFirstPurchaseEventInfo;
    /// <summary>
    /// Standalone cell in the gem table for the CASH row with ItemLimit 4. It is not in
    /// m_ShopContents and only RefreshFirstPurchaseEvent binds it.
    /// </summary>
    private UI_ShopContent m_ShopContentFirstPurchaseEvent = null;

    /// <summary>
    /// Set from outside this class. When true, Hide's completion shows the revive popup instead of
    /// restoring auto-save and hidden UI, then clears the flag.
    /// </summary>
    public bool bFromDeath = false;

    // 결제 창 떳을때 상품 데이터
    private ShopData m_PurchaseShopData = null;

    /// <summary>
    /// Gem table grid; Show moves the Tapjoy free-gem block into it as the first child.
    /// </summary>
    private UIGrid m_uiGridGem = null;

    private Transform m_tfTapjoyFreeGem = null;
    /// <summary>
    /// Free-gem balance last read by CheckTapjoyFreeGem; SendSpendTapjoyFreeGem spends exactly this
    /// amount.
    /// </summary>
    private int m_TapjoyGem = 0;

    //가챠연출 관련
    private UI_Gacha m_kUiGacha;

    /// <summary>
    /// Created in Awake for the FIXED_PRICE tab, which lays out its own cells from the rows.
    /// </summary>
    private UI_FixedPrice m_kFixedPrice = null;

    private bool m_bActive;

    /// <summary>
    /// Receipt of the purchase in progress. ClickBuy replaces it with an empty object, a successful
    /// store purchase replaces it with the store's record, and CheckBuy sets it to each pending
    /// item. NetBuy and GoogleReceiptRequest read its originalJson, signature, productId and
    /// purchaseToken.
    /// </summary>
    public SOLVITIX.IAPMgr.PurchaseInfo PurchaseInfo {  get; private set; }
    /// <summary>
    /// Static, so every user of UI_Shop sees the same state; ClickBuy refuses a new purchase while
    /// it is READY or WAITING.
    /// </summary>
    public static ePURCHASE_STATE PurchaseState { get; set; }
    /// <summary>
    /// When true, ApplyValue refreshes without the purchase-complete popup. Store queries set it so
    /// that restored purchases are applied quietly.
    /// </summary>
    public static bool IsSilence { get; private set; }

    // Static variables
    private static UI_Shop m_Instance = null;
    /// <summary>
    /// Null until some shop's Awake has run.
    /// </summary>
    public static UI_Shop Instance { get { return m_Instance; } }

    public eSTATE STATE { get { return m_eSTATE; } }

    public UI_Gacha UiGacha  {  get { return m_kUiGacha; }  }
    
    /// <summary>
    /// Awake sets this to false, so ApplyValue's popup only hides the shop if a subclass sets it
    /// back to true.
    /// </summary>
    protected bool IsAutoHide = true;

    /// <summary>
    /// Receipt-check result forwarded to the server. It is -1 until GoogleReceiptRequest parses a
    /// response, and each real-money NetBuy resets it to -1.
    /// </summary>
    public int m_ResponseValue = -1;

    /// <summary>
    /// Builds the whole shop once while the object is still active, then deactivates it. The order
    /// matters: cells are cloned from templates that must already carry UI_ShopContent and must
    /// still be active when copied.
    /// </summary>
    void Awake()
    {
        IsAutoHide = false;

        m_Instance = this;
        bFromDeath = false;

        // The child paths below are fixed prefab names; a renamed child makes FindChild return
        // null and the following call throw.
        Transform tfPanelTransform = transform.FindChild("Panel");
        Transform tfTabTransform = tfPanelTransform.FindChild("UI_Tab");
        Transform tfScrollViewTransform = tfPanelTransform.FindChild("UI_ScrollView");

        // Initialize common widgets
        UIButton btCancel = transform.FindChild("Bt_Close").GetComponent<UIButton>();
        // EventDelegate.Set replaces the button's existing onClick handlers instead of adding to
        // them.
        EventDelegate.Set(btCancel.onClick, new EventDelegate.Callback(ClickClose));

        // The tween moves the Panel child, which Show and Hide slide between START_POS and
        // END_POS.
        m_TweenPosition = UI_Menu.GetTweener<TweenPosition>(tfPanelTransform.transform);

        Transform tfMenuTitle = tfPanelTransform.FindChild("UI_Title");
        var kShopUILabelSet = tfMenuTitle.gameObject.AddComponent<UI_MenuTitle>();

        // 체력, PC등 일반적인 상점 Table1
        {
            kShopUILabelSet.Set(CDataManager.m_LocalText["vendor_en"], CDataManager.m_LocalText["vendor"], false, false);
            
            // 소환수 업그레이드 안내  summon_upgrade summon_shop_info go_direct
            {
                // Summon info block: localized labels plus a button that jumps to the pet screen
                // through ClickPetLink.
                Transform tfSummonContents = tfScrollViewTransform.FindChild("Table0/Summon/SummonContents");

                UILabel lbTitle = tfSummonContents.FindChild("Lb_name").GetComponent<UILabel>();
                lbTitle.text = CDataManager.m_LocalText["summon_upgrade"];

                UILabel lbInfo = tfSummonContents.FindChild("Lb_info").GetComponent<UILabel>();
                lbInfo.text = CDataManager.m_LocalText["summon_shop_info"];

                UILabel lbButton = tfSummonContents.FindChild("Button/Label").GetComponent<UILabel>();
                lbButton.text = CDataManager.m_LocalText["go_direct"];
                
                UIButton btButton = tfSummonContents.FindChild("Button").GetComponent<UIButton>();
                EventDelegate.Set(btButton.onClick, new EventDelegate.Callback(ClickPetLink));
            }

            // The free-gem block starts under Panel; Show moves it into the gem grid the first
            // time the shop opens.
            m_tfTapjoyFreeGem = tfPanelTransform.FindChild("TapjoyContents");

            // Update Tapjoy Offerwall UI
            {
                UILabel lbTitle = m_tfTapjoyFreeGem.FindChild("Lb_name").GetComponent<UILabel>();
                lbTitle.text = CDataManager.m_LocalText["free_gem"];
                
                UILabel lbBenefit = m_tfTapjoyFreeGem.FindChild("Benefit/Label").GetComponent<UILabel>();
                lbBenefit.text = CDataManager.m_LocalText["free_en"];
                
                UILabel lbButton = m_tfTapjoyFreeGem.FindChild("Button/Label").GetComponent<UILabel>();
                lbButton.text = CDataManager.m_LocalText["free_charge"];
                
                UIButton btButton = m_tfTapjoyFreeGem.FindChild("Button").GetComponent<UIButton>();
                EventDelegate.Set(btButton.onClick, new EventDelegate.Callback(ClickTapjoyFreeGem));
            }

            // 젬 클 경우 테이블에 넣어줍니다.
            m_uiGridGem = tfScrollViewTransform.FindChild("Table3/ScrollView/UIGrid").GetComponent<UIGrid>();
        }

        // Template cell. UI_ShopContent is added before cloning so every Instantiate copy carries
        // it.
        GameObject goShopContentsBase = tfPanelTransform.FindChild("ShopContents").gameObject;
        goShopContentsBase.AddComponent<UI_ShopContent>();

        // Order must follow eSTATE: the name at index i labels tab i, on both its On and Off
        // labels.
        string[] strStateNames = { CDataManager.m_LocalText["rebirth_shop"], CDataManager.m_LocalText["magic_shop"], CDataManager.m_LocalText["pakage"], CDataManager.m_LocalText["gems"], CDataManager.m_LocalText["gacha"], CDataManager.m_LocalText["fixedPrice"] };

        UI_Shop.eSTATE eESTATE = eSTATE.STAT_ITEM;

        // One pass per tab, from 0 to MAX - 1. Each pass wires the tab button, creates the tab's
        // cell list, fills it and decides whether the table scrolls.
        for (int i = 0, _n = (int)eSTATE.MAX; i < _n; i++)
        {
            eESTATE = (UI_Shop.eSTATE)(byte)i;
            // Init tab
            {
                Transform tfTabTmp = tfTabTransform.FindChild("Tg_Tab" + i);
                m_goActiveTabs.Add(tfTabTmp.FindChild("On").gameObject);
                tfTabTmp.FindChild("On/Label").GetComponent<UILabel>().text = strStateNames[i];
                tfTabTmp.FindChild("Off/Label").GetComponent<UILabel>().text = strStateNames[i];

                m_btTabs.Add(tfTabTmp.GetComponent<UIButton>());

                // The delegate calls OnChangeTab by name with the loop index as its first
                // parameter, so tab button i opens eSTATE value i.
                EventDelegate evTab = new EventDelegate(this, "OnChangeTab");
                evTab.parameters[0].value = i;
                EventDelegate.Set(m_btTabs[i].onClick, evTab);
            }

            // Rows are read here only to size the tables; RefreshShopContents reads them again
            // later to bind current data.
            List<ShopData> kDatas = GetShopDatas(eESTATE);

            Transform tfTableTmp = tfScrollViewTransform.FindChild("Table" + i);
            m_goTables.Add(tfTableTmp.gameObject);

            UIScrollView uiScrollView = tfTableTmp.FindChild("ScrollView").GetComponent<UIScrollView>();
            UIGrid uiGrid = tfTableTmp.FindChild("ScrollView/UIGrid").GetComponent<UIGrid>();
            Transform tfShopContentsBase = goShopContentsBase.transform;
            Transform tfGridTransform = uiGrid.transform;

            // Each tab's list exists before the branches below, because InitPkgTable and the gacha
            // and fixed-price helpers add into it.
            m_ShopContents.Add(eESTATE, new List<UI_ShopContent>());            

            // PACKAGE, GACHA and FIXED_PRICE lay out their own cells. STAT_ITEM and the remaining
            // tabs (MAGIC_ITEM, CASH) clone the template once per row.
            if (eESTATE == eSTATE.PACKAGE)
            {
                InitPkgTable(tfTableTmp, kDatas);
            }
            else if (eESTATE == eSTATE.GACHA)
            {
                // The gacha helper builds its cells from the row count, registers them in
                // m_ShopContents and sets up its popup inside this table.
                m_kUiGacha = new UI_Gacha(eESTATE, gameObject.transform);
                m_kUiGacha.Init(tfTableTmp, kDatas.Count, m_ShopContents);
                m_kUiGacha.SetPopup(tfTableTmp);
            }
            else if (eESTATE == eSTATE.FIXED_PRICE)
            {
                m_kFixedPrice = new UI_FixedPrice(eESTATE, gameObject.transform);
                m_kFixedPrice.Init(tfTableTmp, kDatas, m_ShopContents);
            }
            else if (eESTATE == eSTATE.STAT_ITEM)
            {
                ShopData shopData = null;
                for (int j = 0; j < kDatas.Count; j++)
                {
                    shopData = kDatas[j];

                    // 초보자 패키지 팝업 
                    if (shopData.Index == 1101)
                    {
                        Transform tfEventPackTmp = tfTableTmp.FindChild("EventPackage_Popup");
                        tfEventPackTmp.gameObject.SetActive(false);
                        continue;
                    }

                    // Each clone is parented to the grid and reset to unit scale at the origin;
                    // the later UIGrid.Reposition lays the clones out.
                    tfShopContentsBase = GameObject.Instantiate<GameObject>(goShopContentsBase).transform;
                    tfShopContentsBase.name = "ShopContents" + j;
                    tfShopContentsBase.SetParent(tfGridTransform);
                    tfShopContentsBase.localScale = Vector3.one;
                    tfShopContentsBase.localPosition = Vector3.zero;

                    UI_ShopContent contents = tfShopContentsBase.GetComponent<UI_ShopContent>();
                    contents.SetScrollView(uiScrollView);

                    m_ShopContents[eESTATE].Add(contents);                    
                }
            }
            else
            {
                // MAGIC_ITEM and CASH get one cell per row, in row order.
                for (int k = 0; k < kDatas.Count; k++)
                {
                    tfShopContentsBase = GameObject.Instantiate<GameObject>(goShopContentsBase).transform;
                    tfShopContentsBase.name = "ShopContents" + k;
                    tfShopContentsBase.SetParent(tfGridTransform);
                    tfShopContentsBase.localScale = Vector3.one;
                    tfShopContentsBase.localPosition = Vector3.zero;

                    UI_ShopContent contents = tfShopContentsBase.GetComponent<UI_ShopContent>();
                    contents.SetScrollView(uiScrollView);

                    m_ShopContents[eESTATE].Add(contents);
                }
            }

            // Scrolling is turned off when every row fits: up to 3 rows for PACKAGE, GACHA and
            // FIXED_PRICE, 4 for CASH and 6 for the other tabs. For example, 5 gem rows keep CASH
            // scrolling while 4 do not.
            uiGrid.Reposition();
            uiScrollView.enabled = true;

            if (eESTATE == eSTATE.PACKAGE)
            {
                if( kDatas.Count <= 3)
                    uiScrollView.enabled = false;
            }
            else if (eESTATE == eSTATE.CASH)
            {
                if (kDatas.Count <= 4)
                    uiScrollView.enabled = false;
            }
            else if (eESTATE == eSTATE.GACHA)
            {
                if (kDatas.Count <= 3)
                    uiScrollView.enabled = false;
            }
            else if (eESTATE == eSTATE.FIXED_PRICE)
            {
                if (kDatas.Count <= 3)
                    uiScrollView.enabled = false;
            }
            else
            {
                if (kDatas.Count <= 6)
                    uiScrollView.enabled = false;
            }
        }

        // Base는 보지 않게
        goShopContentsBase.SetActive(false);

        // FirstPurchaseEvent (시간제한상품)
        m_ShopContentFirstPurchaseEvent = tfScrollViewTransform.FindChild("Table3/EventFirstPurchase").gameObject.AddComponent<UI_ShopContent>();
        // The first-purchase event cell lies outside the gem grid and is bound separately in
        // RefreshFirstPurchaseEvent.
        m_lbFirstPurchaseEventInfo = tfScrollViewTransform.FindChild("Table3/EventFirstPurchase/Lb_info").GetComponent<UILabel>();

        // Base는 보지 않게
        gameObject.SetActive(false);

        // 검색효율을 높이기 위해 Dictionary 준비
        MakeProduct();
    }
    
    // 패키지 상점 테이블의 UI를 정렬한다.
    private void InitPkgTable(Transform _table, int _list_cnt)
    {
        // Lays out _list_cnt package cells. The template itself becomes cell 0 and later cells are
        // clones of it, so the grid ends up with exactly _list_cnt cells.
        eSTATE eESTATE = eSTATE.PACKAGE;

        UIScrollView uiScrollView = _table.FindChild("ScrollView").GetComponent<UIScrollView>();
        UIGrid uiGrid = _table.FindChild("ScrollView/UIGrid").GetComponent<UIGrid>();
        Transform tfGridTransform = uiGrid.transform;
        GameObject goPkgCont = tfGridTransform.FindChild("PkgContents").gameObject;
        goPkgCont.AddComponent<UI_ShopPkgContents>();

        Transform tfPkgContents = goPkgCont.transform;
        for (int j = 0; j < _list_cnt; j++)
        {
            if (j > 0)
            {
                tfPkgContents = GameObject.Instantiate<GameObject>(goPkgCont).transform;
            }
            tfPkgContents.name = "PkgContents" + j;
            tfPkgContents.SetParent(tfGridTransform);
            tfPkgContents.localScale = Vector3.one;
            tfPkgContents.localPosition = Vector3.zero;

            var contents = tfPkgContents.GetComponent<UI_ShopContent>();
            contents.SetScrollView(uiScrollView);

            m_ShopContents[eESTATE].Add(contents);
        }
    }

    /// <summary>
    /// Lays out the PACKAGE tab from its rows. Event packages 311, 313 and 314 use pre-built
    /// children of EventPackage_Popup; every other row gets a grid cell.
    /// </summary>
    private void InitPkgTable(Transform kRootTran, List<ShopData> listShopData)
    {
        Transform tfTransformTmp = null;

        UIScrollView uiScrollView = null;
        UIGrid uiGrid = null;
        Transform tfGridTransform = null;
        GameObject goPkgCont = null;
        Transform tfPkgContents = null;
        Transform tfEventPackTableTmp = null;

        eSTATE eEnumList = eSTATE.PACKAGE;

        tfTransformTmp = kRootTran.FindChild("ScrollView");
        uiScrollView = tfTransformTmp.GetComponent<UIScrollView>();

        tfTransformTmp = kRootTran.FindChild("ScrollView/UIGrid");
        uiGrid = tfTransformTmp.GetComponent<UIGrid>();

        tfGridTransform = uiGrid.transform;

        tfTransformTmp = tfGridTransform.FindChild("PkgContents");
        goPkgCont = tfTransformTmp.gameObject;

        tfPkgContents = goPkgCont.transform;
        // Added before any clone is made so every copy carries UI_ShopPkgContents.
        goPkgCont.AddComponent<UI_ShopPkgContents>();

        tfEventPackTableTmp = kRootTran.FindChild("EventPackage_Popup");


        ShopData scpData = null;
        UI_ShopContent cont = null;
        int shopDataIndex = 0;
        int count = listShopData.Count;

        Transform tfPkgContentsTmp = null;
        GameObject goPkgContTmp = null;

        string nameTable = string.Empty;

        for (int j = 0; j < count; j++)
        {
            scpData = listShopData[j];
            shopDataIndex = (int)scpData.Index;

            // 팝업 이벤트 패키지일 경우.
            if (shopDataIndex == 311 ||
                 shopDataIndex == 313 ||
                 shopDataIndex == 314)
            {
                // defalut를 끄고 로드해서 보게끔 바꿈
                nameTable = "EventPackageContents_" + shopDataIndex;
                // Popup cells are found by the name EventPackageContents_<index> and get no scroll
                // view. They still join m_ShopContents in row order, so RefreshShopContents binds
                // them like grid cells.
                tfPkgContentsTmp = tfEventPackTableTmp.FindChild(nameTable);
                goPkgContTmp = tfPkgContentsTmp.gameObject;
                goPkgContTmp.AddComponent<UI_ShopPkgContents>();
                tfPkgContentsTmp.SetParent(tfEventPackTableTmp);

                cont = tfPkgContentsTmp.GetComponent<UI_ShopContent>();

                m_ShopContents[eEnumList].Add(cont);
                continue;
            }


            // The row at j == 0 reuses the template object itself; later rows clone it.
            if (j > 0)
            {
                tfPkgContents = GameObject.Instantiate<GameObject>(goPkgCont).transform;
            }
            // Names use the row position j, so skipped popup rows leave gaps in the numbering.
            tfPkgContents.name = "PkgContents" + j;
            tfPkgContents.SetParent(tfGridTransform);
            tfPkgContents.localScale = Vector3.one;
            tfPkgContents.localPosition = Vector3.zero;

            cont = tfPkgContents.GetComponent<UI_ShopContent>();
            cont.SetScrollView(uiScrollView);

            m_ShopContents[eEnumList].Add(cont);
        }


    }

    // ProductID <*> ShopData 을 쉽게 검색하기 위해 관련 딕셔너리 생성
    private void MakeProduct()
    {
        // Both maps are rebuilt from scratch; only rows with AddItem 0 and a Google product id
        // other than NONE are indexed.
        m_dicProductID = new Dictionary<ShopData.eNSHOP_TYPE, Dictionary<int, string>>();
        m_dicProductData = new Dictionary<string, ShopData>();

        string strPID = string.Empty;
        ShopData.eNSHOP_TYPE eNShopType = ShopData.eNSHOP_TYPE.CASH;
        foreach (ShopData data in CDataManager.ShopDatas)
        {
            if (0 != data.AddItem)
                continue;

            // 자신의 마켓타입에 트랜잭션을 가져온다. 
            strPID = data.ProductID_Google;
            if (strPID == INVALID_PRODUCTID)
                continue;

            // 상품의 구분 ShopData.eNShopType 에 따라 
            eNShopType = data.ShopType;

            // An inner map is created for a shop type the first time that type appears.
            if(false == m_dicProductID.ContainsKey(eNShopType))
                m_dicProductID.Add(eNShopType, new Dictionary<int, string>());

            // A repeated ItemOrder within one type overwrites the earlier product id, while a
            // repeated product id makes Dictionary.Add throw ArgumentException.
            m_dicProductID[eNShopType][data.ItemOrder] = strPID;
            m_dicProductData.Add(strPID, data);
        }
    }

    // 이벤트 delegate callback hide
    private void ClickClose()
    {
        // Close button handler: slides the panel out through Hide.
        Hide();
    }

    private void OnChangeTab(int _idx)
    {
        // The tab index arrives as an int from the EventDelegate parameter and is cast through
        // byte back to eSTATE.
        SetState((eSTATE)(byte)_idx);
    }    

    /// <summary>
    /// Returns a tab's visible rows sorted by ItemOrder. Each row is swapped for the user's copy
    /// from UI_Menu.GetUserShopData, so levels and purchase times are current.
    /// </summary>
    private List<ShopData> GetShopDatas(eSTATE _estate)
    {
        // Maps the UI tab to its ShopData shop type; MAX falls through with STAT_ITEM.
        ShopData.eNSHOP_TYPE eNShopType = ShopData.eNSHOP_TYPE.STAT_ITEM;
        if (_estate == eSTATE.STAT_ITEM)
        {
            eNShopType = ShopData.eNSHOP_TYPE.STAT_ITEM;
        }
        else if (_estate == eSTATE.MAGIC_ITEM)
        {
            eNShopType = ShopData.eNSHOP_TYPE.MAGIC_ITEM;
        }
        else if (_estate == eSTATE.PACKAGE)
        {
            eNShopType = ShopData.eNSHOP_TYPE.PACKAGE;
        }
        else if (_estate == eSTATE.CASH)
        {
            eNShopType = ShopData.eNSHOP_TYPE.CASH;
        }
        else if (_estate == eSTATE.GACHA)
        {
            eNShopType = ShopData.eNSHOP_TYPE.GACHA;
        }
        else if (_estate == eSTATE.FIXED_PRICE)
        {
            eNShopType = ShopData.eNSHOP_TYPE.FIXED_PRICE;

        }

        List<ShopData> listDatas = new List<ShopData>();

        // STAT_ITEM also takes row 1101 whatever its shop type, but only when its AddItem is 0;
        // rows with Show 0 are skipped first.
        if (_estate == eSTATE.STAT_ITEM)
        {
            List<ShopData> stateData = new List<ShopData>();

            int iter = 0;
            ShopData data;
            for (iter = 0; iter < CDataManager.ShopDatas.Count; iter++)
            {
                data = CDataManager.ShopDatas[iter];
                //콘솔에서 숨김 여부 확인 작업
                if(data.Show == 0)
                {
                    continue;
                }

                if (data.Index == 1101 || data.ShopType == eNShopType)
                {
                    // 팝업 이벤트 패키지는 상점 목록에 출력에 나타나지 않도록
                    if (data.Index == 1101)
                    {
                        if (data.AddItem == 0)
                            stateData.Add(UI_Menu.GetUserShopData((int)data.Index));
                    }
                    else
                    {
                        stateData.Add(UI_Menu.GetUserShopData((int)data.Index));
                    }
                }
            }

            int nCount = stateData.Count;
            // The range covers every element, so listDatas holds the same rows as stateData.
            listDatas = stateData.GetRange(0, nCount);
        }
        else
        {
            // CASH 마약젬 상품을 제외
            for (int j = 0; j < CDataManager.ShopDatas.Count; j++)
            {
                // Other tabs skip row 1101, hidden rows and rows with AddItem set. In CASH the row
                // with ItemLimit 4 is also left out, since the separate first-purchase cell shows
                // it.
                ShopData shopData = CDataManager.ShopDatas[j];

                //초보자 패키지 상품은 넣지 않는다.
                if (shopData.Index == 1101)
                    continue;


                //콘솔에서 숨김 여부 확인 작업
                if (shopData.Show == 0)
                {
                    continue;
                }

                if (shopData.ShopType == eNShopType && shopData.AddItem == 0)
                {
                    if (eNShopType != ShopData.eNSHOP_TYPE.CASH ||  
                           (eNShopType == ShopData.eNSHOP_TYPE.CASH && shopData.ItemLimit != 4 ))
                    { 
                        listDatas.Add(UI_Menu.GetUserShopData((int)shopData.Index));
                    }
                }
            }
        }

        // Ascending by ItemOrder: orders 3, 1, 2 become 1, 2, 3, the order in which cells are
        // bound.
        listDatas.Sort((ShopData data0, ShopData data1) =>
        {
            return data0.ItemOrder.CompareTo(data1.ItemOrder);
        });

        return listDatas;
    }

    /// <summary>
    /// Scans the static table and returns the first CASH row whose ItemLimit is 4.
    /// </summary>
    private ShopData GetShopDataFirstPurchaseEvent()
    {
        ShopData ret = null;
        int i, n;
        for (i = 0, n = CDataManager.ShopDatas.Count; i < n; i++)
        {
            ret = CDataManager.ShopDatas[i];
            if(ret.ShopType == ShopData.eNSHOP_TYPE.CASH && ret.ItemLimit == 4)
                return ret;
        }
        return ret;
    }

    // 신규 상점 이벤트 구매확인을 불러온다. 이벤트 처리는 UI_ShopPkgContent
    private void RefreshFirstPurchaseEvent()
    {
        // The purchase time stored in purchasedShopInfoDic under the row's Index is copied into
        // StartTime, so an earlier purchase shows as already bought.
        ShopData kPackData = GetShopDataFirstPurchaseEvent();
        int ID = (int)kPackData.Index;

        // 유료화 구매 이력은 GetShopDataFirstPurchaseEvent.Index 와  PlayerManager.purchasedShopInfoDic의 키[ID와 같다.] 
        if (PlayerManager.instance.m_PlayerInfo[0].purchasedShopInfoDic.ContainsKey(ID))
        {
            kPackData.StartTime = PlayerManager.instance.m_PlayerInfo[0].purchasedShopInfoDic[ID];
        }

        m_ShopContentFirstPurchaseEvent.Init(kPackData, ClickBuy);

        long nCost = GetShopDataGainValue(kPackData);
        // The label shows half the gain beside the full gain; with integer division a gain of 1001
        // shows as 500 => 1001.
        m_lbFirstPurchaseEventInfo.text = string.Format("{0}\n\n{1} => {2}", CDataManager.m_LocalText["first_purchase_event"], nCost / 2, nCost);

        // A StartTime above zero marks the event as bought, so the button is put in its WAITING
        // state; otherwise it stays buyable (READY).
        if (kPackData.StartTime > 0)
        {
            // 이미 구입했으면, 이미 구매 확인. 목록 결제에 들어간면 안됨.
            m_ShopContentFirstPurchaseEvent.SetButtonState((int)UI_ShopContent.eNET_STATE.WAITING);
        }
        else
        {
            // 이벤트 테이블@ 초기화 
            m_ShopContentFirstPurchaseEvent.SetButtonState((int)UI_ShopContent.eNET_STATE.READY);
        }
    }

    /// <summary>
    /// Public entry that lets the gacha flow repeat a purchase through the same checks as a click.
    /// </summary>
    public void GachaRetryBuy(ShopData kShopdata)
    {
        ClickBuy(kShopdata);
    }

    // 상점의 상품 셀들은 이 이벤트가 셋팅되어있다. 클릭후 호출
    protected void ClickBuy(ShopData _shopdata)
    {
        // Blocks a second purchase while one is being readied or awaited; NONE and COMPLETE both
        // allow a new one.
        if (PurchaseState == ePURCHASE_STATE.READY || PurchaseState == ePURCHASE_STATE.WAITING)
            return;

        // Affordability uses the one-argument GetShopDataCost, so stat items are priced at their
        // next level (Level + 1).
        long nCost = GetShopDataCost(_shopdata);
        if (UI_Menu.IsEnoughGoods(_shopdata.CostType, nCost) == false)
        {
            return;
        }

        // Stored before any network step; NetBuy, GoogleReceiptRequest and ApplyValue read this
        // field rather than their arguments.
        m_PurchaseShopData = _shopdata;

        IsSilence = false;
        PurchaseState = ePURCHASE_STATE.READY;

        PurchaseInfo = new SOLVITIX.IAPMgr.PurchaseInfo();

        // Real-money rows go through the store; every other cost type goes straight to NetBuy.
        if (_shopdata.CostType == ShopData.eNCOST_TYPE.MONEY)
        {

            // iOS에서 외부에서 Query없이 바로 Buy하면 처음 하는 예외처리가 발생한다.
            // 그러니 모든 iOS플랫폼은 Buy전에 Query하도록 하자 
            string pid = GetProductID(_shopdata.ShopType, _shopdata.ItemOrder);

            // Silence covers the inventory query, so any earlier purchase of this product that
            // CheckBuy applies first shows no popup.
            IsSilence = true;

            // 초보자 패키지 팝업의 경우 이미구매했던 상품에 대한 예외처리 
            QueryInventory(pid, () =>
               {
                   // 콜백 사용으로 성공/실패 후 처리 구분
                   IAPMgr.Instance.PurchaseProduct(pid,
                       (string _pid) =>
                        {

                            IsSilence = false;
                            // The store's last purchase record replaces the empty PurchaseInfo so
                            // that NetBuy can forward its receipt.
                            PurchaseInfo = SOLVITIX.IAPMgr.mPurchaseInfo;

                            Debug.LogError("ClickBuy()  ========= 결제 성공.=============");

                            NetBuy(_shopdata, null);
                            return;
                        },
                       (string _error) =>
                        {
                            // A failed or cancelled store purchase frees the state so a new
                            // attempt can start.
                            PurchaseState = ePURCHASE_STATE.NONE;

                            UI_Menu.HideIndicator();
                            return;
                        }
			        );
                   return;
               });
           
        }
        else // goods
        {
            // Non-money purchases send the request without a receipt and without the
            // WaitForNetResult poll.
            NetBuy(_shopdata, null);
        }

    }

    /// <summary>
    /// Sends one purchase to the server. _callback is used only on the real-money path, where it
    /// runs after WaitForNetResult sees COMPLETE.
    /// </summary>
    private void NetBuy(ShopData _shopdata, System.Action _callback)
    {
        UI_Menu.ShowIndicator();

        m_PurchaseShopData = _shopdata;

        if (_shopdata.CostType == ShopData.eNCOST_TYPE.MONEY)
        {
            // The poll and the receipt request run as separate coroutines; the receipt coroutine
            // later sends the server request carrying the response value.
            m_ResponseValue = -1;

            StartCoroutine(WaitForNetResult(_shopdata, _callback));
            StartCoroutine(GoogleReceiptRequest(PurchaseInfo.originalJson,PurchaseInfo.signature));
        }
        else
        {
            // Random pet boxes use a separate request, and the row is kept in UI_Gacha for the
            // result.
            if ( _shopdata.ItemType == ShopData.eNITEM_TYPE.PET_RANDOMBOX)
            {
                // 젬상자를 구매했을 때
                m_kUiGacha.GachaPurchaseData = _shopdata;

                NetworkManager.instance.networkSender.SendUsePetRandomBox(_shopdata.Index);
            }
            else
            {
                string strMarketType = "Google";

                Debug.Log("#### %$%%%%%%%%%%%%%% marketType = " + strMarketType);

                // The five product and receipt slots are filled with the NONE sentinel because
                // these cost types have no store receipt.
                NetworkManager.instance.networkSender.SendPurchaseShopItemReq(strMarketType, m_PurchaseShopData.Index, INVALID_PRODUCTID, INVALID_PRODUCTID, INVALID_PRODUCTID, INVALID_PRODUCTID, INVALID_PRODUCTID, m_ResponseValue);

                // 실매 우편이다.
                if (_shopdata.CostType == ShopData.eNCOST_TYPE.CASH)
                    StartCoroutine(LocalDBManager.instance.SaveMailFileUpload());
            }
        }
    }

    /// <summary>
    /// Polls every 0.1 real seconds, unaffected by Time.timeScale, until something outside this
    /// class sets PurchaseState to COMPLETE.
    /// </summary>
    private IEnumerator WaitForNetResult(ShopData _shopdata, System.Action _callback)
    {
        PurchaseState = ePURCHASE_STATE.WAITING;

        float time = Time.realtimeSinceStartup;

        while (PurchaseState <= ePURCHASE_STATE.WAITING)
        {
            yield return new WaitForSecondsRealtime(0.1f);

            // After NET_WAIT_SEC, the state drops to READY, the indicator hides and an OK popup
            // resends through NetBuy with the same row and callback. For example, a wait started
            // at 100.0 times out at the first check at or after 160.0.
            if (IsNetTimeout(time) == true)
            {
                PurchaseState = ePURCHASE_STATE.READY;
                UI_Menu.HideIndicator();

                UI_Menu.ShowPopupOK(CDataManager.m_LocalText["network_error_popup"], () =>
                    {
                        NetBuy(_shopdata, _callback);
                        return;
                    });

                yield break;
            }
        }

        // The callback lets CheckBuy move on to the next pending purchase.
        UI_Menu.HideIndicator();

        if (_callback != null)
            _callback();
    }

    /// <summary>
    /// Posts the store receipt JSON and signature as form fields to a receipt-check endpoint, then
    /// reports the outcome in the server purchase request.
    /// </summary>
    IEnumerator GoogleReceiptRequest(string originalJson, string signature)
    {
        WWWForm encodedForm = new WWWForm();

        // 데이터 넣어줌
        encodedForm.AddField("ReceiptJson", originalJson);
        encodedForm.AddField("Signature", signature);
        encodedForm.AddField("UUID", "test");


        WWW www = new WWW("http://receipt-check.example/index.php", encodedForm);

        yield return www;

        // check for errors
        if (www.error == null)
        {
            // The response text is parsed as an integer; Convert.ToInt32 throws FormatException on
            // a non-numeric body.
            m_ResponseValue = System.Convert.ToInt32(www.text); // www.text 0은 실패, 1은 성공

            NetworkManager.instance.networkSender.SendPurchaseShopItemReq("Google", m_PurchaseShopData.Index , PurchaseInfo.productId, PurchaseInfo.purchaseToken, INVALID_PRODUCTID, INVALID_PRODUCTID, INVALID_PRODUCTID, m_ResponseValue);

        }     
        else
        {
            Debug.LogError(www.error);
            // A failed request still reports the purchase, with -1 as the check result.
            NetworkManager.instance.networkSender.SendPurchaseShopItemReq("Google", m_PurchaseShopData.Index, PurchaseInfo.productId, PurchaseInfo.purchaseToken, INVALID_PRODUCTID, INVALID_PRODUCTID, INVALID_PRODUCTID, -1);
        }
    }

    /// <summary>
    /// True once at least NET_WAIT_SEC real seconds have passed since _start.
    /// </summary>
    private bool IsNetTimeout(float _start)
    {
        if (Time.realtimeSinceStartup - _start >= NET_WAIT_SEC)
            return true;

        return false;
    }

    /// <summary>
    /// Asks the store about every indexed product and applies each reported purchase in turn
    /// through CheckBuy, then checks Tapjoy free gems. A query error skips straight to the gem
    /// check.
    /// </summary>
    private void QueryInventory()
    {
        // Silent, so restored purchases are applied without the completion popup.
        IsSilence = true;
        IAPMgr.Instance.QueryInventory
        (
            m_dicProductData.Keys.ToArray(),
            (List<SOLVITIX.IAPMgr.PurchaseInfo> _infos) =>
            {
                // 로그인 직후 체크 끝을 낸 후에 젬 무료 쿠폰을 체크.
                CheckBuy(_infos, 0, () =>
                {
                    CheckTapjoyFreeGem();
                });
                return;
            },
            (string _error) =>
            {
                CheckTapjoyFreeGem();
            }
        );
    }

    /// <summary>
    /// Single-product variant used by ClickBuy. Copies of _pid the store still reports are
    /// processed first, then _callback starts the new purchase; on error the indicator hides and
    /// _callback still runs.
    /// </summary>
    private void QueryInventory(string _pid, System.Action _callback)
    {
        IAPMgr.Instance.QueryInventory
        (
            new string[] { _pid },
            (List<SOLVITIX.IAPMgr.PurchaseInfo> _infos) =>
            {
                CheckBuy(_infos, 0, _callback);
                return;
            },
            (string _error) =>
            {
                UI_Menu.HideIndicator();
                if (_callback != null)
                    _callback();
            }
        );
    }

    /// <summary>
    /// Walks _infos one item at a time: each item goes through NetBuy, whose callback recurses with
    /// _idx + 1, so item n + 1 starts only after item n completes. A null or exhausted list runs
    /// _callback.
    /// </summary>
    private void CheckBuy(List<SOLVITIX.IAPMgr.PurchaseInfo> _infos, int _idx, System.Action _callback)
    {
        if (_infos == null || (_infos != null && _idx >= _infos.Count))
        {
            if (_callback != null)
                _callback();
            return;
        }

        PurchaseInfo = _infos[_idx];
        // The product id must be a key of m_dicProductData, or the lookup throws.
        m_PurchaseShopData = GetShopDataByProductID(PurchaseInfo.productId);

        NetBuy(m_PurchaseShopData, () =>
        {
            CheckBuy(_infos, _idx + 1, _callback);
        });
    }

    private void ClickPetLink()
    {
        // Does nothing unless the game allows a state change. Otherwise it hides the shop at once,
        // without the tween, and opens the pet screen.
        if (InGameManager.instance.CanAccessState() == false)
            return;

        gameObject.SetActive(false);

        InGameManager.instance.m_uiIngameMenu.ClickPet();
    }


    /// <summary>
    /// Shows the indicator and opens the offerwall, passing CheckTapjoyFreeGem as its callback.
    /// </summary>
    private void ClickTapjoyFreeGem()
    {
        if (InGameManager.instance.CanAccessState() == false)
            return;

        UI_Menu.ShowIndicator();
        TapjoyMgr.Instance.ShowOfferwall(CheckTapjoyFreeGem);
    }

    /// <summary>
    /// Reads the free-gem balance. A positive amount is stored, sent to the server as a cash goods
    /// request and tracked, and the indicator stays up; zero or less just hides the indicator.
    /// </summary>
    private void CheckTapjoyFreeGem()
    {
        UI_Menu.ShowIndicator();
        TapjoyMgr.Instance.GetCurrency((int _a, string _e) =>
        {
            if (_a > 0)
            {
                m_TapjoyGem = _a;

                NetworkManager.instance.networkSender.SendUseGoodsReq(blame_messages.CostType.cash, m_TapjoyGem);

                TapjoyMgr.Instance.TrackEvent(TapjoyMgr.eCATEORY.retention.ToString(), TapjoyMgr.eACTIVITY.ad_CPI.ToString());
            }
            else
            {
                UI_Menu.HideIndicator();
            }
        });
    }

    /// <summary>
    /// Spends the stored free-gem amount. A positive spend result reads the balance again, which
    /// can send another request; otherwise the indicator hides.
    /// </summary>
    public void SendSpendTapjoyFreeGem()
    {
        if (m_TapjoyGem <= 0)
        {
            UI_Menu.HideIndicator();
            return;
        }

        TapjoyMgr.Instance.SpendCurrency(m_TapjoyGem, (int _a, string _error) =>
         {
             if (_a > 0)
                 CheckTapjoyFreeGem();
             else
                 UI_Menu.HideIndicator();
         });
    }

    /// <summary>
    /// Opens the shop on a tab. The slide-in, tutorial check and store query run only when the
    /// panel was inactive, so calling Show on an open shop just switches tabs.
    /// </summary>
    public void Show(eSTATE _estate = eSTATE.STAT_ITEM)
    {
        InGameManager.instance.SetHideUI(false);

        bool bActive = gameObject.activeSelf;
        // Activated before SetState because RefreshShopContents skips inactive objects.
        gameObject.SetActive(true);

        InGameManager.instance.SetAutoSave(true);

        // Reparenting happens once; later calls find the block already under the gem grid.
        if (m_tfTapjoyFreeGem.parent != m_uiGridGem.transform)
        {
            m_tfTapjoyFreeGem.gameObject.SetActive(true);
            m_tfTapjoyFreeGem.SetParent(m_uiGridGem.transform);
            m_tfTapjoyFreeGem.localScale = Vector3.one;
            m_tfTapjoyFreeGem.localPosition = Vector3.zero;
            m_tfTapjoyFreeGem.SetAsFirstSibling();
            m_uiGridGem.Reposition();
        }

        // Runs before the tween, so the chosen tab is already bound while the panel slides in.
        SetState(_estate);

        if (bActive == false)
        {
            // The panel is snapped off-screen first, so the slide always starts from START_POS.
            m_TweenPosition.transform.localPosition = START_POS;
            UI_Menu.PlayTweenPosition(m_TweenPosition, START_POS, END_POS,
                () =>
                {
                    m_TweenPosition.transform.localPosition = END_POS;
                    // TUTORIAL
                    if (TutorialManager.instance.m_CompleteTutoria == false)
                    {
                        if (PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_CurFloor == 10 && PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_MaxRebirthTimes == 0 && TutorialManager.instance.m_FoorStepInStep == 1)
                            TutorialManager.instance.Check_CompleteTutorial(PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_CurFloor);
                    }

                    // The store query runs after the tween, so pending purchases are applied once
                    // the panel is in place.
                    QueryInventory();
                }, 0.2F);
        }

    }

    /// <summary>
    /// Slides out and deactivates when the tween ends; returns at once if already inactive.
    /// </summary>
    public virtual void Hide()
    {
        if (gameObject.activeSelf == false)
            return;
        
        UI_Menu.PlayTweenPosition(m_TweenPosition,
                m_TweenPosition.transform.localPosition, START_POS,
            () =>
            {
                m_TweenPosition.transform.localPosition = START_POS;
                gameObject.SetActive(false);

                if (!bFromDeath)
                {
                    InGameManager.instance.SetAutoSave(false);
                    InGameManager.instance.SetHideUI(true);
                }
                else
                {
                    bFromDeath = false;
                    PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerCharBase.ShowRisenPopup();
                }

            }, 0.2F);

        // 상점 나갈 때 풀어줌
        InGameManager.instance.SlowTimeScale(false);
    }

    /// <summary>
    /// Activates or deactivates without any tween; deactivating also calls SlowTimeScale(false).
    /// </summary>
    public void SetActive(bool _active)
    {
        gameObject.SetActive(_active);

        if (_active == false)
        {
            // 상점 나갈 때 풀어줌
            InGameManager.instance.SlowTimeScale(false);
        }
    }

    /// <summary>
    /// Shows tab _estate and hides the others on every call, but rebinds cells only when the tab
    /// changes.
    /// </summary>
    public void SetState(eSTATE _estate)
    {
        int idx = (int)_estate; 

        // 상점 다시 누르고 들어왔을때 소환정보창 꺼줌
        if( InGameManager.instance.m_uiSummon != null)
            InGameManager.instance.m_uiSummon.SetActivePlayerSummonInfo(false, UI_SummonInfo.eOPTION.DETAILINFO, false);

        for (int i = 0; i < m_btTabs.Count; i++)
        {
            bool isActive = i == idx ? true : false;
            m_goActiveTabs[i].SetActive(isActive);
            m_goTables[i].SetActive(isActive);
        }

        // Same tab: visuals are reset but the cells keep their current binding.
        if (m_eSTATE == _estate)
            return;

        m_eSTATE = _estate;

        RefreshShopContents();
    }

    /// <summary>
    /// Binds cell i of the current tab to row i and returns early while inactive. The CASH tab also
    /// rebinds the first-purchase cell.
    /// </summary>
    protected virtual void RefreshShopContents()
    {
        if (gameObject.activeSelf == false)
            return;

        List<ShopData> datas = GetShopDatas(m_eSTATE);
        List<UI_ShopContent> conts = m_ShopContents[m_eSTATE];

        for (int i = 0; i < conts.Count; i++)
        {
            conts[i].Init(datas[i], ClickBuy);
        }

        if (m_eSTATE == eSTATE.CASH)
            RefreshFirstPurchaseEvent();
    }

    /// <summary>
    /// Receives the server's verdict; false only hides the indicator. True applies
    /// m_PurchaseShopData: time stamp, gold cost, stat refresh, potion buttons, store consume,
    /// analytics and the popup.
    /// </summary>
    public void ApplyValue(bool _isReceiptVal)
    {
        UI_Menu.HideIndicator();

        if (_isReceiptVal == false)
            return;

        ShopData data = m_PurchaseShopData;
        if (data == null)
            return;

        Debug.Log("m_PurchaseShopData == " + data.Index);

        int nID = (int)m_PurchaseShopData.Index;
        long nValue = GetShopDataGainValue(data);

        // ShopData에 구매시간 저장
        ShopData kUserData = UI_Menu.GetUserShopData(nID);
        long curTime = UI_Menu.CurrTime;
        // StartTime is stored in DateTime ticks, the unit GetRemainCoolTime compares against.
        kUserData.StartTime = System.DateTime.Now.Ticks;
        UI_Menu.SetUserShopData(nID, kUserData);

        // 구매시 돈소모
        if (data.CostType == ShopData.eNCOST_TYPE.GOLD)
        {
            // Gold is charged here, priced by the two-argument overload at Level - 1.
            long nCost = GetShopDataCost(data, data.Level - 1);
            UI_Menu.AddGoods(eDROP_TYPE.GOLD, -nCost);
        }

        // 슬롯 바뀌었을 때 처리는 방어력과 체력만 해주면 된다. (나머지는 규칙적인 계산만 해줌)
        // 근데 방어력도 당장 체력 UI 업데이트만 해줄려고 퍼센테이지 방어력을 재계산해줌

        PlayerInfo refreshPlayer = PlayerManager.instance.m_PlayerInfo[0];
        // Defense and HP are recomputed, add values before totals, so the top display matches the
        // new stat levels.
        refreshPlayer.playerCharBase.damageCalculationData.SetDefenseAddValues();
        refreshPlayer.playerCharBase.damageCalculationData.SetDefenseValues();

        refreshPlayer.playerCharBase.damageCalculationData.SetHpAddValues();
        refreshPlayer.playerCharBase.damageCalculationData.SetHpValues();

        InGameManager.instance.m_uiInGameTopInfo.RefleshAll();

        // 만약 포션을 구매했으면 UI_SummonButton 갱신
        if (data.ItemType == ShopData.eNITEM_TYPE.POTION_ATTACK)
        {
            // Potion purchases refresh the matching button so its cool-down shows at once.
            InGameManager.instance.m_uiPotionButtons.Refresh(PotionData.ePOTION_KIND.ATTACK);
        }
        else if (data.ItemType == ShopData.eNITEM_TYPE.POTION_SPEED)
        {
            InGameManager.instance.m_uiPotionButtons.Refresh(PotionData.ePOTION_KIND.GAME_SPEED);
        }
        else if (data.ItemType == ShopData.eNITEM_TYPE.POTION_AUTOSKILL)
        {
            InGameManager.instance.m_uiIngameButtons.m_uiAutoSkillButton.Refresh();
        }

        // 결제적용
        // 애플/구글에서 아이템을 가갖는다.
        string productID;
        // Real-money items are consumed through IAPMgr and reported to Tapjoy as a purchase, with
        // a category chosen by shop type.
        if (data.CostType == ShopData.eNCOST_TYPE.MONEY)
        {
            productID = GetProductID(data.ShopType, data.ItemOrder); 

            IAPMgr.Instance.ConsumeProduct(productID, null, null);

            // Tapjoy 구매 인앱 구매 purchase 이벤트 추가 
            if (data.ShopType == ShopData.eNSHOP_TYPE.CASH )
                TapjoyMgr.Instance.Purchase(SOLVITIX.IAPMgr.mPurchaseInfo.productId, GetShopDataName(data), GetShopDataCost(data) , "gemstone");
            else if(data.ShopType == ShopData.eNSHOP_TYPE.PACKAGE ) 
                TapjoyMgr.Instance.Purchase(SOLVITIX.IAPMgr.mPurchaseInfo.productId, GetShopDataName(data), GetShopDataCost(data) , "package");
            else if(data.ShopType == ShopData.eNSHOP_TYPE.FIXED_PRICE )
                TapjoyMgr.Instance.Purchase( SOLVITIX.IAPMgr.mPurchaseInfo.productId, GetShopDataName(data), GetShopDataCost(data) , "fpackage");

        }

        // 구매 로그 AppEvent 보내기
        SendLogAppEvent(data);

        // Rows with Index 100 to 199 refresh without any popup; other rows show the popup unless
        // IsSilence is set.
        if (data.Index >= 100 && data.Index < 200)
        {
            RefreshShopContents();
        }
        else
        {
            if (!IsSilence)
            {
                UI_Menu.ShowPopupOK(CDataManager.m_LocalText["purchase_complete"],
                () =>
                {
                    RefreshShopContents();

                    if (IsAutoHide == true)
                        Hide();
                });
            }
            else
            {
                RefreshShopContents();
            }
        }

        // Once the shop is closed, restores the time scale saved in UI_Menu if that value is
        // positive.
        bool ret = InGameManager.instance.m_uiShop.gameObject.activeSelf;
        if (ret == false)
        {
            if (UI_Menu.m_fPrevTimeScale > 0.0f)
                Time.timeScale = UI_Menu.m_fPrevTimeScale;
        }

    }

    /// <summary>
    /// Maps a row to an activity name and sends it to Tapjoy under retention. STAT_ITEM, CASH and
    /// GACHA offset a base enum member by ItemOrder - 1; for example, CASH order 3 gives the member
    /// two after gem_15000. Other types use explicit tables, and an unlisted order sends
    /// string.Empty.
    /// </summary>
    public void SendLogAppEvent(ShopData _shopdata)
    {
        string nactivity = string.Empty;
        if (_shopdata.ShopType == ShopData.eNSHOP_TYPE.STAT_ITEM)
        {
            nactivity = (TapjoyMgr.eACTIVITY.spell_enchant + (_shopdata.ItemOrder - 1)).ToString();

            // Row 1101 overrides the computed stat activity.
            if (_shopdata.Index == 1101)
                nactivity = TapjoyMgr.eACTIVITY.pack_travelbox.ToString();
        }
        else if (_shopdata.ShopType == ShopData.eNSHOP_TYPE.MAGIC_ITEM)
        {
            switch (_shopdata.ItemOrder)
            {
                case 1: nactivity = TapjoyMgr.eACTIVITY.gold_10M.ToString(); break;
                case 2: nactivity = TapjoyMgr.eACTIVITY.gold_50M.ToString(); break;
                case 3: nactivity = TapjoyMgr.eACTIVITY.gold_90M.ToString(); break;
                case 4: nactivity = TapjoyMgr.eACTIVITY.magic_ruin_1.ToString(); break;
                case 5: nactivity = TapjoyMgr.eACTIVITY.magic_wing_1.ToString(); break;
                case 6: nactivity = TapjoyMgr.eACTIVITY.magic_healingpotion_100.ToString(); break;
                case 7: nactivity = TapjoyMgr.eACTIVITY.enchantstone_200.ToString(); break;
                case 8: nactivity = TapjoyMgr.eACTIVITY.rebirthstone_150.ToString(); break;
                case 9: nactivity = TapjoyMgr.eACTIVITY.magic_ruin_3.ToString(); break;
                case 10: nactivity = TapjoyMgr.eACTIVITY.magic_wing_3.ToString(); break;
                case 11: nactivity = TapjoyMgr.eACTIVITY.magic_healingpotion_200.ToString(); break;
            }
        }
        else if (_shopdata.ShopType == ShopData.eNSHOP_TYPE.PACKAGE)
        {
            switch (_shopdata.ItemOrder)
            {
                case 1: nactivity = TapjoyMgr.eACTIVITY.pack_enchant_1.ToString(); break;
                case 2: nactivity = TapjoyMgr.eACTIVITY.pack_enchant_2.ToString(); break;
                case 3: nactivity = TapjoyMgr.eACTIVITY.pack_enchant_3.ToString(); break;
                case 4: nactivity = TapjoyMgr.eACTIVITY.pack_starter.ToString(); break;
                case 5: nactivity = TapjoyMgr.eACTIVITY.pack_master.ToString(); break;
                case 6: nactivity = TapjoyMgr.eACTIVITY.pack_premium.ToString(); break;
                case 7: nactivity = TapjoyMgr.eACTIVITY.pack_event5.ToString(); break;
                case 8: nactivity = TapjoyMgr.eACTIVITY.pack_event7.ToString(); break;
                case 9: nactivity = TapjoyMgr.eACTIVITY.pack_immortalbox.ToString(); break;

            }
        }
        else if (_shopdata.ShopType == ShopData.eNSHOP_TYPE.CASH)
        {
            nactivity = (TapjoyMgr.eACTIVITY.gem_15000 + ( _shopdata.ItemOrder - 1 )).ToString();
        }
        else if (_shopdata.ShopType == ShopData.eNSHOP_TYPE.GACHA)
        {
            nactivity = (TapjoyMgr.eACTIVITY.gacha_cat + (_shopdata.ItemOrder - 1)).ToString();
        }
        else if (_shopdata.ShopType == ShopData.eNSHOP_TYPE.FIXED_PRICE)
        {
            switch (_shopdata.ItemOrder)
            {
                case 1: nactivity = TapjoyMgr.eACTIVITY.pack_speed1_5x.ToString(); break;
                case 2: nactivity = TapjoyMgr.eACTIVITY.pack_power2x.ToString(); break;
                case 3: nactivity = TapjoyMgr.eACTIVITY.pack_defence2x.ToString(); break;
                case 4: nactivity = TapjoyMgr.eACTIVITY.pack_exp2x_7.ToString();break;
                case 5: nactivity = TapjoyMgr.eACTIVITY.pack_speed1_5xlight.ToString(); break;
                case 6: nactivity = TapjoyMgr.eACTIVITY.pack_power2xlight.ToString(); break;
                case 7: nactivity = TapjoyMgr.eACTIVITY.pack_defence2xlight.ToString(); break;
                case 8: nactivity = TapjoyMgr.eACTIVITY.pack_exp2x.ToString(); break;
            }
        }

        TapjoyMgr.Instance.TrackEvent(TapjoyMgr.eCATEORY.retention.ToString(), nactivity);
    }

    /// <summary>
    /// Stat and magic rows display their description (row 1101 excepted); every other type uses
    /// ItemName.
    /// </summary>
    public static string GetShopDataName(ShopData _shopdata)
    {
        string ret = _shopdata.ItemName;
        if (_shopdata.ShopType == ShopData.eNSHOP_TYPE.STAT_ITEM || _shopdata.ShopType == ShopData.eNSHOP_TYPE.MAGIC_ITEM)
        {
            if (_shopdata.Index == 1101)
                return ret;

            return GetShopDataDesc(_shopdata);
        }

        return ret;
    }

    /// <summary>
    /// For STAT_ITEM, ItemDesc is a format string whose {0} receives the effect value, and '
    /// Lv.N' is appended from level 1 up. Other types return ItemDesc unchanged.
    /// </summary>
    public static string GetShopDataDesc(ShopData _shopdata)
    {
        if (_shopdata.ShopType == ShopData.eNSHOP_TYPE.STAT_ITEM)
        {
            string ret = string.Format(_shopdata.ItemDesc, GetShopDataEffValueStr(_shopdata));
            if (_shopdata.Level >= 1)
                return ret + "   Lv." + _shopdata.Level.ToString();

            return ret;
        }
        return _shopdata.ItemDesc;
    }

    /// <summary>
    /// Stat items are priced by the last two digits of Index at the next level; for example, Index
    /// 103 at Level 4 gives GetLvupPrice_GoldBonus(5). Row 1101, stat digits outside 1 to 5 and
    /// every other type use CostValue.
    /// </summary>
    public static long GetShopDataCost(ShopData _shopdata)
    {
        if (_shopdata.ShopType == ShopData.eNSHOP_TYPE.STAT_ITEM)
        {
            uint level = _shopdata.Level + 1;
            if(_shopdata.Index == 1101)
                return _shopdata.CostValue;
            byte index = (byte)(_shopdata.Index % 100);
            //item_ai
            if (index == 1)
            {
                return SpellBookLvUpFactorData.GetLvupPrice_AttackRatio( level ); 
            }
            //item_defense
            else if (index == 2)
            {
                return SpellBookLvUpFactorData.GetLvupPrice_DefenseRatio(level);
            }
            //item_gold
            else if (index == 3)
            {
                return SpellBookLvUpFactorData.GetLvupPrice_GoldBonus(level);
            }
            //item_soulstone
            else if (index == 4)
            {
                return SpellBookLvUpFactorData.GetLvupPrice_MedalBonus(level);
            }
            //item_hp
            else if (index == 5)
            {
                return SpellBookLvUpFactorData.GetLvupPrice_HPRatio(level);
            }
        }
        return _shopdata.CostValue;
    }

    /// <summary>
    /// Same lookup as the other overload but at the level passed in, with no Level + 1 step and no
    /// 1101 exception, so row 1101 maps to digit 1 here.
    /// </summary>
    public static long GetShopDataCost(ShopData _shopdata, uint _lv)
    {
        if (_shopdata.ShopType == ShopData.eNSHOP_TYPE.STAT_ITEM)
        {
            byte index = (byte)(_shopdata.Index % 100);
            //item_ai
            if (index == 1)
            {
                return SpellBookLvUpFactorData.GetLvupPrice_AttackRatio(_lv);
            }
            //item_defense
            else if (index == 2)
            {
                return SpellBookLvUpFactorData.GetLvupPrice_DefenseRatio(_lv);
            }
            //item_gold
            else if (index == 3)
            {
                return SpellBookLvUpFactorData.GetLvupPrice_GoldBonus(_lv);
            }
            //item_soulstone
            else if (index == 4)
            {
                return SpellBookLvUpFactorData.GetLvupPrice_MedalBonus(_lv);
            }
            //item_hp
            else if (index == 5)
            {
                return SpellBookLvUpFactorData.GetLvupPrice_HPRatio(_lv);
            }
        }
        return _shopdata.CostValue;
    }

    /// <summary>
    /// MONEY and CASH prices use group separators and no decimals, e.g. 15000 becomes '15,000' in
    /// comma cultures; other cost types go through UI_Menu.NumToUnitStr.
    /// </summary>
    public static string GetShopDataCostStr(ShopData _shopdata)
    {
        if (_shopdata.CostType == ShopData.eNCOST_TYPE.MONEY)
        {
            long nResult = GetShopDataCost(_shopdata);
            return nResult.ToString("n0");
        }
        else if (_shopdata.CostType == ShopData.eNCOST_TYPE.CASH)
        {
            return GetShopDataCost(_shopdata).ToString("n0");
        }

        return UI_Menu.NumToUnitStr(GetShopDataCost(_shopdata));
    }

    /// <summary>
    /// The listed item types report GiveCount; every other type reports ItemValue.
    /// </summary>
    public static long GetShopDataGainValue(ShopData _shopdata)
    {
        switch (_shopdata.ItemType)
        {
            case ShopData.eNITEM_TYPE.LOTTO:
            case ShopData.eNITEM_TYPE.STAT_ITEM:
            //포션
            case ShopData.eNITEM_TYPE.POTION_ATTACK:
            case ShopData.eNITEM_TYPE.POTION_SPEED:
            case ShopData.eNITEM_TYPE.POTION_AUTOSKILL:
            case ShopData.eNITEM_TYPE.HEAL_POTION:
            case ShopData.eNITEM_TYPE.SUMMON:
            case ShopData.eNITEM_TYPE.FIXED_PRICE_SPEEDUP:
            case ShopData.eNITEM_TYPE.FIXED_PRICE_ATTACKUP:
            case ShopData.eNITEM_TYPE.ORICHALCON:
                // 몇주 몇회 사용할 수 있는지만 나온다.
                return _shopdata.GiveCount;

        }
        return _shopdata.ItemValue;
    }
    
    /// <summary>
    /// Stat items use the last two Index digits with the row's Level, raised to at least 1. Potions
    /// read PotionEffectRatio from the potion table keyed by ItemValue. Stat digits outside 1 to 5
    /// and all other types give 0.
    /// </summary>
    private static long GetShopDataEffValue(ShopData _shopdata)
    {
        uint iLevel = 1;
        switch (_shopdata.ItemType)
        {
        case ShopData.eNITEM_TYPE.STAT_ITEM:

            byte index = (byte)( _shopdata.Index%100 );

            if ( _shopdata.Level > 1 )
                iLevel = _shopdata.Level;
            
            if (index == 1)
            {
                return SpellBookLvUpFactorData.GetAttackRatio( iLevel);
            }
            else if (index == 2)
            {
                return SpellBookLvUpFactorData.GetDefenseRatio(iLevel);
            }
            else if (index == 3)
            {
                return SpellBookLvUpFactorData.GetGoldBonus(iLevel);
            }
            else if (index == 4)
            {
                return SpellBookLvUpFactorData.GetMedalBonus(iLevel);
            }
            else if (index == 5)
            {
                return SpellBookLvUpFactorData.GetHPRatio(iLevel);
            }
            break;
           
        case ShopData.eNITEM_TYPE.POTION_ATTACK:
        case ShopData.eNITEM_TYPE.POTION_SPEED:
        case ShopData.eNITEM_TYPE.POTION_AUTOSKILL:
        case ShopData.eNITEM_TYPE.HEAL_POTION:
            return (long)CDataManager.m_PotionDataDic[_shopdata.ItemValue].PotionEffectRatio;
        }

        return 0;
    }

    /// <summary>
    /// The effect value is passed through UI_Menu.NumToUnitStr as a float.
    /// </summary>
    private static string GetShopDataEffValueStr(ShopData _shopdata)
    {
        long nEffectValue = GetShopDataEffValue(_shopdata);
        return UI_Menu.NumToUnitStr((float)nEffectValue);
    }

    /// <summary>
    /// Throws KeyNotFoundException when MakeProduct did not index that shop type or order.
    /// </summary>
    public string GetProductID(ShopData.eNSHOP_TYPE eNShopType, int nOrder)
    {
        // 상품ID(Index)를 기준으로 검색은 할 수 있지만, 서버 쪽에서 요구하는 형태에 부합하기 위해서는 이 리스트의 처리가 더욱 유리해 이렇게 처리했다. 
        string strProductID = m_dicProductID[eNShopType][nOrder];
        return strProductID;
    }

    /// <summary>
    /// Inverse of GetProductID; the indexer throws for ids MakeProduct did not add.
    /// </summary>
    public ShopData GetShopDataByProductID(string strProductID)
    {
        // 핵심 inapp데이터의 상품 정보 ShopData을 이것으로 검색
        ShopData ret =  m_dicProductData[strProductID];
        return ret;
    }

    // REMAIN COOL TIME
    public static long GetRemainCoolTime(ShopData _shopdata)
    {
        // Gives the seconds left for potion rows. A row never bought (StartTime <= 0) gives 0 and
        // a StartTime in the future gives the full cool time. Otherwise the result is cool time
        // minus elapsed seconds, so 300 s bought 120 s ago gives 180; it goes below zero once the
        // time has passed.
        if (_shopdata.ItemType == ShopData.eNITEM_TYPE.POTION_ATTACK ||
            _shopdata.ItemType == ShopData.eNITEM_TYPE.POTION_SPEED  ||
            _shopdata.ItemType == ShopData.eNITEM_TYPE.POTION_AUTOSKILL )
        {
            // 구매 성공하면, 시간 바뀌니까 해당 상품 데이터를 갱신해준다.
            ShopData kShopData =  UI_Menu.GetUserShopData((int)_shopdata.Index);
            
            long cooltime = (long)UI_Menu.GetPotionData(kShopData.ItemValue).PotionCoolTime;
            long curTime = System.DateTime.Now.Ticks;
            
            if (kShopData.StartTime <= 0)
                return 0;                           // 1

            if (kShopData.StartTime >= curTime )    // 2
                return cooltime;

            return cooltime - UI_Menu.TicksToSec(curTime - kShopData.StartTime);

        }
        return 0;
    }

    /// <summary>
    /// Potion rows return the remaining time reported by UI_Menu.GetShopDataCoolTimeInfo for their
    /// item type; other types return 0.
    /// </summary>
    public static long GetTotalRemainCoolTime(ShopData _shopdata)
    {
        if (_shopdata.ItemType == ShopData.eNITEM_TYPE.POTION_ATTACK ||
            _shopdata.ItemType == ShopData.eNITEM_TYPE.POTION_SPEED ||
            _shopdata.ItemType == ShopData.eNITEM_TYPE.POTION_AUTOSKILL)
        {
            long nRemain = 0;
            long nCool = 0;
            UI_Menu.GetShopDataCoolTimeInfo(_shopdata.ItemType, out nRemain, out nCool);

            return nRemain; 
        }
        return 0;
    }
}
