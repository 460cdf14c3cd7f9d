/*
 * Lets the player pick a boss level, see its ticket cost and rewards, and send the request to
 * enter the boss dungeon. ComponentInitialize caches widgets and wires buttons once;
 * SetBossDungeon must then run to read the unlocked level and fill the panel before
 * SetActiveBossDGLobby(true) shows it. Each level change goes through ClickChangeLevel, which
 * clamps the selection and refreshes the increment block, the ticket and start-button state
 * (SetInfo) and the reward slots (SetAvailRewards). ClickStart stores the chosen level in
 * NpcManager, where the fail screen later reads it, and sends the enter request.
 */
using UnityEngine;

public class UI_BossDungeonLobby : BaseUIComponent
{
    // 맵 데이터
    private MapData m_MapData;
    private UILabel m_LbTicketInfo;
    private UILabel m_LbCostTicket;

    private UISprite m_SpBoss;
    private UILabel m_LbName;
    private UILabel m_LbExplain;

    private UILabel m_LbSelectBossLv;
    /// <summary>
    /// The level shown and sent on start; kept between 1 and the smaller of m_CurBossLevel and 20.
    /// </summary>
    private int m_SelectBossLevel;
    /// <summary>
    /// The highest unlocked level, read from NpcManager in SetBossDungeon; the increment button
    /// cannot go past it.
    /// </summary>
    private int m_CurBossLevel;

    private UIButton m_BtStart;

    private UIButton m_BtnLvInc;
    private UISprite m_SpLvIncBlock;

    private UISprite m_SpStartBtnBlock;
    private UILabel m_LbCostTicketBlk;

    // 획득 가능한 보상
    public struct RewardInfo
    {
        public UILabel m_LbName;
        public UISprite m_SpIcon;
    }
    private RewardInfo[] m_RewardInfo;

    public override void ComponentInitialize()
    {
        // Three slots, fixed by reward type: 0 item, 1 soul stone, 2 random box (see
        // SetRewardInfo).
        m_RewardInfo = new RewardInfo[3];
        // 맵 데이터 얻어오자
        m_MapData = MapManager.instance.GetMapDataByStageIndex(20001);

        m_LbTicketInfo  = transform.FindChild("UI_Goods/Lb_Value").GetComponent<UILabel>();
        m_LbCostTicket  = transform.FindChild("UI_Buttons/Bt_Start/Sp_Icon/Lb_Value").GetComponent<UILabel>();

        m_SpBoss        = transform.FindChild("UI_Boss/Sp_Boss").GetComponent<UISprite>();
        m_LbName        = transform.FindChild("UI_Boss/Lb_Name").GetComponent<UILabel>();
        m_LbExplain     = transform.FindChild("UI_Boss/Lb_Explain").GetComponent<UILabel>();
        
        m_LbSelectBossLv = transform.FindChild("UI_LevelBox/Sp_LvBox/Lb_LvValue").GetComponent<UILabel>();

        for (int i = 0; i < m_RewardInfo.Length; i++)
        {
            // Child names run UI_Reward0 to UI_Reward2, matching the array index.
            m_RewardInfo[i].m_SpIcon    = transform.FindChild(string.Format("UI_Reward/UI_Reward{0}/Sp_Icon", i)).GetComponent<UISprite>();
            m_RewardInfo[i].m_LbName    = transform.FindChild(string.Format("UI_Reward/UI_Reward{0}/Lb_Name", i)).GetComponent<UILabel>();
        }

        UIButton btBack = transform.FindChild("UI_Buttons/Bt_Back").GetComponent<UIButton>();
        EventDelegate.Set(btBack.onClick, new EventDelegate.Callback(() =>
            {
                SetActiveBossDGLobby(false);

            }
        ));

        m_BtnLvInc      = transform.FindChild("UI_Buttons/Bt_Inc").GetComponent<UIButton>();
        EventDelegate.Set(m_BtnLvInc.onClick, new EventDelegate.Callback(() =>
            {
                ClickChangeLevel(true);

            }
        ));
        m_SpLvIncBlock  = transform.FindChild("UI_Buttons/Sp_IncBlock").GetComponent<UISprite>();
        m_SpLvIncBlock.gameObject.SetActive(false);

        UIButton btnLvDec = transform.FindChild("UI_Buttons/Bt_Dec").GetComponent<UIButton>();
        EventDelegate.Set(btnLvDec.onClick, new EventDelegate.Callback(() =>
        {
          ClickChangeLevel(false);
        }
        ));

        m_BtStart = transform.FindChild("UI_Buttons/Bt_Start").GetComponent<UIButton>();
        EventDelegate.Set(m_BtStart.onClick, new EventDelegate.Callback(() =>
            {
                ClickStart();
            }
        ));
        m_SpStartBtnBlock = transform.FindChild("UI_Buttons/Sp_StartBlock").GetComponent<UISprite>();
        // The blocked start sprite has its own cost label, kept in step with m_LbCostTicket by
        // SetInfo.
        m_LbCostTicketBlk = m_SpStartBtnBlock.transform.FindChild("Sp_Icon/Lb_Value").GetComponent<UILabel>();
        m_SpStartBtnBlock.gameObject.SetActive(false);
    }

