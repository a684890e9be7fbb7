// Plain stand-in for the Unity engine: WWW does real HTTP (GET, or POST with a form or bytes) in the
// background and reads "file://" addresses from disk; a coroutine that yields it resumes when it is done.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable, PlayerLoop.IWait
    {
        static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        volatile bool m_IsDone;
        byte[] m_Bytes = new byte[0];
        string m_Error;
        Texture2D m_Texture;

        public string url { get; private set; }
        public bool isDone { get { return m_IsDone; } }
        public float progress { get { return m_IsDone ? 1f : 0f; } }
        public string error { get { return m_IsDone ? m_Error : null; } }
        public byte[] bytes { get { return m_Bytes; } }
        public int size { get { return m_Bytes.Length; } }
        public Dictionary<string, string> responseHeaders { get; private set; }
        public string text
        {
            get
            {
                if (!m_IsDone) return "";
                int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
            }
        }
        public Texture2D texture { get { return m_Texture ?? (m_Texture = new Texture2D(2, 2)); } }
        bool PlayerLoop.IWait.IsReady { get { return m_IsDone; } }

        public WWW(string url) : this(url, (byte[])null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            responseHeaders = new Dictionary<string, string>();
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) ReadFile(url.Substring(7));
            else Task.Run(() => Fetch(postData, headers));
        }

        void ReadFile(string path)
        {
            try { m_Bytes = File.ReadAllBytes(Uri.UnescapeDataString(path)); }
            catch (Exception e) { m_Error = "Couldn't open file " + path + ": " + e.Message; }
            m_IsDone = true;
        }

        async Task Fetch(byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                HttpRequestMessage req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (postData != null)
                {
                    req.Content = new ByteArrayContent(postData);
                    string type = "application/x-www-form-urlencoded";
                    if (headers != null && headers.ContainsKey("Content-Type")) type = headers["Content-Type"];
                    req.Content.Headers.TryAddWithoutValidation("Content-Type", type);
                }
                if (headers != null)
                    foreach (KeyValuePair<string, string> h in headers)
                        if (h.Key != "Content-Type") req.Headers.TryAddWithoutValidation(h.Key, h.Value);
                using (HttpResponseMessage resp = await s_Client.SendAsync(req))
                {
                    m_Bytes = await resp.Content.ReadAsByteArrayAsync();
                    foreach (var h in resp.Headers) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                    if (!resp.IsSuccessStatusCode) m_Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                m_Error = e.InnerException != null ? e.InnerException.Message : e.Message;
            }
            m_IsDone = true;
        }

        /// <summary>No cache here: the bytes are fetched (or read) every time.</summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
        public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s); }

        public void Dispose() { }
    }

    public class WWWForm
    {
        readonly StringBuilder m_Body = new StringBuilder();
        public Dictionary<string, string> headers { get; private set; }
        public WWWForm() { headers = new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        public void AddField(string fieldName, string value)
        {
            if (m_Body.Length > 0) m_Body.Append('&');
            m_Body.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value ?? ""));
        }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public byte[] data { get { return Encoding.UTF8.GetBytes(m_Body.ToString()); } }
    }
}
