/*
 * Shows a two-button confirm popup with an optional title. PopupShow writes the labels, stores the
 * two callbacks, then sizes the box and places the title, buttons, divider and message. Placement
 * depends on the message label's height and on whether a title was given. Each button runs its
 * callback through ClickLeft or ClickRight and then destroys the popup.
 */
using UnityEngine;

public class UI_PopupTwoButton : MonoBehaviour 
{
	private UIButton m_btLeft;
	private UIButton m_btRight;
	
	private UILabel m_lbLeft;
	private UILabel m_lbRight;
	public  UILabel m_lbMessage;
	public  UILabel m_lbTitle;

	private UISprite m_spBoxPopup;
	private UISprite m_spBoxPopupBack;
	
	private UISprite m_spDecoLine;

	private Transform m_trUiTitle;

	private float m_fMsgStartY;

	private EventDelegate.Callback m_LeftFunc;
	private EventDelegate.Callback m_RightFunc;
	
	void Awake () 
	{	
		Transform trPanel = transform.FindChild("Panel");
		
		m_btLeft	        = trPanel.FindChild("Bt_Left").GetComponent<UIButton>();
		m_btRight	        = trPanel.FindChild("Bt_Right").GetComponent<UIButton>();
		m_lbLeft          = m_btLeft.transform.FindChild("Lb_Left").GetComponent<UILabel>();
		m_lbRight          = m_btRight.transform.FindChild("Lb_Right").GetComponent<UILabel>();
		m_lbMessage	        = trPanel.FindChild("Lb_Message").GetComponent<UILabel>();
		// The message's original y is captured once, so later offsets in PopupShow start from this
		// value instead of accumulating.
		m_fMsgStartY		= m_lbMessage.transform.localPosition.y;
		m_spBoxPopup		= trPanel.FindChild("Sp_PopupBack").GetComponent<UISprite>();
		m_spBoxPopupBack	= trPanel.FindChild("Sp_PopupBack/Sp_Popup_deco").GetComponent<UISprite>();
		m_spDecoLine	    = trPanel.FindChild("Sp_Popup_deco 3").GetComponent<UISprite>();
		m_trUiTitle			= trPanel.FindChild("UI_Title");
		m_lbTitle          = m_trUiTitle.transform.FindChild("Lb_Title").GetComponent<UILabel>();

	}

	public void PopupShow(string p_strMessage, string p_strLeft, string p_strRight,	EventDelegate.Callback p_LeftFunc, EventDelegate.Callback p_RightFunc, string p_strTitle = "")
	{
		int tDefaultY = 60;

		m_lbMessage.text		= p_strMessage;

		m_lbLeft.text			= p_strLeft;
		// Labels longer than two characters get spacingX 2, while shorter ones keep whatever
		// spacing the label already had.
		if(m_lbLeft.text.Length > 2)
		{
			m_lbLeft.spacingX = 2;
		}
		m_lbRight.text			= p_strRight;
		if(m_lbRight.text.Length > 2)
		{
			m_lbRight.spacingX = 2;
		}
		
		m_LeftFunc = p_LeftFunc;
		EventDelegate.Set(m_btLeft.onClick, ClickLeft);

		m_RightFunc = p_RightFunc;
		EventDelegate.Set(m_btRight.onClick, ClickRight);

		int tDownValue = 0;
		if(p_strTitle.Length > 0)
		{
			m_trUiTitle.gameObject.SetActive(true);
			// A title moves the buttons down by 24 and makes the box 24 taller. With an empty
			// title, tDownValue stays 0.
			tDownValue = 24;
			m_lbTitle.text			= p_strTitle;

		}

		if( m_lbMessage.height > 48 )
		{
			int tLineNum = ( m_lbMessage.height - 48 ) / 24;
			m_spBoxPopupBack.height = 215 + tDownValue + 25 * tLineNum; 
			m_spBoxPopupBack.width -= 15;
			// For a 96-high message with a title: 2 lines, box height 289, title y 144.5 - 56 =
			// 88.5, buttons y -109 and divider y -59.
			float tTitleY = m_spBoxPopupBack.height * 0.5f - ( tDownValue * 2 + 8 );
			m_trUiTitle.transform.localPosition = new Vector3( m_trUiTitle.transform.localPosition.x, tTitleY, m_trUiTitle.transform.localPosition.z);
			m_btLeft.transform.localPosition = new Vector3( m_btLeft.transform.localPosition.x, -tDefaultY -12.5f * tLineNum - tDownValue, m_btLeft.transform.localPosition.z );
			m_btRight.transform.localPosition = new Vector3( m_btRight.transform.localPosition.x, -tDefaultY-12.5f * tLineNum - tDownValue, m_btRight.transform.localPosition.z );
			m_spDecoLine.transform.localPosition = new Vector3( 0, m_btLeft.transform.localPosition.y + 50, 0 );
		}
		else
		{
			// This branch does not move the title, so it keeps its current position.
			m_spBoxPopupBack.height = 215 + tDownValue; 
			m_spBoxPopupBack.width -= 15;
			m_btLeft.transform.localPosition = new Vector3( m_btLeft.transform.localPosition.x, -tDefaultY - tDownValue, m_btLeft.transform.localPosition.z );
			m_btRight.transform.localPosition = new Vector3( m_btRight.transform.localPosition.x, -tDefaultY - tDownValue, m_btRight.transform.localPosition.z );
			m_spDecoLine.transform.localPosition = new Vector3( 0, m_btLeft.transform.localPosition.y+50 , 0 );
		}

		if(tDownValue != 0)
		{
			// With a title the message sits 36 below its starting y, and without one it returns to
			// the starting y.
			tDownValue += 12;
		}
		
		m_lbMessage.transform.localPosition = new Vector3( m_lbMessage.transform.localPosition.x, m_fMsgStartY - tDownValue, m_lbMessage.transform.localPosition.z );
		
		// 활성화 시켜준다.
		gameObject.SetActive(true);
	}

	public void ClickLeft()
	{
		if(m_LeftFunc != null)
		{
			m_LeftFunc();
		}

		// Runs after the callback whether or not one was given, so every click closes the popup.
		Destroy(gameObject);
	}

	public void ClickRight()
	{
		if(m_RightFunc != null)
		{
			m_RightFunc();
		}
		
		Destroy(gameObject);
	}
}
