// Stand-in for the coupon server's client library (Common): packet codes, the server list and the packet reader that Coupon_Client/Client.cs uses.
// Wire format of this stand-in: every packet is a 2-byte little-endian body length, then the body. A request body is
// [byte ClientPacket][int32 game code][int32 version][byte is test][string game id][arguments]; a reply body starts with a byte ServerPacket.
// Integers are little-endian; a string is a 2-byte byte count and UTF-8 bytes.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Common
{
    public enum ClientPacket : byte { E_COUPON = 1, coupon = E_COUPON }
    public enum ServerPacket : byte { C_COUPON = 1, E_COUPON_FAIL = 2 }
    public enum Error : byte { COUPON = 1 }
    public enum EError : byte { COUPON_USER = 1, COUPON_NOT, COUPON_ALREADY_USE, COUPON_VALIDITY_EXCEEDS, COUPON_COUNT_OVER, COUPON_FAILED, COUPON_DAY_NOT, COUPON_NOT_ALLOW }

    public static class Log
    {
        public static void i(string tag, string format, params object[] args) => UnityEngine.Debug.Log(tag + " " + string.Format(format, args));
    }

    public class ServerInfo
    {
        public ServerInfo(string host, int port)
        {
            this.host = host;
            this.port = port;
        }

        public readonly string host;
        public readonly int port;

        public static int GameCode { get; private set; }
        public static int Version { get; private set; }
        public static bool IsTest { get; private set; }
        // Tried in this order; the first that accepts the connection is used.
        public static List<ServerInfo> Servers { get; private set; } = new List<ServerInfo>();

        public static void set(int gameCode, int version, List<ServerInfo> servers, bool isTest)
        {
            GameCode = gameCode;
            Version = version;
            Servers = servers;
            IsTest = isTest;
        }
    }

    public class PacketBuffer
    {
        readonly BinaryReader m_reader;
        public PacketBuffer(byte[] body) { m_reader = new BinaryReader(new MemoryStream(body), Encoding.UTF8); }

        public byte getPacket() => m_reader.ReadByte();
        public byte getByte() => m_reader.ReadByte();
        public short getShort() => m_reader.ReadInt16();
        public int getInt32() => m_reader.ReadInt32();
        public string getString() => Encoding.UTF8.GetString(m_reader.ReadBytes(m_reader.ReadUInt16()));
    }
}
