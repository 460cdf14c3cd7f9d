/*
 * Shows a revive prompt with a message and one button, then counts down once per second. The box
 * grows to fit the text. Pressing the button runs the caller's callback, stops the countdown and
 * hides the popup. If the count runs out instead, the popup sends a decline-revive request and
 * destroys itself.
 */
using UnityEngine;
using blame_messages;

public class UI_RevivalPopup : BaseUIComponent {

    UIButton	m_btCenter;
    UILabel		m_lbCenter;
    UILabel		m_lbMessage;
    UILabel		m_lbTimer;
    UISprite	m_spBoxPopup;

    /// <summary>
    /// Ticks left before the popup gives up. With 3 the label shows 2, 1 and 0, and the fourth
    /// tick, three seconds after showing, ends it.
    /// </summary>
    int m_nTimeCount = 3;

    void Awake() {

        m_btCenter 		= transform.FindChild("Bt_Center").GetComponent<UIButton>();
        m_lbCenter 		= m_btCenter.transform.FindChild("Lb_Center").GetComponent<UILabel>();
        m_lbMessage 	= transform.FindChild("Lb_Message").GetComponent<UILabel>();
        m_lbTimer 		= transform.FindChild("Lb_Timer").GetComponent<UILabel>();
        m_spBoxPopup	= transform.FindChild("Sp_PopupBack").GetComponent<UISprite>();
    }

    public void PopupShow(string p_strMessage, string p_strCenter, EventDelegate.Callback p_Func) {

        m_lbMessage.text = p_strMessage;
        m_lbCenter.text = p_strCenter;
        EventDelegate.Set(m_btCenter.onClick, p_Func);
        // This handler is added after the caller's callback, so it runs after it: it stops the
        // countdown and only hides the popup rather than destroying it.
        EventDelegate.Add(m_btCenter.onClick, () => { CancelInvoke("TimeChange"); gameObject.SetActive(false); });

        if (m_lbMessage.height > 48) {
            // Each 24 units of message height past 48 adds one step. A 96-high label gives 2
            // steps, a 260-high box and the button at y -85.
            int nHeight = (m_lbMessage.height - 48) / 24;
            m_spBoxPopup.height = (210 + 25 * nHeight);
            m_btCenter.transform.localPosition = new Vector3(m_btCenter.transform.localPosition.x, -60 - 1.25f * 10 * nHeight, m_btCenter.transform.localPosition.z);
        } else {
            m_spBoxPopup.height = 210;
            m_btCenter.transform.localPosition = new Vector3(m_btCenter.transform.localPosition.x, -60, m_btCenter.transform.localPosition.z);
        }

        gameObject.SetActive(true);

        InvokeRepeating("TimeChange", 0.0f, 1);
    }

    void TimeChange() {

        if (m_nTimeCount == 0) {
            CancelInvoke();
            NetworkManager.instance.networkSender.SendPcRevive(false);
            DestroyObject(gameObject);
        } else {
            m_nTimeCount--;
        }

        m_lbTimer.text = "남은 시간 : " + m_nTimeCount + "초";
    }
}
