// Stand-in for the Unity player's frame loop (not a Unity API): the part of the player that the host and tests drive.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool inEndOfFrame;
        static readonly List<Event> guiEvents = new List<Event>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static double fixedTime;

        /// <summary>One frame: Start, FixedUpdate steps with trigger checks, Update, coroutines, LateUpdate, OnGUI, end-of-frame coroutines, destroys, a scene load.</summary>
        public static void RunFrame(float deltaTime)
        {
            Time.frameCount++;
            Time.realtimeSinceStartup += deltaTime;
            Time.unscaledDeltaTime = deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.exactTime += Time.deltaTime;
            Input.BeginFrame();
            Each(b => { if (!b.started) { b.started = true; Send(b, "Start"); } });
            float frameDelta = Time.deltaTime;
            Time.deltaTime = Time.fixedDeltaTime;
            // No cap such as Unity's Time.maximumDeltaTime limits the catch-up, so one long frame
            // runs every fixed step it covers; with deltaTime 1 and fixedDeltaTime 0.02 that is 50
            // FixedUpdate calls and trigger checks.
            while (Time.fixedDeltaTime > 0f && fixedTime + Time.fixedDeltaTime <= Time.exactTime + 1e-6)
            {
                fixedTime += Time.fixedDeltaTime;
                Each(b => { if (b.started) Send(b, "FixedUpdate"); });
                Collider.CheckTriggers();
            }
            Time.deltaTime = frameDelta;
            Each(b => { if (b.started) Send(b, "Update"); });
            RunCoroutines(false);
            Each(b => { if (b.started) Send(b, "LateUpdate"); });
            // Unlike Unity, no Repaint event is sent and queued events get no Layout pass before
            // them: OnGUI sees only the queued events, or a single Layout event when none were
            // queued.
            var events = guiEvents.Count > 0 ? guiEvents.ToArray() : new[] { new Event { type = EventType.Layout } };
            guiEvents.Clear();
            foreach (var e in events)
            {
                Event.current = e;
                Each(b => Send(b, "OnGUI"));
            }
            Event.current = null;
            inEndOfFrame = true;
            RunCoroutines(true);
            inEndOfFrame = false;
            while (pendingDestroy.Count > 0)
            {
                var list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var o in list) DestroyNow(o);
            }
            SceneManagement.SceneManager.Activate();
            Input.EndFrame();
        }

        public static void QueueGUIEvent(EventType type, Vector2 mousePosition) { guiEvents.Add(new Event { type = type, mousePosition = mousePosition }); }

        /// <summary>Destroys every object and resets Time, Input, a pending scene load and the in-memory PlayerPrefs.</summary>
        public static void Reset()
        {
            foreach (var g in objects.ToArray()) if (g.transform.parentT == null) DestroyNow(g);
            objects.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            guiEvents.Clear();
            SceneManagement.SceneManager.loading = null;
            Collider.touching.Clear();
            Event.current = null;
            fixedTime = Time.exactTime = 0;
            Time.deltaTime = Time.unscaledDeltaTime = Time.realtimeSinceStartup = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02f;
            Input.Reset();
            PlayerPrefs.Drop();
        }

        /// <summary>OnApplicationQuit to every behaviour, then PlayerPrefs.Save().</summary>
        public static void Quit()
        {
            SendAll("OnApplicationQuit", null);
            PlayerPrefs.Save();
        }

        /// <summary>The app losing or regaining focus: OnApplicationFocus(false) and OnApplicationPause(true) to every behaviour, or on return OnApplicationPause(false) and OnApplicationFocus(true).</summary>
        public static void Focus(bool focus)
        {
            if (!focus) SendAll("OnApplicationFocus", false);
            SendAll("OnApplicationPause", !focus);
            if (focus) SendAll("OnApplicationFocus", true);
        }

        static void SendAll(string name, object arg)
        {
            foreach (var g in objects.ToArray())
                foreach (var c in g.components.ToArray())
                    if (c is MonoBehaviour b && b.awoken && !b.destroyed) Send(b, name, arg);
        }

        static void Each(Action<MonoBehaviour> act)
        {
            foreach (var g in objects.ToArray())
                if (!g.destroyed)
                    foreach (var c in g.components.ToArray())
                        if (c is MonoBehaviour b && b.live) act(b);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToArray()) if (!c.done && c.Ready(endOfFrame)) c.Step();
            coroutines.RemoveAll(c => c.done);
        }

        /// <summary>The script's own method (any access, inherited) with this name and at most one parameter.</summary>
        internal static MethodInfo Method(Type type, string name)
        {
            MethodInfo m;
            if (methods.TryGetValue((type, name), out m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length <= 1) { m = mi; break; }
            return methods[(type, name)] = m;
        }

        /// <summary>Calls the message method if the script has it; what it throws is logged.</summary>
        internal static bool Send(MonoBehaviour b, string name, object arg = null)
        {
            var m = Method(b.GetType(), name);
            if (m == null) return false;
            try { m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (Exception e) { Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e); }
            return true;
        }

        /// <summary>After g's active-in-hierarchy changed: Awake/OnEnable or OnDisable down its hierarchy.</summary>
        internal static void Activate(GameObject g)
        {
            foreach (var c in g.components.ToArray())
                if (c is MonoBehaviour b)
                {
                    if (g.activeInHierarchy) b.Wake();
                    else { b.StopAllCoroutines(); b.Refresh(); }
                }
            foreach (var ch in g.transform.children.ToArray()) Activate(ch.gameObject);
        }

        internal static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is GameObject g) { g.transform.parentT?.children.Remove(g.transform); Kill(g); }
            else if (o is Transform) Debug.LogError("Destroying the transform component is not allowed.");
            else if (o is Component c) { c.gameObject.components.Remove(c); Kill(c); }
            else o.destroyed = true;
        }

        static void Kill(GameObject g)
        {
            foreach (var c in g.components.ToArray()) Kill(c);
            foreach (var ch in g.transform.children.ToArray()) Kill(ch.gameObject);
            g.destroyed = true;
            objects.Remove(g);
        }

        static void Kill(Component c)
        {
            if (c is MonoBehaviour b)
            {
                b.StopAllCoroutines();
                b.isEnabled = false;
                b.Refresh();
                if (b.awoken) Send(b, "OnDestroy");
            }
            c.destroyed = true;
        }
    }
}
