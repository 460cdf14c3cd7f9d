/*
 * Drives one item slot. Awake finds the background button and icon sprite children and wires the
 * button click. A caller later supplies a callback and an argument that each click forwards.
 * IconChange shows an item's sprite and EmptyIconChange hides it.
 */
using UnityEngine;

public class UI_ItemIcon : MonoBehaviour 
{
	private UIButton m_btItemIocnBackground;
	private UISprite m_spItemIcon;
	public delegate void ObjParam_DlgtFunc1(object obj);
	private ObjParam_DlgtFunc1 m_ClickCallback1Paramiter;
	private	object m_objParamiter;


	// Use this for initialization
	void Awake () 
	{
		m_btItemIocnBackground	= gameObject.transform.FindChild("Bt_ItemIconBackground").GetComponent<UIButton>();
		EventDelegate.Set (m_btItemIocnBackground.onClick, ClickItemIconButton);
		
		m_spItemIcon			= gameObject.transform.FindChild("Sp_ItemIcon").GetComponent<UISprite>();
	}
	
	public void SetClickDlgtFunc1Param(ObjParam_DlgtFunc1 _Func,  object _Obj1)
	{
		m_ClickCallback1Paramiter = _Func;
		// The object is stored and passed back unchanged on every click.
		m_objParamiter = _Obj1;
	}

	public void IconChange( ItemData p_EquipItem )
	{
		m_spItemIcon.spriteName = p_EquipItem.SpriteName;
		m_spItemIcon.enabled  = true;
	}

	public void EmptyIconChange()
	{
		m_spItemIcon.enabled  = false;
	}
	
	public UIButton btItemIocnBackground { get {return m_btItemIocnBackground; } set { m_btItemIocnBackground = value; } }
	
	private void			ClickItemIconButton()
	{
		// Clicks before SetClickDlgtFunc1Param has been called do nothing.
		if(m_ClickCallback1Paramiter != null)
		{
			m_ClickCallback1Paramiter(m_objParamiter);
		}
		
	}
}
