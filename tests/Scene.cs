// Test helper: the scene the player builds, on fresh shared contexts, with StreamingAssets in a
// temp copy, run frame by frame through the stand-in's player loop.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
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
        // ParamService keeps the set.json it first read, CardPosService the desk's last turn: a
        // fresh process reads this copy with the desk unturned.
        foreach (Type service in new[] { typeof(ParamService), typeof(CardPosService) })
            service.GetField("_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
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
        Player.Point(p.x, p.y);
        Input.SetMouseButton(0, true);
        Frames(1);
        Input.SetMouseButton(0, false);
        Frames(1);
    }

    public static void ClickOn(GameEntity e) { Click(new Vector3(e.position.value.x, e.position.value.y, 0)); }

    // The card entities of one owner (ConstData.OWNER_*).
    public static GameEntity[] Cards(int owner)
    {
        return game.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.hasCardOwner && e.cardOwner.value == owner).ToArray();
    }

    // The game screen of a trial ID, with set.json's rules edited, after the licence verdict
    // (netState 12, forced here as the licence stand-in always refuses).
    public static void GameScreen(Action<JObject> edit = null)
    {
        Start(p =>
        {
            JObject j = JObject.Parse(File.ReadAllText(p));
            j["Product"]["ID"] = "eee00001";
            j["Product"]["ACT"] = "x";
            if (edit != null) edit(j);
            File.WriteAllText(p, j.ToString());
        });
        game.ReplaceNetState(ConstData.GAME_STATE_NET_CHECK_PRODUCT_OK);
        Frames(2);
    }

    // The practice wall by the Exercise button: the dealer choice is next (state 5).
    public static void Exercise(Action<JObject> edit = null)
    {
        GameScreen(edit);
        View<GameBtnSetView>().Exercise_Click();
        Frames(2);
    }

    // The practice wall with the east marker chosen as dealer: the break point is next (state 6).
    public static void Dealer(Action<JObject> edit = null)
    {
        Exercise(edit);
        ClickOn(game.GetEntities().First(e => e.hasAsset && e.asset.value == "zhu" && e.iD.value == 0));
    }
}
