/*
 * Two small popups opened by the PvP lobby through SceneManager: one reports too few gems and
 * closes itself, the other asks to pay gems for entry. The two-button popup needs SetPopup after
 * creation to store the cost; OK hands that cost to the lobby's EnterPvpByGem and then closes,
 * while Cancel only closes.
 */
using UnityEngine;

public class UI_PvpLobbyPopupOneButton : BaseUIComponent
{
	static EventDelegate.Callback cip;

	void Awake()
	{
		UILabel lbMessage = transform.FindChild("Panel/Lb_Message").GetComponent<UILabel>();
		lbMessage.text = CDataManager.m_LocalText["not_enough_gem"];

		UIButton btClose = transform.FindChild("Panel/Bt_Center").GetComponent<UIButton>();
		
		EventDelegate.Set(btClose.onClick, delegate() {
			SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.PvpLobbyPopupOneButton);
		});
	}
}

public class UI_PvpLobbyPopupTwoButton : BaseUIComponent
{
	UILabel lbMsg;
	UIButton btCancel;
	UIButton btOK;

	int m_PayCash;

	void Awake()
	{
		lbMsg = transform.FindChild("Panel/Lb_Message").GetComponent<UILabel>();
		btCancel = transform.FindChild("Panel/Bt_Left").GetComponent<UIButton>();
		EventDelegate.Set(btCancel.onClick, delegate() {
			ClosePopup();
		});

		btOK = transform.FindChild("Panel/Bt_Right").GetComponent<UIButton>();
		EventDelegate.Set(btOK.onClick, delegate() {
			ClickOK();
		});
	}

	void Start()
	{

	}

	void Update()
	{

	}

	/// <summary>
	/// Stores the cost for ClickOK and shows the ticket shortage and the gem price in one message.
	/// </summary>
	public void SetPopup(int payCash)
	{
		m_PayCash = payCash;

		string Message = CDataManager.m_LocalText["not_enough_ticket"] + string.Format(CDataManager.m_LocalText["pvp_enter_by_gem"], payCash);
		lbMsg.text = Message;
	}

	void ClosePopup()
	{
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.PvpLobbyPopupTwoButton);
	}

	void ClickOK()
	{
		InGameManager.instance.m_uiPvpLobby.EnterPvpByGem(m_PayCash);
		ClosePopup();
	}
}
