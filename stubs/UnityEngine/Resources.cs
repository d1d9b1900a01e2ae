// Stand-in for the Unity engine (UnityEngine.Resources, TextAsset): files under <output>/Resources as TextAssets; other assets as blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
        public byte[] bytes { get; internal set; }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path) { return Load(path, null); }

        /// <summary>A file at path (any extension) as a TextAsset; otherwise a blank object of the asked type (a GameObject if none).</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            // Where Unity's Resources.Load returns null for a path with no asset, this stub
            // returns a new blank object of the asked type, named after the file (a GameObject
            // when no type is given); only a request for TextAsset gives null.
            var type = systemTypeInstance;
            var dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            var fileName = Path.GetFileName(path);
            if (type == null || type == typeof(TextAsset) || type == typeof(Object))
            {
                if (Directory.Exists(dir))
                    foreach (var f in Directory.GetFiles(dir))
                        if (!f.EndsWith(".meta") && string.Equals(Path.GetFileNameWithoutExtension(f), fileName, StringComparison.OrdinalIgnoreCase)) return Text(f);
                if (type == typeof(TextAsset)) return null;
            }
            if (type == null || type == typeof(Object) || type == typeof(GameObject)) return new GameObject(fileName, true);
            if (typeof(Component).IsAssignableFrom(type)) return new GameObject(fileName, true).AddComponent(type);
            var o = (Object)Activator.CreateInstance(type, true);
            o.name = fileName;
            return o;
        }

        /// <summary>The TextAssets of the files in the folder (and its sub-folders).</summary>
        public static Object[] LoadAll(string path) { return LoadAll(path, null); }
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            var found = new List<Object>();
            var dir = Path.Combine(Root, path);
            if ((systemTypeInstance == null || systemTypeInstance == typeof(TextAsset) || systemTypeInstance == typeof(Object)) && Directory.Exists(dir))
            {
                var files = Directory.GetFiles(dir, "*", SearchOption.AllDirectories);
                Array.Sort(files, StringComparer.Ordinal);
                foreach (var f in files) if (!f.EndsWith(".meta")) found.Add(Text(f));
            }
            return found.ToArray();
        }

        static TextAsset Text(string file)
        {
            return new TextAsset { name = Path.GetFileNameWithoutExtension(file), text = File.ReadAllText(file), bytes = File.ReadAllBytes(file) };
        }
    }
}
