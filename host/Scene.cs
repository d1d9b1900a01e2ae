// The start: builds the scene from its layout file (scene.txt), as Unity loads a scene: objects, their
// components and the field values the scene sets; the reference fields it leaves empty are filled.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Scene
{
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    static readonly Assembly game = typeof(GameStateManager).Assembly;
    static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
    /// <summary>The scene's objects by their path in the hierarchy.</summary>
    public static readonly Dictionary<string, GameObject> Objects = new Dictionary<string, GameObject>();
    static GameObject holder;

    /// <summary>
    /// Builds the scene from the layout (default: scene.txt beside the host). A line is
    /// <c>path[ Component(field=value;...)| tag=..| pos=x,y,z| layer=n]...</c>, parents before children; a
    /// path starting with '-' stays inactive; <c>{a..b}</c> in the path repeats the line for each number (in
    /// a list item, the item). A value is a number, word, x,y,z, @path or @path#n (that object or its (n-th)
    /// component of the field's type), an asset's name, {field=value;...} (a serializable class) or [a,b]
    /// (an array or list). Roots are built inactive and switched on at the end in file order: a root's
    /// objects wake together, parents first, so Awake can see the whole scene.
    /// </summary>
    public static void Load(string layoutFile = null)
    {
        if (types.Count == 0)
            foreach (Type t in game.GetTypes().Concat(typeof(GameObject).Assembly.GetTypes()))
                if (typeof(Component).IsAssignableFrom(t) && !types.ContainsKey(t.Name)) types[t.Name] = t;
        Objects.Clear();
        var roots = new List<KeyValuePair<GameObject, bool>>();
        var sets = new List<Action>();
        foreach (List<string> tokens in Lines(layoutFile ?? Path.Combine(AppContext.BaseDirectory, "scene.txt")))
        {
            string path = tokens[0].TrimStart('-');
            int cut = path.LastIndexOf('/');
            var g = new GameObject(path.Substring(cut + 1));
            bool on = !tokens[0].StartsWith("-");
            if (cut < 0) { g.SetActive(false); roots.Add(new KeyValuePair<GameObject, bool>(g, on)); }
            else { g.transform.SetParent(Objects[path.Substring(0, cut)].transform, false); g.SetActive(on); }
            Objects[path] = g;
            foreach (string token in tokens.Skip(1))
            {
                int eq = token.IndexOf('='), open = token.IndexOf('(');
                if (open < 0 && eq > 0) { Place(g, token.Substring(0, eq), token.Substring(eq + 1)); continue; }
                string name = open < 0 ? token : token.Substring(0, open);
                Type type;
                if (!types.TryGetValue(name, out type)) throw new Exception("scene: no component type " + name);
                Component c = g.AddComponent(type);
                if (open > 0) sets.Add(() => Set(c, token.Substring(open + 1, token.Length - open - 2)));
            }
        }
        foreach (Action set in sets) set();
        holder = new GameObject("~placeholders");
        foreach (var o in Objects.ToArray())
            foreach (Component c in o.Value.GetComponents<Component>()) Fill(c, o.Key.StartsWith("Prefabs/"));
        foreach (var r in roots) r.Key.SetActive(r.Value);
    }

    static IEnumerable<List<string>> Lines(string file)
    {
        foreach (string raw in File.ReadAllLines(file))
        {
            List<string> tokens = Split(raw.Trim(), ' ');
            if (tokens.Count == 0 || tokens[0].StartsWith("#")) continue;
            if (Expand(tokens[0]).Count() == 1) yield return tokens;
            else foreach (string line in Expand(raw)) yield return Split(line.Trim(), ' ');
        }
    }

    static IEnumerable<string> Expand(string line)
    {
        Match m = Regex.Match(line, @"\{(-?\d+)\.\.(-?\d+)\}");
        if (!m.Success) return new[] { line };
        int a = int.Parse(m.Groups[1].Value), b = int.Parse(m.Groups[2].Value);
        return Enumerable.Range(a, b - a + 1).Select(i => line.Replace(m.Value, i.ToString()));
    }

    static void Place(GameObject g, string key, string value)
    {
        if (key == "tag") g.tag = value;
        else if (key == "pos") g.transform.localPosition = (Vector3)Parse(value, typeof(Vector3));
        else if (key == "layer") g.layer = int.Parse(value);
        else throw new Exception("scene: unknown " + key);
    }

    /// <summary>Sets "field=value;..." on o (a component or a serializable object).</summary>
    static void Set(object o, string assignments)
    {
        foreach (string a in Split(assignments, ';'))
        {
            string name = a.Substring(0, a.IndexOf('=')).Trim(), value = a.Substring(a.IndexOf('=') + 1).Trim();
            Type t = o.GetType();
            for (; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Fields);
                if (f != null) { f.SetValue(o, Parse(value, f.FieldType)); break; }
                PropertyInfo p = t.GetProperty(name, Fields);
                if (p != null && p.CanWrite) { p.SetValue(o, Parse(value, p.PropertyType)); break; }
            }
            if (t == null) throw new Exception("scene: " + o.GetType().Name + " has no field " + name);
        }
    }

    static object Parse(string s, Type t)
    {
        Type e = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
        if (e != null && s.StartsWith("["))
        {
            List<string> items = Split(s.Substring(1, s.Length - 2), ',').SelectMany(Expand).ToList();
            IList list = t.IsArray ? Array.CreateInstance(e, items.Count) : (IList)Activator.CreateInstance(t);
            for (int i = 0; i < items.Count; i++)
                if (t.IsArray) list[i] = Parse(items[i], e); else list.Add(Parse(items[i], e));
            return list;
        }
        if (s.StartsWith("{"))
        {
            object o = Activator.CreateInstance(t);
            Set(o, s.Substring(1, s.Length - 2));
            return o;
        }
        if (s.StartsWith("@"))
        {
            string[] ref_ = s.Substring(1).Split('#');
            GameObject g = Objects[ref_[0]];
            if (t == typeof(GameObject)) return g;
            return g.GetComponents<Component>().Where(t.IsInstanceOfType).ElementAt(ref_.Length > 1 ? int.Parse(ref_[1]) : 0);
        }
        if (typeof(Object).IsAssignableFrom(t))
        {
            var asset = (Object)Activator.CreateInstance(t, true);
            asset.name = s;
            return asset;
        }
        if (t == typeof(string)) return s;
        if (t.IsEnum) return Enum.Parse(t, s);
        if (t != typeof(Vector3) && t != typeof(Vector2) && t != typeof(Color) && t != typeof(AnimationCurve)) return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        float[] v = s.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
        if (t == typeof(Vector3)) return new Vector3(v[0], v[1], v[2]);
        if (t == typeof(Vector2)) return new Vector2(v[0], v[1]);
        if (t == typeof(Color)) return new Color(v[0], v[1], v[2], v.Length > 3 ? v[3] : 1f);
        return new AnimationCurve(Enumerable.Range(0, v.Length / 2).Select(i => new Keyframe(v[2 * i], v[2 * i + 1])).ToArray());
    }

    /// <summary>
    /// What a scene leaves empty, filled as a scene would have it: a reference gets the object (or component)
    /// under the owner that is named as the field, else for a component the first one there; else, for the
    /// game's own types, the scene's instance (not for a prefab, which holds no scene references); else a
    /// blank placeholder (game types on an inactive object, so no Awake runs). Arrays and lists of references
    /// get one such entry; hidden fields and links to another of the owner's own type (a hint's next hint)
    /// keep null references. Strings, arrays, curves and the game's serializable classes are never null, as
    /// Unity deserializes them.
    /// </summary>
    static void Fill(Component c, bool inPrefab)
    {
        if (c.GetType().Assembly != game) return;
        for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(Fields))
            {
                if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                bool hidden = f.IsDefined(typeof(HideInInspector), false);
                Type ft = f.FieldType, e = ft.IsArray ? ft.GetElementType() : ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null;
                object v = f.GetValue(c);
                if (typeof(Object).IsAssignableFrom(ft)) { if (!hidden && ft != c.GetType() && (v == null || !(Object)v)) f.SetValue(c, Pick(ft, c, f.Name, inPrefab)); }
                else if (v != null) continue;
                else if (ft == typeof(string)) f.SetValue(c, "");
                else if (ft == typeof(AnimationCurve)) f.SetValue(c, new AnimationCurve());
                else if (e != null)
                {
                    bool one = !hidden && typeof(Object).IsAssignableFrom(e);
                    IList list = ft.IsArray ? Array.CreateInstance(e, one ? 1 : 0) : (IList)Activator.CreateInstance(ft);
                    if (one) { if (ft.IsArray) list[0] = Pick(e, c, f.Name, inPrefab); else list.Add(Pick(e, c, f.Name, inPrefab)); }
                    f.SetValue(c, list);
                }
                else if (ft.Assembly == game && ft.IsClass && ft.IsSerializable && ft.GetConstructor(Type.EmptyTypes) != null) f.SetValue(c, Activator.CreateInstance(ft));
            }
    }

    static Object Pick(Type t, Component owner, string name, bool inPrefab)
    {
        if (t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t)) return t.IsAbstract ? null : (Object)Parse(name, t);
        Type ct = t == typeof(GameObject) ? typeof(Transform) : t;
        Component[] mine = owner.GetComponentsInChildren<Component>(true).Where(ct.IsInstanceOfType).ToArray();
        Component found = mine.FirstOrDefault(x => string.Equals(x.name, name, StringComparison.OrdinalIgnoreCase))
            ?? (ct == typeof(Transform) ? null : mine.FirstOrDefault());
        if (found == null && t.Assembly == game && !inPrefab)
            found = Objects.Where(o => !o.Key.StartsWith("Prefabs/")).Select(o => o.Value.GetComponent(t)).FirstOrDefault(x => x != null);
        if (found == null && !t.IsAbstract)
        {
            var blank = new GameObject(name);
            blank.transform.SetParent(holder.transform, false);
            if (t.Assembly == game) blank.SetActive(false);
            found = ct == typeof(Transform) ? blank.transform : blank.AddComponent(t);
        }
        return t == typeof(GameObject) && found != null ? (Object)found.gameObject : found;
    }

    /// <summary>Splits on sep outside (), [], {} pairs.</summary>
    static List<string> Split(string s, char sep)
    {
        var parts = new List<string>();
        int depth = 0, start = 0;
        for (int i = 0; i <= s.Length; i++)
        {
            if (i < s.Length && "([{".IndexOf(s[i]) >= 0) depth++;
            else if (i < s.Length && ")]}".IndexOf(s[i]) >= 0) depth--;
            else if (i == s.Length || s[i] == sep && depth == 0)
            {
                string part = s.Substring(start, i - start).Trim();
                if (part.Length > 0) parts.Add(part);
                start = i + 1;
            }
        }
        return parts;
    }
}
