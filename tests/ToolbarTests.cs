using System;
using System.IO;
using System.Linq;
using Entitas.Unity;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;

// Jobs 15-24: the game screen's toolbar (GameBtnSetView), on the game screen a trial ID reaches
// after the licence verdict (netState 12, forced here as the licence stand-in always refuses).
public class ToolbarTests
{
    static GameContext game { get { return Scene.game; } }
    static GameBtnSetView bar { get { return Scene.View<GameBtnSetView>(); } }

    static void GameScreen(Action<JObject> edit = null)
    {
        Scene.Start(p =>
        {
            JObject j = JObject.Parse(File.ReadAllText(p));
            j["Product"]["ID"] = "eee00001";
            j["Product"]["ACT"] = "x";
            if (edit != null) edit(j);
            File.WriteAllText(p, j.ToString());
        });
        game.ReplaceNetState(ConstData.GAME_STATE_NET_CHECK_PRODUCT_OK);
        Scene.Frames(2);
    }

    // Practice wall with east chosen as dealer: the break point is next (state 6).
    static void Dealer(Action<JObject> edit = null)
    {
        GameScreen(edit);
        bar.Exercise_Click();
        Scene.Frames(2);
        ClickOn(game.GetEntities().First(e => e.hasAsset && e.asset.value == "zhu" && e.iD.value == 0));
    }

    // Break point on a wall tile: start hands dealt, the dealer has drawn.
    static void Hand(Action<JObject> edit = null)
    {
        Dealer(edit);
        ClickOn(Cards(ConstData.OWNER_GAME_DESK)[10]);
        Scene.Frames(10);
    }

