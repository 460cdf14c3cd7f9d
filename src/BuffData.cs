/*
 * Holds one buff or debuff taken from a skill row at one hit index and tracks it from eNONE
 * through eSTART to eEND or eFAIL. A subclass fills it through SettingBase. Start registers its
 * values with the owning BuffController, ReStart refreshes the time and value there, and End
 * withdraws them only if the buff had started. Init readies the pooled item for reuse by resetting
 * its state and timers and dropping its links to the source character and the controller.
 */
using System.Collections.Generic;

/// <summary>
/// 캐릭터에 걸리는 버프/디버프 하나. BuffController 가 시작(Start), 갱신(ReStart), 끝(End)을 부릅니다.
/// </summary>
public class BuffData : PoolItem
{
    public enum eBuffState { eNONE, eSTART, eEND, eFAIL }
    public enum BUFF_STYLE { BUFF_STYLE_CALCULATION, BUFF_STYLE_REACTION }
    public enum eReActionType { NONE, CC, REACTION }

    public BUFF_STYLE m_eBuffStyle;
    public eBuffState m_BuffState = eBuffState.eNONE;
    public eAffectCode m_AffectCode;
    public long m_AffectValue;
    public eSkillActiveType m_eSkillType;
    public eBuff_Trait m_eTrait;
    public eBuffType m_iType;
    public CharacterBase m_SourceChar;
    public BuffController m_Controller;
    public int m_iSkillCode;
    public int m_iGroup;
    public int m_iRemoveDead;
    public int m_iRemoveHit;
    public int m_iRemoveStageOut;
    public uint m_uiBuffIndex;
    public float m_fBuffTime;
    public float m_fLifeTime;
    public float m_fSpecialTime;
    public float m_fTicTime;
    public bool m_AddBuffFlag;
    public bool m_bDontprevent;
    public bool m_bOnce;
    public string m_strAtlas;
    public string m_strSprite;
    public string m_strSkillAffect;
    /// <summary>
    /// One entry per eBuffCharDisable kind, sized by eMAX; SettingBase copies the attack, move,
    /// item and skill controls from the skill row.
    /// </summary>
    public int[] m_iCharDisable = new int[(int)BuffController.eBuffCharDisable.eMAX];
    public List<int> m_iBuffEffectIndex = new List<int>();
    public List<int> m_iBuffHitEffectIndex = new List<int>();

    protected void SettingBase(CharacterBase p_SourceChar, BuffController p_Controller, SkillDataInfo.SkillInfo p_kInfo, int p_iHitIndex)
    {
        m_SourceChar = p_SourceChar;
        m_Controller = p_Controller;
        m_BuffState = eBuffState.eNONE;
        m_AffectCode = p_kInfo.system_Affect_Code[p_iHitIndex];
        // When the row has no value at this hit index, the value falls back to 0; for example, hit
        // index 2 with only two values gives 0. The buff time below falls back to 0 in the same
        // way.
        m_AffectValue = p_kInfo.system_Affect_Value != null && p_kInfo.system_Affect_Value.Count > p_iHitIndex ? p_kInfo.system_Affect_Value[p_iHitIndex] : 0;
        m_eSkillType = p_kInfo.skill_Type;
        m_iSkillCode = p_kInfo.skill_Code;
        m_eTrait = p_kInfo.buff_trait;
        m_iType = p_kInfo.buff_Type;
        m_iGroup = p_kInfo.buff_Group;
        m_iRemoveDead = p_kInfo.buff_Dead;
        m_iRemoveHit = p_kInfo.buff_Hit_Cancel;
        m_iRemoveStageOut = p_kInfo.buff_Stage_Out;
        m_fBuffTime = p_kInfo.buff_Time != null && p_kInfo.buff_Time.Length > p_iHitIndex ? p_kInfo.buff_Time[p_iHitIndex] : 0.0f;
        // The remaining lifetime starts at the full buff time; ReStart refills it.
        m_fLifeTime = m_fBuffTime;
        m_strSkillAffect = p_kInfo.skill_Affect;
        m_strAtlas = p_kInfo.strAtlasName;
        m_strSprite = p_kInfo.strSpriteName;
        // These flags and the effect lists are reset because a pooled object may still hold them
        // from an earlier buff.
        m_bOnce = m_bDontprevent = m_AddBuffFlag = false;
        m_iCharDisable[(int)BuffController.eBuffCharDisable.eATTACK] = p_kInfo.buff_Atk_Control;
        m_iCharDisable[(int)BuffController.eBuffCharDisable.eMOVE] = p_kInfo.buff_Move_Control;
        m_iCharDisable[(int)BuffController.eBuffCharDisable.eITEM] = p_kInfo.buff_Item_Control;
        m_iCharDisable[(int)BuffController.eBuffCharDisable.eSKILL] = p_kInfo.buff_Skill_Control;
        m_iBuffEffectIndex.Clear();
        m_iBuffHitEffectIndex.Clear();
    }

    public override void Init()
    {
        m_BuffState = eBuffState.eNONE;
        m_fTicTime = m_fSpecialTime = 0.0f;
        m_SourceChar = null;
        m_Controller = null;
    }

    // 도트 주기 시간을 쌓습니다 (남은 시간은 BuffController 가 줄입니다).
    public virtual void Update(float fDeltaTime)
    {
        // Tick time grows only while the buff is started.
        if (m_BuffState == eBuffState.eSTART)
            m_fTicTime += fDeltaTime;
    }

    public virtual void Start()
    {
        m_BuffState = eBuffState.eSTART;
        // Without a controller the buff still becomes eSTART, but no values are pushed.
        if (m_Controller != null)
            m_Controller.PushBuffDataValue(this);
    }

    // 같은 버프가 다시 걸리면 남은 시간을 새로 채웁니다.
    public virtual void ReStart(BuffData p_NewBuff)
    {
        // The refresh replaces the remaining time rather than adding to it: with 2s left and a new
        // buff time of 5s, 5s remain.
        m_fLifeTime = p_NewBuff.m_fBuffTime;
        m_AffectValue = p_NewBuff.m_AffectValue;
        if (m_Controller != null)
            m_Controller.ReSetBuffDataValue(this);
    }

    public virtual void End()
    {
        // Values are popped only from a started buff, so ending one that failed or never started
        // does not withdraw values that were never pushed.
        if (m_BuffState == eBuffState.eSTART && m_Controller != null)
            m_Controller.PopBuffDataValue(this);
        m_BuffState = eBuffState.eEND;
    }

    public virtual void Fail()
    {
        m_BuffState = eBuffState.eFAIL;
    }
}
