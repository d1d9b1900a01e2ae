// Stand-in for the Unity engine (UnityEngine.WWW/AssetBundle/AsyncOperation, SceneManagement.SceneManager): real HTTP to this machine and file reads through HttpClient, Facebook's pictures from its stand-in; scenes are laid out by the host; there are no asset bundles here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient http = new HttpClient();
        readonly CancellationTokenSource cts = new CancellationTokenSource();
        volatile bool done;
        string err;
        byte[] data = new byte[0];
        Dictionary<string, string> headers = new Dictionary<string, string>();

        public WWW(string url) : this(url, null, null) { }

        /// A GET, or a POST when postData is given. The answer is awaited here, so that what the game
        /// does with it does not hang on how fast the frames run.
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            System.Threading.Tasks.Task.Run(() => Fetch(url, postData, headers)).Wait();
        }

        WWW() { }

        async System.Threading.Tasks.Task Fetch(string url, byte[] post, Dictionary<string, string> hdrs)
        {
            try
            {
                if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    data = File.ReadAllBytes(new Uri(url).LocalPath);
                    return;
                }
                byte[] picture = Facebook.Unity.FB.Picture(new Uri(url));
                if (picture != null) { data = picture; return; }
                if (!new Uri(url).IsLoopback) throw new HttpRequestException("no network here: " + url);
                var req = new HttpRequestMessage(post != null ? HttpMethod.Post : HttpMethod.Get, url);
                if (post != null) req.Content = new ByteArrayContent(post);
                if (hdrs != null)
                    foreach (var h in hdrs)
                        if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value)) req.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
                using var resp = await http.SendAsync(req, cts.Token);
                var got = new Dictionary<string, string>();
                got["STATUS"] = "HTTP/" + resp.Version + " " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
                foreach (var h in resp.Headers) got[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                foreach (var h in resp.Content.Headers) got[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                data = await resp.Content.ReadAsByteArrayAsync(cts.Token);
                headers = got;
                if (!resp.IsSuccessStatusCode) err = (int)resp.StatusCode + " " + resp.ReasonPhrase;
            }
            catch (Exception e) { err = e.Message; }
            finally { done = true; }
        }

        public override bool keepWaiting => !done;
        public bool isDone => done;
        public float progress => done ? 1f : 0f;
        public string error => err;
        public byte[] bytes => data;
        public string text => Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
        public Dictionary<string, string> responseHeaders => headers;
        public Texture2D texture => new Texture2D(8, 8);
        public AssetBundle assetBundle => null;
        public void Dispose() { cts.Cancel(); }

        public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW { err = "no bundles", done = true };
        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) => LoadFromCacheOrDownload(url, version);
    }

    public class AssetBundle : Object
    {
        public static AssetBundle LoadFromFile(string path) => null;
        public bool Contains(string name) => false;
        public Object LoadAsset(string name) => null;
        public Object[] LoadAllAssets() => new Object[0];
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        internal bool done;
        public bool allowSceneActivation = true;
        /// Loading is instant here; the scene is activated at the end of a frame once allowSceneActivation is set, as in Unity.
        public bool isDone => done;
        public float progress => done ? 1f : 0.9f;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Host hook: lays out the named scene (there are no scene files here).</summary>
        public static Action<string> build;
        internal static AsyncOperation loading;

        public static AsyncOperation LoadSceneAsync(string sceneName) { return loading = new AsyncOperation { sceneName = sceneName }; }

        /// <summary>At the end of a frame, as the player does: once the load may activate, every object goes but those kept by DontDestroyOnLoad, and the new scene is built.</summary>
        internal static void Activate()
        {
            if (loading == null || !loading.allowSceneActivation) return;
            AsyncOperation op = loading;
            loading = null;
            foreach (var g in PlayerLoop.objects.ToArray()) if (g.transform.parentT == null && !g.kept) PlayerLoop.DestroyNow(g);
            build(op.sceneName);
            op.done = true;
        }
    }
}
