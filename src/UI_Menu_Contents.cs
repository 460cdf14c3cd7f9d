/*
 * Drives one menu entry slot: Awake caches its child widgets and hides the new badge, and Set
 * repaints the selection marker, background tint and both labels, then rebinds the click callback.
 */
using UnityEngine;

public class UI_Menu_Contents : MonoBehaviour 
{
	UISprite m_spBackground;
	UILabel m_lbEn;
	UILabel m_lbKr;
	UIButton m_Button;

	GameObject m_goNewIcon;
	GameObject m_goSelector;

	public bool IsNew { set { m_goNewIcon.SetActive(value); } }
	public bool IsSelect { set { m_goSelector.SetActive(value); } }

	void Awake()
	{
		var trans = transform;
		m_spBackground = trans.FindChild("Sp_btn_slot").GetComponent<UISprite>();
		m_lbEn = trans.FindChild("Lb_en").GetComponent<UILabel>();
		m_lbKr = trans.FindChild("Lb_kr").GetComponent<UILabel>();
		m_Button = trans.GetComponent<UIButton>();
		m_goNewIcon = trans.FindChild("Sp_New").gameObject;
		m_goSelector = trans.FindChild("Sp_Selector").gameObject;
		m_goNewIcon.SetActive(false);
	}

	public void Set(bool _select, Color _bg, string _en, string _kr, EventDelegate.Callback _onClick)
	{
		IsSelect = _select;
		m_spBackground.color = _bg;
		m_lbEn.text = _en;
		m_lbKr.text = _kr;

		// EventDelegate.Set replaces rather than adds, so a reused slot keeps only the latest
		// callback.
		EventDelegate.Set(m_Button.onClick, _onClick);
	}
}
