// Stand-in for the Unity engine's web access (WWW, WWWForm, UnityWebRequest, AssetBundle): real
// HTTP through HttpClient. Every request goes to the address in the setting GAME_SERVER, keeping its
// own path and query; without it the player is offline and every request fails at once. A request
// completes before the coroutine that made it resumes, so runs stay deterministic. Bundles fetched
// by LoadFromCacheOrDownload are kept by file name and version under the data folder's BundleCache.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public static class Web
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public static string Server => Environment.GetEnvironmentVariable("GAME_SERVER");

        internal static (byte[] body, long status, string error) Send(string url, string method, byte[] body, IDictionary<string, string> headers)
        {
            if (string.IsNullOrEmpty(Server)) return (new byte[0], 0, "Cannot resolve destination host (offline: GAME_SERVER is not set)");
            try
            {
                var uri = new Uri(url);
                var target = Server.TrimEnd('/') + uri.PathAndQuery;
                var msg = new HttpRequestMessage(new HttpMethod(method.ToUpperInvariant()), target);
                if (body != null) msg.Content = new ByteArrayContent(body);
                foreach (var h in headers ?? new Dictionary<string, string>())
                    if (!msg.Headers.TryAddWithoutValidation(h.Key, h.Value)) msg.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
                var resp = client.Send(msg);
                var data = resp.Content.ReadAsByteArrayAsync().Result;
                return (data, (long)resp.StatusCode, resp.IsSuccessStatusCode ? null : (int)resp.StatusCode + " " + resp.ReasonPhrase);
            }
            catch (Exception e)
            {
                return (new byte[0], 0, e.GetBaseException().Message);
            }
        }
    }

    public class WWWForm
    {
        readonly List<string> fields = new List<string>();
        public void AddField(string fieldName, string value) => fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value ?? ""));
        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields));
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly byte[] body;
        public string error { get; }
        public bool isDone => true;
        public override bool keepWaiting => false;
        public string text => Encoding.UTF8.GetString(body);
        public byte[] bytes => body;

        public WWW(string url) { (body, _, error) = Web.Send(url, "GET", null, null); }

        WWW(byte[] cached) { body = cached; }

        public WWW(string url, WWWForm form)
        {
            (body, _, error) = Web.Send(url, "POST", form.data, new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } });
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            (body, _, error) = Web.Send(url, postData == null ? "GET" : "POST", postData, headers);
        }

        /// <summary>The kept copy of this version when there is one, else a download that is then kept.</summary>
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            var file = Path.Combine(Application.persistentDataPath, "BundleCache", Path.GetFileName(new Uri(url).AbsolutePath) + "." + version);
            if (File.Exists(file)) return new WWW(File.ReadAllBytes(file));
            var www = new WWW(url);
            if (www.error != null) return www;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllBytes(file, www.body);
            return www;
        }

        public AssetBundle assetBundle => error == null ? new AssetBundle(body) : null;

        /// <summary>
        /// Does nothing, so the texture keeps its old contents, whereas Unity's WWW loads the
        /// downloaded image into it.
        /// </summary>
        public void LoadImageIntoTexture(Texture2D tex) { }
        public void Dispose() { }
    }

    /// <summary>A downloaded bundle, read as a zip archive of named assets.</summary>
    public class AssetBundle : Object
    {
        readonly Dictionary<string, byte[]> entries = new Dictionary<string, byte[]>();

        internal AssetBundle(byte[] data)
        {
            using var zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read);
            foreach (var e in zip.Entries)
            {
                using var s = e.Open();
                var m = new MemoryStream();
                s.CopyTo(m);
                entries[Path.GetFileNameWithoutExtension(e.Name)] = m.ToArray();
            }
        }

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            Object asset = null;
            // Any type other than TextAsset gives a blank sprite named after the entry and leaves
            // its bytes unread, whereas Unity loads the stored asset of the type asked.
            if (entries.TryGetValue(name, out var data))
                asset = type == typeof(TextAsset) ? new TextAsset(Encoding.UTF8.GetString(data)) { name = name } : (Object)Sprite.Blank(name);
            return new AssetBundleRequest { asset = asset };
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }
}

namespace UnityEngine.Networking
{
    public class UploadHandler { internal byte[] data; }
    public class UploadHandlerRaw : UploadHandler { public UploadHandlerRaw(byte[] data) { this.data = data; } }

    public class DownloadHandler
    {
        internal byte[] data = new byte[0];
        public string text => Encoding.UTF8.GetString(data);
    }

    public class DownloadHandlerBuffer : DownloadHandler { }

    public class UnityWebRequest : IDisposable
    {
        readonly string url, method;
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        public UploadHandler uploadHandler;
        public DownloadHandler downloadHandler;
        public string error { get; private set; }
        public bool isDone { get; private set; }
        public bool isError => error != null && responseCode == 0;
        public long responseCode { get; private set; }

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };

        public void SetRequestHeader(string name, string value) => headers[name] = value;

        public AsyncOperation Send()
        {
            byte[] body;
            long code;
            string err;
            (body, code, err) = Web.Send(url, method, uploadHandler?.data, headers);
            (error, responseCode, isDone) = (err, code, true);
            if (downloadHandler != null) downloadHandler.data = body;
            return new AsyncOperation();
        }

        public void Dispose() { }
    }
}
