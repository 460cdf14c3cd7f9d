// Stand-in for the coupon server's client library (Server): speaks TCP to the servers given to ServerInfo.set, in the wire format described in Common.cs.
// A request runs to its end inside startServer: connect, send, read the one reply, close; the listeners are called on the caller's thread.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using Common;

namespace Server
{
    public abstract class Server
    {
        public enum Type { COUPON }

        const int CONNECT_TIMEOUT_MS = 5000;
        const int READ_TIMEOUT_MS = 10000;

        readonly Type m_type;
        readonly string m_gameID;
        TcpClient m_client;
        bool m_packetSent;

        protected Server(Type type, string gameID)
        {
            m_type = type;
            m_gameID = gameID;
        }

        public event Action<Type, ClientPacket, Exception> onConnectFailedListener;
        public event Action<Type> onDisconnectListener;
        public event Action<Type, PacketBuffer> onReceiveListener;

        public bool isRunning() => m_client != null;
        public bool isPacketSent() => m_packetSent;
        public void setInterrupt() { m_client?.Close(); m_client = null; }

        public void startServer(ClientPacket packet, params object[] objs)
        {
            Exception error = new IOException("No coupon server is set");
            foreach (ServerInfo info in ServerInfo.Servers)
            {
                var client = new TcpClient();
                try
                {
                    if (client.ConnectAsync(UnityEngine.EngineLoop.Route(info.host), info.port).Wait(CONNECT_TIMEOUT_MS))
                    {
                        m_client = client;
                        break;
                    }
                    error = new TimeoutException("Connecting to " + info.host + ":" + info.port + " timed out");
                }
                catch (AggregateException e) { error = e.InnerException; }
                client.Close();
            }
            if (m_client == null)
            {
                onConnectFailedListener?.Invoke(m_type, packet, error);
                return;
            }

            byte[] reply = null;
            try
            {
                NetworkStream stream = m_client.GetStream();
                stream.ReadTimeout = READ_TIMEOUT_MS;
                var w = new BinaryWriter(stream);
                byte[] body = Request(packet, objs);
                w.Write((ushort)body.Length);
                w.Write(body);
                m_packetSent = true;
                reply = new byte[new BinaryReader(stream).ReadUInt16()];
                stream.ReadExactly(reply, 0, reply.Length);
            }
            catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException)
            {
                reply = null;
                UnityEngine.Debug.Log("Coupon server connection ended: " + e.Message);
            }
            finally
            {
                m_packetSent = false;
                setInterrupt();
            }
            if (reply != null)
                onReceiveListener?.Invoke(m_type, new PacketBuffer(reply));
            onDisconnectListener?.Invoke(m_type);
        }

        byte[] Request(ClientPacket packet, object[] objs)
        {
            var body = new MemoryStream();
            var w = new BinaryWriter(body, Encoding.UTF8);
            w.Write((byte)packet);
            w.Write(ServerInfo.GameCode);
            w.Write(ServerInfo.Version);
            w.Write(ServerInfo.IsTest);
            WriteString(w, m_gameID);
            foreach (object o in objs ?? new object[0])
            {
                switch (o)
                {
                    case byte b: w.Write(b); break;
                    default: WriteString(w, Convert.ToString(o)); break;
                }
            }
            return body.ToArray();
        }

        static void WriteString(BinaryWriter w, string s)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(s ?? string.Empty);
            w.Write((ushort)bytes.Length);
            w.Write(bytes);
        }
    }

    public class ServerCoupon : Server
    {
        public ServerCoupon(string gameID) : base(Type.COUPON, gameID) { }
    }
}
