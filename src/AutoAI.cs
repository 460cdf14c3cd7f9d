using UnityEngine;

/// <summary>
/// 플레이어 캐릭터의 자동 전투 AI. 자동 진행 상태(eAutoProcessState)와 스탠스, 스킬 상태를 가집니다.
/// </summary>
public class AutoAI : NpcAI
{
    public enum eAutoProcessState { eNone, eReady, ePlay, eEnding }

    public eAutoProcessState m_eAutoPlayState = eAutoProcessState.eNone;
    public eATTACKCOMBO_TREE m_AtkComboTree;
    private PlayerInfo m_PlayerInfo;
    private int m_nStanceIndex;

    public void SetCharacter_Auto(PlayerInfo p_Info)
    {
        m_PlayerInfo = p_Info;
        m_eAutoPlayState = eAutoProcessState.eReady;
    }

    public eAutoProcessState GetAutoPlayState() { return m_eAutoPlayState; }
    public eAutoProcessState GetAutoState() { return m_eAutoPlayState; }
    public void SetAutoPlayState(eAutoProcessState eState) { m_eAutoPlayState = eState; }
    public int GetStanceForIndex() { return m_nStanceIndex; }

    public bool CheckMontionStateChange()
    {
        return m_CharBaseScr != null && m_CharBaseScr.m_bMotionCancel;
    }

    public void StopAutoPlay()
    {
        m_eAutoPlayState = eAutoProcessState.eNone;
        m_ActionController.RemoveAllAction();
    }

    public void SetMoveState(Vector3 p_TargetPos, float p_fStopDistance)
    {
        SetMoveState(p_TargetPos, null, p_fStopDistance);
    }

    public void SetAttackReadyCompleteState(long p_nSkillCode)
    {
        m_CharBaseScr.m_currSkillIndex = (int)p_nSkillCode;
    }

    public void SetSkillState(int p_nSkillCode)
    {
        m_CharBaseScr.m_currSkillIndex = p_nSkillCode;
        m_CharBaseScr.m_UseSkillIndex = p_nSkillCode;
    }

    public void SetRevivalState()
    {
        m_CharBaseScr.SetCharRevival();
        m_eAutoPlayState = eAutoProcessState.eReady;
    }
}
