using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;

public class ToolbarExplore
{
    readonly ITestOutputHelper o;
    public ToolbarExplore(ITestOutputHelper o) { this.o = o; }
    static GameContext G { get { return Scene.game; } }
    void D(string tag)
    {
        o.WriteLine("== " + tag + " state " + G.state.value + " net " + G.netState.value + " state1 " + G.GetEntities().First(e => e.hasState1).state1.value);
        foreach (var g in G.GetEntities().Where(e => e.hasCardOwner && e.hasType && e.type.value == 0).GroupBy(e => e.cardOwner.value).OrderBy(g => g.Key)) o.WriteLine("  owner " + g.Key + ": " + g.Count());
        o.WriteLine("  assets " + string.Join(",", G.GetEntities().Where(e => e.hasAsset && !(e.hasType && e.type.value == 0)).GroupBy(e => e.asset.value).Select(g => g.Key + "x" + g.Count())));
        //o.WriteLine("  views: " + string.Join(",", PlayerLoop.ActiveObjects().Where(g => g.transform.parent != null && g.transform.parent.parent == null).Select(g => g.name).Distinct()));
    }
    static void Start(Action<JObject> edit = null)
    {
        Scene.Start(p =>
        {
            JObject j = JObject.Parse(File.ReadAllText(p));
            j["Product"]["ID"] = "eee00001"; j["Product"]["ACT"] = "x";
            if (edit != null) edit(j);
            File.WriteAllText(p, j.ToString());
        });
        G.ReplaceNetState(12);
        Scene.Frames(2);
    }
    static void Click(GameEntity e) { Scene.Click(new Vector3(e.position.value.x, e.position.value.y, 0)); }
    static GameEntity[] Wall() { return G.GetEntities().Where(e => e.hasType && e.type.value == 0 && e.cardOwner.value == 1 && e.hasPosition).ToArray(); }
    static void Deal()
    {
        Scene.View<GameBtnSetView>().Exercise_Click();
        Scene.Frames(3);
        Click(G.GetEntities().First(e => e.hasType && e.type.value == 1 && e.hasPosition));
        Scene.Frames(2);
    }

    [Fact]
    public void EndExit()
    {
        Start();
        D("game");
        Deal();
        D("dealt");
        Scene.View<GameBtnSetView>().End_Click();
        Scene.Frames(2);
        D("end");
        Deal();
        Scene.View<GameBtnSetView>().Exit_Click();
        Scene.Frames(2);
        D("exit");
        o.WriteLine("main " + (Scene.View<Main>() != null));
    }

    [Fact]
    public void GameSet()
    {
        Start();
        Deal();
        var b = Scene.View<GameBtnSetView>();
        b.Set_Click();
        Scene.Frames(2);
        D("set");
        var v = Scene.View<GameSetView>();
        o.WriteLine("setview " + (v != null));
        v.OnNoHua_Click();
        Scene.Frames(2);
        D("hua");
        var h = Scene.View<GameHuaView>();
        o.WriteLine("huaview " + (h != null));
        h.OnWan1_Click();
        h.transform.Find("HuaEnable").GetComponent<Toggle>().isOn = true;
        h.OnCancel_Click();
        Scene.Frames(2);
        D("hua closed");
        v.transform.Find("DropdownCnt").GetComponent<Dropdown>().value = 1;
        v.OnOk_Click();
        Scene.Frames(2);
        D("ok");
        o.WriteLine(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "set.json")));
    }

    [Fact]
    public void Cai()
    {
        Start();
        Deal();
        Scene.View<GameBtnSetView>().Cai_Set_Click();
        Scene.Frames(2);
        D("cai");
        var v = Scene.View<CaiSetView>();
        o.WriteLine("caiview " + (v != null));
        v.transform.Find("CaiEnable").GetComponent<Toggle>().isOn = true;
        var s = v.transform.Find("OneTwoCaiSelGrp/wan5").GetComponent<CaiSel>();
        s.Click();
        v.OnCaiClick("wan5", s);
        v.Save_Click();
        Scene.Frames(2);
        D("saved");
        o.WriteLine(JObject.Parse(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "set.json")))["CaiSet"].ToString());
    }

    [Fact]
    public void Guo()
    {
        Start();
        Deal();
        Scene.View<GameBtnSetView>().Guo_Click();
        Scene.Frames(2);
        D("guo");
        var v = Scene.View<GuoView>();
        o.WriteLine("guoview " + (v != null));
        var cards = PlayerLoop.ActiveObjects().SelectMany(g => g.GetComponents<GuoCardView>()).ToArray();
        o.WriteLine("guo cards " + cards.Length);
        v.g_dongdrop.value = 1;
        v.AllDongGuo();
        Scene.Frames(2);
        D("all dong");
        v.OnBackClick();
        Scene.Frames(2);
        D("back");
        v.Exit_Click();
        Scene.Frames(4);
        D("ok");
    }

    [Fact]
    public void Rotate()
    {
        Start();
        Deal();
        var w = Wall().OrderBy(e => e.iD2.value).Select(e => e.screenDir.value).ToArray();
        Scene.View<GameBtnSetView>().Rotate_Click();
        Scene.Frames(4);
        D("rotate");
        var w2 = Wall().OrderBy(e => e.iD2.value).Select(e => e.screenDir.value).ToArray();
        o.WriteLine("dirs " + string.Join("", w.Take(40)) + " -> " + string.Join("", w2.Take(40)));
    }

    [Fact]
    public void Hand()
    {
        Start();
        Deal();
        Click(Wall()[10]);
        Scene.Frames(10);
        D("hand");
        Scene.Frames(30);
        D("hand+30");
        foreach (var e in G.GetEntities().Where(e => e.hasCardOwner && e.cardOwner.value >= 7 && e.cardOwner.value <= 10)) o.WriteLine("touch " + e.iD.value + " sort " + e.isCardSort + " id1 " + e.iD1.value);
        var b = Scene.View<GameBtnSetView>();
        b.transform.Find("DropdownMa").GetComponent<Dropdown>().value = 1;
        b.Ma_Color_Click();
        Scene.Frames(5);
        D("ma");
        o.WriteLine("ma shown " + PlayerLoop.ActiveObjects().Count(g => g.name == "ma"));
        b.OnBack_Click();
        Scene.Frames(5);
        D("back");
        b.OnRest_Click();
        Scene.Frames(5);
        D("reset");
        b.AIOut_Click();
        Scene.Frames(1);
    }

    [Fact]
    public void EveryCai()
    {
        Start(j => { j["CaiSet"]["CaiOn"] = 1; j["CaiSet"]["CaiType"] = 6; });
        Deal();
        Click(Wall()[10]);
        Scene.Frames(10);
        D("every");
        var v = Scene.View<EveryCaiSetView>();
        o.WriteLine("every view " + (v != null));
        Scene.View<GameBtnSetView>().Set_Click();
        Scene.View<GameBtnSetView>().Cai_Set_Click();
        Scene.Frames(1);
        D("after set clicks");
        var s = v.transform.Find("OneTwoCaiSelGrp/wan5").GetComponent<CaiSel>();
        s.Click();
        v.OnCaiClick("wan5", s);
        v.Exit_Click();
        Scene.Frames(10);
        D("picked");
        int[] c = new int[2];
        int n = ParamService.Instance.Get_Cai(c);
        o.WriteLine("cai " + n + " " + c[0] + " enable " + ParamService.Instance.Cai_Enable());
    }
}
