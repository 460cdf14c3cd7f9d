using System.Collections.Generic;

/// <summary>
/// AI 행동 하나 (이동/스킬/반응/이펙트). NpcActionController 의 큐에 들어가 차례로 실행됩니다.
/// </summary>
public class NpcAction : PoolItem
{
    public enum eNpcActionGrade { eBASE, ePATTERN, eTIMETRIGER }
    public enum eNpcActionState { eREADY, ePLAY, eEND }
    public enum eNpcActionType { eMOVING, eSKILL, eREACTION, eEFFECT }
    public enum eNPpcActionType { eBASICATTACK, eNORMALATTACK, eSKILLATTACK, eSINGLEBUFF, ePARTYBUFF, eSINGLERECOVERY, ePARTYRECOVERY, eBEATTACKTED }
    public enum eMovingType { eMOVE, eGUARD, eGUARD_MOVING, eATTACK_READY }
    public enum eEffectType { eCONNECT, eREACTION }
    public enum eSkillType { eSELECT }
    public enum eNpcPatternState { eREADY, ePLAY, eEND }

    public AI m_Owner;
    public eNpcActionGrade m_eGrade;
    public eNpcActionState m_eNpcActionState = eNpcActionState.eREADY;
    public KeyValuePair<int, float[]> m_ActionTypeAndInfo;
    public KeyValuePair<int, float[]> m_TargetTypeAndInfo;
    public bool m_bCancelAble;
    public System.Action m_EndCallBack;

    public override void Init()
    {
        m_Owner = null;
        m_eNpcActionState = eNpcActionState.eREADY;
        m_EndCallBack = null;
    }

    public void InitAction(AI p_Owner, eNpcActionGrade p_eGrade, int p_nActionType, float[] p_ActionInfo, int p_nTargetType, float[] p_TargetInfo, bool p_bCancelAble = true, System.Action p_EndCallBack = null)
    {
        m_Owner = p_Owner;
        m_eGrade = p_eGrade;
        m_ActionTypeAndInfo = new KeyValuePair<int, float[]>(p_nActionType, p_ActionInfo);
        m_TargetTypeAndInfo = new KeyValuePair<int, float[]>(p_nTargetType, p_TargetInfo);
        m_bCancelAble = p_bCancelAble;
        m_EndCallBack = p_EndCallBack;
        m_eNpcActionState = eNpcActionState.eREADY;
    }

    public void StartAction()
    {
        m_eNpcActionState = eNpcActionState.ePLAY;
    }

    public void StopAction()
    {
        if (m_eNpcActionState == eNpcActionState.eEND)
            return;
        m_eNpcActionState = eNpcActionState.eEND;
        if (m_EndCallBack != null)
            m_EndCallBack();
    }
}
