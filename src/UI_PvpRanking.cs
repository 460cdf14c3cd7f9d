/*
 * A popup with two tabs, one a PvP leaderboard and one a weekly reward table. Awake finds the
 * child widgets, localizes the tab and header labels, adds a table component to each list, wires
 * the click handlers and then hides the popup. Show or SetActivePvpRanking opens it on the ranking
 * tab and plays a scale tween from zero. SetState switches tabs: it hides both tabs' content,
 * shows the chosen tab, refreshes the player's own summary and reinitializes that table with a
 * row-fill callback and a row count. Rows come from InGameManager.instance.m_PvpRanking or
 * CDataManager.pvp_WeeklyRewardInfo. Scrolling the leaderboard can request more rankers, and
 * m_UpDataSendRanksRequest blocks further requests until SetState or RankUpdataSetState clears it.
 */
using UnityEngine;
using System.Collections.Generic;
using blame_messages;

public class UI_PvpRanking : BaseUIComponent
{
    /// <summary>
    /// Starts at MAX, which stands for no tab chosen yet; SetState stores here the tab it has just
    /// shown.
    /// </summary>
    [SerializeField]
    public eSTATE m_eSTATE = eSTATE.MAX;

    /// <summary>
    /// Set by Show and taken by InvokeClose, which clears it, so each stored callback runs at most
    /// once.
    /// </summary>
    System.Action m_onCallbackClose = null;

    private List<RankingInfo> m_RankingInfos = new List<RankingInfo>();

    private TweenScale m_TweenScale;

    private UIButton m_btTabPvpRanking;
    private GameObject m_goActiveTabMyPpvRanking;
    private UIButton m_btTabPvpReward;
    private GameObject m_goActiveTabRewardRanking;

    private UILabel m_PvpRankInfo;

    ObteVex.KSTableUtil m_tableMyPvpRanking;
    UILabel m_lbRank;
    UILabel m_lbName;
    UILabel m_lbScore;
    /// <summary>
    /// Rows that were given a UI_PvpRanking_Contents by InitContentPvp_Rank; they are kept here so
    /// OnDestroy can destroy their game objects.
    /// </summary>
    List<UI_PvpRanking_Contents> m_MyPvpRankingContents = new List<UI_PvpRanking_Contents>();
    /// <summary>
    /// True while a request for more rankers is pending; UpDataSendRanks sends nothing until
    /// SetState or RankUpdataSetState sets it back to false.
    /// </summary>
    bool m_UpDataSendRanksRequest = false;
    int m_RankNumberPeople = 0;
    ObteVex.KSTableUtil m_tableRewardRanking;
    UILabel m_lRewardRank;
    UILabel m_lbRewardList;
    List<UI_PvpRanking_Contents> m_RewardRankingContents = new List<UI_PvpRanking_Contents>();
    long m_nMyRank = 0;

    GameObject m_MyPvpRankingInfo;
    UILabel m_lbMyrank;
    UILabel m_lbMyrankinfo;
    UILabel m_lbMyScore;

    GameObject m_MyPvpRewardInfo;
    UILabel m_lbMyrankReward;
    /// <summary>
    /// Icon and amount label for the player's reward boxes, paired by index: entry i of both lists
    /// belongs to RewardBox_i.
    /// </summary>
    List<UISprite> m_spRewordIco = new List<UISprite>();
    List<UILabel> m_lbRewardNum = new List<UILabel>();

    Transform m_spGrageIco;
    /// <summary>
    /// Shown in place of the player's own info when the player has no rank or no reward band
    /// matches.
    /// </summary>
    UILabel m_lbNone;

    public enum eSTATE : byte
    {
        PVPRANKING = 0,
        PVPREWARD,       
        MAX
    }

