/*
 * System chat tab, with no input or send button. It rebuilds its text list from the system queue
 * each time it is shown, appends system messages while visible, and opens the sender popup on a
 * linked-name click.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_Chat_System : UI_ChatBase
{
	private UITextList m_textList;

	private void Awake()
	{
		this.m_textList = base.transform.Find("Lb_Text").GetComponent<UITextList>();
		UIButton textListButton = this.m_textList.GetComponent<UIButton>();
		EventDelegate.Set(textListButton.onClick, delegate
		{
			this.DoUrl(this.m_textList);
		});
	}

	private void OnEnable()
	{
		this.RefreshMessage(ChatNetworkManager.instance.Messages_System);
	}

	public void AddMessage(ChatMessage message)
	{
		// New is left unchanged here, and UI_Chat checks no marker for the system queue.
		if (base.gameObject.activeSelf)
		{
			this.m_textList.Add(message.GetMessage());
		}
	}

	private void RefreshMessage(Queue<ChatMessage> messages)
	{
		this.m_textList.Clear();
		for (int i = 0; i < messages.ToArray().Length; i++)
		{
			this.AddMessage(messages.ToArray()[i]);
		}
	}
}
