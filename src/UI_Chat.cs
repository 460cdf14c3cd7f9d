/*
 * Hosts the chat window. On wake it finds five tab layers, hides them and attaches one chat-layer
 * component to each. It then routes every incoming ChatMessage to the layers that should show it.
 * Each frame it re-scans the whisper, guild and party queues held by ChatNetworkManager and shows
 * a tab's new-marker while any queued message still has New set. The layers clear that flag when
 * they display a message.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_Chat : BaseUIComponent
{
	private UI_Chat_Total m_layer_total;
	private UI_Chat_System m_layer_system;
	private UI_Chat_Whisper m_layer_whisper;
	private UI_Chat_Guild m_layer_guild;
	private UI_Chat_Party m_layer_party;
	private GameObject m_goNew_whisper;
	private GameObject m_goNew_guild;
	private GameObject m_goNew_party;

	private void Awake()
	{
		UIButton closeButton = base.transform.Find("Bt_Close").GetComponent<UIButton>();
		EventDelegate.Set(closeButton.onClick, delegate
		{
			this.ClickClose();
		});
		this.m_goNew_whisper = base.transform.Find("UI_Tab/Tg_Whisper/Sp_New").gameObject;
		this.m_goNew_guild = base.transform.Find("UI_Tab/Tg_Guild/Sp_New").gameObject;
		this.m_goNew_party = base.transform.Find("UI_Tab/Tg_Party/Sp_New").gameObject;
		// The three marker objects must be found first, since CheckNew writes to them.
		this.CheckNew();
		GameObject totalLayer = base.transform.Find("UI_Layer/Sp_Total").gameObject;
		GameObject systemLayer = base.transform.Find("UI_Layer/Sp_System").gameObject;
		GameObject whisperLayer = base.transform.Find("UI_Layer/Sp_Whisper").gameObject;
		GameObject guildLayer = base.transform.Find("UI_Layer/Sp_Guild").gameObject;
		GameObject partyLayer = base.transform.Find("UI_Layer/Sp_Party").gameObject;
		// Each layer is hidden before its component is added, so the component's Awake and
		// OnEnable wait until the layer is shown. Until then, its AddMessage does nothing because
		// it checks activeSelf first.
		totalLayer.SetActive(false);
		systemLayer.SetActive(false);
		whisperLayer.SetActive(false);
		guildLayer.SetActive(false);
		partyLayer.SetActive(false);
		this.m_layer_total = totalLayer.AddComponent<UI_Chat_Total>();
		this.m_layer_system = systemLayer.AddComponent<UI_Chat_System>();
		this.m_layer_whisper = whisperLayer.AddComponent<UI_Chat_Whisper>();
		this.m_layer_guild = guildLayer.AddComponent<UI_Chat_Guild>();
		this.m_layer_party = partyLayer.AddComponent<UI_Chat_Party>();
		UILabel channelLabel = base.transform.Find("Sp_Channel/Label").GetComponent<UILabel>();
		channelLabel.text = string.Format("Ch. {0}", ChatNetworkManager.instance.Channel_Normal);
		GameObject partyBlock = base.transform.Find("UI_Tab/Tg_Party/Sp_Block").gameObject;
		// The party tab's block overlay shows whenever the party channel name is null or empty.
		partyBlock.SetActive(string.IsNullOrEmpty(ChatNetworkManager.instance.Channel_Party));
	}

	private void Update()
	{
		this.CheckNew();
	}

	/// <summary>
	/// A whisper that passes the option check lands in both the total layer and the whisper layer.
	/// Types other than the four listed can reach only the total layer.
	/// </summary>
	public void AddMessage(ChatMessage message)
	{
		if (ChatNetworkManager.instance.IsOptionTrue(message))
		{
			this.m_layer_total.AddMessage(message);
		}
		switch (message.MessageType)
		{
		case ChatMessage.eTYPE.SYSTEM:
			this.m_layer_system.AddMessage(message);
			break;
		case ChatMessage.eTYPE.WHISPER:
			this.m_layer_whisper.AddMessage(message);
			break;
		case ChatMessage.eTYPE.GUILD:
			this.m_layer_guild.AddMessage(message);
			break;
		case ChatMessage.eTYPE.PARTY:
			this.m_layer_party.AddMessage(message);
			break;
		}
	}

	private void ClickClose()
	{
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Chat);
	}

	/// <summary>
	/// Returns true at the first queued message whose New flag is set. An empty queue gives false.
	/// </summary>
	private bool IsNew(Queue<ChatMessage> messages)
	{
		for (int i = 0; i < messages.ToArray().Length; i++)
		{
			if (messages.ToArray()[i].New)
			{
				return true;
			}
		}
		return false;
	}

	private void CheckNew()
	{
		this.m_goNew_whisper.SetActive(this.IsNew(ChatNetworkManager.instance.Messages_Whisper));
		this.m_goNew_guild.SetActive(this.IsNew(ChatNetworkManager.instance.Messages_Guild));
		this.m_goNew_party.SetActive(this.IsNew(ChatNetworkManager.instance.Messages_Party));
	}
}
