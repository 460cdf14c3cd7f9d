/*
 * Shared click handler for chat text lists. The URL under the last touch point is parsed as JSON
 * into a ChatMessage, and a user popup opens for it unless the sender is the local player.
 */
using UnityEngine;

public class UI_ChatBase : MonoBehaviour
{
	protected void DoUrl(UITextList textList)
	{
		string urlAtPosition = textList.textLabel.GetUrlAtPosition(UICamera.lastWorldPosition);
		// A click on text with no URL does nothing.
		if (!string.IsNullOrEmpty(urlAtPosition))
		{
			ChatMessage chatMessage = LitJson.JsonMapper.ToObject<ChatMessage>(urlAtPosition);
			if (chatMessage.Sender != PlayerManager.instance.GetMyPlayerInfo().strName)
			{
				UI_Chat_User chatUserPopup = (UI_Chat_User)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Chat_User);
				chatUserPopup.Init(chatMessage);
			}
		}
	}
}
