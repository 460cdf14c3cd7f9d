/*
 * Shows a two-button popup that hides rather than being destroyed. PopupShow writes the labels and
 * binds each button to the caller's callback followed by deactivating the object. It then resizes
 * the box and decoration from the message label's height and activates the popup.
 */
using UnityEngine;

public class UI_ResurrectionPopup : MonoBehaviour 
{
	private UIButton m_btLeft;
	private UIButton m_btRight;
	
	private UILabel m_lbLeft;
	private UILabel m_lbRight;
	public  UILabel m_lbMessage;

	private UISprite m_spBoxPopup;

	private UISprite m_spPopupSub;
	
	void Awake () 
	{	
		m_btLeft	        = transform.FindChild("Bt_Left").GetComponent<UIButton>();
		m_btRight	        = transform.FindChild("Bt_Right").GetComponent<UIButton>();
		m_lbLeft          = m_btLeft.transform.FindChild("Lb_Left").GetComponent<UILabel>();
		m_lbRight          = m_btRight.transform.FindChild("Lb_Right").GetComponent<UILabel>();
		m_lbMessage	        = transform.FindChild("Lb_Message").GetComponent<UILabel>();
		m_spBoxPopup	= transform.FindChild("Sp_PopupBack").GetComponent<UISprite>();
		m_spPopupSub	    = transform.FindChild("Sp_Deco").GetComponent<UISprite>();

	}

	public void PopupShow(string p_strMessage, string p_strLeft, string p_strRight,EventDelegate.Callback p_LeftFunc, EventDelegate.Callback p_RightFunc)
	{
		m_lbMessage.text		= p_strMessage;		
		m_lbLeft.text			= p_strLeft;
		m_lbRight.text			= p_strRight;
		
		// Set clears the button's earlier listeners before Add appends the hide, so reusing the
		// object does not stack callbacks from earlier calls.
		EventDelegate.Set(m_btLeft.onClick, p_LeftFunc);
		EventDelegate.Add(m_btLeft.onClick, () => { gameObject.SetActive(false); });

		EventDelegate.Set(m_btRight.onClick, p_RightFunc);
		EventDelegate.Add(m_btRight.onClick, () =>  {  gameObject.SetActive(false); } );

		if( m_lbMessage.height > 48 )
		{
			// A 96-high message gives 2 extra lines, box height 260, decoration height 155 and
			// buttons at y -85.
			int tLineNum = ( m_lbMessage.height - 48 ) / 24;
			m_spBoxPopup.height = 210 + 25 * tLineNum; 
			m_spPopupSub.height = 105 + 25 * tLineNum;
			m_btLeft.transform.localPosition = new Vector3( m_btLeft.transform.localPosition.x, -60 - 12.5f * tLineNum, m_btLeft.transform.localPosition.z );
			m_btRight.transform.localPosition = new Vector3( m_btRight.transform.localPosition.x, -60-12.5f * tLineNum, m_btRight.transform.localPosition.z );
		}
		else
		{
			// Resetting to the base sizes undoes any growth left by a longer message on an earlier
			// call.
			m_spBoxPopup.height = 210; 
			m_spPopupSub.height = 105;
			m_btLeft.transform.localPosition = new Vector3( m_btLeft.transform.localPosition.x, -60, m_btLeft.transform.localPosition.z );
			m_btRight.transform.localPosition = new Vector3( m_btRight.transform.localPosition.x, -60, m_btRight.transform.localPosition.z );
		}

		// 활성화 시켜준다.
		gameObject.SetActive(true);
	}
}
