/*
 * Shows one mail entry in a row: Awake finds the message label and get button among the children,
 * then MessageShow fills the label and binds the button, whose click only logs the mail's fields.
 */
using UnityEngine;
using ObteVex;

public class UI_MailItem : MonoBehaviour
{
    private UILabel m_lbMessage;

    private int m_nIndex;

    private UIButton m_btGet;

    public UI_MailItem()
    {
    }

    void Awake()
    {
        m_lbMessage = transform.FindChild("Lb_Message").GetComponent<UILabel>();
        m_btGet = transform.FindChild("Bt_Get").GetComponent<UIButton>();
    }

    public void MessageShow(MailDataInformation p_chatDataInformation)
    {
        Debug.Log("MessageShow");

        // Memo and mail number are joined with no separator.
        m_lbMessage.text = p_chatDataInformation.mailInfo.memo + 
            p_chatDataInformation.mailInfo.mailnum;

        // Set replaces earlier handlers, so reusing a row for another mail rebinds rather than
        // stacking calls.
        EventDelegate.Set(m_btGet.onClick, delegate() { ItemInformation(p_chatDataInformation); });
    }

    public void  ItemInformation(MailDataInformation p_chatDataInformation)
    {
        Debug.Log(p_chatDataInformation.mailInfo.mailnum + " "+ p_chatDataInformation.mailInfo.memo + " "+p_chatDataInformation.mailInfo.type
 + " "+ p_chatDataInformation.mailInfo.value );
    }

    // Property.
    public int nIndex
    {
        get { return m_nIndex; }
        set { m_nIndex = value; }
    }
}
