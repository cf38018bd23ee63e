// Test helper: the scene the player builds, on fresh shared contexts, with StreamingAssets in a
// temp copy, run frame by frame through the stand-in's player loop.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Scene
{
    public static GameContext game { get { return Contexts.sharedInstance.game; } }

    // Destroys the last test's scene, gives fresh contexts and a temp StreamingAssets, and builds
    // the player's scene objects; `edit` may change set.json first.
    public static void Start(Action<string> edit = null)
    {
        foreach (GameObject go in PlayerLoop.ActiveObjects().Where(g => g.transform.parent == null).ToArray())
        {
            go.SetActive(false);
            UnityEngine.Object.Destroy(go);
        }
        PlayerLoop.Frame();
        for (int b = 0; b < 3; b++) Input.SetMouseButton(b, false);
        Contexts.sharedInstance = new Contexts();
        string dir = Path.Combine(Path.GetTempPath(), "flow-" + Guid.NewGuid().ToString("N"), "StreamingAssets");
        Directory.CreateDirectory(dir);
        foreach (string f in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StreamingAssets")))
            File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
        Application.streamingAssetsPath = dir;
        // ParamService keeps the set.json it first read: a fresh process reads this copy.
        typeof(ParamService).GetField("_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        if (edit != null) edit(Path.Combine(dir, "set.json"));
        Player.BuildScene();
        Frames(1);
    }

    public static void Frames(int n) { for (int i = 0; i < n; i++) PlayerLoop.Frame(); }

    // The active view of a class, as a prefab's button would reach it.
    public static T View<T>() where T : Component
    {
        return PlayerLoop.ActiveObjects().SelectMany(g => g.GetComponents<T>()).FirstOrDefault();
    }

    // A left click at a world point, read by InputController/InputSystem.
    public static void Click(Vector3 p)
    {
        Input.mousePosition = p;
        Input.SetMouseButton(0, true);
        Frames(1);
        Input.SetMouseButton(0, false);
        Frames(1);
    }
}
