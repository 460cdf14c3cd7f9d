/*
 * Shows one skill slot. Awake finds the background button, the equip label and the icon sprite,
 * hides the label, and routes button clicks to ClickItemIconButton. IconChange turns a skill code
 * into an icon through several table lookups. EmptyIconChange and LockIconShow swap in fixed
 * placeholder sprites, and all three icon methods hide the equip label. The click forwards the
 * stored object to the stored callback when one is set.
 */
using UnityEngine;

public class UI_ActiveSkillIcon : MonoBehaviour
{
    private UIButton		m_btSkillIconBackground;				// Active / Passive Skill BackGround 아이콘
    private UISprite		m_spSkillIcon;							// Active / Passive Skill Icon
    private UILabel			m_lbEquip;								// Active Skill Equip Slot
    private readonly string	m_strEmptyName = "alpha";				// Icon Empty 이미지
    private ObjParam_DlgtFunc1	m_ClickCallback1Paramiter;
    private object				m_objParamiter;

    public delegate void		ObjParam_DlgtFunc1( object obj );

    public UIButton btSkillIocnBackground
    {
        get { return m_btSkillIconBackground; }
        set { m_btSkillIconBackground = value; }
    }
    public void IconChange( int p_nSkillCode )
    {
        // Lookup chain: the skill code gives skill data, the skill data gives an icon id, and the
        // icon id gives a row in the icon list. That row supplies the atlas and sprite names.
        int nRow    = CDataManager.dyIconListSequenceIndex[ CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSKILL_ICON( SkillDataManager.instance.skillCodeDic[ p_nSkillCode ] ) ];
        string Sp_Atl		=  CExcelData_ICON_LIST.instance.ICON_LISTBASE_GetATLAS_NAME( nRow );

        m_spSkillIcon.atlas         = ResourceManager.instance.GetAtlas( Sp_Atl );
        m_spSkillIcon.spriteName    = CExcelData_ICON_LIST.instance.ICON_LISTBASE_GetSPRITE_NAME( nRow );
        m_lbEquip.gameObject.SetActive( false );
    }

    public void EmptyIconChange()
    {
        // The empty state uses the "alpha" sprite from Common_A and resets the colour to opaque
        // white.
        m_spSkillIcon.atlas	= ResourceManager.instance.GetAtlas( "Common_A" );
        m_spSkillIcon.spriteName	= m_strEmptyName;
        m_spSkillIcon.color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );

        m_lbEquip.gameObject.SetActive( false );

        return;
    }

    public void LockIconShow()
    {
        // The lock state swaps only the atlas and sprite, and leaves the colour unchanged.
        m_spSkillIcon.atlas			= ResourceManager.instance.GetAtlas( "SKILL_ICON_01_A" );
        m_spSkillIcon.spriteName	= "skill_ico_lock";
        m_lbEquip.gameObject.SetActive( false );
    }

    public void BoxColloderEnable( bool p_bEnable )
    {
        // Disabling the BoxCollider stops the button from receiving clicks.
        m_btSkillIconBackground.GetComponent<BoxCollider>().enabled	= p_bEnable;
    }

    /// <summary>
    /// The background sits at the given depth, the icon one above and the label two above, e.g. 10
    /// gives 10, 11 and 12.
    /// </summary>
    public void DefthSetting( int p_nIcon )
    {
        m_btSkillIconBackground.GetComponent<UISprite>().depth	= p_nIcon;
        m_lbEquip.depth											= p_nIcon + 2;
        m_spSkillIcon.depth										= p_nIcon + 1;
    }

    private void Awake()
    {
        m_btSkillIconBackground		= transform.FindChild( "Bt_SkillIconBackground" ).GetComponent<UIButton>();
        EventDelegate.Set( m_btSkillIconBackground.onClick, ClickItemIconButton );
        m_lbEquip					= transform.FindChild( "Lb_Equiped" ).GetComponent<UILabel>();
        m_lbEquip.gameObject.SetActive( false );
        m_spSkillIcon				= transform.FindChild( "Sp_SkillIcon" ).GetComponent<UISprite>();
    }

    private void ClickItemIconButton()
    {
        // Clicks are ignored while no callback is stored.
        if( m_ClickCallback1Paramiter != null )
        {
            m_ClickCallback1Paramiter( m_objParamiter );
        }
    }
}