    /// <summary>
    /// Finds widgets by child path. Transform.Find returns null for a path that is missing, so a
    /// renamed child makes the GetComponent or gameObject call after it throw here.
    /// </summary>
    void Awake()
    {
        Transform panel = transform.FindChild("Panel");
        Transform trans;

        m_TweenScale = UI_Menu.GetTweener<TweenScale>(panel);
        UIButton button = panel.Find("Bt_Close").GetComponent<UIButton>();

        // The close button, the Escape key and ClickClose all end in SetActivePvpRanking(false),
        // so they share one close path.
        EventDelegate.Set(button.onClick, new EventDelegate.Callback(() => ClickClose()));

        trans = panel.Find("UI_Tab/Tg_0");
        m_btTabPvpRanking = trans.GetComponent<UIButton>();        
        // Clicking the tab that is already open still calls SetState, which rebuilds that list and
        // resets its scroll.
        EventDelegate.Set(m_btTabPvpRanking.onClick, new EventDelegate.Callback(() => SetState(eSTATE.PVPRANKING)));
        m_goActiveTabMyPpvRanking = trans.Find("On").gameObject;
        // The On and Off children get the same localized text, so the label reads the same
        // whichever child is visible.
        trans.Find("On/Label").GetComponent<UILabel>().text = CDataManager.m_LocalText["PvpTotalRanking"];
        trans.Find("Off/Label").GetComponent<UILabel>().text = CDataManager.m_LocalText["PvpTotalRanking"];

        trans = panel.Find("UI_Tab/Tg_1");
        m_btTabPvpReward = trans.GetComponent<UIButton>();
        EventDelegate.Set(m_btTabPvpReward.onClick, new EventDelegate.Callback(() => SetState(eSTATE.PVPREWARD)));
        m_goActiveTabRewardRanking = trans.Find("On").gameObject;
        trans.Find("On/Label").GetComponent<UILabel>().text = CDataManager.m_LocalText["RewardTotalList"];
        trans.Find("Off/Label").GetComponent<UILabel>().text = CDataManager.m_LocalText["RewardTotalList"];


        trans = panel.Find("Title");
        m_PvpRankInfo = trans.Find("Lb_PvpRankinfo").GetComponent<UILabel>();
        //////////////////////////////////////////////////////////////////////////명예의 전당
        m_tableMyPvpRanking = panel.Find("UI_MyPvpRank/Tb_MyPvpRank").gameObject.AddComponent<ObteVex.KSTableUtil>();
        // The header labels are siblings of the table, so they are found through the table's
        // parent.
        trans = m_tableMyPvpRanking.transform.parent.transform;
        trans.Find("Header/Lb_rank").GetComponent<UILabel>().text = CDataManager.m_LocalText["rank_index"];
        trans.Find("Header/Lb_name").GetComponent<UILabel>().text = CDataManager.m_LocalText["name"];
        trans.Find("Header/Lb_score").GetComponent<UILabel>().text = CDataManager.m_LocalText["PvpScore"];

        //m_MyPvpRankingInfo에서 처리
        ///////////////////////////////////////////////////////////////////////////////명예의 보상 리스트
        m_tableRewardRanking = panel.Find("UI_RewardList/Tb_RewardList").gameObject.AddComponent<ObteVex.KSTableUtil>();
        // The reward table's header is found the same way, through the table's parent.
        trans = m_tableRewardRanking.transform.parent.transform;
        trans.Find("Header/Lb_RewordCondition").GetComponent<UILabel>().text = CDataManager.m_LocalText["PVPRewordCondition"];

        trans.Find("Header/Lb_rewardList").GetComponent<UILabel>().text = CDataManager.m_LocalText["RewardTotalList"];

        ////////////////////////////////////////////////////////////////////////////

        trans = panel.Find("MyInfo/MyPvpRanking");

        // MyPvpRanking and MyRewordInfo share the MyInfo panel and SetMyInfo shows one at a time;
        // Sp_gradeIco and Lb_None sit outside both groups and are toggled separately.
        m_MyPvpRankingInfo = trans.gameObject;        
        m_lbMyrank = trans.Find("Lb_Myrank").GetComponent<UILabel>();        
        m_lbMyScore = trans.Find("Lb_MyScore").GetComponent<UILabel>();
        m_lbMyrankinfo = trans.Find("Lb_Myrankinfo").GetComponent<UILabel>();
        m_spGrageIco = panel.Find("MyInfo/Sp_gradeIco");
        m_lbNone = panel.Find("MyInfo/Lb_None").GetComponent<UILabel>();



        trans = panel.Find("MyInfo/MyRewordInfo");
        m_lbMyrankReward = trans.Find("Lb_Myrank").GetComponent<UILabel>();
        m_MyPvpRewardInfo = trans.gameObject;
        m_spRewordIco = new List<UISprite>();
        m_lbRewardNum = new List<UILabel>();
        // Looks up exactly two boxes, RewardBox_0 and RewardBox_1. SetMyInfo loops over this
        // count, so a reward entry with more types shows only its first two.
        for (int i = 0; i < 2; ++i)
        {
            m_spRewordIco.Add(trans.Find("RewardBox_" + i + "/Sp_rewardListico").GetComponent<UISprite>());
            m_lbRewardNum.Add(trans.Find("RewardBox_" + i + "/Lb_rewardAmount").GetComponent<UILabel>());
        }

        // Starts hidden. Show and SetActivePvpRanking return early when the popup is already
        // active, so this lets the first open go through.
        gameObject.SetActive(false);       
        
    }

