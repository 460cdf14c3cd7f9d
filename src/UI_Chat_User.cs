/*
 * Popup for another player's chat entry, opened by UI_ChatBase.DoUrl. Init wires the buttons to
 * the given message and shows the sender's level, name and class icon.
 */
using UnityEngine;

public class UI_Chat_User : BaseUIComponent
{
	public void Init(ChatMessage message)
	{
		UIButton blockButton = base.transform.Find("Sp_Block").GetComponent<UIButton>();
		// Tapping the Sp_Block object closes the popup.
		EventDelegate.Set(blockButton.onClick, delegate
		{
			this.ClickClose();
		});
		UIButton infoButton = base.transform.Find("Bt_Info").GetComponent<UIButton>();
		EventDelegate.Set(infoButton.onClick, delegate
		{
			this.ClickInfo(message);
		});
		UIButton whisperButton = base.transform.Find("Bt_Whisper").GetComponent<UIButton>();
		EventDelegate.Set(whisperButton.onClick, delegate
		{
			this.ClickWhisper();
		});
		UILabel nameLabel = base.transform.Find("Sp_Name/Label").GetComponent<UILabel>();
		nameLabel.text = string.Format("Lv.{0} {1}", message.Level, message.Sender);
		UISprite classIcon = base.transform.Find("Sp_Name/Sp_Icon").GetComponent<UISprite>();
		// Warrior and wizard map to their face sprites; any other class gets an empty sprite name.
		classIcon.spriteName = this.GetSpriteName(message.GetClass());
	}

	private string GetSpriteName(eCharacter eClass)
	{
		switch (eClass)
		{
		case eCharacter.eWarrior:
			return "img_chat_wface";
		case eCharacter.eWizard:
			return "img_chat_mface";
		default:
			return string.Empty;
		}
	}

	private void ClickInfo(ChatMessage message)
	{
		// Requests the player's info from the server by sender name, and the popup stays open.
		NetworkManager.instance.networkSender.SendGetUserInfoReq(message.Sender);
	}

	private void ClickWhisper()
	{
		// Shows a one-button notice with a fixed text and the localized ok label; nothing is sent.
		PopupManager.instance.ShowPopupOneButton("준비중입니다.", CDataManager.m_LocalText["ok"], null, false);
	}

	private void ClickClose()
	{
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Chat_User);
	}
}
