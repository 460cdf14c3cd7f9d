/*
 * Builds the free-fight mode screen. Awake caches labels, buttons and the two ranking layers from
 * fixed child paths and wires the tab toggles; if an earlier visit kept a reply, Awake redraws it.
 * Init copies a FreeFightInfoRepl into the labels and picks which of the start and get-reward
 * buttons is visible. The reply and both ranking lists are static, so they outlive this component
 * and are shared by every instance. Update counts down to ArenaManager's reset time, and the
 * buttons send reward requests or open other UI components.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using blame_messages;

public class UI_FreeFightManagement : BaseScene
{
    private static DateTime m_dtResetTime = new DateTime();
    private UILabel m_lbRemainTime;

    //Tab
    private UIToggle m_tgAllRanking;
    private UIToggle m_tgFriendRanking;
    private UI_FreeFightRankLayer m_AllRankLayer;
    private UI_FreeFightRankLayer m_FriendLayer;
    /// <summary>
    /// Reset moment read once in Awake. Update counts down to this copy, so a later change in
    /// ArenaManager.RemainTime does not reach the countdown.
    /// </summary>
    private DateTime m_dtSetting;
    /// <summary>
    /// Seconds component last written to the label. It starts at 0 and is compared each frame so
    /// the label is rebuilt only when the second changes.
    /// </summary>
    private int m_nTime;

    //랭킹정보 
    private UILabel m_lbMyWinningStreak;
    private UILabel m_lbMyAllRank;
    private UILabel m_lbMyFriendRank;
    private UILabel m_lbAccumulateScore;

    //Button
    private UIButton m_btStart;
    private UIButton m_btGetReward;

    private UILabel m_lbCurReward;
    private UIButton m_btWinningStreak;
    private UIButton m_btDayRewardView;

    private UILabel m_LbLeagueNone;
    private UILabel m_LbFriendsNone;

    /// <summary>
    /// These lists are static, so their contents survive between instances of this screen.
    /// ChangeTab only reads their Count to choose between a table and its "none" label.
    /// </summary>
    private static List<RankingInfo> m_rankings = new List<RankingInfo>();
    private static List<RankingInfo> m_Friendrankings = new List<RankingInfo>();
    /// <summary>
    /// Last reply passed to Init. Awake reuses it so a new instance of the screen shows the
    /// previous data at once.
    /// </summary>
    private static FreeFightInfoRepl m_info = null;

    public enum eTAB
    {
        ALL = 0,
        FRIEND = 1
    }

    private void Awake()
    {
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.BackButton);
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.TopInfo);
        UtilManager.instance.SetTicketPointUI(eTICKETPOINT_STATE.eVIEW_LP);

        // InitInfo and InitButtons run before Init(m_info) below, because Init writes into the
        // labels and buttons they cache.
        m_lbRemainTime = transform.Find("UI_RemainTime/Lb_RemainTime").GetComponent<UILabel>();
        InitInfo();
        InitButtons();
        // Layers are set up before the toggles, since a toggle change reads them.
        InitLayer();
        InitTab();

        // The reset time is copied here instead of being read every frame in Update.
        m_dtSetting = ArenaManager.instance.RemainTime;

        if (m_info != null)
        {
            Init(m_info);
        }

        eGAMEMODE GameMode = eGAMEMODE.eFREEFIGHT;

        // The new mark for free-fight mode is cleared once this screen has opened. It is written
        // only when it is set, which avoids a redundant write.
        bool bNewMark = UserManager.instance.m_CurPlayingCharInfo.GetModeNewMark(GameMode);
        if(bNewMark)
            UserManager.instance.m_CurPlayingCharInfo.SetModeNewMark(GameMode, false);
    }

    private void Update()
    {
        // Example: with 1 day 2 h 3 min 4 s left, the label reads 1일 02시간 03분 04초. After the reset
        // moment passes, every field turns negative and the "00" format prints values such as -05.
        TimeSpan ts = m_dtSetting - DateTime.Now;
        // Comparing only the seconds part limits label rebuilds to about one per second instead of
        // one per frame.
        if (ts.Seconds != m_nTime)
        {
            m_nTime = ts.Seconds;
            string remainText = string.Format("초기화까지 남은시간 : {0}일 {1}시간 {2}분 {3}초", ts.Days, ts.Hours.ToString("00"), ts.Minutes.ToString("00"), ts.Seconds.ToString("00"));
            m_lbRemainTime.text = remainText;
        }
    }

    public void Init(FreeFightInfoRepl info)
    {
        // The reply is stored in the static field before anything else, so a later Awake can
        // redraw it even if a label assignment below throws.
        m_info = info;

        // If the reply carries a day point, it is shown and cached in the character info.
        // Otherwise the value cached by an earlier reply is shown instead.
        if(info.daypointSpecified == true) //연승여부 확인
        {
            if(info.daypoint > 0)
                m_lbMyWinningStreak.text = info.daypoint + " 킬";
            else
                m_lbMyWinningStreak.text = "- 킬";

            // This cache is what the else branch reads on a later reply that leaves the day point
            // out.
            UserManager.instance.m_CurPlayingCharInfo.freefightDayPoint = info.daypoint;
            SetReward(info.dayrewardstep, info.daypoint);
        }
        else //최신화 되어있지 않다면 로컬에서 해준다.
        {
            // 연승 정보 
            m_lbMyWinningStreak.text = UserManager.instance.m_CurPlayingCharInfo.freefightDayPoint + " 킬";
        }

        // A rank or score of zero or below is shown as a dash instead of a number. The same rule
        // applies to the score and friend rank below.
        if(info.current_rank > 0)
            m_lbMyAllRank.text = info.current_rank + " 위";
        else
            m_lbMyAllRank.text = "- 위";

        if(info.score > 0)        
            m_lbAccumulateScore.text = info.score + " 킬";
        else
            m_lbAccumulateScore.text = "- 킬";

        if(info.current_rank_friend > 0)
            m_lbMyFriendRank.text = info.current_rank_friend + " 위";
        else            
            m_lbMyFriendRank.text = "- 위";

        // Exactly one of the two buttons is shown. A false is_week_reward shows get-reward and
        // hides start; true does the opposite.
        if (info.is_week_reward == false ) 
        {            
            m_btGetReward.gameObject.SetActive(true);
            m_btStart.gameObject.SetActive(false);
        }
        else
        {            
            m_btGetReward.gameObject.SetActive(false);
            m_btStart.gameObject.SetActive(true);
        }      
    }

    public void SetRanking(RankingListRepl message)
    {

    }

    //탭 초기화
    private void InitTab()
    {
        m_tgAllRanking = transform.Find("Tg_LeagueRanking").GetComponent<UIToggle>();        
        // onChange fires when a toggle turns off as well as on. ChangeTab ignores the off call, so
        // only the newly selected tab redraws.
        EventDelegate.Add(m_tgAllRanking.onChange, () =>
        {
            ChangeTab(eTAB.ALL, m_tgAllRanking.value);
        });

        m_tgFriendRanking = transform.Find("Tg_FriendRanking").GetComponent<UIToggle>();
        EventDelegate.Add(m_tgFriendRanking.onChange, () =>
        {
            ChangeTab(eTAB.FRIEND, m_tgFriendRanking.value);
        });
    }

    //상단 버튼 초기화
    private void InitButtons()
    {
        // Bt_BattleStart
        m_btStart = transform.Find("UI_Right/Bt_BattleStart").GetComponent<UIButton>();
        // EventDelegate.Set replaces any delegates already on the list, unlike the Add used for
        // the tab toggles.
        EventDelegate.Set(m_btStart.onClick, () =>
        {
            ClickBattleStart();
        });

        // Bt_RankingReward
        UIButton btRankingReward = transform.Find("UI_Right/Bt_RankingReward").GetComponent<UIButton>();
        EventDelegate.Set(btRankingReward.onClick, () =>
        {
            RankingReward();
        });

        // Bt_WinningStreakReward
        m_btWinningStreak = transform.Find("UI_Right/Bt_WinningStreakReward").GetComponent<UIButton>();
        EventDelegate.Set(m_btWinningStreak.onClick, () =>
        {
            WinningStreakReward();
        });

        m_btDayRewardView = transform.Find("UI_Right/Bt_DayRewardView").GetComponent<UIButton>();
        EventDelegate.Set(m_btDayRewardView.onClick, () =>
        {
            ClickDayRewardView();
        });

        // The day-reward view button starts hidden, and no code in this class shows it again.
        m_btDayRewardView.gameObject.SetActive(false);

        m_btGetReward = transform.Find("UI_Right/Bt_GetReward").GetComponent<UIButton>();
        EventDelegate.Set(m_btGetReward.onClick, () =>
        {
            ClickGetReward();
        });
    }

    private void InitLayer()
    {
        // Each rank layer is attached at runtime to its UI_Table object. The layer's own Awake
        // looks for the UI_Content row template under that same object.
        m_AllRankLayer = transform.Find("UI_Left/UI_FreeFightAllLayer/UI_Table").gameObject.AddComponent<UI_FreeFightRankLayer>();
        m_FriendLayer = transform.Find("UI_Left/UI_FreeFightFriendLayer/UI_Table").gameObject.AddComponent<UI_FreeFightRankLayer>();

        m_LbLeagueNone = transform.transform.FindChild("UI_Left/UI_FreeFightAllLayer/Lb_None").GetComponent<UILabel>();
        m_LbFriendsNone = transform.transform.FindChild("UI_Left/UI_FreeFightFriendLayer/Lb_None").GetComponent<UILabel>();

        // Both "none" labels start hidden. ChangeTab shows at most one of them, depending on the
        // selected tab's list.
        m_LbLeagueNone.gameObject.SetActive(false);
        m_LbFriendsNone.gameObject.SetActive(false);
    }

    private void InitInfo()
    {
        m_lbMyWinningStreak = transform.Find("UI_Right/UI_WinningStreakCount/Lb_WinningStreak").GetComponent<UILabel>();
        m_lbMyAllRank = transform.Find("UI_Right/UI_CurrentLeagueRanking/Lb_CurrentLeague").GetComponent<UILabel>();
        m_lbMyFriendRank = transform.Find("UI_Right/UI_FriendRanking/Lb_FriendRanking").GetComponent<UILabel>();
        m_lbAccumulateScore = transform.Find("UI_Right/UI_AccumulateScore/Lb_AccumulateScore").GetComponent<UILabel>();

        // 이름 / 레벨
        UILabel lbChampionName = transform.Find("UI_Right/Lb_ChampionName").GetComponent<UILabel>();
        UILabel lbChampionLevel = transform.Find("UI_Right/Lb_ChampionLevel").GetComponent<UILabel>();
        lbChampionName.text = UserManager.instance.m_CurPlayingCharInfo.playerInfo.strName;
        lbChampionLevel.text = UserManager.instance.m_CurPlayingCharInfo.playerInfo.level.ToString();

        m_lbCurReward = transform.FindChild("UI_Right/UI_CurRewardCon/Lb_CurReward").GetComponent<UILabel>();
    }

    private void ChangeTab(eTAB eCurrentTab, bool bActive)
    {
        // Only the toggle that just turned on does any work.
        if (bActive == false)
            return;

        // Both tables are hidden first, then only the selected tab's view is shown. Example:
        // FRIEND with an empty m_Friendrankings leaves both tables hidden, hides the league "none"
        // label and shows the friends "none" label.
        m_AllRankLayer.gameObject.SetActive(false);
        m_FriendLayer.gameObject.SetActive(false);

        switch (eCurrentTab)
        {
            case eTAB.ALL:
                m_LbFriendsNone.gameObject.SetActive(false);
                if (m_rankings.Count > 0)
                {
                    m_AllRankLayer.gameObject.SetActive(true);
                }
                else
                {
                    m_LbLeagueNone.gameObject.SetActive(true);
                }   
                break;
            case eTAB.FRIEND:
                m_LbLeagueNone.gameObject.SetActive(false);
                if (m_Friendrankings.Count > 0)
                {
                    m_FriendLayer.gameObject.SetActive(true);
                }
                else
                {
                    m_LbFriendsNone.gameObject.SetActive(true);
                }   
                break;
        }
    }

    void SetReward(long step, long point)
    {
    }

    private void ClickBattleStart()
    {
    }

    private void RankingReward()
    {
        // This button opens the weekly reward info component instead of sending a request.
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.WeeklyRewardInfo);
    }

    private void WinningStreakReward()
    {
        // Sends a daily multi-reward request for free mode. No reply handling happens here.
        NetworkManager.instance.networkSender.SendMultiDayRewardReq(MultiMode.MULTIMODE_FREE);
    }

    private void ClickDayRewardView()
    {
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.DailyStreakRewardInfo);
    }

    private void ClickGetReward()
    {
        // Sends the weekly reward request under the free-fight rank type.
        NetworkManager.instance.networkSender.SendReceiveWeekRewardReq(blame_messages.RankType.RANK_TYPE_FREEFIGHT);
    }

    private void ConfirmEnterByCash(MapData mData)
    {
        // The ruby cost is read from the restriction table at index 0 and compared with the user's
        // cash balance.
        int nCash =  CExcelData_RESTRICTION_DATA.instance.RESTRICTION_DATABASE_GetFP_ADD_CASH(0);

        //루비가 충분할때
        if (UserManager.instance.cash >= nCash)
        {
            // With enough cash, a free-mode ticket purchase request is sent directly, without
            // asking the user first.
            NetworkManager.instance.networkSender.SendPurchaseMultiTicket(MultiMode.MULTIMODE_FREE);            
        }
        //루비가 부족할때
        else
        {
            // With too little cash, a two-button popup offers the shop. Cancel has no action, and
            // OK opens the shop on its cash tab.
            PopupManager.instance.ShowPopupTwoButtonSec(
                "소지 [2fc7e2]루비[-]가 부족합니다.\n" +
                "상점으로 이동하여 [2fc7e2]루비[-]를 구입 하시겠습니까?",
                CDataManager.m_LocalText["cancel"], CDataManager.m_LocalText["ok"],
                null,
                () =>
                {
                    ClickGoShop();
                });
        }
    }

    private void ClickGoShop()
    {
        // A hidden shop is opened straight on the cash tab. A shop that is already open only
        // switches to that tab.
        if (InGameManager.instance.m_uiShop.gameObject.activeSelf == false)
            InGameManager.instance.m_uiShop.Show(UI_Shop.eSTATE.CASH);
        else
            InGameManager.instance.m_uiShop.SetState(UI_Shop.eSTATE.CASH);
    }
}
