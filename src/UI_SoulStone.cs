/*
 * One soul stone slot: a background button plus an icon sprite and a selection highlight. Awake
 * takes the button from this object and the two sprites from its children, and hides both sprites.
 * The IconShow overloads turn a slot's data into show or hide calls, with code 0 treated as empty.
 * SelectShowEnable toggles only the highlight, and BackgoundShow picks gray or yellow background
 * art. IconShow activates the icon object without changing its sprite.
 */
using UnityEngine;


public class UI_SoulStone : MonoBehaviour
{
    private UIButton	m_btBackground;		// Soulschrift 배경
    private UISprite	m_spIcon;			// Soulschrift 아이콘
    private UISprite	m_spSelect;			// Soulschrift 선택 

    public UIButton btBackground
    {
        get { return m_btBackground; }
        set { m_btBackground = value; }
    }

    //-----------------------------------------
    // MonoBehaviour
    //-----------------------------------------
    private void Awake()
    {
        m_btBackground			= transform.GetComponent<UIButton>();
        m_spIcon				= transform.FindChild( "Sp_Icon" ).GetComponent<UISprite>();
        m_spIcon.gameObject.SetActive( false );
        m_spSelect				= transform.FindChild( "Sp_Select" ).GetComponent<UISprite>();
        m_spSelect.gameObject.SetActive( false );
    }

    //-----------------------------------------
    // Public
    //-----------------------------------------
    public void IconShow( blame_messages.SoulStoneInfo p_SoulStoneInfo, bool p_bSelect )
    {
        // Index 0 means an empty slot. Any other index is turned into an ItemData and handled by
        // the other overload.
        if( p_SoulStoneInfo.index != 0 )
        {
            int nIndex				= ( int )p_SoulStoneInfo.index;
            ItemData SoulStoneItem	= ItemManager.instance.GenerateItem( ( uint )nIndex );

            IconShow( SoulStoneItem, p_bSelect );
        }
        else
        {
            EmptyShow();
        }
    }

    public void IconShow( ItemData p_SoulStoneItem, bool p_bSelect )
    {
        // ItemCode 0 also counts as empty. Otherwise the icon is shown and the highlight follows
        // p_bSelect.
        if( p_SoulStoneItem.ItemCode != 0 )
        {
            m_spIcon.gameObject.SetActive( true );
            m_spSelect.gameObject.SetActive( p_bSelect );
        }
        else
        {
            EmptyShow();
        }
    }

    public void SelectShowEnable( bool p_bEnable )
    {
        m_spSelect.gameObject.SetActive( p_bEnable );
    }

    public void EmptyShow()
    {
        // Hides both the icon and the highlight. The background is left as it is.
        m_spIcon.gameObject.SetActive( false );
        m_spSelect.gameObject.SetActive( false );
    }

    public void BackgoundShow( bool p_bEmpty )
    {
        if( p_bEmpty )
        {
            // All three button states get the same sprite, so hovering or pressing does not change
            // the slot's look.
            m_btBackground.normalSprite		= "btn_soulstone_gray";
            m_btBackground.hoverSprite		= "btn_soulstone_gray";
            m_btBackground.pressedSprite	= "btn_soulstone_gray";
        }
        else
        {
            m_btBackground.normalSprite		= "btn_soulstone_yellow";
            m_btBackground.hoverSprite		= "btn_soulstone_yellow";
            m_btBackground.pressedSprite	= "btn_soulstone_yellow";
        }
    }
}
