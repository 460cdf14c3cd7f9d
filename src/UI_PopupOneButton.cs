/*
 * Shows a one-button message popup. PopupShow fills the labels, activates the object and binds the
 * button. It then resizes the box and moves the button and divider based on the message label's
 * height.
 */
using UnityEngine;

public class UI_PopupOneButton : MonoBehaviour 
{
	private UIButton m_btCenter;
	
	private UILabel m_lbCenter;
	public  UILabel m_lbMessage;

	private UISprite m_spBoxPopupBack;

	private UISprite m_spDecoLine;
	
	void Awake () 
	{	
		Transform trPanel = transform.FindChild("Panel");
		
		m_btCenter	        = trPanel.FindChild("Bt_Center").GetComponent<UIButton>();
		m_lbCenter          = m_btCenter.transform.FindChild("Lb_Center").GetComponent<UILabel>();
		m_lbMessage	        = trPanel.FindChild("Lb_Message").GetComponent<UILabel>();
		m_spBoxPopupBack	= trPanel.FindChild("Sp_PopupBack/Sp_Popup_deco").GetComponent<UISprite>();
		m_spDecoLine	    = trPanel.FindChild("Sp_Popup_deco 3").GetComponent<UISprite>();

	}

	public void PopupShow(string p_strMessage, string p_strCenter, EventDelegate.Callback p_Func, bool bPopAction)
	{
		m_lbMessage.text		= p_strMessage;
		m_lbCenter.text			= p_strCenter;
		
		// 활성화 시켜준다.
		gameObject.SetActive(true);
		
		EventDelegate.Set(m_btCenter.onClick, p_Func);
		// Set replaces earlier listeners and Add appends after it, so the caller's callback runs
		// first and the popup is then destroyed.
		EventDelegate.Add(m_btCenter.onClick, () => { Destroy(gameObject); });

		// 메세지 창크기 조정
		if( m_lbMessage.height > 48 )
		{
			// Every 24 units of label height beyond 48 counts as one extra line. A height of 96
			// gives 2 lines, box height 250, button y -65 and divider y -15.
			int tLineNum = ( m_lbMessage.height - 48 ) / 24;
			m_spBoxPopupBack.height = 200 + 25 * tLineNum; 
			m_spBoxPopupBack.width -= 15;
			m_btCenter.transform.localPosition = new Vector3( m_btCenter.transform.localPosition.x, -40 - 12.5f * tLineNum, m_btCenter.transform.localPosition.z );
			m_spDecoLine.transform.localPosition = new Vector3( 0, m_btCenter.transform.localPosition.y + 50, 0 );
		}
		else
		{
			m_spBoxPopupBack.height = 195; 
			// Subtracting -15 widens the box by 15, while the other branch narrows it by 15, and
			// each call changes the width again.
			m_spBoxPopupBack.width -= -15;
			m_btCenter.transform.localPosition = new Vector3( m_btCenter.transform.localPosition.x, -40, m_btCenter.transform.localPosition.z );
			m_spDecoLine.transform.localPosition = new Vector3( 0, m_btCenter.transform.localPosition.y + 50, 0 );
		}
	}
}
