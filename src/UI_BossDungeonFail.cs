/*
 * Shows the result screen for a failed boss dungeon run and leaves it by hand or on a timer.
 * SetResultInfo fills the boss name and level, the ticket count and the retry state from the level
 * stored in NpcManager.m_SelectedBossDGLevel, which UI_BossDungeonLobby.ClickStart writes. When
 * the boss-name fade tween finishes, its callback sets m_bStartExitTimer, and from then on Update
 * polls UtilManager.CheckExitTimer each frame. The OK button and the timer both end in ClickExit,
 * and Retry asks InGameManager to enter the dungeon again.
 */
using UnityEngine;

public class UI_BossDungeonFail : BaseUIComponent
{
    // 맵 데이터
    private MapData m_MapData;
    private UILabel m_LbBossName;
    private TweenAlpha m_TwnBossNameAlpha;
    private UILabel m_LbTicketValue;
    private UIButton m_BtRetry;
    private UISprite m_SpRetryBlock;
    /// <summary>
    /// Set only by the boss-name TweenAlpha finish callback; while true, Update polls the exit
    /// countdown.
    /// </summary>
    private bool m_bStartExitTimer;

    void Update()
    {
        // 나가기
        if (m_bStartExitTimer)
        {
            // The flag is passed in as well as checked, so the countdown is polled only after the
            // name fade has ended.
            bool bTimer = UtilManager.instance.CheckExitTimer(m_bStartExitTimer);
            if(bTimer)
            { 
                // Cleared before ClickExit so the exit sequence runs once and not again on later
                // frames.
                m_bStartExitTimer = false;
                ClickExit();
            }
        }
    }

    private void ClickExit()
    {
        // The two InGameManager calls run in this order, for the OK button and for the timer
        // alike.
        InGameManager.instance.SetExitBossDungeon(this);
        InGameManager.instance.SetExitMode();
    }

    private void ClickRetry()
    {
        InGameManager.instance.SetEnterBossDungeon(this);
    }

    public override void ComponentInitialize()
    {
        m_LbBossName        = transform.FindChild("UI_BossInfo/Lb_Name").GetComponent<UILabel>();
        m_TwnBossNameAlpha  = m_LbBossName.GetComponent<TweenAlpha>();
        // EventDelegate.Set replaces any earlier onFinished handlers, so initializing again does
        // not stack callbacks.
        EventDelegate.Set(m_TwnBossNameAlpha.onFinished, new EventDelegate.Callback(() =>
            {
                m_bStartExitTimer = true;
            }
        ));
        
        m_LbTicketValue     = transform.FindChild("UI_Ticket/Lb_TicketValue").GetComponent<UILabel>();

        UIButton btExit = transform.FindChild("UI_Buttons/Bt_OK").GetComponent<UIButton>();
        EventDelegate.Set(btExit.onClick, new EventDelegate.Callback(() =>
            {
                ClickExit();
            }
        ));

        m_BtRetry   = transform.FindChild("UI_Buttons/Bt_Retry").GetComponent<UIButton>();
        EventDelegate.Set(m_BtRetry.onClick, new EventDelegate.Callback(() =>
            {
                ClickRetry();
            }
        ));
        m_SpRetryBlock = transform.FindChild("UI_Buttons/Sp_RetryBlock").GetComponent<UISprite>();
        m_SpRetryBlock.gameObject.SetActive(false);
    }

    public void SetResultInfo()
    {
        // This is the level chosen in the lobby; the boss data lookup below uses it at level - 1.
        int iBossLv = NpcManager.instance.m_SelectedBossDGLevel;
        double TicketBossDG = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].TicketBossDG;

        m_MapData = MapManager.instance.GetMapDataByStageIndex(20001);

        // Boss data is indexed from zero by level, so level 1 reads entry 0; a level of 0 or one
        // past the table would throw here.
        MapBossInfoData mapBossInfoData = CDataManager.m_MapBossInfoDic[20001][iBossLv - 1];
        m_LbBossName.text = string.Format("{0} Lv.{1}", m_MapData.StageName, iBossLv);

        m_LbTicketValue.text = string.Format("{0}개", TicketBossDG);

        int necessaryTicket = mapBossInfoData.m_Ticket;
        // 입장 금지
        if (TicketBossDG < necessaryTicket)
        {
            // With too few tickets the retry button is hidden and the block sprite stands in its
            // place, e.g. 2 tickets against a cost of 3.
            m_SpRetryBlock.gameObject.SetActive(true);
            m_BtRetry.gameObject.SetActive(false);
        }
        else
        {
            m_SpRetryBlock.gameObject.SetActive(false);
            m_BtRetry.gameObject.SetActive(true);
        }

        MainManager main = MainManager.instance;
        PotionCoolDownTimer potionTimer = main.PotionCoolDownTimer;
        // The potion cooldown timer is blocked while the result screen is up.
        potionTimer.SetBlock(true);

        // Sets UtilManager's exit timer to 10 for each result shown.
        UtilManager.instance.m_ExitTimer = 10;
    }
}
