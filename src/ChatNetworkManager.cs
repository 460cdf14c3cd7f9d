/*
 * Keeps a chat connection to the NetworkManager's server IP on port 8132 and buffers recent
 * messages by type. Connect starts the network, but the chat client exists only after the
 * transport-started callback, so JoinChannel and SendChat depend on that callback having run;
 * GetFunChatClient reports whether it has. Outgoing ChatMessage objects are serialized to JSON
 * with LitJson. Incoming ones are parsed back, stored in five queues capped at twenty messages
 * each, and handed to the chat UI when the scene has one. ChatMessage.GetMessage renders a stored
 * message as NGUI markup with a coloured, clickable sender name.
 */
using System.Collections.Generic;
using Fun;
using Fun.Unity;
using UnityEngine;
using ObteVex;

public class ChatMessage
{
    public enum eTYPE
    {
        TOTAL = 0,
        SYSTEM = 1,
        WHISPER = 2,
        GUILD = 3,
        PARTY = 4,
    }

    public string Message { get; set; }
    public eTYPE MessageType { get; set; }
    public string Sender { get; set; }
    public int Class { get; set; }
    public int Level { get; set; }
    public bool New { get; set; }

    public eCharacter GetClass()
    {
        return (eCharacter)Class;
    }

    /// <summary>
    /// Every type strips NGUI symbols from the text and sender before formatting, so received text
    /// cannot inject its own colour or link tags. A message type outside the enum yields an empty
    /// string.
    /// </summary>
    public string GetMessage()
    {
        switch(MessageType)
        {
            case eTYPE.TOTAL:
                string strTotalMessage = NGUIText.StripSymbols(Message);
                return string.Format(" [url={0}][u][FFFFFF]{1}[-][/u][/url]   [FFFFFF]{2}[-]", GetLinkTarget(), NGUIText.StripSymbols(Sender), strTotalMessage);

            case eTYPE.SYSTEM:
                string strSystemMessage = NGUIText.StripSymbols(Message);
                return string.Format(" [FFCD12]{0}[-]", strSystemMessage);

            case eTYPE.WHISPER:
                string strWhisperMessage = NGUIText.StripSymbols(Message);
                return string.Format(" [url={0}][u][966CD2]{1}[-][/u][/url]   [FFFFFF]{2}[-]", GetLinkTarget(), NGUIText.StripSymbols(Sender), strWhisperMessage);

            case eTYPE.GUILD:
                string strGuildMessage = NGUIText.StripSymbols(Message);
                return string.Format(" [url={0}][u][00CC66]{1}[-][/u][/url]   [FFFFFF]{2}[-]", GetLinkTarget(), NGUIText.StripSymbols(Sender), strGuildMessage);

            case eTYPE.PARTY:
                string strPartyMessage = NGUIText.StripSymbols(Message);
                return string.Format(" [url={0}][u][368AFF]{1}[-][/u][/url]   [FFFFFF]{2}[-]", GetLinkTarget(), NGUIText.StripSymbols(Sender), strPartyMessage);

            
            default:
                return string.Empty;
        }
    }

    // JSON of this message with brackets written as JSON unicode escapes, so it cannot close the url tag.
    private string GetLinkTarget()
    {
        return LitJson.JsonMapper.ToJson(this).Replace("[", "\\u005B").Replace("]", "\\u005D");
    }
}

public class ChatNetworkManager : IxbeTra
{
    public enum eCHANNEL
    {
        NORMAL = 0,
        PARTY = 1,
    }

    const int MAX_CHAT = 20;

    FunapiChatClient m_chat = null;
    FunapiNetwork m_network = null;

    static ChatNetworkManager m_Instance = null;

    readonly ushort m_unPort = 8132;

    public Queue<ChatMessage> Messages_Total { get; private set; }
    public Queue<ChatMessage> Messages_System { get; private set; }
    public Queue<ChatMessage> Messages_Whisper { get; private set; }
    public Queue<ChatMessage> Messages_Guild { get; private set; }
    public Queue<ChatMessage> Messages_Party { get; private set; }

