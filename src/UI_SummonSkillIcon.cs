/*
 * Sets up one skill icon button. InitSkillIcon stores this object. Set_btSkillIconInit, which must
 * run after it, stores the skill data, finds the UIButton and the Sp_SkillIcon child, and loads
 * the child's atlas from Resources under UI/Atlas.
 */
using UnityEngine;

public class UI_SummonSkillIcon : BaseUIComponent
{
    public int 			m_skillCode;
    public string		m_skillIconName;
    public string		m_skillExplanation;

    public UIButton 	bt_SkillIconBack;
    public UISprite 	sp_SkillIcon;

    public GameObject   go_SkillIcon;

    public void InitSkillIcon()
    {
        go_SkillIcon = transform.gameObject;
    }

    public void Set_btSkillIconInit(int skillCode, string skillIconAtlasName, string skillIconName , string skillExplanation )
    {
        m_skillCode = skillCode;

        m_skillIconName = skillIconName;

        m_skillExplanation = skillExplanation;

        bt_SkillIconBack = go_SkillIcon.gameObject.GetComponent<UIButton>();

        sp_SkillIcon = go_SkillIcon.transform.Find( "Sp_SkillIcon" ).GetComponent< UISprite >();
        // The as cast leaves the atlas null when nothing of type UIAtlas is found at that path.
        sp_SkillIcon.atlas = Resources.Load( "UI/Atlas/" + skillIconAtlasName, typeof( UIAtlas ) ) as UIAtlas;
        sp_SkillIcon.spriteName = m_skillIconName;
    }
}