    static GameEntity[] Cards(int owner)
    {
        return game.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == owner).ToArray();
    }

    static void ClickOn(GameEntity e) { Scene.Click(new Vector3(e.position.value.x, e.position.value.y, 0)); }

    static JObject Saved() { return JObject.Parse(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "set.json"))); }

    // A desk card's slot in the wall, by its deal index.
    static int[] Slots()
    {
        int[] slot = new int[ParamService.Instance.Get_Card_cnt()];
        foreach (GameEntity e in Cards(ConstData.OWNER_GAME_DESK)) slot[e.iD2.value] = CardPosService.Instance.Get_GUO_id1(e.screenDir.value, e.iD1.value);
        return slot;
    }

    [Fact]
    public void EndHandClearsTheDeskBackToWelcome()
    {
        Dealer();
        bar.End_Click();
        Scene.Frames(1);
        Assert.Equal(ConstData.GAME_STATE_GAME_WAIT, game.state.value);
        Assert.DoesNotContain(game.GetEntities(), e => e.hasType);
        Assert.Empty(GameObject.Find("GameObject").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf));
        bar.Exercise_Click();
        Scene.Frames(2);
        Assert.Equal(ConstData.GAME_STATE_SELECT_ZHU, game.state.value);
    }

    [Fact]
    public void ExitWithATrialIdGoesStraightToTheStartScreen()
    {
        Dealer();
        bar.Exit_Click();
        Scene.Frames(1);
        Assert.Equal(ConstData.GAME_STATE_MAIN, game.state.value);
        Assert.Equal(ConstData.GAME_STATE_NET_NULL, game.netState.value);
        Assert.Null(bar);
        Assert.True(Scene.View<Main>().gameObject.activeSelf);
        Assert.DoesNotContain(game.GetEntities(), e => e.hasType);
    }

    [Fact]
    public void GameSettingsSavePlayersAndFlowers()
    {
        Dealer();
        bar.Set_Click();
        Scene.Frames(2);
        GameSetView set = Scene.View<GameSetView>();
        set.OnNoHua_Click();
        Scene.Frames(2);
        GameHuaView hua = Scene.View<GameHuaView>();
        hua.OnWan1_Click();
        hua.transform.Find("HuaEnable").GetComponent<Toggle>().isOn = true;
        hua.OnCancel_Click();
        Scene.Frames(1);
        Assert.Null(Scene.View<GameHuaView>());
        set.transform.Find("DropdownCnt").GetComponent<Dropdown>().value = 1;
        set.OnOk_Click();
        Scene.Frames(1);
        Assert.Null(Scene.View<GameSetView>());
        Assert.Equal(ConstData.GAME_STATE_ZHU, game.state.value);
        JObject saved = Saved();
        Assert.Equal(1, (int)saved["ZhuaRule"]["GamePersoncnt"]);
        Assert.Equal("0", (string)saved["NoHuaSet"]["Hua"]);
        Assert.Equal(1, (int)saved["NoHuaSet"]["Enable"]);
        // Three players: the ma dropdown offers "none" and the three seats in play.
        Assert.Equal(4, bar.transform.Find("DropdownMa").GetComponent<Dropdown>().options.Count);
    }

    [Fact]
    public void WildCardSettingsAreSaved()
    {
        Dealer();
        bar.Cai_Set_Click();
        Scene.Frames(2);
        CaiSetView cai = Scene.View<CaiSetView>();
        cai.transform.Find("CaiEnable").GetComponent<Toggle>().isOn = true;
        CaiSel wan5 = cai.transform.Find("OneTwoCaiSelGrp/wan5").GetComponent<CaiSel>();
        wan5.Click();
        cai.OnCaiClick("wan5", wan5);
        cai.Save_Click();
        Scene.Frames(1);
        Assert.Null(Scene.View<CaiSetView>());
        Assert.Equal(ConstData.GAME_STATE_ZHU, game.state.value);
        Assert.Equal(1, (int)Saved()["CaiSet"]["CaiOn"]);
        Assert.Equal(5, (int)Saved()["CaiSet"]["CaiOne"]);
    }

    [Fact]
    public void WildCardIsChosenEachHand()
    {
        Hand(j => { j["CaiSet"]["CaiOn"] = 1; j["CaiSet"]["CaiType"] = 6; });
        Assert.Equal(ConstData.GAME_STATE_EVERY_CAI_SET, game.state.value);
        EveryCaiSetView every = Scene.View<EveryCaiSetView>();
        // The settings buttons wait while the hand's wild card is being chosen.
        bar.Set_Click();
        bar.Cai_Set_Click();
        Scene.Frames(1);
        Assert.Equal(ConstData.GAME_STATE_EVERY_CAI_SET, game.state.value);
        CaiSel wan5 = every.transform.Find("OneTwoCaiSelGrp/wan5").GetComponent<CaiSel>();
        wan5.Click();
        every.OnCaiClick("wan5", wan5);
        every.Exit_Click();
        Scene.Frames(10);
        Assert.Equal(ConstData.GAME_STATE_TOUCH, game.state.value);
        int[] cai = new int[2];
        Assert.Equal(1, ParamService.Instance.Get_Cai(cai));
        Assert.Equal(4, cai[0]);
    }

    [Fact]
    public void WallArrangementCutsBackResetAndOk()
    {
        Dealer();
        int[] before = Slots();
        bar.Guo_Click();
        Scene.Frames(2);
        GuoView guo = Scene.View<GuoView>();
        GameEntity[] guoCards = game.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_GUO).ToArray();
        Assert.Equal(before.Length, guoCards.Length);
        // All cut by one stack, then back.
        guo.g_dongdrop.value = 1;
        guo.AllDongGuo();
        Scene.Frames(1);
        Assert.All(guoCards, e => Assert.Equal((e.iD2.value + 2) % before.Length, e.iD1.value));
        guo.OnBackClick();
        Scene.Frames(1);
        Assert.All(guoCards, e => Assert.Equal(e.iD2.value, e.iD1.value));
        // Partial: swap two tiles by clicking them, then reset.
        Button[] buttons = PlayerLoop.ActiveObjects().SelectMany(g => g.GetComponents<Button>()).Where(b => b.GetComponent<GuoCardView>() != null).ToArray();
        GameEntity first = (GameEntity)buttons[3].gameObject.GetEntityLink().entity, second = (GameEntity)buttons[7].gameObject.GetEntityLink().entity;
        buttons[3].onClick.Invoke();
        buttons[7].onClick.Invoke();
        Scene.Frames(1);
        Assert.Equal(second.iD2.value, first.iD1.value);
        Assert.Equal(first.iD2.value, second.iD1.value);
        Assert.Equal(2, guoCards.Count(e => e.iD1.value != e.iD2.value));
        guo.OnResetClick();
        Scene.Frames(1);
        Assert.All(guoCards, e => Assert.Equal(e.iD2.value, e.iD1.value));
        // All cut again and OK: the wall itself moves on by one stack.
        guo.g_dongdrop.value = 1;
        guo.AllDongGuo();
        guo.Exit_Click();
        Scene.Frames(3);
        Assert.Null(Scene.View<GuoView>());
        Assert.Equal(ConstData.GAME_STATE_ZHU, game.state.value);
        int[] after = Slots();
        for (int i = 0; i < before.Length; i++) Assert.Equal((before[i] + 2) % before.Length, after[i]);
    }

    [Fact]
    public void RotateTurnsTheDeskAndAsksForTheDealerAgain()
    {
        Dealer();
        GameEntity[] desk = Cards(ConstData.OWNER_GAME_DESK);
        int[] dirs = desk.Select(e => e.screenDir.value).ToArray();
        bar.Rotate_Click();
        Scene.Frames(3);
        Assert.Equal(ConstData.GAME_STATE_SELECT_ZHU, game.state.value);
        for (int i = 0; i < desk.Length; i++) Assert.Equal((dirs[i] + 1) % 4, desk[i].screenDir.value);
        Assert.Equal(4, game.GetEntities().Count(e => e.hasAsset && e.asset.value == "zhu"));
    }

    [Fact]
    public void MaColourMarksTheWallTilesOfTheChosenSeat()
    {
        Hand();
        Dropdown ma = bar.transform.Find("DropdownMa").GetComponent<Dropdown>();
        ma.value = 1;
        bar.Ma_Color_Click();
        Scene.Frames(3);
        Assert.Equal(ConstData.GAME_STATE_TOUCH, game.state.value);
        Assert.Equal(0, ma.value);
        // East is the dealer and the chosen seat: four players, so faces 1, 5 and 9 (winds and
        // dragons count from 1).
        foreach (CardView v in PlayerLoop.ActiveObjects().SelectMany(g => g.GetComponents<CardView>()))
        {
            GameEntity e = (GameEntity)v.gameObject.GetEntityLink().entity;
            int id = e.iD.value, face = id <= 26 ? id % 9 + 1 : id <= 30 ? id - 26 : id - 30;
            bool marked = e.cardOwner.value == ConstData.OWNER_GAME_DESK && (face == 1 || face == 5 || face == 9);
            Assert.Equal(marked, v.transform.Find("ma").gameObject.activeSelf);
        }
    }

    // The claim prompts after a discard are passed with Space.
    static void Pass()
    {
        while (game.state.value == ConstData.GAME_STATE_OUT_MSG || game.state.value == ConstData.GAME_STATE_TOUCH_MSG)
        {
            Input.SetKey(KeyCode.Space, true);
            Scene.Frames(1);
            Input.SetKey(KeyCode.Space, false);
            Scene.Frames(10);
        }
    }

    [Theory]
    [InlineData("button")]
    [InlineData("X")]
    [InlineData("right click")]
    public void BackTakesTheDiscardBack(string how)
    {
        Hand();
        Pass();
        GameEntity tile = Cards(ConstData.OWNER_GAME_PLAYER_1)[0];
        ClickOn(tile);
        Scene.Frames(10);
        Pass();
        Assert.Equal(ConstData.OWNER_GAME_OUT, tile.cardOwner.value);
        Assert.Equal(1, game.curPlayer.player_id);
        if (how == "button") bar.OnBack_Click();
        if (how == "X") Input.SetKey(KeyCode.X, true);
        if (how == "right click") Input.SetMouseButton(1, true);
        Scene.Frames(1);
        Input.SetKey(KeyCode.X, false);
        Input.SetMouseButton(1, false);
        Scene.Frames(10);
        Assert.Equal(ConstData.OWNER_GAME_PLAYER_1, tile.cardOwner.value);
        Assert.Equal(0, game.curPlayer.player_id);
        Assert.Single(Cards(ConstData.OWNER_TOUCH_PLAYER_1));
        Assert.Equal(ConstData.GAME_STATE_TOUCH, game.state.value);
    }

    [Fact]
    public void ResetDealsTheOriginalWallAgain()
    {
        GameScreen();
        bar.Exercise_Click();
        Scene.Frames(2);
        string wall = string.Join(",", Cards(ConstData.OWNER_GAME_DESK).OrderBy(e => e.iD2.value).Select(e => e.iD.value + "@" + e.screenDir.value + "/" + e.iD1.value));
        ClickOn(game.GetEntities().First(e => e.hasAsset && e.asset.value == "zhu" && e.iD.value == 0));
        ClickOn(Cards(ConstData.OWNER_GAME_DESK)[10]);
        Scene.Frames(10);
        Pass();
        ClickOn(Cards(ConstData.OWNER_GAME_PLAYER_1)[0]);
        Scene.Frames(10);
        bar.OnRest_Click();
        Scene.Frames(3);
        Assert.Equal(ConstData.GAME_STATE_SELECT_ZHU, game.state.value);
        Assert.Equal(wall, string.Join(",", Cards(ConstData.OWNER_GAME_DESK).OrderBy(e => e.iD2.value).Select(e => e.iD.value + "@" + e.screenDir.value + "/" + e.iD1.value)));
        Assert.Equal(ParamService.Instance.Get_Card_cnt(), game.GetEntities().Count(e => e.hasType && e.type.value == ConstData.TYPE_CARD));
        Assert.Equal(4, game.GetEntities().Count(e => e.hasAsset && e.asset.value == "zhu"));
    }

    [Fact]
    public void AiOutOnlyShowsThePermissionMessage()
    {
        Hand();
        bar.AIOut_Click();
        Scene.Frames(1);
        Assert.Equal(ConstData.GAME_STATE_TOUCH, game.state.value);
    }

    // End and Exit wait while a settings popup or the wall arrangement is open.
    [Theory]
    [InlineData("Set_Click", ConstData.GAME_STATE_GAME_SET)]
    [InlineData("Cai_Set_Click", ConstData.GAME_STATE_SET_CAI)]
    [InlineData("Guo_Click", ConstData.GAME_STATE_GUO_WAIT)]
    public void EndAndExitWaitForAnOpenPopup(string open, int state)
    {
        Dealer();
        typeof(GameBtnSetView).GetMethod(open).Invoke(bar, null);
        Scene.Frames(1);
        bar.End_Click();
        bar.Exit_Click();
        Scene.Frames(1);
        Assert.Equal(state, game.state.value);
        Assert.Equal(ParamService.Instance.Get_Card_cnt(), Cards(ConstData.OWNER_GAME_DESK).Length);
    }
}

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

    static GameEntity[] Cards(int owner) { return G.GetEntities().Where(e => e.hasType && e.type.value == 0 && e.cardOwner.value == owner).ToArray(); }
    static void Pass()
    {
        for (int i = 0; i < 3 && (G.state.value == 16 || G.state.value == 31); i++)
        {
            Input.SetKey(KeyCode.Space, true); Scene.Frames(1); Input.SetKey(KeyCode.Space, false); Scene.Frames(10);
        }
    }
    [Fact]
    public void Back()
    {
        Start();
        Deal();
        Click(Wall()[10]);
        Scene.Frames(10);
        Pass();
        D("hand");
        var tile = Cards(3)[0];
        Click(tile);
        Scene.Frames(10);
        Pass();
        D("discarded owner " + tile.cardOwner.value + " cur " + G.curPlayer.player_id);
        Scene.View<GameBtnSetView>().OnBack_Click();
        Scene.Frames(10);
        D("back owner " + tile.cardOwner.value + " cur " + G.curPlayer.player_id);
        Click(tile);
        Scene.Frames(10);
        Pass();
        D("discarded2 owner " + tile.cardOwner.value + " cur " + G.curPlayer.player_id);
        Input.SetKey(KeyCode.X, true); Scene.Frames(1); Input.SetKey(KeyCode.X, false); Scene.Frames(10);
        D("X owner " + tile.cardOwner.value + " cur " + G.curPlayer.player_id);
        Click(tile);
        Scene.Frames(10);
        Pass();
        Input.SetMouseButton(1, true); Scene.Frames(1); Input.SetMouseButton(1, false); Scene.Frames(10);
        D("right owner " + tile.cardOwner.value + " cur " + G.curPlayer.player_id);
    }

    [Fact]
    public void CtrlDrag()
    {
        Start();
        Deal();
        Click(Wall()[10]);
        Scene.Frames(10);
        Pass();
        D("hand");
        var w = Wall().OrderBy(e => e.position.value.x).ToArray();
        var a = w[w.Length - 1]; var b = w[w.Length - 3];
        o.WriteLine("drag " + a.position.value.x + "," + a.position.value.y + " " + b.position.value.x + "," + b.position.value.y);
        Input.SetKey(KeyCode.LeftControl, true);
        Input.mousePosition = new Vector3(a.position.value.x + 0.01f, a.position.value.y + 0.01f, 0);
        Input.SetMouseButton(0, true); Scene.Frames(1);
        D("down");
        Scene.Frames(5);
        D("down+5");
        Input.mousePosition = new Vector3(b.position.value.x - 0.01f, b.position.value.y - 0.01f, 0);
        Scene.Frames(5);
        Input.SetMouseButton(0, false); Scene.Frames(1);
        Input.SetKey(KeyCode.LeftControl, false);
        D("dragged");
        Scene.Frames(5);
        D("dragged+5");
    }

    [Fact]
    public void BackX()
    {
        Start();
        Deal();
        Click(Wall()[10]);
        Scene.Frames(10);
        Pass();
        var tile = Cards(3)[0];
        Click(tile);
        Scene.Frames(10);
        D("discarded owner " + tile.cardOwner.value + " cur " + G.curPlayer.player_id);
        Pass();
        D("passed owner " + tile.cardOwner.value + " cur " + G.curPlayer.player_id);
        Input.SetKey(KeyCode.X, true); Scene.Frames(1);
        D("X1 owner " + tile.cardOwner.value + " cur " + G.curPlayer.player_id);
        Input.SetKey(KeyCode.X, false); Scene.Frames(10);
        D("X owner " + tile.cardOwner.value + " cur " + G.curPlayer.player_id);
    }
}
