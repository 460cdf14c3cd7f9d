/*
 * Shows a tip message and stretches the decorated back sprite by one line height per line of text.
 */
using UnityEngine;

public class UI_TipPopup : MonoBehaviour {

    public UILabel	m_lbMessage;
    UISprite		m_spBoxPopupBack;

    void Awake() {

        Transform tfPanel = transform.FindChild("Panel");
        m_lbMessage		= tfPanel.FindChild("Lb_Message").GetComponent<UILabel>();
        m_spBoxPopupBack = tfPanel.FindChild("Sp_PopupBack/Sp_Popup_deco").GetComponent<UISprite>();
	}

    public void PopupShow(string p_strMessage) {

        int fontSize = m_lbMessage.fontSize + m_lbMessage.spacingY;
        m_lbMessage.text = p_strMessage;

        gameObject.SetActive(true);

        // Line height is font size plus line spacing. With 20 and 4, a 72-high label is 3 lines,
        // giving 132 + 72 = 204.
        if (m_lbMessage.height > fontSize) {
            int i_nHieght = m_lbMessage.height / fontSize;
            m_spBoxPopupBack.height = (132 + fontSize * i_nHieght);

        } else {
            m_spBoxPopupBack.height = 132;
        }
    }
}
