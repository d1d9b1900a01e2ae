// Stand-in for the Unity engine (UnityEngine.Object): names, identity, destroyed-equals-null, Destroy, Instantiate, FindObjectsOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }
        public int GetInstanceID() { return id; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
        public static bool operator ==(Object a, Object b) { bool an = IsNull(a), bn = IsNull(b); return an || bn ? an && bn : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        /// <summary>Destroys a GameObject or component at the end of the frame.</summary>
        public static void Destroy(Object o)
        {
            // Only scene objects are deferred here: any other Object is marked destroyed at once,
            // while Unity's Destroy always delays destruction until after the current Update loop.
            if (o is GameObject || o is Component) PlayerLoop.pendingDestroy.Add(o);
            else if ((object)o != null) o.destroyed = true;
        }
        public static void DestroyImmediate(Object o) { PlayerLoop.DestroyNow(o); }
        /// <summary>Keeps the object's root, with all below it, when a scene loads.</summary>
        public static void DontDestroyOnLoad(Object o) { var g = o as GameObject ?? (o as Component)?.gameObject; if (g != null) g.Root.kept = true; }

        public static Object Instantiate(Object original) { return Clone(original, false, default(Vector3), default(Quaternion)); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, true, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, false, default(Vector3), default(Quaternion)); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, true, position, rotation); }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var g in PlayerLoop.objects)
                if (g.activeInHierarchy)
                {
                    if (type.IsInstanceOfType(g)) found.Add(g);
                    foreach (var c in g.components) if (type.IsInstanceOfType(c)) found.Add(c);
                }
            var a = (Object[])Array.CreateInstance(type, found.Count);
            found.CopyTo(a);
            return a;
        }
        public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }

        static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                // MemberwiseClone makes a shallow copy, so reference fields are shared with the
                // original (a cloned Material shares its colour and texture dictionaries) and the
                // copy keeps the original's instance ID; Unity's Instantiate gives an independent
                // copy with a new ID.
                var o = (Object)original.MemberwiseClone();
                o.destroyed = false;
                o.name = original.name + "(Clone)";
                return o;
            }
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(src, map);
            copy.name = src.name + "(Clone)";
            copy.transform.position = place ? position : src.transform.position;
            copy.transform.rotation = place ? rotation : src.transform.rotation;
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            if (copy.activeInHierarchy) PlayerLoop.Activate(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject g, Dictionary<Object, Object> map)
        {
            var n = new GameObject(g.name) { tag = g.tag, layer = g.layer };
            n.activeSelf = g.activeSelf;
            Transform s = g.transform, t = n.transform;
            t.localPosition = s.localPosition; t.localRotation = s.localRotation; t.localScale = s.localScale;
            map[g] = n; map[s] = t;
            foreach (var c in g.components)
                if (!(c is Transform))
                {
                    var k = (Component)Activator.CreateInstance(c.GetType(), true);
                    k.go = n;
                    n.components.Add(k);
                    map[c] = k;
                }
            foreach (var ch in s.children)
            {
                var cg = CopyTree(ch.gameObject, map);
                cg.transform.parentT = t;
                t.children.Add(cg.transform);
            }
            return n;
        }

        // Copies the fields Unity would serialize (engine stand-ins: all their fields), remapping references into the copy.
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
        {
            if (src is Behaviour b) ((Behaviour)dst).isEnabled = b.isEnabled;
            var stub = typeof(Object).Assembly;
            for (var t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true) || t.Assembly == stub && !typeof(MonoBehaviour).IsAssignableFrom(t))) continue;
                    object v;
                    if (CopyValue(f.GetValue(src), f.FieldType, map, depth, out v)) f.SetValue(dst, v);
                }
        }

        static bool CopyValue(object v, Type type, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = v;
            if (v == null || v is string || type.IsValueType) return true;
            if (v is Object o) { Object m; if (map.TryGetValue(o, out m)) result = m; return true; }
            if (depth > 6) return false;
            if (v is Array a)
            {
                var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { object e; if (CopyValue(a.GetValue(i), na.GetType().GetElementType(), map, depth + 1, out e)) na.SetValue(e, i); }
                result = na;
                return true;
            }
            var vt = v.GetType();
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(vt);
                foreach (var e in (IList)v) { object x; CopyValue(e, vt.GetGenericArguments()[0], map, depth + 1, out x); nl.Add(x); }
                result = nl;
                return true;
            }
            if (vt.IsSerializable && !(vt.Namespace ?? "").StartsWith("System") && !typeof(Delegate).IsAssignableFrom(vt) && vt.GetConstructor(Type.EmptyTypes) != null)
            {
                result = Activator.CreateInstance(vt);
                CopyFields(v, result, map, depth + 1);
                return true;
            }
            return false;
        }
    }
}
