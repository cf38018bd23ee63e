// Stand-in for the Unity player's host part (the Unity engine is not rebuilt): it builds the scene
// objects that Unity's scene holds, runs frames through the stand-in's PlayerLoop, and reads
// commands from standard input, one a line (the README's "Start" lists them).
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Player
{
    static GameObject pointed; // the UI object under the pointer (pointer enter/exit handlers)
    const int Settle = 5;      // frames run after each input, so that its effects show

    static void Main()
    {
        string exe = Process.GetCurrentProcess().MainModule.FileName;
        Application.streamingAssetsPath = Path.Combine(Path.GetDirectoryName(exe), "StreamingAssets");
        BuildScene();
        Frames(Settle);
        string line;
        while (!PlayerLoop.quitRequested && (line = Console.ReadLine()) != null)
        {
            try { Run(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)); }
            catch (Exception e) { Console.WriteLine("? " + line + ": " + e.Message); }
        }
    }

    // The scene objects that Unity's scene holds; the tests build the same.
    public static void BuildScene()
    {
        new GameObject("Main Camera").AddComponent<Camera>();
        new GameObject("Canvas");
        PlayerLoop.Wire(new GameObject("Sound").AddComponent<audio_ctr>());
        GameObject scene = new GameObject("GameObject");
        scene.AddComponent<GameController>();
        scene.AddComponent<InputController>();
    }

    static void Run(string[] a)
    {
        if (a.Length == 0) return;
        string rest = a.Length > 2 ? string.Join(" ", a.Skip(2)) : null;
        switch (a[0])
        {
            case "frames": Frames(int.Parse(a[1])); break;
            case "click": Point(F(a[1]), F(a[2])); Click(0); break;
            case "middle": Point(F(a[1]), F(a[2])); Click(2); break;
            case "right": Click(1); break;
            case "drag": Drag(F(a[1]), F(a[2]), F(a[3]), F(a[4])); break;
            case "key": Input.SetKey(Key(a[1]), true); Frames(1); Input.SetKey(Key(a[1]), false); Frames(Settle); break;
            case "hold": Input.SetKey(Key(a[1]), true); break;
            case "release": Input.SetKey(Key(a[1]), false); break;
            case "scroll": Input.SetAxis("Mouse ScrollWheel", a.Length > 1 ? F(a[1]) : 0.1f); Frames(Settle); break;
            case "call": Call(a[1], rest); Frames(Settle); break;
            case "set": Set(Find(a[1]), rest ?? ""); Frames(Settle); break;
            case "press": Press(Find(a[1])); Frames(Settle); break;
            case "hover": Hover(a.Length > 1 ? Find(a[1]) : null); break;
            case "show": Show(); break;
            case "quit": PlayerLoop.quitRequested = true; break;
            default: Console.WriteLine("? unknown command " + a[0]); break;
        }
    }

    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
    static KeyCode Key(string s) { return (KeyCode)Enum.Parse(typeof(KeyCode), s, true); }

    static void Frames(int n)
    {
        for (int i = 0; i < n && !PlayerLoop.quitRequested; i++) PlayerLoop.Frame();
    }

    static void Click(int button)
    {
        Input.SetMouseButton(button, true);
        Frames(1);
        Input.SetMouseButton(button, false);
        Frames(Settle);
    }

    // Presses at the first world point and moves to the second over Settle frames before the
    // release, as a hand's drag does, so that what the press starts has settled first.
    public static void Drag(float x0, float y0, float x1, float y1)
    {
        Point(x0, y0);
        Input.SetMouseButton(0, true);
        Frames(1);
        for (int i = 1; i <= Settle; i++)
        {
            Point(x0 + (x1 - x0) * i / Settle, y0 + (y1 - y0) * i / Settle);
            Frames(1);
        }
        Input.SetMouseButton(0, false);
        Frames(Settle);
    }

    // Moves the pointer to the screen point of a world point; the next frame sends OnMouseExit /
    // OnMouseEnter.
    public static void Point(float x, float y) { Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0)); }

    // An object path: the first name is an active scene object, the rest its children.
    static GameObject Find(string path)
    {
        int slash = path.IndexOf('/');
        GameObject go = GameObject.Find(slash < 0 ? path : path.Substring(0, slash));
        Transform t = go == null ? null : slash < 0 ? go.transform : go.transform.Find(path.Substring(slash + 1));
        if (t == null) throw new ArgumentException("no active object " + path);
        return t.gameObject;
    }

    // What a prefab's button wires: the public handler on the first active component of that class.
    static void Call(string target, string arg)
    {
        int dot = target.LastIndexOf('.');
        string type = target.Substring(0, dot), name = target.Substring(dot + 1);
        Component c = PlayerLoop.ActiveObjects().SelectMany(go => go.GetComponents<Component>()).FirstOrDefault(x => x.GetType().Name == type);
        if (c == null) throw new ArgumentException("no active " + type);
        MethodInfo m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == name && x.GetParameters().Length == (arg == null ? 0 : 1));
        if (m == null) throw new ArgumentException("no public " + name + " with " + (arg == null ? "no argument" : "one argument"));
        object[] args = arg == null ? null : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
        try { m.Invoke(c, args); }
        catch (TargetInvocationException e) { UnityEngine.Debug.LogException(e.InnerException); }
    }

    // Types into a field, picks a dropdown entry or turns a toggle on/off; a toggle fires its
    // listeners. A prefab part not yet asked for is a toggle when the value is on or off.
    static void Set(GameObject go, string value)
    {
        bool on = value == "on", off = value == "off";
        Toggle toggle = go.GetComponents<Toggle>().FirstOrDefault() ?? (on || off ? go.GetComponent<Toggle>() : null);
        Dropdown dropdown = go.GetComponents<Dropdown>().FirstOrDefault();
        InputField field = go.GetComponents<InputField>().FirstOrDefault();
        if (toggle != null && (on || off)) toggle.isOn = on;
        else if (dropdown != null) dropdown.value = int.Parse(value);
        else if (field != null) field.text = value;
        else throw new ArgumentException("no toggle (on/off), dropdown or input field on " + go.name);
    }

    // A click on a UI object: its button's listeners and pointer click handlers.
    public static void Press(GameObject go)
    {
        foreach (Button b in go.GetComponents<Button>()) b.onClick.Invoke();
        foreach (IPointerClickHandler h in go.GetComponents<IPointerClickHandler>()) h.OnPointerClick(new PointerEventData());
    }

    // The pointer moves onto a UI object (none: off the UI). A prefab part with no pointer handler
    // is one of the rule names that carry a TipView.
    static void Hover(GameObject go)
    {
        if (pointed != null) foreach (IPointerExitHandler h in pointed.GetComponents<IPointerExitHandler>()) h.OnPointerExit(new PointerEventData());
        pointed = go;
        if (go != null && go.GetComponents<IPointerEnterHandler>().Length == 0) go.GetComponent<TipView>();
        Frames(1);
        if (go != null) foreach (IPointerEnterHandler h in go.GetComponents<IPointerEnterHandler>()) h.OnPointerEnter(new PointerEventData());
        Frames(Settle);
    }

    static void Show()
    {
        GameContext game = Contexts.sharedInstance.game;
        Console.WriteLine("state " + (game.hasState ? game.state.value.ToString() : "-") + ", netState " + (game.hasNetState ? game.netState.value.ToString() : "-"));
        foreach (string line in PlayerLoop.Describe()) Console.WriteLine(line);
        foreach (string line in GUI.Drawn()) Console.WriteLine(line);
    }
}
