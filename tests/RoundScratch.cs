using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class RoundScratch
{
    readonly ITestOutputHelper o;
    public RoundScratch(ITestOutputHelper o) { this.o = o; }
    static GameContext G { get { return Scene.game; } }
    void D(string tag)
    {
        o.WriteLine("== " + tag + " state " + G.state.value + " cur " + (G.hasCurPlayer ? G.curPlayer.player_id.ToString() : "-") + " pos " + (G.hasTouchPos ? G.touchPos.cur_pos.ToString() : "-"));
        foreach (var g in G.GetEntities().Where(e => e.hasCardOwner && e.hasType && e.type.value == 0).GroupBy(e => e.cardOwner.value).OrderBy(g => g.Key)) o.WriteLine("  owner " + g.Key + ": " + g.Count() + " [" + string.Join(",", g.Select(e => e.iD.value)) + "]");
        foreach (var e in G.GetEntities().Where(e => e.hasType && e.type.value != 0)) o.WriteLine("  ent type " + e.type.value + " id " + (e.hasID ? e.iD.value : -1) + " id1 " + (e.hasID1 ? e.iD1.value : -1) + " asset " + (e.hasAsset ? e.asset.value : "") + " sel " + e.isSel);
        foreach (var e in G.GetEntities().Where(e => !e.hasType && e.hasAsset)) o.WriteLine("  asset " + e.asset.value + " id " + (e.hasID ? e.iD.value : -1));
    }
    static void Start(Action<JObject> edit)
    {
        Scene.Start(p =>
        {
            JObject j = JObject.Parse(File.ReadAllText(p));
            j["Product"]["ID"] = "eee00001"; j["Product"]["ACT"] = "x";
            if (edit != null) edit(j);
            File.WriteAllText(p, j.ToString());
        });
        ParamService.TSet s = ParamService.Instance.Get_Set(), f = DataSetService.Instance.Read_all();
        foreach (var fi in typeof(ParamService.TSet).GetFields()) fi.SetValue(s, fi.GetValue(f));
        G.ReplaceNetState(12);
        Scene.Frames(2);
        Scene.View<GameBtnSetView>().Exercise_Click();
        Scene.Frames(3);
        var zhu = G.GetEntities().First(e => e.hasType && e.type.value == 1 && e.hasPosition);
        Click(zhu);
        Scene.Frames(2);
    }
    static void Click(GameEntity e) { Scene.Click(new Vector3(e.position.value.x, e.position.value.y, 0)); }
    static GameEntity[] Wall() { return G.GetEntities().Where(e => e.hasType && e.type.value == 0 && e.cardOwner.value == 1 && e.hasPosition).ToArray(); }

    [Fact]
    public void Trace()
    {
        Start(null);
        Click(Wall()[10]);
        for (int k = 0; k < 8; k++) { Scene.Frames(1); o.WriteLine("frame " + k + " state " + G.state.value + " hand0 " + G.GetEntities().Count(e => e.hasType && e.type.value == 0 && e.cardOwner.value == 3) + " touch " + G.GetEntities().Count(e => e.hasType && e.type.value == 0 && e.cardOwner.value == 7) + " state1 " + G.GetEntities().First(e => e.hasState1).state1.value + " sort7 " + string.Join(",", G.GetEntities().Where(e => e.hasType && e.type.value == 0 && e.cardOwner.value == 7).Select(e => e.isCardSort + "@" + (e.hasPosition ? e.position.value.x + "" : "-")))); }
    }
    [Fact]
    public void EveryJumpV()
    {
        Start(j => { j["ZhuaRule"]["Jump"] = 3; });
        Click(Wall()[10]);
        Scene.Frames(5);
        D("jump");
        var v = Scene.View<EverJumpView>();
        o.WriteLine("view " + (v != null));
        v.transform.Find("JumpHorizontal").GetComponent<UnityEngine.UI.Toggle>().isOn = true;
        v.OnOk_Click();
        Scene.Frames(5);
        D("after ok");
    }
    [Fact]
    public void Head2V()
    {
        Start(j => { j["ZhuaRule"]["ZhuaType"] = 1; });
        Click(Wall()[10]);
        Scene.Frames(3);
        D("head2 pos");
        o.WriteLine("view " + (Scene.View<Head2View>() != null));
        var w = Wall();
        foreach (var e in w.Take(30)) o.WriteLine("  w " + e.screenDir.value + "/" + e.iD1.value + " @" + e.position.value.x + "," + e.position.value.y + " id " + e.iD.value);
        Click(w[3]);
        D("head2 click");
        Scene.Frames(8);
        D("+8");
    }
    [Fact]
    public void AnyV()
    {
        Start(j => { j["ZhuaRule"]["ZhuaType"] = 2; });
        Click(Wall()[10]);
        Scene.Frames(3);
        D("any");
        for (int k = 0; k < 30 && G.state.value == 68; k++) { var w = Wall(); Click(w[k % 4 * 9]); Scene.Frames(1); }
        D("pairs");
        Scene.Frames(8);
        D("+8");
    }
    [Theory]
    [InlineData(0, 0)]
    [InlineData(3, 0)]
    [InlineData(1, 0)]
    [InlineData(2, 0)]
    [InlineData(0, 3)]
    public void Variants(int zhua, int jump)
    {
        Start(j => { j["ZhuaRule"]["ZhuaType"] = zhua; j["ZhuaRule"]["Jump"] = jump; });
        D("zhu chosen");
        var w = Wall();
        foreach (var e in w.Take(40)) o.WriteLine("  w " + e.screenDir.value + "/" + e.iD1.value + " @" + e.position.value.x + "," + e.position.value.y + " id " + e.iD.value);
        Click(w[10]);
        foreach (var e in w.Where(e => e.isSel)) o.WriteLine("  selected " + e.screenDir.value + "/" + e.iD1.value);
        D("wall click");
        Scene.Frames(5);
        D("+5");
        foreach (var e in w.Where(e => e.cardOwner.value != 1).Take(60)) o.WriteLine("  dealt " + e.screenDir.value + "/" + e.iD1.value + " -> " + e.cardOwner.value);
    }
}
