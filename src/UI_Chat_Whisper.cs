/*
 * Whisper chat tab. It fills its text list from the whisper queue each time it is shown and
 * appends whispers while visible. It sends typed text as WHISPER type and opens the sender popup
 * when a linked name is clicked.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_Chat_Whisper : UI_ChatBase
{
	private UITextList m_textList;

	private void Awake()
	{
		UIInput input = base.transform.Find("Input").GetComponent<UIInput>();
		this.m_textList = base.transform.Find("Lb_Text").GetComponent<UITextList>();
		UIButton sendButton = base.transform.Find("Bt_Send").GetComponent<UIButton>();
		EventDelegate.Set(sendButton.onClick, delegate
		{
			this.ClickSend(input, this.m_textList);
		});
		UIButton textListButton = this.m_textList.GetComponent<UIButton>();
		EventDelegate.Set(textListButton.onClick, delegate
		{
			this.DoUrl(this.m_textList);
		});
	}

	private void OnEnable()
	{
		this.RefreshMessage(ChatNetworkManager.instance.Messages_Whisper);
	}

	public void AddMessage(ChatMessage message)
	{
		// Displaying a message clears its New flag, which turns off the whisper tab marker that
		// UI_Chat checks each frame. While the tab is hidden, the message is skipped and stays
		// new.
		if (base.gameObject.activeSelf)
		{
			this.m_textList.Add(message.GetMessage());
			message.New = false;
		}
	}

	private void RefreshMessage(Queue<ChatMessage> messages)
	{
		// Clearing first makes each re-show rebuild the list from the whole queue instead of
		// appending duplicates.
		this.m_textList.Clear();
		for (int i = 0; i < messages.ToArray().Length; i++)
		{
			this.AddMessage(messages.ToArray()[i]);
		}
	}

	private void ClickSend(UIInput input, UITextList textList)
	{
		// Empty input sends nothing, and the field is cleared only after a send.
		if (!string.IsNullOrEmpty(input.value))
		{
			ChatNetworkManager.instance.SendChat(ChatMessage.eTYPE.WHISPER, input.value);
			input.value = string.Empty;
		}
	}
}
