// Stand-in for the Unity engine (UnityEngine.Component, Behaviour, MonoBehaviour): script lifecycle and coroutines.
using System;
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Component forwards tags, lookups and messages to its GameObject. Wake sends Awake once.
    /// Refresh, also run when enabled is set, sends OnEnable or OnDisable only when "awake,
    /// enabled, not destroyed and active in hierarchy" flips. StartCoroutine fails on an inactive
    /// object; otherwise it registers with PlayerLoop and runs at once up to the first waiting
    /// yield. The Stop calls only mark coroutines done.
    /// </summary>
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public bool CompareTag(string tag) { return go.tag == tag; }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.SendMessage(methodName, value, options); }
        public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.SendMessageUpwards(methodName, value, options); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { go.SendMessageUpwards(methodName, options); }
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;
        public bool enabled
        {
            get { return isEnabled; }
            set { isEnabled = value; (this as MonoBehaviour)?.Refresh(); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;

        /// <summary>Awake once, then OnEnable if enabled and active.</summary>
        internal void Wake()
        {
            if (!awoken) { awoken = true; PlayerLoop.Send(this, "Awake"); }
            Refresh();
        }

        /// <summary>Sends OnEnable/OnDisable when enabled-and-active changes.</summary>
        internal void Refresh()
        {
            bool on = awoken && isEnabled && !destroyed && go != null && go.activeInHierarchy;
            if (on == live) return;
            live = on;
            PlayerLoop.Send(this, on ? "OnEnable" : "OnDisable");
        }

        public Coroutine StartCoroutine(IEnumerator routine) { return Run(routine, null); }
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var m = PlayerLoop.Method(GetType(), methodName);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return Run((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }), methodName);
        }
        Coroutine Run(IEnumerator routine, string methodName)
        {
            if (!go.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!"); return null; }
            var c = new Coroutine { owner = this, routine = routine, methodName = methodName };
            c.stack.Push(routine);
            PlayerLoop.coroutines.Add(c);
            c.Step();
            return c;
        }
        public void StopCoroutine(IEnumerator routine) { foreach (var c in PlayerLoop.coroutines) if (c.owner == this && c.routine == routine) c.done = true; }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public void StopCoroutine(string methodName) { foreach (var c in PlayerLoop.coroutines) if (c.owner == this && c.methodName == methodName) c.done = true; }
        public void StopAllCoroutines() { foreach (var c in PlayerLoop.coroutines) if (c.owner == this) c.done = true; }

        public static void print(object message) { Debug.Log(message); }
    }
}
