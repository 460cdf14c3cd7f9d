/*
 * Set_btSkillIconInit stores a skill code and explanation text and takes the UIButton from this
 * same object. The icon sprite fields are left untouched.
 */
using UnityEngine;

public class UI_SummonPopup : BaseUIComponent
{
    private int 		m_skillCode;
    private string		m_skillIconName;
    private string		m_skillExplanation;

    private UIButton 	bt_SkillIconBack;
    private UISprite 	sp_SkillIcon;

    private GameObject  bt_SkillIcon;

    public void Set_btSkillIconInit(int skillCode, string m_skillIconName , string skillExplanation)
    {
        m_skillCode = skillCode;

        m_skillExplanation = skillExplanation;
        
        m_skillExplanation = skillExplanation;
        
        bt_SkillIconBack = this.gameObject.GetComponent<UIButton>();
    }
}