    /// <summary>
    /// Destroys every row object that the two fill callbacks registered, then nulls the lists.
    /// </summary>
    void OnDestroy()
    {
        if (m_RankingInfos != null)
        {
            m_RankingInfos.Clear();
        }
        m_RankingInfos = null;

        if (m_MyPvpRankingContents != null)
        {
            for (int i = 0; i < m_MyPvpRankingContents.Count; i++)
            {
                DestroyImmediate(m_MyPvpRankingContents[i].gameObject);
            }
        }
        m_MyPvpRankingContents = null;

        if (m_RewardRankingContents != null)
        {
            for (int i = 0; i < m_RewardRankingContents.Count; i++)
            {
                DestroyImmediate(m_RewardRankingContents[i].gameObject);
            }
        }
        m_RewardRankingContents = null;
    }

    void Update()
    {
        // Update runs only while this component's object is active, so Escape closes the popup
        // only while it is open.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ClickClose();
        }
    }

    void ClickClose()
    {
        // Goes through SetActivePvpRanking instead of Hide, so m_bRibirthPopup is reset and
        // SetHideUI(true) runs before the close callback.
        SetActivePvpRanking(false);
    }

    private void InvokeClose()
    {
        // The field is cleared before the callback runs. A callback that reopens the popup through
        // Show therefore keeps its new callback, and a second InvokeClose does nothing.
        System.Action onClose = m_onCallbackClose;
        m_onCallbackClose = null;
        if (onClose != null) onClose();
    }


    // 내부 처리 함수들
    void SetState(eSTATE _estate)
    {
        SetTitleMyGrade();

        // Both tabs' markers and lists are hidden first so that only the tab turned on in the
        // switch below stays visible.
        m_goActiveTabMyPpvRanking.SetActive(false);
        m_goActiveTabRewardRanking.SetActive(false);        
        m_tableMyPvpRanking.transform.parent.gameObject.SetActive(false);
        m_tableRewardRanking.transform.parent.gameObject.SetActive(false);
        // Refreshes the player's summary for the chosen tab; for the reward tab this is the only
        // refresh.
        SetMyInfo(InGameManager.instance.m_MyPvpRanking, _estate);

        // Clearing the pending flag lets the rebuilt ranking table send a request for more rankers
        // again.
        m_UpDataSendRanksRequest = false;

        switch (_estate)
        {
            case eSTATE.PVPRANKING:
                {
                    m_goActiveTabMyPpvRanking.SetActive(true);
                    m_tableMyPvpRanking.transform.parent.gameObject.SetActive(true);
                    SetMyInfo(InGameManager.instance.m_MyPvpRanking, _estate);
               // Sizes the table to the number of rankers loaded so far and registers
               // UpDataSendRanks as the handler the table calls for more rows.
               m_tableMyPvpRanking.SetInit(InitContentPvp_Rank, InGameManager.instance.m_PvpRanking.Count);
               m_tableMyPvpRanking.SetUpdataSenderItem(UpDataSendRanks);


               // Springs the scroll panel to a fixed y of 143 with strength 8, keeping x and z,
               // then re-sorts and repositions the wrapped rows so the list starts from a known
               // scroll position.
               Vector3 localPos = m_tableMyPvpRanking.WrapContent.transform.localPosition;
               Vector3 springDest = new Vector3(localPos.x, 143f, m_tableMyPvpRanking.WrapContent.transform.localPosition.z);
               SpringPanel.Begin(m_tableMyPvpRanking.Spring_Panel.gameObject, springDest, 8);
               m_tableMyPvpRanking.WrapContent.SortBasedOnScrollMovement();
               m_tableMyPvpRanking.WrapContent.SetInitPosition();
               m_tableMyPvpRanking.WrapContent.WrapContent();
               m_tableMyPvpRanking.WrapContent.InitChild();
                }
                break;
            case eSTATE.PVPREWARD:
                {
                    m_goActiveTabRewardRanking.SetActive(true);                    
                    m_tableRewardRanking.transform.parent.gameObject.SetActive(true);
                    // The row count is the number of reward entries; no more-rows handler is
                    // registered for this table.
                    m_tableRewardRanking.SetInit(InitContentPvpReward_List, CDataManager.pvp_WeeklyRewardInfo.Count);                    

                    Vector3 localPos = m_tableRewardRanking.WrapContent.transform.localPosition;

                    Vector3 springDest = new Vector3(localPos.x, 143f, m_tableRewardRanking.WrapContent.transform.localPosition.z);
                    SpringPanel.Begin(m_tableRewardRanking.Spring_Panel.gameObject, springDest, 8);
                    m_tableRewardRanking.WrapContent.SortBasedOnScrollMovement();
                    m_tableRewardRanking.WrapContent.SetInitPosition();
                    m_tableRewardRanking.WrapContent.WrapContent();
                    m_tableRewardRanking.WrapContent.InitChild();
                    
                }
                break;
        }

        if (m_eSTATE == _estate)
            return;

        m_eSTATE = _estate;
    }

    /// <summary>
    /// Clears the pending-request flag and resizes the ranking table to the current m_PvpRanking
    /// count, so it covers every entry now held and scrolling can ask for more.
    /// </summary>
    public void RankUpdataSetState()
    {
        //m_UpDataSendRanksRequest를 초기화 시켜주는 곳

        if (m_UpDataSendRanksRequest == true)
        {
            m_UpDataSendRanksRequest = false;
        }

        m_tableMyPvpRanking.SetInit(InitContentPvp_Rank, InGameManager.instance.m_PvpRanking.Count);
    }

    void SetTitleMyGrade()
    {       
    }

    /// <summary>
    /// Fills the player's own summary: rank, score and top percent on the ranking tab, or the
    /// matching reward band on the reward tab.
    /// </summary>
    void SetMyInfo(LeaderBoardInfo myInfo, eSTATE _estate)
    {
        //랭킹 처리
        switch (_estate)
        {
            case eSTATE.PVPRANKING:
                {
                    SetActive(m_MyPvpRankingInfo, true);
                    SetActive(m_MyPvpRewardInfo, false);

                    // A rank of 0 means the player is unranked, so the rank widgets are hidden and
                    // the "not yet" text is shown instead.
                    if (myInfo.rank == 0)
                    {
                        m_spGrageIco.gameObject.SetActive(false);
                        m_lbMyrank.gameObject.SetActive(false);                        
                        m_lbMyScore.gameObject.SetActive(false);
                        m_lbMyrankinfo.gameObject.SetActive(false);
                        m_lbNone.text = CDataManager.m_LocalText["pvp_rank_notyet"];
                        m_lbNone.gameObject.SetActive(true);
                    }
                    else
                    {
                        // The "N3" format gives three decimals with group separators; for example,
                        // a percent of 3.14159 shows as 3.142.
                        float fMypercent = (float)myInfo.percent;
                        string MYpercent = fMypercent.ToString("N3");
                        // Rank 5 shows as "5" followed by the localized rank_order suffix; the
                        // score uses the "point" text the same way.
                        m_lbMyrank.text = string.Format("{0}{1}", myInfo.rank, CDataManager.m_LocalText["rank_order"]);
                        m_lbMyScore.text = string.Format("{0}{1}", myInfo.score, CDataManager.m_LocalText["point"]);
                        m_lbMyrankinfo.text = string.Format("{0} {1}%", CDataManager.m_LocalText["highrank"], MYpercent);
                        m_spGrageIco.gameObject.SetActive(true);
                        m_lbMyrank.gameObject.SetActive(true);                        
                        m_lbMyScore.gameObject.SetActive(true);
                        m_lbMyrankinfo.gameObject.SetActive(true);
                        m_lbNone.gameObject.SetActive(false);
                    }
                }
                break;

            case eSTATE.PVPREWARD:
                {

                    SetActive(m_MyPvpRankingInfo, false);
                    SetActive(m_MyPvpRewardInfo, true);
                    // Gets the reward table key for the player's band; -1 means no band matched and
                    // only the "none" label is shown.
                    int nRewardKey = MyPvpRewordRanking();
                    if (nRewardKey < 0)
                    {
                        SetActive(m_MyPvpRewardInfo, false);
                        m_lbNone.gameObject.SetActive(true);
                        return;
                    }
                    else
                    {
                        m_lbNone.gameObject.SetActive(false);
                    }
                    // The key comes from iterating this same dictionary, so the lookup finds the
                    // band just matched.
                    ArenaManager.PvPWeeklyRewardInfo RewordInfo = CDataManager.pvp_WeeklyRewardInfo[nRewardKey];
                    // Rank-type bands show the rank with its suffix. Percent-type bands show the
                    // percent cut down by the int cast, so 7.9 shows as "7%".
                    if (RewordInfo.RewardRank_Type == 0)
                    {
                        m_lbMyrankReward.text = string.Format("{0}{1}", myInfo.rank, CDataManager.m_LocalText["rank_order"]);
                    }
                    else
                    {
                        m_lbMyrankReward.text = string.Format("{0}%", (int)myInfo.percent);
                    }
                    for (int i = 0; i < m_spRewordIco.Count; ++i)
                    {
                        // A reward type of 0 marks an unused slot; every box is cleared first so it
                        // shows nothing left over from a band shown before.
                        m_spRewordIco[i].spriteName = "";
                        m_lbRewardNum[i].text = "";
                        if (i >= RewordInfo.RewardType.Count || RewordInfo.RewardType[i] == 0) continue;
                        // Cash rewards show RewardAmount and every other type shows RewardCount,
                        // both as "x N".
                        if (RewordInfo.RewardType[i] == ePVP_REWARD_TYPE.eCASH)
                        {
                            m_lbRewardNum[i].text = string.Format("x {0}", RewordInfo.RewardAmount[i]);
                        }
                        else
                        {
                            m_lbRewardNum[i].text = string.Format("x {0}", RewordInfo.RewardCount[i]);
                        }
                        // The atlas is set before the sprite name so that the name is looked up in
                        // that atlas.
                        string atlasStr = RewordInfo.RewardAtlas[i];
                        m_spRewordIco[i].atlas = ResourceManager.instance.GetAtlas(atlasStr);
                        m_spRewordIco[i].spriteName = RewordInfo.RewardSprite[i];
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Rows are reused: a row object gets its component and layout init once, is registered for
    /// OnDestroy, and is refilled on every call for _nRealIndex.
    /// </summary>
    void InitContentPvp_Rank(GameObject _go, int _nWrapIndex, int _nRealIndex)
    {
        UI_PvpRanking_Contents pvpRanking_Contents = _go.GetComponent<UI_PvpRanking_Contents>();
        if (pvpRanking_Contents == null)
        {
            pvpRanking_Contents = _go.AddComponent<UI_PvpRanking_Contents>();
            pvpRanking_Contents.InitMyPvpRank_Contents();
            m_MyPvpRankingContents.Add(pvpRanking_Contents);
        }

        // Highlights the row whose position matches the player's rank; rank 3 highlights index 2.
        // Rank 0 gives -1, which matches no row.
        if (InGameManager.instance.m_MyPvpRanking.rank - 1 == _nRealIndex)
        {
            pvpRanking_Contents.SetMyPvpRank(InGameManager.instance.m_PvpRanking[_nRealIndex], true, _nRealIndex + 1);
        }
        else
        {
            pvpRanking_Contents.SetMyPvpRank(InGameManager.instance.m_PvpRanking[_nRealIndex], false, _nRealIndex + 1);
        }
    }

    void UpDataSendRanks(bool Down)
    {
        int nSendIndex = 0;

        // Only one request is sent at a time; later scroll triggers return here until the flag is
        // cleared.
        if (m_UpDataSendRanksRequest == true)
        {
            return;
        }

        m_UpDataSendRanksRequest = true;

        // The index sent is one past the number of rankers already held; with 50 loaded, it sends
        // 51.
        if (!Down)
            nSendIndex = InGameManager.instance.m_PvpRanking.Count + 1;//위로 올렸을 떄 
        else
            nSendIndex = InGameManager.instance.m_PvpRanking.Count + 1;//아래로 내렸을 때

        NetworkManager.instance.networkSender.Send4v4PvpHighRankers(nSendIndex);
    }

    /// <summary>
    /// Same reuse pattern as the ranking rows. _nRealIndex is used as a key into
    /// pvp_WeeklyRewardInfo, so rows line up only when the keys run from 0 to Count-1.
    /// </summary>
    void InitContentPvpReward_List(GameObject _go, int _nWrapIndex, int _nRealIndex)
    {

        UI_PvpRanking_Contents RewordRank_Contents = _go.GetComponent<UI_PvpRanking_Contents>();

        if (RewordRank_Contents == null)
        {
            RewordRank_Contents = _go.AddComponent<UI_PvpRanking_Contents>();
            RewordRank_Contents.InitRewardList_Contents();
            m_RewardRankingContents.Add(RewordRank_Contents);
        }

        RewordRank_Contents.SetRawerdList(CDataManager.pvp_WeeklyRewardInfo[_nRealIndex], false);
    }

    /// <summary>
    /// Returns the key of the first band, in dictionary order, whose max covers the player's rank
    /// or percent; the bands are expected to be stored from best to worst. Returns -1 when nothing
    /// matches or the player has no rank yet.
    /// </summary>
    int MyPvpRewordRanking()
    {
        LeaderBoardInfo myinfo = InGameManager.instance.m_MyPvpRanking;

        ArenaManager.PvPWeeklyRewardInfo info = null;

        int nrankID = 0;

        if (myinfo.rank == 0) return -1;

        //지금 몇등인지 비교한다.

        foreach (var iter in CDataManager.pvp_WeeklyRewardInfo)
        {
            info = iter.Value;
            // Rank-type band: with bands of max 1, 3 and 10 in that order, rank 7 fails the first
            // two and returns the third band's key. RewardRank_Min is not checked, so the first
            // match wins.
            if (info.RewardRank_Type == 0)//순위형
            {
                if (myinfo.rank <= info.RewardRank_Max)//현재 순위가 보상 테이블에서 몇번쨰인지 나온다.
                {
                    nrankID = iter.Key;
                    return nrankID;
                }               
            }
            else//%형
            {
                // Percent-type band: a percent of 4.2 against bands of max 1 and then 5 returns
                // the second band's key.
                if (myinfo.percent <= info.RewardRank_Max)//현재 %가 보상 테이블에서 몇번쨰인지 나온다.
                {
                    nrankID = iter.Key;
                    return nrankID;
                }               
            }
        }

        return -1;
    }

    void ClickRecv()
    {
        NetworkManager.instance.networkSender.SendPvpRankReward();
    }

    void ClickRewardList()
    {
    }


    // 외부 인터페이스

    // 연출
    public void Show(System.Action _onClose)
    {
        // An open popup ignores Show, so a second call neither replaces the close callback nor
        // restarts the tween.
        if (gameObject.activeSelf)      return;
        gameObject.SetActive(true);

        m_onCallbackClose = _onClose;
        SetState(eSTATE.PVPRANKING);

        // The scale starts at zero and the tween's finish callback sets it to exactly one. Unlike
        // SetActivePvpRanking, Show does not touch m_bRibirthPopup.
        m_TweenScale.transform.localScale = Vector3.zero;
        UI_Menu.PlayTweenScale(m_TweenScale, new EventDelegate.Callback(
                () => m_TweenScale.transform.localScale = Vector3.one));
    }

    public void Hide(bool _immediate = false, System.Action _onFinish = null)
    {
        // Deactivates the popup, then runs the stored close callback and then _onFinish; unlike
        // ClickClose, it leaves m_bRibirthPopup and SetHideUI alone.
        if (gameObject.activeSelf == false) return;

        gameObject.SetActive(false);
        InvokeClose();
        if (_onFinish != null)      _onFinish();
    }

    public void SetActivePvpRanking(bool bActive)
    {        
        // Does nothing when visibility already matches. Otherwise m_bRibirthPopup mirrors the new
        // visibility.
        if (gameObject.activeSelf == bActive) return;

        gameObject.SetActive(bActive);
        InGameManager.instance.m_bRibirthPopup = bActive;
        // Opening here stores no close callback, so a later close runs whatever Show stored
        // earlier, or nothing.
        if (bActive)
        {
            gameObject.SetActive(true);
            SetState(eSTATE.PVPRANKING);                        
            m_TweenScale.transform.localScale = Vector3.zero;
            UI_Menu.PlayTweenScale(m_TweenScale, new EventDelegate.Callback(
                    () => m_TweenScale.transform.localScale = Vector3.one));
        }
        else
        {            
            InGameManager.instance.SetHideUI(true);
            InvokeClose();
        }
    }

    /// <summary>
    /// Calls SetActive only when the state would actually change.
    /// </summary>
    void SetActive(GameObject go, bool Active)
    {
        if (go.activeSelf != Active)
        {
            go.SetActive(Active);
        }
    }
}
