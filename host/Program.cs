// The start: does the Unity player's part. Builds the first scene (the loader, which loads the main scene),
// then runs frames at a fixed step while standard input gives, one line per step, what the player does.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public static class Program
{
    public const float Step = 1f / 30f;
    static readonly Vector2 touch = new Vector2(540f, 960f);

    public static int Main(string[] args)
    {
        string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "runner");
        for (int i = 0; i + 1 < args.Length; i++)
            if (args[i] == "--data") data = args[i + 1];
        Directory.CreateDirectory(data);
        Application.persistentDataPath = data;
        GameServer.Start();
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            RunLine(line);
            Console.WriteLine(Status());
        }
        PlayerLoop.Quit();
        return 0;
    }

    /// <summary>Builds the loader scene (loader.txt); the scene that the game's code loads, "Main", is scene.txt.</summary>
    public static void Start()
    {
        SceneManager.build = name => Scene.Load();
        Scene.Load(Path.Combine(AppContext.BaseDirectory, "loader.txt"));
    }

    /// <summary>One line of player input: a swipe, tap, key, UI tap, tilt, slider drag, focus change, or seconds to wait; anything else is one frame.</summary>
    public static void RunLine(string line)
    {
        string[] w = (line ?? "").Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        switch (w.Length == 0 ? "" : w[0])
        {
            case "left": Swipe(-200f, 0f); break;
            case "right": Swipe(200f, 0f); break;
            case "up": Swipe(0f, -200f); break;
            case "down": Swipe(0f, 200f); break;
            case "doubletap": Swipe(0f, 0f); Swipe(0f, 0f); break;
            case "tap": if (w.Length > 1) TapObject(w[1]); else Swipe(0f, 0f); break;
            case "space": Key(KeyCode.Space); break;
            case "escape": Key(KeyCode.Escape); break;
            case "wait":
                float s;
                if (w.Length > 1 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out s)) Frames((int)Math.Round(s / Step));
                else Frames(1);
                break;
            case "tilt": Input.acceleration = new Vector3(w.Length > 1 ? Number(w[1]) : 0f, 0f, 0f); Frames(1); break;
            case "slide": Slide(w.Length > 1 ? w[1] : ""); break;
            case "focus": PlayerLoop.Focus(w.Length > 1 && w[1] == "on"); Frames(1); break;
            default: Frames(1); break;
        }
    }

    /// <summary>The current game state's type name, the run's score and distance (as the HUD reads them).</summary>
    public static string Status()
    {
        State st = GameStateManager.Instance == null ? null : GameStateManager.Instance.State;
        ForwardMovement fm = ForwardMovement.Instance;
        return string.Format("[state] {0} score={1} distance={2} gems={3}", st == null ? "-" : st.GetType().Name,
            fm == null ? 0 : fm.Score, fm == null ? 0f : fm.GetDistance(),
            StatsManager.HasStat("Soulgems-SESSION") ? StatsManager.GetStat("Soulgems-SESSION") : 0);
    }

    static float Number(string s)
    {
        float n;
        return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out n) ? n : 0f;
    }

    public static void Frames(int n)
    {
        for (int i = 0; i < n; i++) PlayerLoop.RunFrame(Step);
    }

    // A press, then a drag by (dx, dy) and the release in the next frame; no drag is a tap.
    static void Swipe(float dx, float dy)
    {
        PlayerLoop.QueueGUIEvent(EventType.mouseDown, touch);
        Frames(1);
        Vector2 end = touch + new Vector2(dx, dy);
        if (dx != 0f || dy != 0f) PlayerLoop.QueueGUIEvent(EventType.mouseDrag, end);
        PlayerLoop.QueueGUIEvent(EventType.mouseUp, end);
        Frames(1);
    }

    static void Key(KeyCode key)
    {
        Input.SetKey(key, true);
        Frames(1);
        Input.SetKey(key, false);
        Frames(1);
    }

    // What NGUI sends to the touched object, only while its collider is enabled: OnPress(true), and on release
    // OnPress(false), then OnClick. "NAME#n" taps the n-th (from 0) active object of that name.
    static void TapObject(string name)
    {
        string[] n = name.Split('#');
        GameObject g = Object.FindObjectsOfType<Transform>().Where(t => t.name == n[0]).Select(t => t.gameObject)
            .ElementAtOrDefault(n.Length > 1 ? int.Parse(n[1]) : 0);
        if (!Touchable(g))
        {
            Console.WriteLine("[host] nothing active to tap named " + name);
            Frames(1);
            return;
        }
        g.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        Frames(1);
        if (Touchable(g))
        {
            g.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            g.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        }
        Frames(1);
    }

    static bool Touchable(GameObject g)
    {
        Collider c = g == null ? null : g.GetComponent<Collider>();
        return c != null && c.enabled && g.activeInHierarchy;
    }

    // A drag on the named active slider: NGUI sends it OnPress(true), sets its value from where the touch is
    // along the bar (which raises its onChange), and OnPress(false) on release.
    static void Slide(string nameAndValue)
    {
        string[] a = nameAndValue.Split(' ');
        UISlider s = Object.FindObjectsOfType<UISlider>().FirstOrDefault(x => x.name == a[0]);
        if (s == null)
        {
            Console.WriteLine("[host] no active slider named " + a[0]);
            Frames(1);
            return;
        }
        s.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        Frames(1);
        s.value = Number(a[a.Length - 1]);
        s.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        Frames(1);
    }
}
