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

        // 캐릭터가 장착한 스킬을 슬롯 순서대로 버튼에 넣습니다.
        public void SetSkill(CharacterBase kPlayer, bool bRefresh)
        {
            for (int i = 0; i < SkillCodes.Length; ++i)
                SkillCodes[i] = 0;
            if (kPlayer == null)
                return;
            int nSlot = 0;
            foreach (int nSkill in kPlayer.m_AttackInfos.Keys)
            {
                if (nSlot >= SkillCodes.Length)
                    break;
                if (nSkill > 0)
                    SkillCodes[nSlot++] = nSkill;
            }
        }
    }

    public ButtonGroup m_ButtonGroup = new ButtonGroup();
    public UI_AutoSkillButton m_uiAutoSkillButton;

    public void Init(GameObject kPlayer)
    {
        if (m_uiAutoSkillButton == null)
            m_uiAutoSkillButton = GetComponentInChildren<UI_AutoSkillButton>();
        for (int i = 0; i < m_ButtonGroup.Skills.Length; ++i)
            m_ButtonGroup.Skills[i] = transform.Find("Bt_Skill" + i).gameObject;
        CharacterBase kChar = kPlayer != null ? kPlayer.GetComponent<CharacterBase>() : null;
        m_ButtonGroup.SetSkill(kChar, true);
    }
}
