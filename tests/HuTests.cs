using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;
using static Scene;

// Hu checks through HuService under the rules set.json gives ParamService (jobs 29-33),
// the hu prompt in a practice hand, mainController's deal (job 41), message 0 (job 2).
// Tiles: 0-8, 9-17, 18-26 the suits, 27-33 honours, 34-41 flowers.
public class HuTests
{
    // The scene on a temp set.json with `set` merged in, and the game's copy of the cai rule taken
    // from it as a hand's start takes it (CaiService.set_cai).
    static void Rules(string set)
    {
        Scene.Start(p =>
        {
            JObject j = JObject.Parse(File.ReadAllText(p));
            j.Merge(JObject.Parse(set));
            File.WriteAllText(p, j.ToString());
        });
        CaiService.Instance.set_cai(null);
    }

    // A practice hand with east as dealer and a wall tile as break point: the start hands are
    // dealt and east has drawn.
    static void Hand(Action<JObject> edit = null)
    {
        Dealer(edit);
        ClickOn(Cards(ConstData.OWNER_GAME_DESK)[10]);
        Scene.Frames(10);
    }

    static int[] Tiles(string s) { return s.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray(); }

    const string Complete = "0 1 2 3 4 5 6 7 8 10 10 10 27 27";
    const string Pairs7 = "0 0 2 2 5 5 9 9 12 12 27 27 31 31";
    const string Lan13 = "0 3 6 10 13 16 20 23 27 28 29 30 31 32";
    const string Cai33 = "CaiSet:{CaiOn:1,CaiType:0,CaiOne:34}";

    [Theory]
    [InlineData(Complete, "{}", true)]
    [InlineData("0 1 2 3 4 5 6 7 8 10 11 13 27 27", "{}", false)]
    [InlineData(Complete, "{HuRule:{PingHu:0}}", false)]
    [InlineData(Complete, "{HuRule:{Jang258:1}}", false)]
    [InlineData("0 1 2 3 4 5 6 7 8 10 10 10 4 4", "{HuRule:{Jang258:1}}", true)]
    [InlineData("0 1 2 3 4 5 9 10 11 20 20 20 27 27", "{HuRule:{QueOne:1}}", false)]
    [InlineData("0 1 2 3 4 5 6 7 8 34 35 36 27 27", "{PonRule:{HuaPeng:1}}", true)]
    [InlineData(Pairs7, "{}", false)]
    [InlineData(Pairs7, "{HuRule:{SevenHu:1}}", true)]
    [InlineData(Lan13, "{}", false)]
    [InlineData(Lan13, "{HuRule:{ThirteenHu:1}}", true)]
    [InlineData("0 1 2 3 4 5 6 7 8 10 10 10 27 33", "{}", false)]
    [InlineData("0 1 2 3 4 5 6 7 8 10 10 10 27 33", "{" + Cai33 + "}", true)]
    [InlineData("0 0 2 2 5 5 9 9 12 12 27 27 31 33", "{HuRule:{SevenHu:1}," + Cai33 + "}", true)]
    [InlineData("0 1 2 3 4 5 6 7 8 10 10 10 27 33", "{HuRule:{Jang258:1}," + Cai33 + "}", false)]
    [InlineData("0 5 21 21 33", "{" + Cai33 + "}", false)]
    public void CheckHuFollowsTheRules(string hand, string set, bool hu)
    {
        Rules(set);
        int[] cards = Tiles(hand);
        Assert.Equal(hu, HuService.Instance.Check_Hu(cards, cards.Length));
    }