    public string Channel_Normal { get; private set; }
    public string Channel_Party { get; private set; }

    public static ChatNetworkManager instance
    {
        get{
            // The cast to object tests for a true null reference. The second test uses Unity's
            // overloaded equality, which also reports a destroyed component as null, so a
            // destroyed instance is recreated while MainManager exists. Without MainManager the
            // manager is built with new rather than added as a component.
            if ((object)m_Instance == null || (MainManager.instance != null && m_Instance == null)) {
                if(MainManager.instance != null) {
                    m_Instance = IxbeTra.CreateManager(typeof(ChatNetworkManager).Name).AddComponent<ChatNetworkManager>();
                }
                else {
                    m_Instance = new ChatNetworkManager();
                }
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// The queues are created right after Connect starts the network. Received messages can only
    /// arrive through OnChannelMessageReceived after JoinChannel, which needs the chat client that
    /// the started callback creates.
    /// </summary>
    public override void Initialize()
    {
        Connect();
        Messages_Total = new Queue<ChatMessage>();
        Messages_System = new Queue<ChatMessage>();
        Messages_Whisper = new Queue<ChatMessage>();
        Messages_Guild = new Queue<ChatMessage>();
        Messages_Party = new Queue<ChatMessage>();
    }

    public override void Process()
    {
        if(m_network != null)
        {
        }
    }

    public override void Destroy()
    {
        m_network.Stop(true, false);
        m_network = null;
    }

    /// <summary>
    /// Joining the normal channel first leaves the previous normal channel, so only one is ever
    /// held. A party join leaves nothing. A channel name is stored only when the join call reports
    /// success.
    /// </summary>
    public void JoinChannel(string strChannel, eCHANNEL eChannel)
    {
        switch (eChannel)
        {
            case eCHANNEL.NORMAL:
                if (!string.IsNullOrEmpty(Channel_Normal))
                {
                    m_chat.LeaveChannel(Channel_Normal);
                }

                if (m_chat.JoinChannel(strChannel, OnChannelMessageReceived))
                {
                    Channel_Normal = strChannel;
                }
                break;

            case eCHANNEL.PARTY:
                if (m_chat.JoinChannel(strChannel, OnChannelMessageReceived))
                {
                    Channel_Party = strChannel;
                }
                break;
        }
    }

    /// <summary>
    /// Sending requires the connection and membership of the normal channel, even for party
    /// messages, which then go to Channel_Party. The sender name is not part of the JSON. It is set
    /// on the client, and receivers take it from the callback argument.
    /// </summary>
    public void SendChat(ChatMessage.eTYPE eType, string strMessage)
    {
        if (m_chat != null && m_chat.Connected && m_chat.InChannel(Channel_Normal))
        {
            ChatMessage chat = new ChatMessage();
            chat.MessageType = eType;
            chat.Message = strMessage;
            chat.Level = (int)PlayerManager.instance.GetMyPlayerInfo().level;
            chat.Class = (byte)PlayerManager.instance.GetMyPlayerInfo().jobType;

            m_chat.sender = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].strName;

            string strChatMessage = LitJson.JsonMapper.ToJson(chat);

            if (eType == ChatMessage.eTYPE.PARTY)
            {
                m_chat.SendText(Channel_Party, strChatMessage);
            }
            else
            {
                m_chat.SendText(Channel_Normal, strChatMessage);
            }
        }
        else
        {
            PopupManager.instance.ShowPopupOneButton("메세지 전송 실패", CDataManager.m_LocalText["ok"]);
        }
    }

    public void LeavePartiChannel()
    {
        if (Channel_Party == null)
            return;

        m_chat.LeaveChannel(Channel_Party);
        // After leaving, the party channel is recorded as an empty string, not null.
        Channel_Party = string.Empty;
    }

    /// <summary>
    /// TOTAL messages always pass. The other types read a PlayerPrefs string such as "True". A
    /// missing key gives an empty string, and bool.TryParse then sets false, so an unset option
    /// filters that type out of the total queue.
    /// </summary>
    public bool IsOptionTrue(ChatMessage message)
    {
        bool isOption = true;

        switch(message.MessageType)
        {
            case ChatMessage.eTYPE.TOTAL:
                isOption = true;
                break;
            case ChatMessage.eTYPE.SYSTEM:
               bool.TryParse(PlayerPrefs.GetString("Chat_System"), out isOption);
                break;
            case ChatMessage.eTYPE.WHISPER:
                bool.TryParse(PlayerPrefs.GetString("Chat_Whisper"), out isOption);
                break;
            case ChatMessage.eTYPE.GUILD:
                bool.TryParse(PlayerPrefs.GetString("Chat_Guild"), out isOption);
                break;
            case ChatMessage.eTYPE.PARTY:
                bool.TryParse(PlayerPrefs.GetString("Chat_Party"), out isOption);
                break;
        }

        return isOption;
    }

    /// <summary>
    /// Reports whether the chat client has been created yet.
    /// </summary>
    public bool GetFunChatClient()
    {
        if (m_chat == null)
            return false;

        return true;
    }

    void Connect()
    {
        // AutoReconnect is set on the transport before it is attached and started.
        m_network = new FunapiNetwork(NetworkManager.instance.SessionReliabilty);
        FunapiTransport transport = new FunapiTcpTransport(NetworkManager.instance.ServerIp, m_unPort, FunEncoding.kProtobuf);
        transport.StartedCallback += OnTransportStarted;
        transport.AutoReconnect = true;
        m_network.AttachTransport(transport);
        m_network.Start();
    }

    void OnTransportStarted(TransportProtocol protocol)
    {
        // The chat client reuses the encoding of the TCP transport that Connect attached.
        m_chat = new FunapiChatClient(m_network, m_network.GetTransport(TransportProtocol.kTcp).Encoding);
        m_chat.JoinedCallback += (string strChannelId, string strSender) => {
        };
    }

    void OnChannelMessageReceived(string strChannel, string strSender, string strText)
    {
        // The sender from the network overwrites any Sender in the JSON, and New marks the message
        // as unread.
        ChatMessage message = LitJson.JsonMapper.ToObject<ChatMessage>(strText);
        message.Sender = strSender;
        message.New = true;

        // The option only controls the total queue. Per-type queues and the UI call below get the
        // message regardless, and a TOTAL message lands only in Messages_Total.
        if(IsOptionTrue(message))
        {
            Messages_Total.Enqueue(message);
        }

        switch(message.MessageType)
        {
            case ChatMessage.eTYPE.SYSTEM:
                Messages_System.Enqueue(message);
                break;
            case ChatMessage.eTYPE.WHISPER:
                Messages_Whisper.Enqueue(message);
                break;
            case ChatMessage.eTYPE.GUILD:
                Messages_Guild.Enqueue(message);
                break;
            case ChatMessage.eTYPE.PARTY:
                Messages_Party.Enqueue(message);
                break;
        }
        

        // Each call adds at most one message per queue, so one Dequeue keeps every queue at twenty
        // or fewer. For example, the 21st message drops the oldest.
        if (MAX_CHAT < Messages_Total.Count)
        {
            Messages_Total.Dequeue();
        }

        if (MAX_CHAT < Messages_System.Count)
        {
            Messages_System.Dequeue();
        }

        if (MAX_CHAT < Messages_Whisper.Count)
        {
            Messages_Whisper.Dequeue();
        }

        if (MAX_CHAT < Messages_Guild.Count)
        {
            Messages_Guild.Dequeue();
        }

        if (MAX_CHAT < Messages_Party.Count)
        {
            Messages_Party.Dequeue();
        }

        // The UI gets every message, including those the option kept out of the total queue.
        UI_Chat UI = (UI_Chat)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Chat);
        if (UI != null)
        {
            UI.AddMessage(message);
        }
    }
}
