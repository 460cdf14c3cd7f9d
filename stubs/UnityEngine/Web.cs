// Stand-in for the Unity engine (UnityEngine, UnityEngine.Networking): WWW, WWWForm and UnityWebRequest handed on to HttpClient (file:// read from disk).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<(string name, byte[] data, string file)> m_fields = new List<(string, byte[], string)>();
        public void AddField(string fieldName, string value) => m_fields.Add((fieldName, Encoding.UTF8.GetBytes(value ?? ""), null));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) => m_fields.Add((fieldName, contents, fileName ?? "file.dat"));
        internal HttpContent Content()
        {
            if (!m_fields.Exists(f => f.file != null))
            {
                var pairs = new List<KeyValuePair<string, string>>();
                foreach (var f in m_fields) pairs.Add(new KeyValuePair<string, string>(f.name, Encoding.UTF8.GetString(f.data)));
                return new FormUrlEncodedContent(pairs);
            }
            var mp = new MultipartFormDataContent();
            foreach (var f in m_fields) { if (f.file != null) mp.Add(new ByteArrayContent(f.data), f.name, f.file); else mp.Add(new ByteArrayContent(f.data), f.name); }
            return mp;
        }
    }

    internal static class Http
    {
        internal static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        internal class Result { public byte[] bytes = new byte[0]; public string error; }
        internal static async Task<Result> Send(string url, HttpMethod method, HttpContent content)
        {
            var r = new Result();
            try
            {
                if (url.StartsWith("file://")) { r.bytes = File.ReadAllBytes(new Uri(url).LocalPath); return r; }
                url = EngineLoop.Route(new Uri(url)).AbsoluteUri;
                var req = new HttpRequestMessage(method, url) { Content = content };
                using (HttpResponseMessage resp = await Client.SendAsync(req).ConfigureAwait(false))
                {
                    r.bytes = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!resp.IsSuccessStatusCode) r.error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                }
            }
            catch (Exception e) { r.error = e.InnerException?.Message ?? e.Message; }
            return r;
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly Task<Http.Result> m_task;
        public WWW(string url) : this(url, null) { }
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            m_task = Http.Send(url, form == null ? HttpMethod.Get : HttpMethod.Post, form?.Content());
        }
        public string url { get; }
        public bool isDone => m_task.IsCompleted;
        // Frames run as fast as the machine goes, so a coroutine that yields the request waits for its answer (bounded by the client's timeout).
        public override bool keepWaiting { get { m_task.Wait(); return false; } }
        public string error => m_task.Result.error;
        public byte[] bytes => m_task.Result.bytes;
        public string text => Encoding.UTF8.GetString(bytes);
        public string data => text;
        public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
        /// <summary>
        /// Dispose is empty in this stub, so a request still running is left to finish; in Unity,
        /// disposing a WWW aborts its download.
        /// </summary>
        public void Dispose() { }
        public static string EscapeURL(string s) => Uri.EscapeDataString(s ?? "").Replace("%20", "+");
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        internal byte[] m_data = new byte[0];
        public string text => Encoding.UTF8.GetString(m_data);
        public void Dispose() { }
    }

    public class UnityWebRequest : IDisposable
    {
        Task<Http.Result> m_task;
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public string url { get; set; }
        public string method { get; set; }
        public DownloadHandler downloadHandler { get; set; } = new DownloadHandler();
        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET");
        public AsyncOperation Send()
        {
            m_task = Http.Send(url, new HttpMethod(method), null).ContinueWith(t => { downloadHandler.m_data = t.Result.bytes; return t.Result; });
            return new AsyncOperation { m_poll = () => m_task.IsCompleted };
        }
        public bool isDone => m_task != null && m_task.IsCompleted;
        public string error => isDone ? m_task.Result.error : null;
        public bool isError => error != null;
        /// <summary>
        /// Dispose is empty here as well, so the request is neither aborted nor freed; Unity's
        /// UnityWebRequest.Dispose aborts a request that is still running.
        /// </summary>
        public void Dispose() { }
    }
}
