/*
 * Notice popup for a hot-time bonus event. ComponentInitialize localizes the texts and wires the
 * OK button. SetHotTimeInfo fills the period and bonus lines from UserManager's hot-time info.
 * Update closes the popup on its own after six seconds, and OK closes it sooner.
 */
using UnityEngine;

public class UI_HotTimePopup :BaseUIComponent{
    /// <summary>
    /// Seconds shown so far. It grows in Update only while the popup is active, and ClosePopup
    /// resets it so the next showing gets the full six seconds.
    /// </summary>
    public float m_WaitTimer = 0.0f;


    UILabel noti_0;
    UILabel noti_1;

    public override void ComponentInitialize()
    {
        UILabel lbMessage = transform.FindChild ("Lb_Message").GetComponent<UILabel> ();
        lbMessage.text = CDataManager.m_LocalText ["start_hottime_title"];

        noti_0 = transform.FindChild ("Lb_Notice0").GetComponent<UILabel> ();
        noti_1 = transform.FindChild ("Lb_Notice1").GetComponent<UILabel> ();

        UIButton btn = transform.FindChild ("Bt_OK").GetComponent<UIButton> ();
        UILabel ok_txt = btn.transform.FindChild ("Lb_OK").GetComponent<UILabel> ();
        ok_txt.text = CDataManager.m_LocalText ["ok"];
        EventDelegate.Set (btn.onClick, () =>{
            ClickOK();
        });

    }

    void Update()
    {
        // Time.deltaTime is scaled, so Time.timeScale changes how long the popup stays up.
        m_WaitTimer += Time.deltaTime;
        if (m_WaitTimer > 6.0f)
            this.ClosePopup ();
    }

    void SetActivePopup(bool bActive)
    {
        this.gameObject.SetActive (bActive);
    }

    void ClickOK()
    {
        ClosePopup ();
    }

    void ClosePopup()
    {
        // Reset before hiding, because Update stops running once the object is inactive.
        m_WaitTimer = 0.0f;

        SetActivePopup (false);
    }

    /// <summary>
    /// Builds start and finish text from the 24-hour DateTime.Hour plus the "time_kr" text, adding
    /// minutes and "minute" only when the minute is nonzero. For example, 14:00 to 15:30 becomes
    /// "14"+time_kr and "15"+time_kr+"30"+minute.
    /// </summary>
    public void SetHotTimeInfo()
    {
        string HotMode = string.Empty;
        string strAm = CDataManager.m_LocalText ["am"];
        System.DateTime StartDateTime = UtilManager.instance.FromUnixTime(UserManager.instance.m_HotTimeInfo.start_time);
        System.DateTime FinishDateTime = UtilManager.instance.FromUnixTime (UserManager.instance.m_HotTimeInfo.finish_time);

        string strStart = string.Empty;
        string strFinish = string.Empty;

        if(StartDateTime.Minute != 0)
        {
            strStart = StartDateTime.Hour.ToString() + CDataManager.m_LocalText["time_kr"] + StartDateTime.Minute + CDataManager.m_LocalText["minute"];
        } else {
            strStart = StartDateTime.Hour.ToString() + CDataManager.m_LocalText["time_kr"];
        }

        if(FinishDateTime.Minute != 0)
        {
            strFinish = FinishDateTime.Hour.ToString() + CDataManager.m_LocalText["time_kr"] + FinishDateTime.Minute + CDataManager.m_LocalText["minute"];
        }
        else
        {
            strFinish = FinishDateTime.Hour.ToString() + CDataManager.m_LocalText["time_kr"];
        }

        noti_0.text = CDataManager.m_LocalText ["hottime_durtime"] + strStart + "~" + strFinish;
        // The text key comes from the numeric event type, so type 2 reads "hottime_type_2".
        HotMode = CDataManager.m_LocalText ["hottime_type_" + (int)UserManager.instance.m_HotTimeInfo.type];
        // The type text and the "bonus" text together form the format string; the event value
        // fills its {0}.
        noti_1.text = string.Format (HotMode + CDataManager.m_LocalText ["bonus"],UserManager.instance.m_HotTimeInfo.value);
    }

}
