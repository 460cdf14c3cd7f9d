/*
 * Runs the gacha result screen: it collects summon results, lays them out as cards for the
 * purchased box tier, waits for every card animation to report completion, and then offers
 * summon-menu, retry and close buttons. The caller adds results with AddSummonData and then calls
 * ON with the UI root and purchase data; ON builds the cards and wires the buttons hidden. Each
 * card's completion callback drains a queue, and the last one reveals the cash display and
 * buttons. Every button ends in ShutDown, which destroys the card objects and this GameObject.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ObteVex;
using blame_messages;

public class GachaSystem : KSMono {

    public delegate void            Closedelegate();
    /// <summary>
    /// Card positions per box tier, one per slot; MakeSummonCard gives result i the i-th vector, so
    /// tier 901 fits 3 results, 902 fits 5, and 903 and 904 fit 10 each.
    /// </summary>
    static      Dictionary<ERandomBoxTier, List<Vector3>> m_dicCradPotisions = 
    new Dictionary<ERandomBoxTier, List<Vector3>> {
        { (ERandomBoxTier)901, new List<Vector3> { new Vector3(0,       182,    0), 
                                                   new Vector3(229,     -27,    0), 
                                                   new Vector3(-163,    -81,     0) } },

        { (ERandomBoxTier)902, new List<Vector3> { new Vector3(0,       182,    0), 
                                                   new Vector3(229,     116,    0), 
                                                   new Vector3(163,     -103,   0), 
                                                   new Vector3(-127,    -103,   0),
                                                   new Vector3(-221.8f, 116,    0) } },

        { (ERandomBoxTier)903, new List<Vector3> { new Vector3(120,     182,    0),
                                                   new Vector3(265,     125,    0),
                                                   new Vector3(406,     13,     0),
                                                   new Vector3(265,     -80,    0),
                                                   new Vector3(120,     -156,   0),
                                                   new Vector3(-120,    -182,  0),
                                                   new Vector3(-256,    125,    0),
                                                   new Vector3(-406,    13,     0),
                                                   new Vector3(-265,    -80,    0),
                                                   new Vector3(-120,    182,    0) } },

        { (ERandomBoxTier)904, new List<Vector3> { new Vector3(120,     182,    0),
                                                   new Vector3(265,     125,    0),
                                                   new Vector3(406,     13,     0),
                                                   new Vector3(265,     -80,    0),
                                                   new Vector3(120,     -156,   0),
                                                   new Vector3(-120,    -182,  0),
                                                   new Vector3(-256,    125,    0),
                                                   new Vector3(-406,    13,     0),
                                                   new Vector3(-265,    -80,    0),
                                                   new Vector3(-120,    182,    0) } }

    };
    /// <summary>
    /// Anchor positions per tier, indexed by the same slot as the card table; MakeSummonCard writes
    /// vector i to anchor i's world position, so each list must be at least as long as the result
    /// list.
    /// </summary>
    static      Dictionary<ERandomBoxTier, List<Vector3>> m_dicFXPotisions = 
    new Dictionary<ERandomBoxTier, List<Vector3>> {
        { (ERandomBoxTier)901, new List<Vector3> { new Vector3(-8,	    366,    1269), 
                                                   new Vector3(460,	    -61,    1269), 
                                                   new Vector3(-342,    -173,   1269) } },

        { (ERandomBoxTier)902, new List<Vector3> { new Vector3(-8,	    366,    1269), 
                                                   new Vector3(461,	    234,    1269), 
                                                   new Vector3(326,	    -219,   1269), 
                                                   new Vector3(-266,	-219,   1269),
                                                   new Vector3(-462,	232,    1269) } },

        { (ERandomBoxTier)903, new List<Vector3> { new Vector3(237,     367,    1269),
                                                   new Vector3(535,     251,    1269),
                                                   new Vector3(825,     20,     1269),
                                                   new Vector3(534,     -171,   1269),
                                                   new Vector3(239,     -324,   1269),
                                                   new Vector3(-252,    -379,   1269),
                                                   new Vector3(-552,    -172,   1269),
                                                   new Vector3(-840,    18,     1269),
                                                   new Vector3(-535,    252,    1269),
                                                   new Vector3(-256,    367,    1269) } },

        { (ERandomBoxTier)904, new List<Vector3> { new Vector3(237,     367,    1269),
                                                   new Vector3(535,     251,    1269),
                                                   new Vector3(825,     20,     1269),
                                                   new Vector3(534,     -171,   1269),
                                                   new Vector3(239,     -324,   1269),
                                                   new Vector3(-252,    -379,   1269),
                                                   new Vector3(-552,    -172,   1269),
                                                   new Vector3(-840,    18,     1269),
                                                   new Vector3(-535,    252,    1269),
                                                   new Vector3(-256,    367,    1269) } }
    };
    /// <summary>
    /// Both events are invoked without a null check, so a subscriber must be attached before the
    /// matching button is pressed.
    /// </summary>
    public event Closedelegate      OnFinished;
    public event Closedelegate      OnSummonMenu;

    /// <summary>
    /// The PurchaseData setter only replaces m_kPurchaseData; ON overwrites it again from its own
    /// argument.
    /// </summary>
    GachaRenderSetting              m_kRenderSetting        = null; public ShopData PurchaseData { set { m_kPurchaseData = value; } }
    Transform                       m_kSummonCardsTran      = null;
    /// <summary>
    /// Replaced in ON by the purchase Index cast to a tier; it is the key into both position
    /// tables.
    /// </summary>
    ERandomBoxTier                  m_eSelectedRandomBox    = ERandomBoxTier.NORMAL;
    ShopData                        m_kPurchaseData         = null;
    /// <summary>
    /// Filled by AddSummonData, one pair per result in display order; Init assigns a fresh list in
    /// Awake, so results must be added after that.
    /// </summary>
    public                          List<KeyValuePair<SummonData, PetInfo>> 
                                    m_listSummonData        = new List<KeyValuePair<SummonData, PetInfo>>();
    Queue<SummonCard>               m_listCards             = null;
    SummonCard                      m_kCurrCard             = null;

    GameObject                      m_kUiCashObject         = null;
    UILabel                         m_kCashLabel            = null;

    GameObject                      m_kOpenButtonObject     = null;
    GameObject                      m_kSummonMenuObject     = null;
    GameObject                      m_kRetryObject          = null;
    GameObject                      m_kCloseObject          = null;
    UILabel                         m_kCostTitle            = null;
    UISprite                        m_kCostIcon             = null;
    UILabel                         m_kCostText             = null;
    Transform                       m_kUiGachaTran          = null;

    /// <summary>
    /// Anchors set in the inspector; slot i drives card i, so there must be at least as many
    /// anchors as results.
    /// </summary>
    [SerializeField] GameObject[]   m_arrayAnchors          = null;
    Queue<GameObject>               m_queueChildObject      = null;
    /// <summary>
    /// Holds one entry per card; SummonCardAnimationComplete removes one per call and treats an
    /// empty queue as all cards finished.
    /// </summary>
    Queue<Action>                   m_queueSummonCardAnimationComplete = null;

    private void Awake() {

        Init();
    }
    /// <summary>
    /// Creates the collections that MakeSummonCard, SummonCardAnimationComplete and ShutDown rely
    /// on, grabs the GachaRenderSetting that ShutDown restores, and starts the rolling sound.
    /// </summary>
    private void Init() {

        m_queueSummonCardAnimationComplete  = new Queue<Action>();
        m_listSummonData    = new List<KeyValuePair<SummonData, PetInfo>>();
        m_listCards         = new Queue<SummonCard>();
        m_queueChildObject  = new Queue<GameObject>();
        m_kRenderSetting    = GetComponent<GachaRenderSetting>();

        SoundManager.instance.PlayFx("FX_Gacha_Rolling", Vector3.zero);
    }

    /// <summary>
    /// Finds the button child named for eTextKey under the gacha UI root, hands its GameObject back
    /// through kObject, binds callback to its onClick, sets its active state and, when it has a
    /// Text child, fills that label with the localized string.
    /// </summary>
    private void SetButton(ref GameObject kObject, EGachaLocalTextKey eTextKey, EventDelegate.Callback callback, bool bActive) {

        Transform  kTran       = null;
        UIButton        kButton     = null;
        UILabel         kLabel      = null;
        string          textKeyName = GachaLocalTextKey.GetObjectName(eTextKey);

        // The named child must exist under the gacha UI root; a missing one makes the next line
        // throw.
        kTran       = m_kUiGachaTran.FindChild(textKeyName);
        kObject     = kTran.gameObject;
        kButton     = kTran.GetComponent<UIButton>();
        EventDelegate.Set(kButton.onClick, callback);
        kObject.SetActive(bActive);

        kTran        = kObject.transform.FindChild("Text");
        // A button without a Text child keeps its label; it is already bound and shown or hidden
        // by this point.
        if (kTran == null) return;
        kLabel                      = kTran.GetComponent<UILabel>();
        kLabel.text                 = GachaLocalTextKey.GetLocalText(eTextKey);
    }
    /// <summary>
    /// Must be called for every result before ON, because ON builds all the cards from this list at
    /// once.
    /// </summary>
    public void AddSummonData(SummonData kSummonData, PetInfo kPetInfo) {

        m_listSummonData.Add(new KeyValuePair<SummonData, PetInfo>(kSummonData, kPetInfo));
    }

    /// <summary>
    /// Requires the AddSummonData calls to be done first; builds the cards, then caches the cash
    /// display and the three buttons, leaving them hidden until the last card finishes.
    /// </summary>
    public void ON(Transform a_kUiGachaTran, ShopData kPuchaseData) {

        Transform   kTran;

        m_kUiGachaTran      = a_kUiGachaTran;
        m_kSummonCardsTran  = m_kUiGachaTran.FindChild("SummonCards");
        m_kPurchaseData     = kPuchaseData;
        // The purchase Index must equal one of the tier keys 901 to 904, or the position table
        // lookups in MakeSummonCard throw.
        m_eSelectedRandomBox = (ERandomBoxTier)m_kPurchaseData.Index;
        MakeSummonCard();

        kTran                       = a_kUiGachaTran.FindChild("UI_Cash");
        m_kUiCashObject             = kTran.gameObject;
        kTran                       = kTran.FindChild("Lb_Value");
        m_kCashLabel                = kTran.GetComponent<UILabel>();
        SetActiveUICash(false);

        SetButton(ref m_kSummonMenuObject, EGachaLocalTextKey.summonConfirm, OnSummonMenuButton, false);
        SetButton(ref m_kRetryObject, EGachaLocalTextKey.retry, OnRetryButton, false);
        Transform   kRetryTran  = m_kRetryObject.transform;
        kTran               = kRetryTran.FindChild("Cost_Title");
        m_kCostTitle        = kTran.GetComponent<UILabel>();
        kTran               = kRetryTran.FindChild("Cost_Icon");
        m_kCostIcon         = kTran.GetComponent<UISprite>();
        kTran               = kRetryTran.FindChild("Cost_Text");
        m_kCostText         = kTran.GetComponent<UILabel>();
        m_kRetryObject.SetActive(false);

        SetButton(ref m_kCloseObject, EGachaLocalTextKey.close, OnCloseButton, false);

    }

    /// <summary>
    /// Two passes over the results: the first sums PetInfo.count per content index, the second
    /// creates one card per result in slot order, giving each the total for its content index. For
    /// example, content indexes 7, 7, 9 with counts 1, 2, 1 give totals of 3 for 7 and 1 for 9, so
    /// both cards for 7 show 3.
    /// </summary>
    private void MakeSummonCard() {

        SummonCard              a_kSummonCard       = null;
        SummonData              a_kSummonData       = null;
        PetInfo                 a_kPetInfo          = null;
        ActionFinished          a_kActionFinisheded = null;
        Transform               anchor              = null;
        
        int                     a_nSummonIndex      = 0;

        bool                    a_bExist            = false;
        int                     a_nIndex            = 0;

        var                     a_dicContainer      = new Dictionary<int, int>();

        foreach (var kv in m_listSummonData) {

            a_kSummonData   = kv.Key;
            a_nIndex        = a_kSummonData.nContentIndex;
            a_kPetInfo      = kv.Value;

            a_bExist        = a_dicContainer.ContainsKey(a_nIndex);
            if (a_bExist)
                a_dicContainer[a_nIndex] += (int)a_kPetInfo.count;
            else
                a_dicContainer.Add(a_nIndex, (int)a_kPetInfo.count);
        }

        foreach (var kv in m_listSummonData) {

            anchor                    = m_arrayAnchors[a_nSummonIndex].transform;
            // Places anchor i at the tier's i-th effect position before the anchor is activated.
            anchor.position           = m_dicFXPotisions[m_eSelectedRandomBox][a_nSummonIndex];

            a_kSummonData             = kv.Key;
            a_nIndex                  = a_dicContainer[a_kSummonData.nContentIndex];

            // Each card gets its result pair, the summed count, the SummonCards parent, the tier,
            // a callback into SummonCardAnimationComplete and its slot position from the card
            // table.
            a_kSummonCard             = new SummonCard(kv
                                                        , a_nIndex
                                                        , m_kSummonCardsTran
                                                        , m_eSelectedRandomBox
                                                        , () => { SummonCardAnimationComplete(); }
                                                        , m_dicCradPotisions[m_eSelectedRandomBox][a_nSummonIndex]);

            a_kActionFinisheded         = m_arrayAnchors[a_nSummonIndex].GetComponent<ActionFinished>();
            // Advent is subscribed before the anchor is activated, so it is in place for any
            // FuncEvent the anchor raises once active.
            a_kActionFinisheded.FuncEvent  += a_kSummonCard.Advent;
            m_arrayAnchors[a_nSummonIndex].SetActive(true);

            a_nSummonIndex              += 1;

            m_listCards.Enqueue(a_kSummonCard);
            m_queueChildObject.Enqueue(a_kSummonCard.SummonCardObject);
            // One entry per card, so the queue length equals the number of cards that have not yet
            // reported completion.
            m_queueSummonCardAnimationComplete.Enqueue(() => { a_kSummonCard.Close(); });
        }
    }
    private void OnSummonMenuButton() {

        ShutDown();
        OnSummonMenu();
    }
    /// <summary>
    /// Sends the same purchase data back to the shop's retry purchase, then tears the screen down.
    /// </summary>
    private void OnRetryButton() {

        InGameManager.instance.m_uiShop.GachaRetryBuy(m_kPurchaseData);
        ShutDown();
    }
    private void OnCloseButton() {

        ShutDown();
        OnFinished();
    }
    /// <summary>
    /// Refreshes the label from current user cash through UI_Menu.NumToUnitStr each time the
    /// display is shown or hidden.
    /// </summary>
    private void SetActiveUICash(bool bActive) {
        
        m_kCashLabel.text = UI_Menu.NumToUnitStr(UserManager.instance.cash);
        m_kUiCashObject.SetActive(bActive);
    }
    /// <summary>
    /// Sets the retry cost icon and text for the purchase cost type; FREE hides the icon and
    /// prefixes the cost string, and a cost type matching none of the four leaves both untouched.
    /// </summary>
    private void RetryButtonSetting() {

        if (m_kPurchaseData.CostType == ShopData.eNCOST_TYPE.FREE) {

            m_kCostIcon.gameObject.SetActive(false);
            m_kCostText.text    = "\\ " + UI_Shop.GetShopDataCostStr(m_kPurchaseData);
            return;
        }

        if (m_kPurchaseData.CostType == ShopData.eNCOST_TYPE.CASH) {

            m_kCostIcon.spriteName = "icon_cash";
            m_kCostText.text = UI_Shop.GetShopDataCostStr(m_kPurchaseData);
            return;
        }

        if (m_kPurchaseData.CostType == ShopData.eNCOST_TYPE.GOLD) {

            m_kCostIcon.spriteName = "icon_gold";
            m_kCostText.text = UI_Shop.GetShopDataCostStr(m_kPurchaseData);
            return;
        }
        if (m_kPurchaseData.CostType == ShopData.eNCOST_TYPE.COIN) {

            m_kCostIcon.spriteName = "icon_coin";
            m_kCostText.text = UI_Shop.GetShopDataCostStr(m_kPurchaseData);
            return;
        }
    }
    /// <summary>
    /// Called once per card by its completion callback. Each call removes one queued entry and
    /// returns while entries remain, so with three cards the first two calls do nothing and the
    /// third shows the cash display and buttons. Calling it more times than there are cards makes
    /// Dequeue throw.
    /// </summary>
    public void SummonCardAnimationComplete() {

        Action      action;
        action      = m_queueSummonCardAnimationComplete.Dequeue();

        if (m_queueSummonCardAnimationComplete.Count > 0)
            return;

        SetActiveUICash(true);
        m_kSummonMenuObject.SetActive(true);

        RetryButtonSetting();
        // Retry is shown only when user cash is at least the purchase CostValue; for example, cash
        // 100 against cost 150 hides it.
        bool    bCash = (UserManager.instance.cash >= m_kPurchaseData.CostValue);
        m_kRetryObject.SetActive(bCash);

        m_kCloseObject.SetActive(true);
    }

    /// <summary>
    /// Restores the render setting, destroys every card object and empties all collections, hides
    /// the buttons, then destroys this GameObject immediately.
    /// </summary>
    public void ShutDown() {

        m_kRenderSetting.Restore();
        SafeClear(m_listSummonData);
        SafeClear(m_listCards);

        // The card objects are destroyed while the queue still holds them; clearing it first would
        // lose these references.
        foreach (var kv in m_queueChildObject) {

            DestroyImmediate(kv);
        }
        SafeClear(m_queueChildObject);
        SafeClear(m_queueSummonCardAnimationComplete);

        m_kSummonMenuObject.SetActive(false);
        m_kRetryObject.SetActive(false);
        m_kCloseObject.SetActive(false);

        DestroyImmediate(gameObject);
    }

    /// <summary>
    /// Override of the KSMono hook; passes each held reference to SafeRelease, then unloads
    /// unreferenced assets and forces a garbage collection.
    /// </summary>
    protected override void Destroy()
    {
        SafeRelease(m_kRenderSetting);
        SafeRelease(m_kSummonCardsTran);
        SafeRelease(m_kPurchaseData);
        SafeRelease(m_listSummonData);
        SafeRelease(m_listCards);
        SafeRelease(m_kCurrCard);
        SafeRelease(m_kOpenButtonObject);
        SafeRelease(m_kSummonMenuObject);
        SafeRelease(m_kRetryObject);
        SafeRelease(m_kCloseObject);
        SafeRelease(m_kCostTitle);
        SafeRelease(m_kCostIcon);
        SafeRelease(m_kCostText);
        SafeRelease(m_kUiGachaTran);
        SafeRelease(m_arrayAnchors);
        SafeRelease(m_queueChildObject);
        SafeRelease(m_queueSummonCardAnimationComplete);
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }
}
