/*
 * All-messages tab. It rebuilds its text list from the total queue when shown and, while visible,
 * appends the messages UI_Chat passes through the option filter. It sends typed text as TOTAL type
 * and opens the chat option popup from its option button.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_Chat_Total : UI_ChatBase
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
		UIButton optionButton = base.transform.Find("Bt_Option").GetComponent<UIButton>();
		EventDelegate.Set(optionButton.onClick, delegate
		{
			this.ClickOption();
		});
	}

	private void OnEnable()
	{
		this.RefreshMessage(ChatNetworkManager.instance.Messages_Total);
	}

	public void AddMessage(ChatMessage message)
	{
		// New is left unchanged here. A whisper, guild or party message seen only in this tab
		// therefore keeps its own tab's marker lit.
		if (base.gameObject.activeSelf)
		{
			this.m_textList.Add(message.GetMessage());
		}
	}

	private void ClickOption()
	{
		SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Chat_Option);
	}

	private void RefreshMessage(Queue<ChatMessage> messages)
	{
		this.m_textList.Clear();
		for (int i = 0; i < messages.ToArray().Length; i++)
		{
			this.AddMessage(messages.ToArray()[i]);
		}
	}

	private void ClickSend(UIInput input, UITextList textList)
	{
		// Empty input is ignored, and the field is cleared only after a send.
		if (!string.IsNullOrEmpty(input.value))
		{
			ChatNetworkManager.instance.SendChat(ChatMessage.eTYPE.TOTAL, input.value);
			input.value = string.Empty;
		}
	}
}
