// Stand-in for the Unity engine (part: UnityWebRequest, WWW, AssetBundle, AssetBundleManifest, Caching; real HTTP through HttpClient), not Unity itself.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        /// <summary>
        /// Every request times out after 15 seconds, unlike Unity, whose UnityWebRequest has no
        /// timeout by default.
        /// </summary>
        static readonly HttpClient http = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(15) };
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        readonly string url, method, contentType;
        readonly byte[] body;
        UnityWebRequestAsyncOperation op;

        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public string error { get; private set; }
        public long responseCode { get; private set; }

        UnityWebRequest(string url, string method, byte[] body, string contentType)
        {
            this.url = url; this.method = method; this.body = body; this.contentType = contentType;
        }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, "GET", null, null); }
        public static UnityWebRequest Post(string uri, string postData, string contentType)
        {
            return new UnityWebRequest(uri, "POST", Encoding.UTF8.GetBytes(postData ?? ""), contentType);
        }

        public void SetRequestHeader(string name, string value) { headers[name] = value; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // A second call hands back the same operation, unlike Unity, which throws because the
            // request has already been sent.
            if (op != null) return op;
            op = new UnityWebRequestAsyncOperation();
            Fetch(method, url, body, contentType, headers, (code, data, err) =>
            {
                responseCode = code;
                error = err;
                downloadHandler.data = data ?? new byte[0];
                op.isDone = true;
                op.progress = 1;
            });
            return op;
        }

        // Runs the request on a task; the result is handed over at the start of a frame (Engine.Frame).
        internal static void Fetch(string method, string url, byte[] body, string contentType, Dictionary<string, string> headers, Action<long, byte[], string> done)
        {
            (long, byte[], string) r = (0, null, null);
            Task task = Task.Run(async () =>
            {
                // Any failure here, such as a timeout or unresolved host, ends as code 0 with one
                // fixed message, unlike Unity, which reports a separate message for each kind of
                // failure.
                try
                {
                    var req = new HttpRequestMessage(new HttpMethod(method), url);
                    if (body != null)
                    {
                        req.Content = new ByteArrayContent(body);
                        if (!string.IsNullOrEmpty(contentType)) req.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(contentType);
                    }
                    if (headers != null)
                        foreach (var h in headers)
                            if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value)) req.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    using (HttpResponseMessage resp = await http.SendAsync(req))
                    {
                        int code = (int)resp.StatusCode;
                        r = (code, await resp.Content.ReadAsByteArrayAsync(), code >= 400 ? "HTTP/1.1 " + code + " " + resp.ReasonPhrase : null);
                    }
                }
                catch (Exception) { r = (0, null, "Cannot connect to destination host"); }
            });
            Engine.web.Add((task, () => done(r.Item1, r.Item2, r.Item3)));
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class DownloadHandler
    {
        internal byte[] data;
        public string text { get { return data == null ? null : Encoding.UTF8.GetString(data); } }
    }
}

namespace UnityEngine
{
    [Obsolete("Use UnityWebRequest")]
    public class WWW
    {
        byte[] data;
        AssetBundle bundle;
        readonly string url;
        public bool isDone { get; private set; }
        /// <summary>
        /// Progress jumps from 0 to 1 when the download ends, unlike Unity, which reports
        /// fractional progress along the way.
        /// </summary>
        public float progress { get { return isDone ? 1 : 0; } }
        public string error { get; private set; }
        public string text { get { return Encoding.UTF8.GetString(data ?? new byte[0]); } }
        public Texture2D texture { get { return Texture2D.FromBytes(data ?? new byte[0]); } }

        public WWW(string url) : this(url, null) { }
        WWW(string url, string cacheKey)
        {
            this.url = url;
            if (cacheKey != null && Caching.cached.Contains(cacheKey))
            {
                Engine.web.Add((Task.CompletedTask, () => isDone = true));
                return;
            }
            Networking.UnityWebRequest.Fetch("GET", url, null, null, null, (code, d, err) =>
            {
                data = d;
                error = err;
                isDone = true;
                if (err == null && cacheKey != null) Caching.cached.Add(cacheKey);
            });
        }

        /// <summary>
        /// The crc is ignored, unlike Unity, which checks it. A key already cached finishes with no
        /// download, so text and texture then hold no data.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, Hash128 hash, uint crc) { return new WWW(url, url + "#" + hash); }

        // The bundle is named after the url's last segment; its assets are those the host registered for that name.
        public AssetBundle assetBundle
        {
            get
            {
                if (!isDone || !string.IsNullOrEmpty(error)) return null;
                string n = new Uri(url).AbsolutePath.TrimEnd('/');
                return bundle ?? (bundle = new AssetBundle { objName = n.Substring(n.LastIndexOf('/') + 1), text = text });
            }
        }

        // Drops the downloaded bytes; a bundle already handed out stays loaded.
        public void Dispose() { data = null; }

    }

    public class AssetBundle : Object
    {
        internal string text;

        IEnumerable<(string, Object)> Assets
        {
            get
            {
                foreach (var kv in Engine.bundleAssets)
                    if (string.Equals(kv.Key, name, StringComparison.OrdinalIgnoreCase)) return kv.Value;
                return new (string, Object)[0];
            }
        }

        public Object LoadAsset(string name)
        {
            foreach (var (n, o) in Assets) if (!(o is null) && string.Equals(n, name, StringComparison.OrdinalIgnoreCase)) return o;
            return null;
        }

        // Falls back to reading the bundle file as a manifest: one "name hash" line per bundle.
        public T LoadAsset<T>(string name) where T : Object
        {
            T t = Resources.As<T>(LoadAsset(name));
            if (t is null && typeof(T) == typeof(AssetBundleManifest)) return (T)(Object)AssetBundleManifest.Parse(text);
            return t;
        }

        // The scenes of a bundle are the names registered for it with a null asset.
        public string[] GetAllScenePaths() { return Assets.Where(a => a.Item2 is null).Select(a => a.Item1).ToArray(); }
    }

    public class AssetBundleManifest : Object
    {
        readonly List<(string, Hash128)> bundles = new List<(string, Hash128)>();

        internal static AssetBundleManifest Parse(string text)
        {
            var m = new AssetBundleManifest { objName = "AssetBundleManifest" };
            foreach (string line in (text ?? "").Split('\n'))
            {
                string[] p = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (p.Length > 0) m.bundles.Add((p[0], new Hash128(p.Length > 1 ? p[1] : "0")));
            }
            return m;
        }

        public string[] GetAllAssetBundles() { return bundles.Select(b => b.Item1).ToArray(); }
        public Hash128 GetAssetBundleHash(string assetBundleName)
        {
            foreach (var b in bundles) if (b.Item1 == assetBundleName) return b.Item2;
            return new Hash128("0");
        }
    }

    public static class Caching
    {
        /// <summary>
        /// Kept in memory only and empty at each start, unlike Unity, whose cache persists on disk.
        /// </summary>
        internal static readonly HashSet<string> cached = new HashSet<string>();
        public static bool IsVersionCached(string url, Hash128 hash) { return cached.Contains(url + "#" + hash); }
    }
}
