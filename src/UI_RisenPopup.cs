/*
 * Shows a revival offer with a countdown. Awake fills the message with the survival cash cost and
 * binds OK and NO. Update waits half a second, then counts down InGameManager.m_RisenTimer, a
 * shared value this popup decrements, and shows its whole seconds. When the timer reaches zero the
 * popup acts as if NO was pressed. OK removes the popup and sends the revival packet; NO removes
 * it and returns to the previous scene.
 */
using UnityEngine;

public class UI_RisenPopup : BaseUIComponent
{
	public float m_RisenWaitTimer;

	private UILabel m_lbCount;

	private void Awake()
	{
		this.m_lbCount = base.transform.FindChild("Panel/Lb_Count").GetComponent<UILabel>();
		UILabel lbMessage = base.transform.FindChild("Panel/Lb_Message").GetComponent<UILabel>();
		lbMessage.text = string.Format(CDataManager.m_LocalText["risen_popup"], CExcelData_RESTRICTION_DATA.instance.RESTRICTION_DATABASE_GetSURVIVAL_CASH(0));
		UIButton btOk = base.transform.FindChild("Panel/Bt_OK").GetComponent<UIButton>();
		UILabel lbOk = btOk.transform.FindChild("Lb_OK").GetComponent<UILabel>();
		lbOk.text = CDataManager.m_LocalText["ok"];
		EventDelegate.Set(btOk.onClick, delegate
		{
			this.ClickOK();
		});
		UIButton btNo = base.transform.FindChild("Panel/Bt_NO").GetComponent<UIButton>();
		UILabel lbNo = btNo.transform.FindChild("Lb_NO").GetComponent<UILabel>();
		lbNo.text = CDataManager.m_LocalText["no"];
		EventDelegate.Set(btNo.onClick, delegate
		{
			this.ClickNO();
		});
	}

	private void Update()
	{
		this.m_RisenWaitTimer += Time.deltaTime;
		// The countdown starts only after the popup has been open for 0.5 seconds.
		if (this.m_RisenWaitTimer > 0.5f)
		{
			if (InGameManager.instance.m_RisenTimer > 0f)
			{
				// The display is truncated to whole seconds: for example, 2.7 seconds left shows
				// 2.
				UtilManager.instance.DisPlayTimerJustSecond((int)InGameManager.instance.m_RisenTimer, ref this.m_lbCount);
			}
			InGameManager.instance.m_RisenTimer -= Time.deltaTime;
			if (InGameManager.instance.m_RisenTimer <= 0f)
			{
				this.ClickNO();
			}
		}
	}

	private void ClickOK()
	{
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.RisenPopup);
		PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerCharBase.SendRisenPkt();
	}

	private void ClickNO()
	{
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.RisenPopup);
		PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerCharBase.GoToPrevScene();
	}
}