    // A full hand is typed by Check_Hu (gou[0]); one with melds out by get_hu_type with its melds,
    // as MsgService.Check_Good_Hu does. 0: none of the allowed types.
    [Theory]
    [InlineData("0 0 0 1 2 3 4 5 6 7 7 7 8", 8, "", "35", 3)]
    [InlineData("0 0 0 9 9 9 27 27 27 31 31 31 4", 4, "", "35", 5)]
    [InlineData("0 1 2 3 4 5 6 7 8 10 10 10 27", 27, "", "35", 0)]
    [InlineData("0 1 2 3 4 10 11 12 27 27", 5, "5 5 5", "7B", 11)]
    public void TypedWinsAreThoseEatHuTypeAllows(string hand, int out_card, string pengs, string types, int type)
    {
        Rules("{HuRule:{EatHu:2,EatHuType:'" + types + "'}}");
        int[] h = Tiles(hand), p = Tiles(pengs), allowed = ParamService.Instance.Get_HU_Type();
        int[] gou = new int[2];
        Assert.True(HuService.Instance.Check_Hu(h, h.Length, out_card, gou, allowed));
        Assert.Equal(type, p.Length == 0 ? gou[0] : HuService.Instance.get_hu_type(h, h.Length, p, p.Length, out_card, allowed, allowed.Length));
    }

    // Win on a discard on (EatHu 1): south's hand waits on 27, east discards its draw made a 27.
    [Fact]
    public void DiscardThatCompletesAHandRaisesTheHuPrompt()
    {
        Hand(j => j["HuRule"]["EatHu"] = 1);
        int[] south = Tiles("0 1 2 3 4 5 9 10 11 18 19 20 27");
        GameEntity[] hand = Cards(ConstData.OWNER_GAME_PLAYER_2);
        for (int i = 0; i < south.Length; i++) hand[i].ReplaceID(south[i]);
        GameEntity drawn = Cards(ConstData.OWNER_TOUCH_PLAYER_1).Single();
        drawn.ReplaceID(27);
        ClickOn(drawn);
        Scene.Frames(5);
        Assert.Equal(ConstData.GAME_STATE_OUT_MSG, game.state.value);
        Assert.Contains(game.GetEntities(), e => e.hasType && e.type.value == ConstData.TYPE_MSG && e.iD.value == ConstData.MSG_HU && e.iD1.value == 1);
    }

    [Fact]
    public void MainControllerDealsThePracticeWall()
    {
        Scene.Start();
        new GameObject("main").AddComponent<mainController>();
        Scene.Frames(2);
        Assert.Equal(ParamService.Instance.Get_Card_cnt(), Cards(ConstData.OWNER_GAME_DESK).Length);
        Assert.Equal(ConstData.GAME_STATE_SELECT_ZHU, game.state.value);
    }

    [DllImport("libc")] static extern int open(string path, int flags);
    [DllImport("libc")] static extern int dup(int fd);
    [DllImport("libc")] static extern int dup2(int fd, int fd2);
    [DllImport("libc")] static extern int close(int fd);

    // What native code (the user32 stand-in) prints on standard output while `action` runs.
    static string Printed(Action action)
    {
        string file = Path.GetTempFileName();
        int saved = dup(1), to = open(file, 1); // O_WRONLY
        dup2(to, 1);
        try { action(); }
        finally { dup2(saved, 1); close(to); close(saved); }
        return File.ReadAllText(file);
    }

    // Job 35: the pointer goes onto the tile just drawn (window coordinates count down).
    [Fact]
    public void TheDrawnTileGetsThePointer()
    {
        string printed = Printed(() => Hand());
        GameEntity drawn = Cards(ConstData.OWNER_TOUCH_PLAYER_1).Single();
        Vector3 at = Camera.main.WorldToScreenPoint(new Vector3(drawn.position.value.x, drawn.position.value.y, 10));
        Assert.Contains("[user32] SetCursorPos(" + (int)at.x + ", " + (Screen.height - (int)at.y) + ")", printed);
    }

    // Job 2: the start screen's game button with no product ID in set.json shows message 0.
    [Fact]
    public void GameClickWithoutProductIdShowsMessage0()
    {
        Scene.Start();
        string printed = Printed(() => Scene.View<Main>().OnGameclick());
        Assert.Contains("[user32] MessageBoxW 提示: 产品ID或激活码无效", printed);
        Assert.Equal(0, game.netState.value);
    }
}
