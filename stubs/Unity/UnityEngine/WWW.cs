// Part of the headless stand-in for the Unity engine: WWW / WWWForm doing real HTTP (HttpClient) on a background thread; results land on the main thread via Player.Post.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.Headless;

namespace UnityEngine
{
    public enum AudioType { UNKNOWN = 0, ACC = 1, AIFF = 2, MOD = 12, MPEG = 13, OGGVORBIS = 14, S3M = 17, WAV = 20, XM = 21, XMA = 22 }

    public sealed class WWWForm
    {
        readonly List<(string name, byte[] data, string fileName, string mime)> m_Fields = new List<(string, byte[], string, string)>();
        readonly string m_Boundary = "----HeadlessBoundary" + Guid.NewGuid().ToString("N");
        bool m_Multipart;
        public WWWForm() { }
        public void AddField(string fieldName, string value) => AddField(fieldName, value, Encoding.UTF8);
        public void AddField(string fieldName, string value, Encoding e) => m_Fields.Add((fieldName, e.GetBytes(value ?? ""), null, null));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
        public void AddBinaryData(string fieldName, byte[] contents) => AddBinaryData(fieldName, contents, null, null);
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) => AddBinaryData(fieldName, contents, fileName, null);
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            m_Multipart = true;
            m_Fields.Add((fieldName, contents ?? new byte[0], fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));
        }
        public Dictionary<string, string> headers => new Dictionary<string, string>
        {
            ["Content-Type"] = m_Multipart ? "multipart/form-data; boundary=\"" + m_Boundary + "\"" : "application/x-www-form-urlencoded"
        };
        public byte[] data
        {
            get
            {
                var ms = new MemoryStream();
                void W(string s) { var b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); }
                if (!m_Multipart)
                {
                    for (int i = 0; i < m_Fields.Count; i++)
                    {
                        if (i > 0) W("&");
                        W(WWW.EscapeURL(m_Fields[i].name) + "=" + WWW.EscapeURL(Encoding.UTF8.GetString(m_Fields[i].data)));
                    }
                    return ms.ToArray();
                }
                foreach (var f in m_Fields)
                {
                    W("--" + m_Boundary + "\r\n");
                    if (f.fileName == null) W("Content-Disposition: form-data; name=\"" + f.name + "\"\r\nContent-Type: text/plain; charset=\"utf-8\"\r\n\r\n");
                    else W("Content-Disposition: form-data; name=\"" + f.name + "\"; filename=\"" + f.fileName + "\"\r\nContent-Type: " + f.mime + "\r\n\r\n");
                    ms.Write(f.data, 0, f.data.Length);
                    W("\r\n");
                }
                W("--" + m_Boundary + "--\r\n");
                return ms.ToArray();
            }
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(100) };
        readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
        bool m_Done, m_Disposed;
        byte[] m_Bytes = new byte[0];
        string m_Error;
        Dictionary<string, string> m_Headers = new Dictionary<string, string>();
        Texture2D m_Texture; AssetBundle m_Bundle; AudioClip m_Clip;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form?.data, form?.headers) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            var hdr = headers == null ? null : new Dictionary<string, string>(headers);
            Player.BeginBackground();
            Task.Run(() => Fetch(url, postData, hdr, m_Cancel.Token));
        }
        public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);
        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) => new WWW(url);

        async Task Fetch(string url, byte[] post, Dictionary<string, string> headers, CancellationToken ct)
        {
            byte[] body = new byte[0]; string error = null; var rh = new Dictionary<string, string>();
            try
            {
                if (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    var path = Uri.UnescapeDataString(url.Substring(7));
                    if (path.Length > 2 && path[0] == '/' && path[2] == ':') path = path.Substring(1);   // file:///C:/...
                    if (File.Exists(path)) body = File.ReadAllBytes(path); else error = "Couldn't open file " + path;
                }
                else
                {
                    var req = new HttpRequestMessage(post != null ? HttpMethod.Post : HttpMethod.Get, url);
                    string contentType = null;
                    if (headers != null)
                        foreach (var kv in headers)
                        {
                            if (kv.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) { contentType = kv.Value; continue; }
                            req.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
                        }
                    if (post != null)
                    {
                        req.Content = new ByteArrayContent(post);
                        req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? "application/x-www-form-urlencoded");
                    }
                    using (var resp = await s_Client.SendAsync(req, ct).ConfigureAwait(false))
                    {
                        body = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        rh["STATUS"] = "HTTP/" + resp.Version + " " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
                        foreach (var h in resp.Headers) rh[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                        foreach (var h in resp.Content.Headers) rh[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                        if (!resp.IsSuccessStatusCode) error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    }
                }
            }
            catch (OperationCanceledException) when (ct.IsCancellationRequested) { error = "Aborted"; }
            catch (Exception e) { error = (e.InnerException ?? e).Message; }
            finally
            {
                Player.Post(() =>
                {
                    if (m_Disposed) return;
                    m_Bytes = body; m_Error = error; m_Headers = rh; m_Done = true;
                });
                Player.EndBackground();
            }
        }

        public string url { get; }
        public override bool keepWaiting => !m_Done;
        public bool isDone => m_Done;
        public float progress => m_Done ? 1f : 0f;
        public float uploadProgress => m_Done ? 1f : 0f;
        public string error => m_Error;
        public byte[] bytes => m_Bytes;
        public string text
        {
            get
            {
                var b = m_Bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }
        public int bytesDownloaded => m_Done ? m_Bytes.Length : 0;
        [Obsolete] public int size => m_Bytes.Length;
        public Dictionary<string, string> responseHeaders => m_Headers;
        public Texture2D texture
        {
            get
            {
                if (m_Texture == null) { m_Texture = new Texture2D(2, 2) { name = Path.GetFileNameWithoutExtension(url ?? "") }; m_Texture.LoadImage(m_Bytes); }
                return m_Texture;
            }
        }
        public Texture2D textureNonReadable => texture;
        public AssetBundle assetBundle => m_Bundle ?? (m_Bundle = new AssetBundle { name = Path.GetFileNameWithoutExtension(url ?? "") });
        public AudioClip GetAudioClip() => m_Clip ?? (m_Clip = new AudioClip { name = Path.GetFileNameWithoutExtension(url ?? "") });
        public AudioClip GetAudioClip(bool threeD) => GetAudioClip();
        public AudioClip GetAudioClip(bool threeD, bool stream) => GetAudioClip();
        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType) => GetAudioClip();
        public AudioClip GetAudioClipCompressed() => GetAudioClip();
        public void LoadImageIntoTexture(Texture2D tex) => tex?.LoadImage(m_Bytes);
        public void Dispose()
        {
            if (m_Disposed) return;
            m_Disposed = true;
            if (!m_Done) { m_Cancel.Cancel(); m_Error = "Aborted"; m_Done = true; }
        }

        public static string EscapeURL(string s) => WebUtility.UrlEncode(s ?? "");
        public static string EscapeURL(string s, Encoding e) => EscapeURL(s);
        public static string UnEscapeURL(string s) => WebUtility.UrlDecode(s ?? "");
        public static string UnEscapeURL(string s, Encoding e) => UnEscapeURL(s);
    }
}
