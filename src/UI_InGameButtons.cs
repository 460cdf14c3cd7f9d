/*
 * Binds four skill buttons to the local player's current skill slots. Init finds the children
 * Bt_Skill0 to Bt_Skill3, hooks each click to ClickSkill with its slot and fills SkillCodes.
 * ClickSkill then passes the chosen code to the player's AutoAI.
 */
using UnityEngine;

/// <summary>
/// 인게임 공격/스킬 버튼 묶음과 자동 스킬 버튼.
/// </summary>
public class UI_InGameButtons : BaseUIComponent
{
    [System.Serializable]
    public class ButtonGroup
    {
        public GameObject[] Skills = new GameObject[4];
        public int[] SkillCodes = new int[4];

        // 캐릭터가 장착한 스킬을 슬롯 순서대로 버튼에 넣습니다 (현재 스탠스의 슬롯 1~4 = 버튼 0~3).
        public void SetSkill(CharacterBase kPlayer, bool bRefresh)
        {
            // Codes are cleared first, so a null player leaves every button at 0, which ClickSkill
            // ignores.
            for (int i = 0; i < SkillCodes.Length; ++i)
                SkillCodes[i] = 0;
            if (kPlayer == null)
                return;
            PlayerInfo kInfo = kPlayer.m_CharAi.GetPlayProp();
            // The stance enum value is shifted down by one to index the stance list.
            PlayerStanceInfo kStance = PlayerManager.instance.GetPlayerStanceInfo(kPlayer, (int)kInfo.m_eStanceType - 1);
            SkillDataManager.instance.SetSortCurrentSkillSlot(kStance);
            for (int i = 0; i < SkillCodes.Length && i < kInfo.curSkillSlots.Length; ++i)
                SkillCodes[i] = (int)kInfo.curSkillSlots[i];
        }
    }

    public ButtonGroup m_ButtonGroup = new ButtonGroup();
    public UI_AutoSkillButton m_uiAutoSkillButton;

    public void Init(GameObject kPlayer)
    {
        if (m_uiAutoSkillButton == null)
            m_uiAutoSkillButton = GetComponentInChildren<UI_AutoSkillButton>();
        for (int i = 0; i < m_ButtonGroup.Skills.Length; ++i)
        {
            // Copies i so each click lambda keeps its own slot instead of the loop's final value.
            int nSlot = i;
            m_ButtonGroup.Skills[i] = transform.Find("Bt_Skill" + i).gameObject;
            // EventDelegate.Set replaces existing handlers, so calling Init again does not stack
            // clicks.
            EventDelegate.Set(m_ButtonGroup.Skills[i].GetComponent<UIButton>().onClick, () => ClickSkill(nSlot));
        }
        CharacterBase kChar = kPlayer != null ? kPlayer.GetComponent<CharacterBase>() : null;
        m_ButtonGroup.SetSkill(kChar, true);
    }

    // 버튼의 스킬을 씁니다: 쿨타임이 지났으면 내 캐릭터가 지금 행동 대신 그 스킬을 씁니다.
    private void ClickSkill(int nSlot)
    {
        CharacterBase kChar = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerCharBase;
        CAttackInfo kInfo = m_ButtonGroup.SkillCodes[nSlot] > 0 ? kChar.GetAttackInfo(m_ButtonGroup.SkillCodes[nSlot]) : null;
        // The click is silently ignored while the skill is cooling down, when the character is
        // dead, or when CanAccessState is false.
        if (kInfo == null || kInfo.skillinfo.fCheckCoolTime > 0.0f || kChar.m_CharState == CHAR_STATE.DEATH || !InGameManager.instance.CanAccessState())
            return;
        ((AutoAI)kChar.m_CharAi).UseSkill(m_ButtonGroup.SkillCodes[nSlot]);
    }
}
