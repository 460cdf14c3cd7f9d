/*
 * Drives a boss HP bar each frame while a boss character is set. The slider and label follow the
 * boss's current and maximum hit points. A change to m_nValue swaps in a long-lasting move-speed
 * buff on the boss. Whenever the boss's NPC AI last motion is not idle-walk, it is also steered
 * toward a fixed point again.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_TempHP : BaseUIComponent {

	// Use this for initialization
	void Awake () {
        m_hpBar = transform.Find("Slider").GetComponent<UISlider>();
        m_lbBossHP = transform.Find("Lb_BossHP").GetComponent<UILabel>();
	}
	
	void Update() {
        if (m_cbBossCharacter == null) {
            return;
        }
        SetBossHPbarValue();
	}

    CharacterBase m_cbBossCharacter = null;

    UISlider m_hpBar = null;
    UILabel m_lbBossHP = null;

    BuffData m_BuffData = null;
    float m_fAppliedValue = 0f;
    int m_nValue = 0;
    /// <summary>
    /// Starts at -1 so the first frame always writes the bar and label. After that they change only
    /// when hit points change; 250 of 1000 sets the slider to 0.25.
    /// </summary>
    float m_fCurHP = -1f;

    void SetBossHPbarValue() {

        if (((NpcAI)(m_cbBossCharacter.m_CharAi)).m_eEndMotionState != MOTION_STATE.eMOTION_IDLE_WALK) {
            ((NpcAI)(m_cbBossCharacter.m_CharAi)).SetMoveState(new Vector3(143f, 11f, 229f), null, 0.0f);            
        }
        float fMaxHP = (float)m_cbBossCharacter.damageCalculationData.fMAX_HIT_POINT;
        float fHitPoint = (float)m_cbBossCharacter.damageCalculationData.fCURRENT_HIT_POINT;

        if (m_fCurHP != fHitPoint) {
            m_fCurHP = fHitPoint;
            m_hpBar.value = m_fCurHP / fMaxHP;
            m_lbBossHP.text = string.Format("{0} / {1}", m_fCurHP, fMaxHP);
        }

        // m_fAppliedValue remembers the last value turned into a buff, so MoveSpeed runs once per
        // change rather than every frame. Both start at 0, so no buff is made until m_nValue
        // differs.
        if (m_nValue != m_fAppliedValue) {
            m_fAppliedValue = m_nValue;
            MoveSpeed(m_nValue);
        }

    }

    void MoveSpeed(int p_nValue) {

        SkillDataInfo.SkillInfo skillInfo = new SkillDataInfo.SkillInfo();
        skillInfo.buff_Type = eBuffType.eBUFF;
        skillInfo.buff_Time = new float[2];
        skillInfo.buff_Time[0] = 99999f;
        skillInfo.buff_Time[1] = 0.0f;
        skillInfo.buff_Lv = 1;

        skillInfo.Buff_Effect = new List<int>();
        skillInfo.Buff_Effect.Add(1009);

        skillInfo.system_Affect_Code = new List<eAffectCode>();
        skillInfo.system_Affect_Value = new List<int>();
        skillInfo.system_Affect_Code.Add(eAffectCode.eMOVE_SPD_VARIABLE_PER);
        skillInfo.system_Affect_Value.Add(p_nValue);

        skillInfo.strAtlasName = "SKILL_ICON_01_A";

        // A positive value picks one icon, and zero or a negative value picks the other.
        if (p_nValue > 0) {
            skillInfo.strSpriteName = "warrior_AS_8";
        } else {
            skillInfo.strSpriteName = "warrior_AS_4";
        }

        // Removing the earlier buff before adding the new one keeps only one of these speed buffs
        // on the boss.
        m_cbBossCharacter.m_BuffController.DelBuff(m_BuffData);

        m_BuffData = BuffController.CreateBuffFactory(m_cbBossCharacter, m_cbBossCharacter.m_BuffController, skillInfo, 0);
        m_cbBossCharacter.m_BuffController.AddBuff(m_BuffData, false);

    }

}
