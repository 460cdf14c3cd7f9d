/*
 * Shows a maintenance notice that counts down from m_WaitTimer and then hides itself. Update
 * redraws the remaining whole seconds each frame until the timer drops below zero. The OK button
 * quits the application, and SetInfo and SetQuitMsg fill the time line and the message from
 * localized templates.
 */
using UnityEngine;

public class UI_MaintenancePopup : BaseUIComponent {
    private UILabel noti_0;
	private UILabel msg;
	
	/// <summary>
	/// Public, so it can be set in the Inspector; Update truncates it for display, so 5.9 first
	/// shows 5.
	/// </summary>
	public float m_WaitTimer = 5.9f;

	public override void ComponentInitialize()
	{
		msg = transform.FindChild("Lb_Message").GetComponent<UILabel>();
		noti_0 = transform.FindChild("Lb_Notice1").GetComponent<UILabel>();
		UIButton okBtn = transform.FindChild("Bt_OK").GetComponent<UIButton>();
		UILabel okText = okBtn.transform.FindChild("Lb_OK").GetComponent<UILabel>();
		okText.text = CDataManager.m_LocalText["ok"];
		EventDelegate.Set(okBtn.onClick, delegate(){
			ClickOK();
		});
    }

	void Update(){
		m_WaitTimer -= Time.deltaTime;	
		if(m_WaitTimer < 0f){
			// Hiding the object stops Update, so the countdown ends here.
			ClosePopup();
		}
		else{
			msg.text = string.Format(CDataManager.m_LocalText["maintenance_msg"], (int)m_WaitTimer);
		}
	}
	void SetActivePopup(bool bActive){
		gameObject.SetActive(bActive);
	}
	
	void ClickOK(){
		// Application.Quit has no effect in the editor, so the popup is also closed.
		Application.Quit();
        ClosePopup();
	}

	void ClosePopup(){
		m_WaitTimer = 0f;
		SetActivePopup(false);
	}

    /// <summary>
    /// The hours are shown as given, with no 12-hour conversion; only the marker changes. For
    /// example, 14 and 16 show the pm text followed by 14~16.
    /// </summary>
    public void SetInfo(long startTime, long finishTime)
    {
        string meridiem = CDataManager.m_LocalText["am"];
        long startHour = startTime;
        long finishHour = finishTime;

		if (startTime >= 12)
        {
            meridiem = CDataManager.m_LocalText["pm"];			
        }
        noti_0.text = string.Format(CDataManager.m_LocalText["maintenance_time"] + meridiem + "{0}~{1}", startHour, finishHour);
    }

	public void SetQuitMsg(){
		// Seconds left are 5 minus the manager's wait time, so a wait time of 2 shows 3.
		int nTime = 5 - MainManager.instance.appQuitWaitTime;
		msg.text = string.Format(CDataManager.m_LocalText["maintenance_msg"], nTime);

	}
}
