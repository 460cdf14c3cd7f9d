// Stand-in for the game's save and ranking web servers (CheckLoad.php, Save.php, LoadMailData.php, Rank.php): a small HTTP server on loopback that keeps each player's save, mail data and floor in a folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;

namespace GameServer
{
    public class WebServer
    {
        readonly string m_dir;
        readonly TcpListener m_listener = new TcpListener(IPAddress.Loopback, 0);
        public int port { get; }

        // Listens on a free loopback port; one background thread answers, so the server ends with the process.
        public WebServer(string dataFolder)
        {
            m_dir = dataFolder;
            m_listener.Start();
            port = ((IPEndPoint)m_listener.LocalEndpoint).Port;
            new Thread(() => { while (true) using (TcpClient c = m_listener.AcceptTcpClient()) try { Answer(c.GetStream()); } catch (Exception e) { Console.Error.WriteLine("GameServer: " + e.Message); } }) { IsBackground = true }.Start();
        }

        void Answer(NetworkStream stream)
        {
            var head = new List<byte>();
            while (head.Count < 4 || head[head.Count - 1] != '\n' || head[head.Count - 3] != '\n')
            {
                int b = stream.ReadByte();
                if (b < 0) return;
                head.Add((byte)b);
            }
            string[] lines = Encoding.Latin1.GetString(head.ToArray()).Split("\r\n");
            Func<string, string> header = name => lines.FirstOrDefault(l => l.StartsWith(name + ":", StringComparison.OrdinalIgnoreCase))?.Substring(name.Length + 1).Trim() ?? "";
            byte[] body = new byte[int.TryParse(header("Content-Length"), out int n) ? n : 0];
            for (int got = 0, r; got < body.Length; got += r)
                if ((r = stream.Read(body, got, body.Length - got)) == 0) return;
            Dictionary<string, byte[]> form = Form(header("Content-Type"), body);
            Func<string, string> field = name => form.TryGetValue(name, out byte[] v) ? Encoding.UTF8.GetString(v) : "";
            string id = field("UserID"), status = "200 OK";
            byte[] reply;
            switch (lines[0].Split(' ')[1].Split('?')[0])
            {
                case "/CheckLoad.php": reply = Load("save", id) ?? Encoding.ASCII.GetBytes("0"); break;	// "0": nothing saved
                case "/Save.php":
                    bool saved = id != "" && form.ContainsKey("SaveData");
                    if (saved) Store("save", id, form["SaveData"]);
                    reply = Encoding.ASCII.GetBytes(saved ? "1" : "0");
                    break;
                case "/LoadMailData.php": reply = Load("mail", id) ?? new byte[0]; break;	// empty: no mail
                case "/Rank.php": reply = Encoding.UTF8.GetBytes(Rank(id, field("NickName"), field("MaxFloor"))); break;
                default: status = "404 Not Found"; reply = new byte[0]; break;
            }
            byte[] top = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: " + reply.Length + "\r\nConnection: close\r\n\r\n");
            stream.Write(top, 0, top.Length);
            stream.Write(reply, 0, reply.Length);
        }

        // The fields of a url-encoded or multipart form.
        static Dictionary<string, byte[]> Form(string type, byte[] body)
        {
            var form = new Dictionary<string, byte[]>();
            string text = Encoding.Latin1.GetString(body);
            Match boundary = Regex.Match(type, "boundary=\"?([^\";]+)");
            if (!boundary.Success)
            {
                foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
                    form[WebUtility.UrlDecode(pair.Split('=')[0])] = Encoding.UTF8.GetBytes(WebUtility.UrlDecode(pair.Substring(pair.IndexOf('=') + 1)));
                return form;
            }
            foreach (string part in text.Split("--" + boundary.Groups[1].Value))
            {
                int h = part.IndexOf("\r\n\r\n");
                Match name = h < 0 ? Match.Empty : Regex.Match(part.Substring(0, h), ";\\s*name=\"?([^\";\r\n]+)");
                if (name.Success)
                    form[name.Groups[1].Value] = Encoding.Latin1.GetBytes(part.Substring(h + 4, part.Length - h - 6));
            }
            return form;
        }

        string PathOf(string kind, string id) => Path.Combine(m_dir, kind, Uri.EscapeDataString(id));
        byte[] Load(string kind, string id) => id != "" && File.Exists(PathOf(kind, id)) ? File.ReadAllBytes(PathOf(kind, id)) : null;
        void Store(string kind, string id, byte[] data)
        {
            Directory.CreateDirectory(Path.Combine(m_dir, kind));
            File.WriteAllBytes(PathOf(kind, id), data);
        }

        // Keeps the player's name and floor, then answers every player ranked by floor, the player's own rank and the count.
        string Rank(string id, string name, string floor)
        {
            string file = Path.Combine(m_dir, "rank.txt");
            var rows = (File.Exists(file) ? File.ReadAllLines(file) : new string[0]).Select(l => l.Split('\t')).ToList();
            if (id != "")
            {
                rows.RemoveAll(r => r[0] == id);
                rows.Add(new[] { id, long.TryParse(floor, out long f) ? f.ToString() : "0", name.Replace('\t', ' ').Replace('\n', ' ') });
                Directory.CreateDirectory(m_dir);
                File.WriteAllLines(file, rows.Select(r => string.Join("\t", r)));
            }
            var ranked = rows.OrderByDescending(r => long.Parse(r[1])).Select((r, i) => new { id = r[0], rank = i + 1, name = r[2], floor = long.Parse(r[1]) }).ToList();
            return JsonConvert.SerializeObject(new
            {
                ranklist = ranked.Select(r => new { r.rank, r.name, r.floor }),
                myrank = ranked.Where(r => r.id == id).Select(r => new { r.name, r.rank, r.floor }),
                count = new[] { new { count = ranked.Count } }
            });
        }
    }
}