    public void SetBossDungeon()
    {
        // UI 구성
        m_LbTicketInfo.text = UI_Menu.NumToUnitStr2(PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].TicketBossDG);
        // 보스 
        m_SpBoss.atlas  = ResourceManager.instance.GetAtlas("UI_IGCOMMON2_A");
        m_SpBoss.spriteName = "Boss_soulTaker";
        m_LbName.text   = m_MapData.StageName;
        m_LbExplain.text = m_MapData.StageHistory;

        // The unlocked level is looked up under key 20001L, the same stage index used for the map
        // and boss data.
        m_CurBossLevel = (int)NpcManager.instance.m_DungeonBossInfo[20001L];
        // Opens on the unlocked level, capped at 20; e.g. unlocked 7 selects 7, unlocked 25
        // selects 20.
        m_SelectBossLevel = Mathf.Min(m_CurBossLevel, 20);
        // Must follow the assignment above, since the block state depends on the selected level.
        SetActiveIncBtnBlock();

        // 정보 설정
        SetInfo();
        // 보상 설정
        SetAvailRewards();
    }

    // 보스 던전 로비 켬
    public void SetActiveBossDGLobby(bool bActive)
    {
        // The menu camera is switched the opposite way to the lobby: off while the lobby is shown,
        // on when it closes.
        UI_Menu.SetActiveMenuCamera(!bActive);
        if (!bActive)
        {
            // 슬로우 상태 해제
            InGameManager.instance.SlowTimeScale(false);
        }
        else
        {
            // 여기서 정보 셋해주자(시간이 흘러서 티켓이 풀로 찰수있으니)
            SetInfo();
        }

        // SetInfo indexes boss data at m_SelectBossLevel - 1, so SetBossDungeon must have set a
        // level of at least 1 before the lobby is opened.
        this.gameObject.SetActive(bActive);
    }

    // 보스던전 입장
    private void ClickStart()
    {
        // 몇레벨을 선택했나
        NpcManager.instance.m_SelectedBossDGLevel = m_SelectBossLevel;

        // The level is sent from NpcManager after it is stored there, so the request and the later
        // fail screen use the same value.
        NetworkManager.instance.networkSender.SendEnterBossDungeon(NpcManager.instance.m_SelectedBossDGLevel);
    }

    // 레벨 변경
    private void ClickChangeLevel(bool bInc)
    {
        // 증가
        if (bInc)
        {
            // Example: unlocked 7 and selected 7, this makes 8, which fails the check below and
            // reverts to 7 with a popup; unlocked 25 and selected 20 gives 21, which is capped at
            // 20 with the max-level popup.
            m_SelectBossLevel += 1;
            // 선택한 레벨이 현재 해금된 레벨을 넘어갈때
            if (m_SelectBossLevel > m_CurBossLevel || m_SelectBossLevel > 20)
            {
                // 보스의 최대 레벨은 20 
                if (m_SelectBossLevel > 20)
                {
                    m_SelectBossLevel = 20;
                    // 보스가 만렙일때
                    PopupManager.instance.ShowPopupOneButton("보스가 만랩입니다.\n(현재 보스의 만랩은 20입니다.)", CDataManager.m_LocalText["ok"], null, false);
                }
                else
                {
                    // Selection above the unlocked level but not above 20 falls back to the
                    // unlocked level.
                    m_SelectBossLevel = m_CurBossLevel;
                    // 현재 레벨보다 크다
                    PopupManager.instance.ShowPopupOneButton(" 현재 레벨의 보스를 처치하면 \n다음 레벨에 도전할 수 있습니다.", CDataManager.m_LocalText["ok"], null, false);
                }
            }
        }
        // 감소
        else
        {
            // Lowering has no popup; it just stops at 1.
            m_SelectBossLevel -= 1;

            // 1레벨 밑으로 갈 수 없음
            if (m_SelectBossLevel < 1)
                m_SelectBossLevel = 1;
        }

        // All three refreshes run after every click, including the clamped ones, so the labels and
        // rewards always match the final level.
        SetActiveIncBtnBlock();
        SetInfo();
        SetAvailRewards();
    }

    private void SetRewardInfo(MapBossInfoData.RewardInfo rInfo)
    {
        // Each reward type writes only its own slot, so a second entry of the same type overwrites
        // the first and a slot with no matching entry keeps whatever the last level put there.
        switch (rInfo.rewardType)
        {
            // 아이템
            case blame_messages.RewardType.TYPE_ITEM:
                m_RewardInfo[0].m_SpIcon.atlas      = ResourceManager.instance.GetAtlas("UI_IGCOMMON_A");
                m_RewardInfo[0].m_SpIcon.spriteName = ItemManager.instance.GetSpriteNameByItemCode(rInfo.index);

                // The item name is looked up by the reward index as a uint item code.
                string reward_name = ItemManager.instance.m_dicItemdataByItemCode[(uint)rInfo.index].ItemNameId;

                // Shows the name, then the min to max count on the next line.
                m_RewardInfo[0].m_LbName.text = string.Format("{0}\n{1}개  ~ {2}개", reward_name, 
                                                                                     rInfo.minValue,
                                                                                     rInfo.maxValue);
                break;
            // 잠재석
            case blame_messages.RewardType.TYPE_SOUL_STONE:
                m_RewardInfo[1].m_SpIcon.atlas      = ResourceManager.instance.GetAtlas("UI_IGCOMMON_A");
                m_RewardInfo[1].m_SpIcon.spriteName = "icon_immortal_stone";

                m_RewardInfo[1].m_LbName.text       = string.Format("불멸석\n{0}개  ~ {1}개", rInfo.minValue,
                                                                                           rInfo.maxValue);
                break;

            // 랜덤 상자
            case blame_messages.RewardType.TYPE_RANDOMBOX:
                m_RewardInfo[2].m_SpIcon.atlas      = ResourceManager.instance.GetAtlas("UI_IGCOMMON_A");
                m_RewardInfo[2].m_SpIcon.spriteName = "tab_pkg_icon";
                string boxName = CDataManager.m_RandomBoxDataDic[rInfo.index][0].boxName;
                // Random boxes show only minValue, as a fixed count; the name comes from the first
                // entry of that box's data.
                m_RewardInfo[2].m_LbName.text       = string.Format("{0}\n x {1}개", boxName, 
                                                                                      rInfo.minValue);
                break;
        }
    }

    // 가능한 보상, 현재 레벨에 따라 보상 아이콘과 이름 틀림 갱신
    private void SetAvailRewards()
    {
        // Rewards come from the same zero-based boss table as the ticket cost, at the selected
        // level - 1.
        MapBossInfoData mapBossInfoData = CDataManager.m_MapBossInfoDic[20001][m_SelectBossLevel - 1];

        for (int i = 0; i < mapBossInfoData.m_RewardInfo.Length; i++)
        {
            SetRewardInfo(mapBossInfoData.m_RewardInfo[i]);   
        }
    }

    private void SetInfo()
    {
        // 보유 보스 던전 티켓 수
        double TicketBossDG = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].TicketBossDG;
        // 필요 티켓 수
        int necessaryTicket = CDataManager.m_MapBossInfoDic[20001][m_SelectBossLevel - 1].m_Ticket;

        // Both cost labels get the same text, so it stays right whichever of the start button or
        // the block sprite is visible.
        m_LbCostTicket.text = m_LbCostTicketBlk.text = string.Format("x{0}", necessaryTicket);

        m_LbSelectBossLv.text = m_SelectBossLevel.ToString();
        // 입장 금지
        if (TicketBossDG < necessaryTicket)
        {
            m_SpStartBtnBlock.gameObject.SetActive(true);
            m_BtStart.gameObject.SetActive(false);
        }
        else
        {
            m_SpStartBtnBlock.gameObject.SetActive(false);
            m_BtStart.gameObject.SetActive(true);
        }
    }

    // 레벨 증가 버튼 활성화 여부
    private void SetActiveIncBtnBlock()
    {
        // 최대 레벨 20이면 증가 버튼 제한
        if (m_SelectBossLevel == 20)
        {
            // The block sprite shows only at exactly 20; below that, increments past the unlocked
            // level are caught in ClickChangeLevel with a popup instead.
            m_SpLvIncBlock.gameObject.SetActive(true);
        }
        else
        {
            m_SpLvIncBlock.gameObject.SetActive(false);
        }
    }
}
