// Small working replacement for the SimpleJSON plug-in, written from its callers: nodes built from System.Text.Json's parse, written back as JSON text.
using System.Collections.Generic;
using System.Text;
using System.Text.Json;

namespace SimpleJSON
{
    /// <summary>
    /// Parse accepts trailing commas and comments. From maps objects to JSONClass, keeping key
    /// order, with a repeated key replacing the earlier value. It maps arrays to JSONArray, strings
    /// to their text, null to a bare JSONNode, and numbers or booleans to JSONData holding the raw
    /// text. A missing key or an out-of-range index gives a bare JSONNode that == null. ToString
    /// writes every value back quoted.
    /// </summary>
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            var options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
            using (var doc = JsonDocument.Parse(aJSON, options)) return From(doc.RootElement);
        }

        static JSONNode From(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var c = new JSONClass();
                    foreach (var p in e.EnumerateObject()) c.Add(p.Name, From(p.Value));
                    return c;
                case JsonValueKind.Array:
                    var a = new JSONArray();
                    foreach (var i in e.EnumerateArray()) a.Add(From(i));
                    return a;
                case JsonValueKind.String: return new JSONData(e.GetString());
                case JsonValueKind.Null: return new JSONNode();
                default: return new JSONData(e.GetRawText());
            }
        }
    }

    /// <summary>A node; a plain JSONNode stands for a missing entry or null and equals null.</summary>
    public class JSONNode
    {
        public virtual JSONNode this[string aKey] { get { return new JSONNode(); } set { } }
        public virtual JSONNode this[int aIndex] { get { return new JSONNode(); } set { } }
        public virtual string Value { get { return null; } set { } }
        public virtual int Count { get { return 0; } }
        public virtual void Add(string aKey, JSONNode aItem) { }
        public void Add(JSONNode aItem) { Add(null, aItem); }
        public JSONArray AsArray { get { return this as JSONArray; } }

        public override string ToString() { return "null"; }

        public static implicit operator string(JSONNode d) { return ReferenceEquals(d, null) ? null : d.Value; }
        public static implicit operator JSONNode(string s) { return new JSONData(s); }

        public static bool operator ==(JSONNode a, object b)
        {
            if (b == null) return ReferenceEquals(a, null) || a.GetType() == typeof(JSONNode);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(JSONNode a, object b) { return !(a == b); }
        public override bool Equals(object obj) { return this == obj; }
        public override int GetHashCode() { return base.GetHashCode(); }
    }

    public class JSONArray : JSONNode
    {
        readonly List<JSONNode> list = new List<JSONNode>();

        public override JSONNode this[int aIndex]
        {
            get { return aIndex >= 0 && aIndex < list.Count ? list[aIndex] : new JSONNode(); }
            set { if (aIndex >= 0 && aIndex < list.Count) list[aIndex] = value; else list.Add(value); }
        }
        public override int Count { get { return list.Count; } }
        public override void Add(string aKey, JSONNode aItem) { list.Add(aItem); }

        public override string ToString()
        {
            var sb = new StringBuilder("[");
            for (int i = 0; i < list.Count; i++) sb.Append(i > 0 ? ", " : " ").Append(list[i] == null ? "null" : list[i].ToString());
            return sb.Append(" ]").ToString();
        }
    }

    public class JSONClass : JSONNode
    {
        readonly List<KeyValuePair<string, JSONNode>> items = new List<KeyValuePair<string, JSONNode>>();

        int IndexOf(string aKey) { return items.FindIndex(p => p.Key == aKey); }

        public override JSONNode this[string aKey]
        {
            get { int i = IndexOf(aKey); return i >= 0 ? items[i].Value : new JSONNode(); }
            set { Add(aKey, value); }
        }
        public override JSONNode this[int aIndex]
        {
            get { return aIndex >= 0 && aIndex < items.Count ? items[aIndex].Value : new JSONNode(); }
            set { if (aIndex >= 0 && aIndex < items.Count) items[aIndex] = new KeyValuePair<string, JSONNode>(items[aIndex].Key, value); }
        }
        public override int Count { get { return items.Count; } }

        public override void Add(string aKey, JSONNode aItem)
        {
            aKey = aKey ?? System.Guid.NewGuid().ToString();
            int i = IndexOf(aKey);
            if (i >= 0) items[i] = new KeyValuePair<string, JSONNode>(aKey, aItem);
            else items.Add(new KeyValuePair<string, JSONNode>(aKey, aItem));
        }

        public override string ToString()
        {
            var sb = new StringBuilder("{");
            for (int i = 0; i < items.Count; i++)
                sb.Append(i > 0 ? ", " : " ").Append(JsonSerializer.Serialize(items[i].Key)).Append(":")
                  .Append(items[i].Value == null ? "null" : items[i].Value.ToString());
            return sb.Append(" }").ToString();
        }
    }

    /// <summary>A value, held as its text (numbers and booleans too); written back as a JSON string.</summary>
    public class JSONData : JSONNode
    {
        string data;

        public JSONData(string aData) { data = aData; }
        public JSONData(bool aData) { data = aData ? "true" : "false"; }
        public JSONData(int aData) { data = aData.ToString(); }

        public override string Value { get { return data; } set { data = value; } }
        public override string ToString() { return JsonSerializer.Serialize(data); }
    }
}
