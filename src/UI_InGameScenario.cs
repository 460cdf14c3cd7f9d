/*
 * In-game quest HUD. Init caches the title, HP slider, timer slider and progress label, hiding all
 * but the title. It then loads the current quest from QuestManager, resets the kill/collect count
 * to 0, and shows either progress text or an HP bar depending on the condition type. SetTimer
 * stores the total time and shows the timer. DisPlayTimer divides by that total, so SetTimer must
 * run first. SetScenarioCurCount rebuilds the progress text from QuestManager.m_CurCount, and
 * SetScenarioHP fills the HP bar from the target NPC's current and maximum hit points.
 */
using System;
using UnityEngine;


public class UI_InGameScenario : BaseUIComponent
{
    //----------
    // Components
    //----------
    private UILabel m_lbTitle;
    private UISlider m_uiHP;                // 체력바
    private UILabel m_lbHPSub;              // 체력바 대상명
    public UISlider m_uiTime;               // 남은시간
    private UILabel m_lbTimeSub;            // 남은시간 대상명
    private UILabel m_lbGaugeTime;          // 남은시간

    /// <summary>
    /// Set to false in SetUIComponents and not read by the methods of this class.
    /// </summary>
    public bool m_bDispTimer;
    private float m_PrevTime;
    private float m_CurTime;
    private float m_TotTime;

    private UILabel m_lbProg;               // 진행상황 라벨

    //----------
    // Members
    //----------
    ScenarioData m_ScenarioData;

    //----------
    // 메인 시나리오 조건 타입 StrTable
    //----------
    private string[] m_StrConditionType = new string[]
                { "e", "클리어", "처치", "방어", "점령", "파괴", "호위", "추적", "수집"};

    private void SetUIComponents()
    {
        m_lbTitle = transform.Find("lb_title").GetComponent<UILabel>();
        m_uiHP = transform.Find("UI_HP").GetComponent<UISlider>();
        m_lbHPSub = transform.Find("UI_HP/lb_Sub").GetComponent<UILabel>();
        m_uiHP.gameObject.SetActive(false);
        m_uiTime = transform.Find("UI_Time").GetComponent<UISlider>();
        m_lbTimeSub = transform.Find("UI_Time/lb_Sub").GetComponent<UILabel>();
        m_lbGaugeTime = transform.Find("UI_Time/lb_GaugeTime").GetComponent<UILabel>();
        m_uiTime.gameObject.SetActive(false);
        m_bDispTimer = false;
        m_lbProg = transform.Find("UI_Prog").GetComponent<UILabel>();
        m_lbProg.gameObject.SetActive(false);
    }

    public void Init()
    {
        SetUIComponents();
        
        m_ScenarioData = QuestManager.instance.CurrentQuest;
        // Resetting the shared count here makes the progress text start at 0/max.
        QuestManager.instance.m_CurCount = 0;

        m_lbTitle.text = m_ScenarioData.ScenarioInfo;

        switch( m_ScenarioData.ConditionType )
        {
            //----------
            // 미션 클리어 - 퀘스트 제목+타이머
            //----------
            case ScenarioData.eCONDITION_TYPE.STAGE_CLEAR:
                // Stage clear shows only the title. A timer appears only if SetTimer is called.
                break;
            // 처치
            // 처치 점령 파괴 수집
            case ScenarioData.eCONDITION_TYPE.KILL_NPC:
            case ScenarioData.eCONDITION_TYPE.CAPTURE:
            case ScenarioData.eCONDITION_TYPE.DESTROY:
            case ScenarioData.eCONDITION_TYPE.COLLECTION:
                // Text is the NPC name, then the condition word, then a coloured count in NGUI
                // [rrggbb]...[-] markup, e.g. 0/10.
                m_lbProg.text =
                        NpcManager.instance.GetNpcPropDataPublic(m_ScenarioData.StageOrNpcCode).Npc_NameID +
                        m_StrConditionType[(int)m_ScenarioData.ConditionType] +
                        "  [ffb350]" + QuestManager.instance.m_CurCount + "/" +
                        m_ScenarioData.MaxClearOrCatch + "[-]";
                m_lbProg.gameObject.SetActive(true);
                break;
            // 방어 시나리오
            // 방어 호위 추적
            case ScenarioData.eCONDITION_TYPE.DEFENSE:
            case ScenarioData.eCONDITION_TYPE.GUARD_NPC:
            case ScenarioData.eCONDITION_TYPE.CHASE:
                // Defence-style goals show the HP bar labelled with the NPC name plus "HP". The
                // progress label stays hidden.
                m_uiHP.gameObject.SetActive(true);
                m_lbHPSub.text = NpcManager.instance.GetNpcPropDataPublic(m_ScenarioData.StageOrNpcCode).Npc_NameID + "HP";
                break;
        }
    }

    // timer 숫자 출력
    public void DisPlayTimer( int curTime )
    {
        // Repeated calls within the same second change nothing. m_PrevTime starts at 0, so a first
        // call with 0 is also skipped.
        if( m_PrevTime == curTime )
        {
            return;
        }

        TimeSpan ts = TimeSpan.FromSeconds( curTime );
        // Negative times are ignored and do not update m_PrevTime.
        if( curTime >= 0 )
        {
            // The slider shows the remaining fraction, e.g. 30 of 60 seconds gives 0.5.
            m_uiTime.value = curTime / m_TotTime;
            // Prints minutes and seconds digit by digit with zero padding, e.g. 125 seconds
            // becomes "02 : 05".
            m_lbGaugeTime.text = ( ts.Minutes / 10 + string.Empty +
                        ts.Minutes % 10 + " : " + ts.Seconds / 10 + string.Empty + ts.Seconds % 10 ).ToString();
            m_PrevTime = curTime;
        }
    }

    public void SetTimer( float maxTime )
    {
        m_TotTime = maxTime;
        m_uiTime.gameObject.SetActive( true );
    }

    public void SetScenarioCurCount()
    {
        // Unlike Init, this text puts a space between the NPC name and the condition word.
        m_lbProg.text = NpcManager.instance.GetNpcPropDataPublic( m_ScenarioData.StageOrNpcCode ).Npc_NameID + " "
                + m_StrConditionType[(int)m_ScenarioData.ConditionType] + " [ffb350]"
                + QuestManager.instance.m_CurCount + "/"
                + m_ScenarioData.MaxClearOrCatch + "[-]";
    }

    public void SetScenarioHP()
    {
        // StageOrNpcCode is used as the NPC index. If no NPC is found, the slider keeps its last
        // value.
        CharacterBase NPC = NpcManager.instance.GetNpcByIndex(m_ScenarioData.StageOrNpcCode);
        if (NPC != null)
        {
            m_uiHP.value = (float)NPC.damageCalculationData.fCURRENT_HIT_POINT / (float)NPC.damageCalculationData.fMAX_HIT_POINT;
        }
    }
}
