// The host's part, which Unity plays for a real build: it starts the game, runs frames at a fixed 1/30 s and carries out
// commands (wait, tap, swipe, press, release, key, screen, scene, quit), writing what it shows as text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Runs the game without the engine's own loop: each Frame advances EngineLoop by FrameTime, and
/// every command ends after whole frames.
/// </summary>
public class Host
{
    public const float FrameTime = 1f / 30f;
    readonly TextWriter mOut;
    public bool pQuit { get; private set; }

    public Host(TextWriter output)
    {
        mOut = output;
        // This is called before Start creates any object, so the new host begins from a reset
        // loop.
        EngineLoop.Reset();
    }

    // Creates the object the engine would start the game with; mode "plane" or "shot" starts that mode instead of the menu.
    public void Start(string mode = null)
    {
        new GameObject("GameInterface").AddComponent<GameInterface>();
        if (mode == "plane") GameStateManager.Instance.ChangeGS<GSPlane>();
        else if (mode == "shot") GameStateManager.Instance.ChangeGS<GSShot>();
    }

    public void Frame() { EngineLoop.Step(FrameTime); }

    public void Wait(float seconds)
    {
        // Seconds are rounded to whole frames, with at least one frame. For example, "wait 0.1"
        // runs 3 frames and "wait 0" still runs 1. The loop stops early once pQuit is set.
        for (int i = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameTime)); i > 0 && !pQuit; i--) Frame();
    }

    public void Run(TextReader script)
    {
        string line;
        while (!pQuit && (line = script.ReadLine()) != null)
        {
            line = line.Trim();
            // Trimming comes first, so blank lines and indented "#" lines are both skipped.
            if (line.Length > 0 && !line.StartsWith("#")) Command(line);
        }
    }

    public void Command(string line)
    {
        mOut.WriteLine("> " + line);
        // The line is split at the first space only, so the argument keeps its inner spaces
        // ("press 100 200").
        string[] words = line.Split(new[] { ' ' }, 2);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "wait": Wait(Num(arg)); break;
            case "tap": if (!Tap(arg)) mOut.WriteLine("no active object " + arg); break;
            case "swipe": if (!Swipe(arg)) mOut.WriteLine("nothing to swipe on"); break;
            // This needs two numbers. With fewer, indexing xy throws.
            case "press": string[] xy = arg.Split(' '); Hold(new Vector2(Num(xy[0]), Num(xy[1])), true); break;
            // The release happens where the pointer already is, so it lifts at the point it was
            // pressed.
            case "release": Hold(Input.mousePosition, false); break;
            // Key names are matched ignoring case. An unknown name makes Enum.Parse throw.
            case "key": EngineLoop.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); Frame(); break;
            case "focus": EngineLoop.ApplicationFocus(arg == "on"); Frame(); break;
            case "screen": mOut.Write(Screen()); break;
            case "scene": mOut.Write(Scene()); break;
            case "quit": pQuit = true; break;
            default: mOut.WriteLine("unknown command: " + words[0]); break;
        }
    }

    // A click on the active UI object whose path ends with the given path, through the event system.
    public bool Tap(string path)
    {
        GameObject target = FindUI(path);
        if (target == null) return false;
        // The click is always at the screen centre. The event goes straight to the target,
        // whatever its position.
        Vector2 at = Center();
        // Down and up happen in separate frames, so code that polls the pointer sees it held for
        // one frame.
        EngineLoop.SetPointer(at, true);
        EventSystem.PointerDown(target, at);
        Frame();
        EngineLoop.SetPointer(at, false);
        EventSystem.PointerUp(at);
        Frame();
        return true;
    }

    // Pointer down on the touch area (the topmost active UI object taking drags), three drag steps, then up.
    public bool Swipe(string direction)
    {
        Vector2 step;
        switch (direction)
        {
            case "up": step = new Vector2(0, 60); break;
            case "down": step = new Vector2(0, -60); break;
            case "left": step = new Vector2(-60, 0); break;
            case "right": step = new Vector2(60, 0); break;
            default: return false;
        }
        GameObject area = null;
        foreach (GameObject go in UIObjects())
            if (go.GetComponent<IDragHandler>() != null || go.GetComponent<IPointerDownHandler>() != null) area = go;
        Vector2 at = Center();
        EngineLoop.SetPointer(at, true);
        // With no area the pointer still moves and the frames still run. Only the return value
        // reports the miss.
        if (area != null) EventSystem.PointerDown(area, at);
        Frame();
        for (int i = 0; i < 3; i++)
        {
            // Three steps of 60 px end 180 px from the centre. For example, "up" on 1280x720 goes
            // from (640,360) to (640,540).
            at += step;
            EngineLoop.SetPointer(at, true);
            EventSystem.PointerMove(at);
            Frame();
        }
        EngineLoop.SetPointer(at, false);
        EventSystem.PointerUp(at);
        Frame();
        return area != null;
    }

    // The pointer held down at (or moved to) a screen point, or let go, for the world's input (Input.GetMouseButton), one frame.
    public void Hold(Vector2 at, bool pressed)
    {
        EngineLoop.SetPointer(at, pressed);
        Frame();
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same under any system locale.
    /// </summary>
    static float Num(string s) { return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture); }

    /// <summary>
    /// This uses integer division, so an odd width of 1281 gives 640.
    /// </summary>
    static Vector2 Center() { return new Vector2(UnityEngine.Screen.width / 2, UnityEngine.Screen.height / 2); }

    public GameObject FindUI(string path)
    {
        // The leading "/" makes "Btn" match ".../Btn" but not ".../MyBtn". The first match in list
        // order is returned.
        string suffix = "/" + path.Trim('/');
        foreach (GameObject go in UIObjects()) if (("/" + PathOf(go.transform)).EndsWith(suffix)) return go;
        return null;
    }

    static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

    // Active UI objects (those with a RectTransform), parents before children, in drawing order.
    public List<GameObject> UIObjects()
    {
        var list = new List<GameObject>();
        foreach (GameObject root in EngineLoop.RootObjects()) Collect(root.transform, true, list);
        return list;
    }
    static void Collect(Transform t, bool ui, List<GameObject> list)
    {
        // An inactive object is skipped together with its whole subtree.
        if (!t.gameObject.activeSelf) return;
        // With ui true only RectTransform objects are kept, with false only the rest. Children are
        // visited either way.
        if ((t is RectTransform) == ui) list.Add(t.gameObject);
        foreach (Transform c in t) Collect(c, ui, list);
    }

    // The shown UI: each active element with its text, sprite and button.
    public string Screen()
    {
        var sb = new StringBuilder();
        foreach (GameObject go in UIObjects())
        {
            var parts = new List<string>();
            Text text = go.GetComponent<Text>();
            if (text != null && text.enabled) parts.Add("\"" + text.text + "\"");
            Image image = go.GetComponent<Image>();
            if (image != null && image.enabled && image.sprite != null) parts.Add("[" + image.sprite.name + "]");
            if (go.GetComponent<Button>() != null || go.GetComponent<IPointerClickHandler>() != null) parts.Add("(button)");
            // Indentation is two spaces per level below the scene root.
            sb.Append(new string(' ', 2 * Depth(go.transform))).Append(go.name);
            if (parts.Count > 0) sb.Append(' ').Append(string.Join(" ", parts));
            sb.AppendLine();
        }
        return sb.ToString();
    }

    // The active world objects with their positions.
    public string Scene()
    {
        var sb = new StringBuilder();
        sb.AppendLine("scene \"" + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + "\" at " + Time.time.ToString("0.00") + " s");
        var list = new List<GameObject>();
        foreach (GameObject root in EngineLoop.RootObjects()) Collect(root.transform, false, list);
        foreach (GameObject go in list)
            sb.Append(new string(' ', 2 * Depth(go.transform))).Append(go.name).Append(' ').AppendLine(go.transform.position.ToString());
        return sb.ToString();
    }

    static int Depth(Transform t) { int d = 0; for (; t.parent != null; t = t.parent) d++; return d; }
}
