// Stand-in for the Unity engine (UnityEngine.GameObject): holds its components, active state, component lookups, messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Objects that are not assets join PlayerLoop.objects, and a parentless asset counts as
    /// inactive. SetActive calls PlayerLoop.Activate only when hierarchy activity flips, and
    /// AddComponent wakes a MonoBehaviour on an active object. Lookups scan components in the order
    /// added, transform first. Child searches skip inactive subtrees unless asked, except under an
    /// asset. Messages reach this object's MonoBehaviours, its parents' as well when sent upwards,
    /// or the active subtree when broadcast.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool isAsset, kept;
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy { get { return activeSelf && !destroyed && (transform.parentT == null ? !isAsset : transform.parentT.gameObject.activeInHierarchy); } }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            transform = new Transform();
            transform.go = this;
            components.Add(transform);
            if (!asset) PlayerLoop.objects.Add(this);
        }

        internal GameObject Root { get { return transform.parentT == null ? this : transform.parentT.gameObject.Root; } }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) PlayerLoop.Activate(this);
        }

        public bool CompareTag(string t) { return tag == t; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour b && activeInHierarchy) b.Wake();
            return c;
        }

        public T GetComponent<T>() { foreach (var c in components) if (c is T t) return t; return default(T); }
        public Component GetComponent(Type type) { foreach (var c in components) if (type.IsInstanceOfType(c)) return c; return null; }
        public T[] GetComponents<T>() { var l = new List<T>(); foreach (var c in components) if (c is T t) l.Add(t); return l.ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { var a = GetComponentsInChildren<T>(includeInactive); return a.Length > 0 ? a[0] : default(T); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var l = new List<T>();
            if (includeInactive || activeInHierarchy || Root.isAsset) Collect(this, l, includeInactive);
            return l.ToArray();
        }
        static void Collect<T>(GameObject g, List<T> l, bool all)
        {
            if (!all && !g.activeSelf) return;
            foreach (var c in g.components) if (c is T t) l.Add(t);
            foreach (var ch in g.transform.children) Collect(ch.gameObject, l, all);
        }
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parentT) { var c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
            return default(T);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { Deliver(methodName, value, options, 0); }
        public void SendMessage(string methodName, SendMessageOptions options) { Deliver(methodName, null, options, 0); }
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { Deliver(methodName, value, options, 1); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { Deliver(methodName, null, options, 1); }
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { Deliver(methodName, value, options, 2); }
        void Deliver(string methodName, object value, SendMessageOptions options, int mode)
        {
            var targets = new List<MonoBehaviour>();
            if (mode == 2) Collect(this, targets, false);
            else for (var t = transform; t != null; t = mode == 1 ? t.parentT : null) targets.AddRange(t.gameObject.GetComponents<MonoBehaviour>());
            bool received = false;
            foreach (var b in targets) if (PlayerLoop.Send(b, methodName, value)) received = true;
            if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>The first active GameObject with this name.</summary>
        public static GameObject Find(string name)
        {
            foreach (var g in PlayerLoop.objects) if (g.name == name && g.activeInHierarchy) return g;
            return null;
        }
    }
}
