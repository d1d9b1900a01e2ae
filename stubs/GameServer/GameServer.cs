// Stand-in for the game's own server (the addresses in src/Resources/Files/endpoints.json): the time from this
// machine's clock, the store's alive check and receipt check, the content manifest, and the files in this folder
// (the cross-promotion text; image.png for any picture the game links to).
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using UnityEngine;

public static class GameServer
{
    static HttpListener listener;
    static Uri time, isAlive, iap, assets;

    /// <summary>Listens on the address of the game's endpoints (once); when it cannot, it says so.</summary>
    public static void Start()
    {
        if (listener != null) return;
        var urls = JsonDocument.Parse(((TextAsset)Resources.Load("Files/endpoints", typeof(TextAsset))).text).RootElement.EnumerateArray()
            .ToDictionary(e => e.GetProperty("id").GetString(), e => new Uri(e.GetProperty("address").GetString()));
        time = urls["address_time"];
        isAlive = urls["address_iap_isalive"];
        iap = urls["address_iap"];
        assets = urls["address_assetbundles"];
        var l = new HttpListener();
        string at = time.GetLeftPart(UriPartial.Authority) + "/";
        l.Prefixes.Add(at);
        try { l.Start(); }
        catch (HttpListenerException e)
        {
            Console.WriteLine("[server] the game's server stand-in cannot listen on " + at + " (" + e.Message + "): the game goes on offline");
            return;
        }
        listener = l;
        Serve(l);
    }

    /// <summary>Stops listening (at a test's end).</summary>
    public static void Stop()
    {
        if (listener != null) listener.Close();
        listener = null;
    }

    // On the thread pool, apart from the caller's context: the game's thread waits for each answer.
    static async System.Threading.Tasks.Task Serve(HttpListener l)
    {
        while (true)
        {
            HttpListenerContext c;
            try { c = await l.GetContextAsync().ConfigureAwait(false); }
            catch (Exception) { return; }
            try { Answer(c.Request, c.Response); }
            catch (Exception e) { c.Response.StatusCode = 500; Console.Error.WriteLine("[server] " + e.Message); }
            c.Response.Close();
        }
    }

    static void Answer(HttpListenerRequest q, HttpListenerResponse r)
    {
        string path = q.Url.AbsolutePath;
        byte[] body = new byte[0];
        if (path == time.AbsolutePath)
            body = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(DateTime.Now));
        else if (path == isAlive.AbsolutePath) { }
        else if (path.StartsWith(iap.AbsolutePath))
        {
            r.StatusCode = Verified(q) ? 200 : 400;
            r.AddHeader("X-STATUS-CODE", r.StatusCode.ToString());
        }
        else if (path == assets.AbsolutePath + "/manifests/content")
            body = Encoding.UTF8.GetBytes(Manifest(q.QueryString));
        else
        {
            // Files of this folder by their path; any picture is the blank image.
            string file = Path.Combine(AppContext.BaseDirectory, "GameServer", path.EndsWith(".png") ? "image.png" : path.TrimStart('/'));
            if (File.Exists(file)) body = File.ReadAllBytes(file);
            else r.StatusCode = 404;
        }
        r.OutputStream.Write(body, 0, body.Length);
    }

    /// <summary>
    /// A receipt the game posts ({receipt, signature, responseCode}) passes when the store answered 0 (purchased)
    /// and the receipt names its order and product; anything else is an invalid receipt.
    /// </summary>
    static bool Verified(HttpListenerRequest q)
    {
        try
        {
            JsonElement sent = JsonDocument.Parse(new StreamReader(q.InputStream).ReadToEnd()).RootElement;
            JsonElement receipt = JsonDocument.Parse(sent.GetProperty("receipt").GetString()).RootElement;
            return q.HttpMethod == "POST" && sent.GetProperty("responseCode").GetInt32() == 0
                && receipt.GetProperty("orderId").GetString() != "" && receipt.GetProperty("productId").GetString() != "";
        }
        catch (Exception) { return false; }
    }

    /// <summary>No newer content than the client has: the game and manifest versions it names, with no bundles.</summary>
    static string Manifest(NameValueCollection q)
    {
        return JsonSerializer.Serialize(new
        {
            game_sku = q["gameSku"], game_version = q["gameVersion"], platform = int.Parse(q["platform"]),
            manifest_version = q["clientManifestVersion"], assets = new object[0]
        });
    }
}
