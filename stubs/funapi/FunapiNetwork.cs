// Stand-in for the funapi client library (Fun): a game server's client that connects nowhere. No server is reached: every transport fails to connect, no session starts and nothing is sent or received. The game answers its own requests through DsLocalMachine.
using System;
using System.Collections.Generic;
using funapi.network.fun_message;

namespace Fun
{
    public enum TransportProtocol { kTcp = 1 }
    public enum FunEncoding { kNone = 0, kProtobuf = 2 }
    public enum EncryptionType { kIFunEngine1Encryption = 2 }

    public abstract class FunapiTransport
    {
        protected FunapiTransport(TransportProtocol protocol, FunEncoding encoding)
        {
            Protocol = protocol;
            Encoding = encoding;
        }

        public TransportProtocol Protocol { get; }
        public FunEncoding Encoding { get; }
        public bool AutoReconnect { get; set; }
        public float ConnectTimeout { get; set; }
        public EncryptionType Encryption { get; private set; }
        public void SetEncryption(EncryptionType encryption) => Encryption = encryption;

        public event Action<TransportProtocol> StartedCallback;
        public event Action<TransportProtocol> StoppedCallback;
        public event Action<TransportProtocol> FailureCallback;
        public event Action<TransportProtocol> ConnectTimeoutCallback;

        internal void FailToConnect() => FailureCallback?.Invoke(Protocol);
    }

    public class FunapiTcpTransport : FunapiTransport
    {
        readonly string m_host;
        readonly ushort m_port;

        public FunapiTcpTransport(string hostname_or_ip, ushort port, FunEncoding encoding) : base(TransportProtocol.kTcp, encoding)
        {
            m_host = hostname_or_ip;
            m_port = port;
        }
    }

    public class FunapiNetwork
    {
        public delegate void MessageEventHandler(string msg_type, object body);

        readonly Dictionary<TransportProtocol, FunapiTransport> m_transports = new Dictionary<TransportProtocol, FunapiTransport>();
        readonly Dictionary<string, MessageEventHandler> m_handlers = new Dictionary<string, MessageEventHandler>();
        TransportProtocol m_defaultProtocol;

        public FunapiNetwork(bool session_reliability) { SessionReliability = session_reliability; }

        public bool SessionReliability { get; }
        public bool SequenceNumberValidation { get; set; }
        public bool Started => false;
        public bool Connected => false;

        public event Action<string> OnSessionInitiated;
        public event Action OnSessionClosed;
        public event MessageEventHandler MaintenanceCallback;
        public event Action StoppedAllTransportCallback;
        public event Action<TransportProtocol> TransportConnectFailedCallback;
        public event Action<TransportProtocol> TransportDisconnectedCallback;

        public void AttachTransport(FunapiTransport transport)
        {
            if (m_transports.Count == 0)
                m_defaultProtocol = transport.Protocol;
            m_transports[transport.Protocol] = transport;
        }

        public bool HasTransport(TransportProtocol protocol) => m_transports.ContainsKey(protocol);
        public FunapiTransport GetTransport(TransportProtocol protocol) => m_transports.TryGetValue(protocol, out FunapiTransport t) ? t : null;
        public void SetDefaultProtocol(TransportProtocol protocol) => m_defaultProtocol = protocol;
        public TransportProtocol GetDefaultProtocol() => m_defaultProtocol;
        public FunEncoding GetEncoding(TransportProtocol protocol) => GetTransport(protocol)?.Encoding ?? FunEncoding.kNone;
        public void RegisterHandler(string type, MessageEventHandler handler) => m_handlers[type] = handler;

        /// <summary>
        /// Unlike the library, which connects its attached transports, this stub calls each
        /// transport's FailureCallback and then TransportConnectFailedCallback. It then raises
        /// StoppedAllTransportCallback once, even with no transports attached. AutoReconnect and
        /// ConnectTimeout are ignored, so ConnectTimeoutCallback never fires.
        /// </summary>
        public void Start()
        {
            foreach (FunapiTransport t in new List<FunapiTransport>(m_transports.Values))
            {
                t.FailToConnect();
                TransportConnectFailedCallback?.Invoke(t.Protocol);
            }
            StoppedAllTransportCallback?.Invoke();
        }

        // No session was ever opened, so stopping closes none.
        public void Stop(bool clear_all = true, bool dont_stop_session = false) { }

        // With no connection the message is not sent.
        public void SendMessage(MessageType msg_type, FunMessage message, EncryptionType encryption) { }
    }

    public static class FunapiMessage
    {
        public static FunMessage CreateFunMessage(object msg, MessageType msg_type)
        {
            var message = new FunMessage { msgtype = msg_type.ToString() };
            message.m_extensions[(int)msg_type] = msg;
            return message;
        }

        public static object GetMessage(FunMessage msg, MessageType msg_type) =>
            msg != null && msg.m_extensions.TryGetValue((int)msg_type, out object body) ? body : null;
    }

    public class FunapiChatClient
    {
        readonly FunapiNetwork m_network;
        readonly FunEncoding m_encoding;

        public FunapiChatClient(FunapiNetwork network, FunEncoding encoding)
        {
            m_network = network;
            m_encoding = encoding;
        }

        public event Action<string, string> JoinedCallback;
        public string sender { get; set; }
        public bool Connected => m_network.Connected;

        // Channels are joined and written over a connection; there is none.
        public bool InChannel(string channel_id) => false;
        public bool JoinChannel(string channel_id, Action<string, string, string> handler) => false;
        public bool LeaveChannel(string channel_id) => false;
        public bool SendText(string channel_id, string text) => false;
    }
}

namespace funapi.network.fun_message
{
    public class FunMessage
    {
        public string msgtype { get; set; }
        // The messages it carries, by message type (protobuf extension number).
        internal readonly Dictionary<int, object> m_extensions = new Dictionary<int, object>();
    }
}
