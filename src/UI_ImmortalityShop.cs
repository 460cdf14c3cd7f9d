/*
 * Screen for a shop that sells items for immortal stones or boss-dungeon tickets. Awake builds one
 * entry per IMMORTALITY shop record by reusing and cloning a content template, wires the close
 * button, collects the open and close tweens, attaches the detail popup and then hides the screen.
 * OnOpen shows the balances, hides the main menu, slows game time and plays the tweens. OnPurchase
 * checks the balance locally and sends a request, and the reply arrives in OnReceivePurchased.
 * OnClose plays the tweens backwards, and the Close coroutine restores menu and time scale before
 * hiding the screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using SOLVITIX;

public class UI_ImmortalityShop : BaseUIComponent {
    private const string NONE = "NONE";
    private const string OBJECT_PATH_SV_TAB_0 = "UI_DisplayItems/Sv_Tab0";
    private const string OBJECT_PATH_UI_TABLE = "UI_DisplayItems/Sv_Tab0/Table";
    private const string OBJECT_PATH_SP_CONTENT = "Sp_Content";

    private const string OBJECT_PATH_BT_CLOSE = "UI_Title/Bt_Back";
    private const string OBJECT_PATH_LB_STONE = "UI_TopInfo/UI_Stone/Label";

    private const string OBJECT_PATH_SP_BACKGROUND = "Sp_Background";
    private const string OBJECT_PATH_SP_SOULTAKER = "Sp_SoulTaker";

    private const string OBJECT_PATH_UI_TITLE = "UI_Title";
    private const string OBJECT_PATH_UI_TOPINFO = "UI_TopInfo";
    private const string OBJECT_PATH_UI_DISPLAYITEMS = "UI_DisplayItems";
    private const string OBJECT_PATH_UI_POPUP = "UI_Popup";

    /// <summary>
    /// Filled once by AddUITweener; UiAnimation plays each entry forward on open and in reverse on
    /// close.
    /// </summary>
    private List<UITweener>                     m_dicUITweener;

    private InGameManager                       m_kInGameManager;
    private PlayerManager                       m_kPlayerManager;
    private UI_InGameMenu                       m_kUiIngameMenu;
    private UI_Menu                             m_kUIMenu;

    private UIPanel                             m_kPanel;
    private Transform                           m_kPanelTran;

    private UILabel                             m_kStoneLabel;
    private const string OBJECT_PATH_LB_TICKET = "UI_TopInfo/UI_Ticket/Label";
    private UILabel                             m_kTicketLabel;

    private UI_ImmortalieyShopPopup             m_kPopup;

    /// <summary>
    /// Reads and writes go straight to the local player's PlayerInfo, so the shop keeps no copy of
    /// the balance.
    /// </summary>
    private double          ImmortalStone
    {
        get { return m_kPlayerManager.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].ImmotalStone; }
        set { m_kPlayerManager.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].ImmotalStone = value; }
    }

    private double          TicketBossDG
    {
        get { return m_kPlayerManager.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].TicketBossDG; }
        set { m_kPlayerManager.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].TicketBossDG = value; }
    }



    /// <summary>
    /// Builds everything once, then starts hidden until OnOpen is called.
    /// </summary>
    private void Awake()
    {
        Init();
        SetActiveGameObject(false);
    }

    private void Init()
    {
        m_kInGameManager = InGameManager.instance;
        m_kPlayerManager = PlayerManager.instance;
        m_kUIMenu = UI_Menu.Instance;
        m_kUiIngameMenu = m_kInGameManager.m_uiIngameMenu;


        List<ShopData> listShopData = CDataManager.ShopDatas;

        Transform kParentTran = transform.FindChild(OBJECT_PATH_UI_TABLE);

        Transform kNewObjectTran = null;
        UI_ImmortalityShopContent kContent = null;
        // Only IMMORTALITY records get an entry, in the order they appear in
        // CDataManager.ShopDatas.
        foreach (ShopData eachData in listShopData)
        {
            if (eachData.ShopType != ShopData.eNSHOP_TYPE.IMMORTALITY)
                continue;

            // The first matching record takes over the template child in place. Later records
            // clone the previous entry, which already carries the content component, so
            // GetComponent replaces AddComponent. Each entry is renamed to its shop index.
            if (kNewObjectTran == null)
            {
                kNewObjectTran = kParentTran.FindChild(OBJECT_PATH_SP_CONTENT);
                kNewObjectTran.name = eachData.Index.ToString();
                kContent = kNewObjectTran.gameObject.AddComponent<UI_ImmortalityShopContent>();
            }
            else
            {
                kNewObjectTran = CopyObject(kNewObjectTran.gameObject, kParentTran, eachData.Index.ToString());
                kContent = kNewObjectTran.gameObject.GetComponent<UI_ImmortalityShopContent>();
            }

            // The entry's buttons call back into OnPurchase and OnDesc with this record.
            kContent.Init(eachData, OnPurchase, OnDesc);
        }

        m_kStoneLabel = transform.FindChild(OBJECT_PATH_LB_STONE).GetComponent<UILabel>();
        m_kTicketLabel = transform.FindChild(OBJECT_PATH_LB_TICKET).GetComponent<UILabel>();


        UIButton kCloseBtn = transform.FindChild(OBJECT_PATH_BT_CLOSE).GetComponent<UIButton>();
        EventDelegate.Add(kCloseBtn.onClick, () => OnClose());


        // Must exist before AddUITweener runs, because that method appends to it.
        m_dicUITweener = new List<UITweener>();
        AddUITweener();

        // The popup component is added at runtime rather than looked up.
        m_kPopup = transform.FindChild(OBJECT_PATH_UI_POPUP).gameObject.AddComponent<UI_ImmortalieyShopPopup>();

        m_kPanelTran = transform.FindChild(OBJECT_PATH_SV_TAB_0);
        m_kPanel = m_kPanelTran.gameObject.GetComponent<UIPanel>();
    }

    /// <summary>
    /// SetParent keeps world placement by default, so scale and local position are reset afterwards
    /// to put the clone at the parent's origin at unit scale.
    /// </summary>
    private Transform CopyObject(GameObject kObject, Transform kParentTran, string strName)
    {
        GameObject kNewObject = null;
        Transform kTran = null;

        kNewObject = Instantiate(kObject);
        kTran = kNewObject.transform;
        kTran.SetParent(kParentTran);
        kTran.name = strName;
        kTran.localScale = Vector3.one;
        kTran.localPosition = Vector3.zero;

        return kTran;
    }

    /// <summary>
    /// Adds, in order, the background colour tween, the soul-taker alpha tween, then the title,
    /// top-info and item-list position tweens; each object must carry the named tween component.
    /// </summary>
    private void AddUITweener()
    {
        //이펙트-------------------------
        TweenColor          kTween_Sp_Background;
        kTween_Sp_Background = transform.FindChild(OBJECT_PATH_SP_BACKGROUND).GetComponent<TweenColor>();
        m_dicUITweener.Add(kTween_Sp_Background);

        TweenAlpha          kTween_Sp_SoulTaker;
        kTween_Sp_SoulTaker = transform.FindChild(OBJECT_PATH_SP_SOULTAKER).GetComponent<TweenAlpha>();
        m_dicUITweener.Add(kTween_Sp_SoulTaker);
        //-------------------------
        //posotion-------------------------
        TweenPosition       kTween_Ui_Title;
        kTween_Ui_Title = transform.FindChild(OBJECT_PATH_UI_TITLE).GetComponent<TweenPosition>();
        m_dicUITweener.Add(kTween_Ui_Title);

        TweenPosition   kTween_Ui_TopInfo;
        kTween_Ui_TopInfo = transform.FindChild(OBJECT_PATH_UI_TOPINFO).GetComponent<TweenPosition>();
        m_dicUITweener.Add(kTween_Ui_TopInfo);

        TweenPosition       kTween_Ui_DisplayItems;
        kTween_Ui_DisplayItems = transform.FindChild(OBJECT_PATH_UI_DISPLAYITEMS).GetComponent<TweenPosition>();
        m_dicUITweener.Add(kTween_Ui_DisplayItems);
        //-----------------------------------------------------

    }

    

    /// <summary>
    /// An IMMORTAL cost is checked against the stone balance; any other cost type is checked
    /// against the ticket count, truncated to int first. For example, 2.9 tickets against a cost of
    /// 3 gives 2 &gt;= 3, which is false.
    /// </summary>
    private bool            IsEnoughImmortalStone(uint unCost, ShopData.eNCOST_TYPE _cost_type)
    {
        if (_cost_type == ShopData.eNCOST_TYPE.IMMORTAL)
            return ImmortalStone >= unCost;
        else
        {
            int nBossDg = (int)PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].TicketBossDG;
            return nBossDg >= unCost;
        }
    }

    

    /// <summary>
    /// Plays every collected tween forward when opening and in reverse when closing.
    /// </summary>
    private void UiAnimation(bool bReverse = false)
    {
        foreach (UITweener each in m_dicUITweener)
        {
            if(!bReverse)
            {
                each.PlayForward();
            }
            else
            {
                each.PlayReverse();
            }               
        }
    }

    public void OnOpen()
    {
        UpdateInfo();
        m_kUIMenu.SetActiveGameObject(false);
        // Game time stays slowed while the shop is open and is restored in Close.
        m_kInGameManager.SlowTimeScale(true);
        SetActiveGameObject(true);
        UiAnimation(false);
        // The scroll position is reset to the left each time the shop opens.
        ResetPanel();
    }

    private void UpdateInfo()
    {
        m_kStoneLabel.text = ImmortalStone.ToString();
        m_kTicketLabel.text = TicketBossDG.ToString();
    }

    /// <summary>
    /// Moving the panel back to x = 0 and zeroing the x of the clip offset together undo any
    /// horizontal scrolling; y and z are kept.
    /// </summary>
    private void ResetPanel()
    {
        Vector3 vecPosition = m_kPanelTran.localPosition;
        m_kPanelTran.localPosition = new Vector3(0, vecPosition.y, vecPosition.z);
        m_kPanel.clipOffset = new Vector2(0, m_kPanel.clipOffset.y);
    }

    public void        OnPurchase(ShopData kShopData)
    {
        // This is only a local balance check; the server reply can still reject the purchase.
        bool bEnoughStone = IsEnoughImmortalStone(kShopData.CostValue, kShopData.CostType);
        if (!bEnoughStone)
        {
            // A cost type other than these two shows no message but still stops here.
            if (kShopData.CostType == ShopData.eNCOST_TYPE.IMMORTAL)
                UI_Menu.ShowPopupOK(CDataManager.m_LocalText["not_enough_immotalstone"], null);
            else if (kShopData.CostType == ShopData.eNCOST_TYPE.TICKETBOSSDG)
                UI_Menu.ShowPopupOK(CDataManager.m_LocalText["not_enough_ticketbossdg"], null);
            return;
        }

        string strMarket = "Google";
        // Sends the shop index with the NONE constant in five string fields and -1; balances
        // change only when OnReceivePurchased handles the reply.
        NetworkManager.instance.networkSender.SendPurchaseShopItemReq(strMarket, kShopData.Index, NONE,
                                              NONE, NONE, NONE, NONE, -1);
    }

    public void         OnDesc(ShopData kShopData)
    {
        m_kPopup.OnOpen(kShopData);
    }

    public void         OnReceivePurchased(blame_messages.PurchaseShopItemRepl kMessage)
    {
        switch (kMessage.error_code)
        {
            case blame_messages.ErrorCode.ERROR_CODE_NONE:
                // The stone balance is taken from the reply; the ticket label is redrawn from the
                // locally held value.
                ImmortalStone = kMessage.immortality_stone;
                UpdateInfo();
                UI_Menu.HideIndicator();
                UI_Menu.ShowPopupOK(CDataManager.m_LocalText["purchase_complete"], null);
                string _activityName = String.Empty;
                long _shopIndex = kMessage.shopindex;
                // Shop indices 10000 to 10003 map to an activity name by their offset; for
                // example, 10002 gives offset 2 and special_gold_summonbox_3. Any other index
                // leaves the name as String.Empty, and the event is tracked anyway.
                if(_shopIndex >= 10000 && _shopIndex <= 10003)
                {
                    switch (_shopIndex - 10000)
                    {
                        case 0:
                            _activityName = TapjoyMgr.eACTIVITY.special_immortalbox.ToString();
                            break;
                        case 1:
                            _activityName = TapjoyMgr.eACTIVITY.special_jewelbox.ToString();
                            break;
                        case 2:
                            _activityName = TapjoyMgr.eACTIVITY.special_gold_summonbox_3.ToString();
                            break;
                        case 3:
                            _activityName = TapjoyMgr.eACTIVITY.special_boss_summonbox_2.ToString();
                            break;
                        default:
                            break;
                    }
                }

                TapjoyMgr.Instance.TrackEvent(TapjoyMgr.eCATEORY.retention.ToString(),
                    _activityName);
                break;
            // Error codes other than these two are not handled here.
            case blame_messages.ErrorCode.ERROR_CODE_IMMORTAL_STONE_IS_NOT_ENOUGH:
                UI_Menu.ShowPopupOK(CDataManager.m_LocalText["not_enough_immotalstone"], null);
                break;
        }
    }

    /// <summary>
    /// Closing is deferred to the coroutine so the reverse tweens can play first.
    /// </summary>
    public void OnClose()
    {
        UiAnimation(true);
        StartCoroutine(Close());
    }

    private IEnumerator Close()
    {
        // Realtime waits are used so the slowed time scale does not stretch the delays; 0.15 s
        // plus 0.25 s hides the screen about 0.4 s after OnClose.
        yield return new WaitForSecondsRealtime(0.15f);

        // The main menu comes back only if the tutorial is complete or the current floor is above
        // 10; for example, floor 10 with the tutorial unfinished keeps it hidden.
        if (TutorialManager.instance.m_CompleteTutoria == true || PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_CurFloor > 10)
        {
            m_kUIMenu.SetActiveGameObject(true);
        }
        else
        {
            m_kUIMenu.SetActiveGameObject(false);
        }

        m_kInGameManager.SlowTimeScale(false);
        m_kUiIngameMenu.Set_isNewMark_ImmotalityShop();

        yield return new WaitForSecondsRealtime(0.25f);

        SetActiveGameObject(false);
    }
}
