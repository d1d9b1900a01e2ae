// Small working replacement for the Facebook SDK's MiniJSON Json, written from its callers: parsing handed to System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;

namespace Facebook.MiniJSON
{
    public static class Json
    {
        /// <summary>Dictionary&lt;string, object&gt;, List&lt;object&gt;, string, long, double, bool or null; null for bad text.</summary>
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try
            {
                using (var doc = JsonDocument.Parse(json)) return From(doc.RootElement);
            }
            catch (JsonException) { return null; }
        }

        static object From(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var d = new Dictionary<string, object>();
                    foreach (var p in e.EnumerateObject()) d[p.Name] = From(p.Value);
                    return d;
                case JsonValueKind.Array:
                    var l = new List<object>();
                    foreach (var i in e.EnumerateArray()) l.Add(From(i));
                    return l;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: long n; return e.TryGetInt64(out n) ? (object)n : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}
