/*
 * A skill slot variant that adds an outline sprite and a socket sprite. It sets its click callback
 * through SetClickDlgtFunc1Param. Awake finds the button, icon, outline and socket among the
 * children and routes button clicks to ClickItemIconButton. That method passes the stored argument
 * to the stored callback. IconChange resolves the icon through the same skill-to-icon-table chain
 * as UI_ActiveSkillIcon and tints it by learned state. EmptyIconChange and the depth method change
 * only the sprites named in them.
 */
using UnityEngine;

public class UI_ActiveSkillIcon2 : MonoBehaviour
{
    private UIButton m_btSkillIconBackground;				        // Active / Passive Skill BackGround 아이콘
    private UISprite m_spSkillIcon;                                 // Active / Passive Skill Icon
    private UISprite m_spOutline;                                   // Skill Icon 의 아웃라인
    private UISprite m_spSocket;                                    // Skill Icon의 소켓
    private readonly string m_strEmptyName = "alpha";				// Icon Empty 이미지
    private ObjParam_DlgtFunc1 m_ClickCallback1Paramiter;
    private object m_objParamiter;

    public delegate void        ObjParam_DlgtFunc1(object obj);

    public UIButton btSkillIocnBackground
    {
        get { return m_btSkillIconBackground; }
        set { m_btSkillIconBackground = value; }
    }
        
    private void Awake()
    {
        m_btSkillIconBackground = transform.FindChild("Bt_SkillIconBackground").GetComponent<UIButton>();
        EventDelegate.Set(m_btSkillIconBackground.onClick, ClickItemIconButton);
        m_spSkillIcon = transform.FindChild("Sp_SkillIcon").GetComponent<UISprite>();
        m_spOutline = transform.FindChild("Sp_Outline").GetComponent<UISprite>();
        m_spSocket = transform.FindChild("Sp_Socket").GetComponent<UISprite>();
    }

    /// <summary>
    /// Replaces any previous callback and argument. Each click passes this same argument until the
    /// next call.
    /// </summary>
    public void SetClickDlgtFunc1Param(ObjParam_DlgtFunc1 _Func, object _Obj1)
    {
        m_ClickCallback1Paramiter = _Func;
        m_objParamiter = _Obj1;
    }
    
    public void IconChange(int p_nSkillCode, bool p_bEquip, bool p_bLearn)
    {
        // Skill code, then skill data, then icon id, then icon list row, which gives the atlas and
        // sprite names below.
        int nRow = CDataManager.dyIconListSequenceIndex[CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSKILL_ICON(SkillDataManager.instance.skillCodeDic[p_nSkillCode])];        
        string Sp_Atl = CExcelData_ICON_LIST.instance.ICON_LISTBASE_GetATLAS_NAME(nRow);

        m_spSkillIcon.atlas = ResourceManager.instance.GetAtlas(Sp_Atl);
        m_spSkillIcon.spriteName = CExcelData_ICON_LIST.instance.ICON_LISTBASE_GetSPRITE_NAME(nRow);
        
        // A learned skill is drawn at full colour. An unlearned one gets RGB at 0.5 (half
        // brightness) with alpha kept at 1.
        if (p_bLearn)
            m_spSkillIcon.color = new Color(1.0f, 1.0f, 1.0f, 1.0f); //normal
        else
            m_spSkillIcon.color = new Color(0.5f, 0.5f, 0.5f, 1.0f); //unlearned
    }

    /// <summary>
    /// Resets only the icon to the "alpha" sprite in Common_A. The outline and socket keep their
    /// current sprites.
    /// </summary>
    public void EmptyIconChange()
    {
        m_spSkillIcon.atlas = ResourceManager.instance.GetAtlas("Common_A");
        m_spSkillIcon.spriteName = m_strEmptyName;
        m_spSkillIcon.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

        return;
    }


    public void BoxColloderEnable(bool p_bEnable)
    {
        // Reads the Collider base type, so this works with whatever collider type the button
        // carries.
        m_btSkillIconBackground.GetComponent<Collider>().enabled = p_bEnable;
    }

    public void DefthSetting(int p_nIcon)
    {
        // From a base p, the background goes at p-2, the icon at p, the socket at p+1 and the
        // outline at p+2, e.g. 10 gives 8, 10, 11 and 12.
        m_btSkillIconBackground.GetComponent<UISprite>().depth = p_nIcon - 2;
        m_spSkillIcon.depth = p_nIcon;
        m_spSocket.depth = p_nIcon + 1;
        m_spOutline.depth = p_nIcon + 2;
    }
    private void ClickItemIconButton()
    {
        if( m_ClickCallback1Paramiter != null )
        {
            // Runs only when SetClickDlgtFunc1Param has stored a non-null callback.
            m_ClickCallback1Paramiter( m_objParamiter );
        }
    }
}
