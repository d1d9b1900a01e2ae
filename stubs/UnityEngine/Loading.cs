// Stand-in for the Unity engine (UnityEngine.WWW/AssetBundle/AsyncOperation, SceneManagement.SceneManager): real HTTP and file reads through HttpClient; there are no scenes or asset bundles here.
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
        public bool allowSceneActivation = true;
        /// Loading is instant here; activation waits only for allowSceneActivation, as in Unity.
        public bool isDone => allowSceneActivation;
        public float progress => isDone ? 1f : 0.9f;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// The name of the last scene asked for (there are no scenes to load).
        public static string loadedSceneName { get; internal set; }
        public static AsyncOperation LoadSceneAsync(string sceneName) { loadedSceneName = sceneName; return new AsyncOperation(); }
    }
}
