/*
 * Drives practice mahjong hands through the game's systems, views and simulated Unity input, then
 * asserts on tile owners, faces, game state and prompt entities. Every hand starts with Dealer,
 * which applies the optional rule edits. Arrange then clicks a break point and, while the state is
 * START_SORT, swaps tile faces so the hands and next draws are known. Settle then steps frames
 * until the game waits on a player again. All helpers share the static game context and frame
 * stepper from Scene, so each test must deal before it clicks, presses keys or reads entities.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;
using Entitas.Unity;
using static Scene;

// Jobs 27 (start-hand variants), 29 (self-draw prompts), 31 (claims on a discard), 33 (wild cards),
// 34 (ma cards), 35 (forecast, arrows, ting), 36 (desk change), 37 (face correction), 39 (sounds):
// a practice hand through GameSystems, the views and the input as InputController reads it, with
// the tiles' faces arranged after the deal.
public class RoundTests
{
    /// <summary>
    /// Returns the prompt entities of one kind: entities of type TYPE_MSG whose ID is the given
    /// message constant. The array is empty when no such prompt is up, which tests check with
    /// Assert.Empty.
    /// </summary>
    static GameEntity[] Msgs(int id)
    {
        return game.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_MSG && e.iD.value == id).ToArray();
    }

    /// <summary>
    /// Holds the key down for exactly one frame and then releases it, so systems that poll input
    /// see a single press.
    /// </summary>
    static void Key(KeyCode k)
    {
        Input.SetKey(k, true);
        Scene.Frames(1);
        Input.SetKey(k, false);
    }

    /// <summary>
    /// Steps at most 40 frames and stops as soon as done returns true. It checks done before each
    /// frame, so nothing runs when the condition already holds. It never fails on timeout, so
    /// callers must assert the state afterwards.
    /// </summary>
    static void Until(Func<bool> done)
    {
        for (int i = 0; i < 40 && !done(); i++) Scene.Frames(1);
    }

    /// <summary>
    /// Waits for one of the four states in which the game waits on a player: a free draw, a prompt
    /// on the drawn tile, claim prompts on a discard, or a win. States outside this set, such as
    /// EVERY_JUMP or PENG_OUT_WAIT, are read after fixed frame counts instead, because Settle would
    /// run all 40 frames.
    /// </summary>
    static void Settle() { Until(() => game.state.value == ConstData.GAME_STATE_TOUCH || game.state.value == ConstData.GAME_STATE_TOUCH_MSG || game.state.value == ConstData.GAME_STATE_OUT_MSG || game.state.value == ConstData.GAME_STATE_HU); }

    // Gives the tiles these faces, each by swapping with a wall or hand tile of that face, so the
    // set keeps its make-up.
    static void Face(GameEntity[] tiles, int[] ids)
    {
        // Works through the tiles in array order. A tile that already has its wanted face is
        // skipped, so no swap is made for it.
        for (int i = 0; i < ids.Length; i++)
        {
            GameEntity t = tiles[i];
            if (t.iD.value == ids[i]) continue;
            // The partner must not be one of the tiles being set, so later positions are not
            // disturbed. Because && binds tighter than ||, the filter reads as wall tile or any of
            // the four hands. Example: tiles[0] is 12 and 5 is wanted; a wall 5 becomes 12 and
            // tiles[0] becomes 5, so each face count stays the same.
            GameEntity other = game.GetEntities().FirstOrDefault(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.iD.value == ids[i]
                && Array.IndexOf(tiles, e) < 0 && (e.cardOwner.value == ConstData.OWNER_GAME_DESK || e.cardOwner.value >= ConstData.OWNER_GAME_PLAYER_1 && e.cardOwner.value <= ConstData.OWNER_GAME_PLAYER_4));
            // When no partner exists, for example because every copy of the face is among the
            // tiles being set, the face is simply overwritten and the counts change.
            if (other != null) other.ReplaceID(t.iD.value);
            t.ReplaceID(ids[i]);
        }
    }

    // The wall tile the next draw takes, `ahead` draws on.
    static GameEntity NextDraw(int ahead = 0)
    {
        // Counts from the wall's start position and the current draw position, so ahead 0 is the
        // tile the next draw takes.
        return EntityService.singleton.Get_Desk_Card(game.touchPos.start_pos, game.touchPos.cur_pos + ahead);
    }

    // A normal practice hand: the break point is a wall tile; before the start hands are sorted
    // the players' hands (east dealer first) and the next draws get the given faces.
    static void Deal(Action<JObject> rules, int[] draws, params int[][] hands)
    {
        // Rules may be null; several tests deal with the default rule set.
        Dealer(rules);
        Arrange(draws, hands);
    }

    static void Arrange(int[] draws, params int[][] hands)
    {
        // The eleventh wall tile is the break point, the same click the start-hand tests use to
        // begin the deal.
        ClickOn(Cards(ConstData.OWNER_GAME_DESK)[10]);
        // The assertion turns a missed START_SORT into a failure here, instead of a confusing face
        // mismatch later.
        Until(() => game.state.value == ConstData.GAME_STATE_START_SORT);
        Assert.Equal(ConstData.GAME_STATE_START_SORT, game.state.value);
        GameEntity[] all = new GameEntity[0];
        int[] ids = new int[0];
        // Only the first hands[p].Length tiles of player p are set. Seats after the last given
        // hand keep their dealt faces, so Deal(null, draws, East) sets east alone.
        for (int p = 0; p < hands.Length; p++)
        {
            all = all.Concat(Cards(ConstData.OWNER_GAME_PLAYER_1 + p).Take(hands[p].Length)).ToArray();
            ids = ids.Concat(hands[p]).ToArray();
        }
        // draws[0] is the dealer's own first draw and draws[1] the draw after it. With {5, 33},
        // east draws a 5 and the next player a 33.
        for (int d = 0; d < draws.Length; d++) all = all.Concat(new[] { NextDraw(d) }).ToArray();
        // ids is built in the same order as all, so position i of each names the same tile.
        Face(all, ids.Concat(draws).ToArray());
        // Lets the sort and the dealer's draw finish until east has a drawn tile, with or without
        // a prompt.
        Settle();
    }

    /// <summary>
    /// Clicking a hand tile or the drawn tile on the player's turn discards it; the tests then see
    /// OWNER_GAME_OUT.
    /// </summary>
    static void Discard(GameEntity tile) { ClickOn(tile); Settle(); }

    /// <summary>
    /// The press usually starts from TOUCH_MSG or OUT_MSG, which Settle already accepts. The extra
    /// frame lets the state move on first, or Settle would return at once.
    /// </summary>
    static void Press(KeyCode k) { Key(k); Scene.Frames(1); Settle(); }

    static GameEntity[] Dealt(int player) { return Cards(ConstData.OWNER_GAME_PLAYER_1 + player); }

    /// <summary>
    /// The faces are sorted, so assertions compare them as a multiset whatever order the hand is
    /// laid in.
    /// </summary>
    static int[] Faces(int owner) { return Cards(owner).Select(e => e.iD.value).OrderBy(i => i).ToArray(); }

    // Hands in which no tile but the ones a test names can be claimed: east waits on 27.
    static readonly int[] East = { 9, 9, 9, 10, 10, 10, 16, 16, 16, 17, 17, 17, 27 };
    /// <summary>
    /// Holds 1 and 2, so a 0 from east can be chi'd by south (ChiByKeySThenDiscard).
    /// </summary>
    static readonly int[] South = { 1, 2, 18, 18, 18, 19, 19, 19, 20, 20, 30, 31, 32 };
    /// <summary>
    /// Holds a pair of 3s, so a discarded 3 gives west a peng.
    /// </summary>
    static readonly int[] West = { 3, 3, 21, 21, 21, 22, 22, 22, 23, 23, 30, 31, 33 };
    /// <summary>
    /// Holds three 4s, so a discarded 4 gives north a kong.
    /// </summary>
    static readonly int[] North = { 4, 4, 4, 24, 24, 24, 25, 25, 25, 26, 30, 32, 33 };

    // ---- Job 27: start-hand variants (ZhuaRule.ZhuaType / Jump), through CreateStartHandSystem
    // and StartHandService.

    static void AllDealt()
    {
        // This is the end state every start-hand variant must reach: four hands of 13, one drawn
        // tile for the dealer, and the turn with player 0.
        for (int p = 0; p < 4; p++) Assert.Equal(13, Dealt(p).Length);
        Assert.Single(Cards(ConstData.OWNER_TOUCH_PLAYER_1));
        Assert.Equal(0, game.curPlayer.player_id);
    }

    [Fact]
    public void Zhu14Xian13DealsFromTheBreakPoint()
    {
        Dealer(j => j["ZhuaRule"]["ZhuaType"] = 3);
        ClickOn(Cards(ConstData.OWNER_GAME_DESK)[10]);
        Settle();
        AllDealt();
    }

    // Job 27 by a ruler number: Text n of the bottom ruler is the n-th stack, whose two tiles the
    // dealer takes first.
    [Fact]
    public void RulerNumberChoosesTheBreakPoint()
    {
        Dealer();
        // Integer division pairs slots: iD1 4 and 5 both give 4, so these are the two tiles of the
        // fifth bottom stack, the one Text5 names.
        GameEntity[] stack = Cards(ConstData.OWNER_GAME_DESK).Where(e => e.screenDir.value == ConstData.SCREEN_BOTTOM && e.iD1.value / 2 == 4).ToArray();
        Player.Press(Scene.View<GameBtnSetView>().transform.Find("Bottom_Ruler/Text5").gameObject);
        Settle();
        AllDealt();
        // Both tiles of that stack end up in east's hand, which shows the break point followed the
        // ruler.
        Assert.All(stack, e => Assert.Equal(ConstData.OWNER_GAME_PLAYER_1, e.cardOwner.value));
    }

    [Fact]
    public void EveryJumpAsksForTheJump()
    {
        Dealer(j => j["ZhuaRule"]["Jump"] = 3);
        ClickOn(Cards(ConstData.OWNER_GAME_DESK)[10]);
        // A fixed three frames are used because EVERY_JUMP is not a Settle state and the game
        // holds there until the view is answered.
        Scene.Frames(3);
        Assert.Equal(ConstData.GAME_STATE_EVERY_JUMP, game.state.value);
        EverJumpView jump = Scene.View<EverJumpView>();
        // The horizontal jump toggle is chosen before OK, so the view's OK handler reads a set
        // choice.
        jump.transform.Find("JumpHorizontal").GetComponent<UnityEngine.UI.Toggle>().isOn = true;
        jump.OnOk_Click();
        Settle();
        AllDealt();
        Assert.Null(Scene.View<EverJumpView>());
    }

    [Fact]
    public void Head2SetsTheHeadsAsideThenDeals()
    {
        Dealer(j => j["ZhuaRule"]["ZhuaType"] = 1);
        ClickOn(Cards(ConstData.OWNER_GAME_DESK)[10]);
        Scene.Frames(3);
        Assert.Equal(ConstData.GAME_STATE_HEAD2_POS, game.state.value);
        Assert.NotNull(Scene.View<Head2View>());
        // The heads are four groups of 12 tiles, held under the consecutive owners DESK_HEAD2_1 to
        // DESK_HEAD2_4.
        for (int p = 0; p < 4; p++) Assert.Equal(12, Cards(ConstData.OWNER_GAME_DESK_HEAD2_1 + p).Length);
        // The second click, on wall tile 30, picks where the deal itself starts.
        ClickOn(Cards(ConstData.OWNER_GAME_DESK)[30]);
        Settle();
        AllDealt();
        Assert.Null(Scene.View<Head2View>());
    }

    [Fact]
    public void Head2WithEveryJumpAsksForTheJumpAfterTheHeads()
    {
        Dealer(j => { j["ZhuaRule"]["ZhuaType"] = 1; j["ZhuaRule"]["Jump"] = 3; });
        ClickOn(Cards(ConstData.OWNER_GAME_DESK)[10]);
        Scene.Frames(3);
        ClickOn(Cards(ConstData.OWNER_GAME_DESK)[30]);
        Scene.Frames(3);
        // The jump is asked in its own state, reached only after the heads are set aside.
        Assert.Equal(ConstData.GAME_STATE_HEAD2_EVERY_JUMP, game.state.value);
        Scene.View<EverJumpView>().OnOk_Click();
        Settle();
        AllDealt();
    }

    [Fact]
    public void AnyStartDealsTheClickedPairs()
    {
        Dealer(j => j["ZhuaRule"]["ZhuaType"] = 2);
        ClickOn(Cards(ConstData.OWNER_GAME_DESK)[10]);
        Scene.Frames(3);
        // The break point tile and its pair are the dealer's first two.
        Assert.Equal(ConstData.GAME_STATE_ANY_ZHUA, game.state.value);
        // Only the break-point pair has been dealt so far; each later click deals the clicked tile
        // and its pair, taking 2 to 4.
        Assert.Equal(2, Dealt(0).Length);
        GameEntity tile = Cards(ConstData.OWNER_GAME_DESK)[40];
        ClickOn(tile);
        Assert.Equal(ConstData.OWNER_GAME_PLAYER_1, tile.cardOwner.value);
        Assert.Equal(4, Dealt(0).Length);
        // Keeps clicking the first remaining wall tile until the deal leaves ANY_ZHUA. The
        // 40-click cap ends the loop if the state never changes.
        for (int i = 0; i < 40 && game.state.value == ConstData.GAME_STATE_ANY_ZHUA; i++) ClickOn(Cards(ConstData.OWNER_GAME_DESK)[0]);
        Settle();
        AllDealt();
    }

    // Flowers (144 tiles) swapped at the deal in turns, with three players: west sits out.
    [Fact]
    public void FlowersSwappedInTurnsWithThreePlayers()
    {
        Dealer(j =>
        {
            // 36 tiles on each of the four sides gives the 144-tile set with flowers.
            foreach (string d in new[] { "EastCnt", "SouthCnt", "WestCnt", "NorthCnt" }) j["DirCardCnt"][d] = 36;
            j["ZhuaRule"]["GamePersoncnt"] = 1;
            j["HuaSet"]["HuaType"] = 2;
        });
        ClickOn(Cards(ConstData.OWNER_GAME_DESK)[10]);
        Settle();
        // West's hand stays empty while the other three seats get 13 tiles each.
        Assert.Equal(new[] { 13, 13, 0, 13 }, Enumerable.Range(0, 4).Select(p => Dealt(p).Length));
        // Every dealt face is below 34, so no flower stays in a hand after the swaps; faces 34 and
        // up are the flower group used in SelfDrawnKongKinds.
        Assert.All(Enumerable.Range(0, 4).SelectMany(Dealt), e => Assert.True(e.iD.value < 34));
    }

    // ---- Job 29: prompts on a self-drawn tile.

    [Fact]
    public void SelfDrawnKongByKeyD()
    {
        // East holds three 5s and draws the fourth, so the drawn tile brings up a kong prompt.
        Deal(null, new[] { 5 }, new[] { 5, 5, 5, 0, 1, 2, 9, 10, 11, 18, 19, 27, 31 });
        Assert.Equal(ConstData.GAME_STATE_TOUCH_MSG, game.state.value);
        Assert.Single(Msgs(ConstData.MSG_GANG));
        Assert.True(Scene.View<audio_ctr>().isPlayGang());
        Press(KeyCode.D);
        // A laid kong is split across three areas: two tiles in PENG, one in PENG_OUT and one in
        // GANG.
        Assert.Equal(new[] { 5, 5 }, Faces(ConstData.OWNER_P1_PENG));
        Assert.Equal(new[] { 5 }, Faces(ConstData.OWNER_P1_PENG_OUT));
        Assert.Equal(new[] { 5 }, Faces(ConstData.OWNER_P1_GANG));
        // Three 5s leave the 13-tile hand, leaving 10; the drawn 5 is the fourth.
        Assert.Equal(10, Dealt(0).Length);
        // The replacement draw.
        Assert.Single(Cards(ConstData.OWNER_TOUCH_PLAYER_1));
        Assert.Equal(54, game.touchPos.cur_pos);
        Assert.Empty(Msgs(ConstData.MSG_GANG));
    }

    [Theory]
    [InlineData("EastNorth", 27, 28, 29, 30)]     // EastWestGang: the four winds
    [InlineData("HuaPeng", 34, 35, 36, 37)]       // HuaGang: a flower group (144 tiles)
    public void SelfDrawnKongKinds(string rule, int a, int b, int c, int drawn)
    {
        Deal(j =>
        {
            // The wind kong rule sits under GangRule and the flower rule under PonRule. The flower
            // variant also needs the 144-tile set.
            j[rule == "EastNorth" ? "GangRule" : "PonRule"][rule] = 1;
            if (rule == "HuaPeng") foreach (string d in new[] { "EastCnt", "SouthCnt", "WestCnt", "NorthCnt" }) j["DirCardCnt"][d] = 36;
        }, new[] { drawn }, new[] { a, b, c, 0, 1, 2, 9, 10, 11, 18, 19, 20, 31 });
        ClickOn(Msgs(ConstData.MSG_GANG).Single());
        Settle();
        // Only the union of the three laid areas is checked, so how the four faces are split among
        // them does not matter.
        Assert.Equal(new[] { a, b, c, drawn }, Faces(ConstData.OWNER_P1_PENG).Concat(Faces(ConstData.OWNER_P1_PENG_OUT)).Concat(Faces(ConstData.OWNER_P1_GANG)).OrderBy(i => i));
        Assert.Equal(new[] { 0, 1, 2, 9, 10, 11, 18, 19, 20, 31 }, Faces(ConstData.OWNER_GAME_PLAYER_1));
        Assert.Single(Cards(ConstData.OWNER_TOUCH_PLAYER_1));
    }

    [Fact]
    public void SelfDrawnKongWithTwoChoices()
    {
        // East holds four 6s and three 5s and draws a 5, so two kongs are possible; the second
        // draw, 7, is the replacement.
        Deal(null, new[] { 5, 7 }, new[] { 5, 5, 5, 6, 6, 6, 6, 9, 10, 11, 18, 27, 31 });
        ClickOn(Msgs(ConstData.MSG_GANG).Single());
        Scene.Frames(2);
        Assert.Equal(ConstData.GAME_STATE_TOUCH_GANG_SEL, game.state.value);
        // Eight tiles are highlighted: the four 6s, the three hand 5s and the drawn 5.
        Assert.Equal(8, Cards(ConstData.OWNER_GAME_PLAYER_1).Concat(Cards(ConstData.OWNER_TOUCH_PLAYER_1)).Count(e => e.hasOpenCardDisp && e.openCardDisp.state == ConstData.CLOSE_DISP_GANG_SEL));
        // Clicking a 6 chooses the 6 kong, so all four 5s stay in the hand.
        ClickOn(Dealt(0).First(e => e.iD.value == 6));
        Settle();
        Assert.Equal(new[] { 6, 6 }, Faces(ConstData.OWNER_P1_PENG));
        Assert.Equal(new[] { 5, 5, 5, 5, 9, 10, 11, 18, 27, 31 }, Faces(ConstData.OWNER_GAME_PLAYER_1));
        Assert.Equal(new[] { 7 }, Faces(ConstData.OWNER_TOUCH_PLAYER_1));
    }

    // Turned: the desk is rotated (toolbar) until south sits at the bottom of the screen.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void SelfDrawnHuByItsPrompt(bool turned)
    {
        Dealer();
        // Rotation repeats until screen direction 1 is at the bottom; with turned false, the loop
        // body never runs.
        while (turned && CardPosService.Instance.Get_Screen_Dir(1) != ConstData.SCREEN_BOTTOM)
        {
            Scene.View<GameBtnSetView>().Rotate_Click();
            Scene.Frames(3);
            // After each rotation step, the "zhu" entity with ID 0 is clicked before the screen
            // direction is read again.
            ClickOn(game.GetEntities().First(e => e.hasAsset && e.asset.value == "zhu" && e.iD.value == 0));
        }
        // Arrange is called directly because Dealer already ran and the rotation has to happen
        // between dealing and arranging. The hand is four complete sets plus a single 27, and the
        // draw of 27 pairs it, completing the hand.
        Arrange(new[] { 27 }, new[] { 0, 1, 2, 3, 4, 5, 9, 10, 11, 18, 19, 20, 27 });
        Assert.True(Scene.View<audio_ctr>().isPlayHu());
        ClickOn(Msgs(ConstData.MSG_HU).Single());
        // The state is read right after the click with no Settle, so the win is handled within
        // that click.
        Assert.Equal(ConstData.GAME_STATE_HU, game.state.value);
        Assert.Equal(new[] { 27 }, Faces(ConstData.OWNER_P1_HU));
        // The turn passes to the seat after the winner (EntityService.Get_Next_Player).
        Assert.Equal(1, game.curPlayer.player_id);
    }

    [Fact]
    public void LiangLaysTheDragons()
    {
        // East holds two dragons, 31 and 32, and draws the third, 33, which brings up the liang
        // prompt.
        Deal(j => j["GangRule"]["EastNorth"] = 1, new[] { 33 }, new[] { 31, 32, 0, 1, 2, 9, 10, 11, 18, 19, 20, 27, 4 });
        ClickOn(Msgs(ConstData.MSG_LIANG).Single());
        Scene.Frames(5);
        Assert.Equal(ConstData.GAME_STATE_PENG_OUT_WAIT, game.state.value);
        Assert.Equal(new[] { 31, 32 }, Faces(ConstData.OWNER_P1_PENG));
        Assert.Equal(new[] { 33 }, Faces(ConstData.OWNER_P1_PENG_OUT));
        // The two hand dragons leave the hand, so 13 becomes 11; the drawn 33 is laid out.
        Assert.Equal(11, Dealt(0).Length);
    }

    [Fact]
    public void SelfDrawPromptPassedByDiscarding()
    {
        // The 5 is the kong chance. The 33 drawn next by south brings up no prompt, so the turn
        // passes cleanly.
        Deal(null, new[] { 5, 33 }, new[] { 5, 5, 5, 0, 1, 2, 9, 10, 11, 18, 19, 27, 31 }, South, West, North);
        GameEntity tile = Dealt(0).First(e => e.iD.value == 31);
        Discard(tile);
        Assert.Equal(ConstData.OWNER_GAME_OUT, tile.cardOwner.value);
        Assert.Empty(Msgs(ConstData.MSG_GANG));
        Assert.Equal(1, game.curPlayer.player_id);
        // The drawn 5 joins the hand when a hand tile is discarded instead, keeping 13 tiles
        // including four 5s.
        Assert.Equal(new[] { 0, 1, 2, 5, 5, 5, 5, 9, 10, 11, 18, 19, 27 }, Faces(ConstData.OWNER_GAME_PLAYER_1));
    }

    [Theory]
    [InlineData("space")]
    [InlineData("wheel")]
    [InlineData("nogang")]
    public void SelfDrawPromptPassedByGivingUp(string how)
    {
        Deal(null, new[] { 5, 33 }, new[] { 5, 5, 5, 0, 1, 2, 9, 10, 11, 18, 19, 27, 31 }, South, West, North);
        // A no-gang prompt stands beside the kong prompt; the test's third case clicks it.
        Assert.Single(Msgs(ConstData.MSG_NO_GANG));
        if (how == "space") Press(KeyCode.Space);
        // A positive scroll value is held for two frames before settling, which the input reads as
        // passing.
        if (how == "wheel") { Input.SetAxis("Mouse ScrollWheel", 0.1f); Scene.Frames(2); Settle(); }
        if (how == "nogang") { ClickOn(Msgs(ConstData.MSG_NO_GANG).Single()); Settle(); }
        Assert.Equal(ConstData.GAME_STATE_TOUCH, game.state.value);
        Assert.DoesNotContain(game.GetEntities(), e => e.hasType && e.type.value == ConstData.TYPE_MSG);
        // After passing, the drawn 5 is still the drawn tile and can be discarded normally.
        GameEntity drawn = Cards(ConstData.OWNER_TOUCH_PLAYER_1).Single();
        Assert.Equal(5, drawn.iD.value);
        Discard(drawn);
        Assert.Equal(ConstData.OWNER_GAME_OUT, drawn.cardOwner.value);
        Assert.Equal(1, game.curPlayer.player_id);
    }

    // ---- Job 31: claims on the dealer's discard (the drawn tile, clicked).

    // East draws `tile` and discards it; the claim prompts are up (state 16). The draw after it
    // is a 33, which gives nobody a prompt.
    static void Offer(int tile, Action<JObject> rules = null, int[] west = null)
    {
        // West's hand can be overridden for tests that need west to hold other tiles.
        Deal(rules, new[] { tile, 33 }, East, South, west ?? West, North);
        // East discards the drawn tile itself, so the hand arranged from East stays whole.
        Discard(Cards(ConstData.OWNER_TOUCH_PLAYER_1).Single());
        Assert.Equal(ConstData.GAME_STATE_OUT_MSG, game.state.value);
    }

    [Fact]
    public void ChiByKeySThenDiscard()
    {
        Offer(0);
        Assert.True(Scene.View<audio_ctr>().isPlayChi());
        Press(KeyCode.S);
        Assert.Equal(ConstData.GAME_STATE_PENG_OUT_WAIT, game.state.value);
        // A chi moves the turn to the claimer; south must then discard before west draws.
        Assert.Equal(1, game.curPlayer.player_id);
        Assert.Equal(new[] { 1, 2 }, Faces(ConstData.OWNER_P2_PENG));
        Assert.Equal(new[] { 0 }, Faces(ConstData.OWNER_P2_PENG_OUT));
        Assert.Empty(Msgs(ConstData.MSG_CHI));
        GameEntity tile = Dealt(1).First(e => e.iD.value == 32);
        Discard(tile);
        Assert.Equal(ConstData.OWNER_GAME_OUT, tile.cardOwner.value);
        Assert.Equal(2, game.curPlayer.player_id);
        Assert.Single(Cards(ConstData.OWNER_TOUCH_PLAYER_3));
    }

    [Fact]
    public void ChiWithSeveralOptionsChosenInEatView()
    {
        // South holds 11, 12, 14 and 15, so a 13 can be chi'd as 11-12, 12-14 or 14-15.
        Deal(null, new[] { 13 }, East, new[] { 11, 12, 14, 15, 18, 18, 18, 19, 19, 19, 20, 20, 30 }, West, North);
        Discard(Cards(ConstData.OWNER_TOUCH_PLAYER_1).Single());
        Press(KeyCode.S);
        Assert.Equal(ConstData.GAME_STATE_EAT_SEL_WAIT, game.state.value);
        GameEntity[] options = Cards(ConstData.OWNER_P2_EAT_SEL);
        // The three options list their tile pairs together, giving 11, 12, 12, 14, 14 and 15.
        Assert.Equal(new[] { 11, 12, 12, 14, 14, 15 }, options.Select(e => e.iD.value).OrderBy(i => i));
        Assert.NotNull(Scene.View<EatView>());
        // Clicking the 15 picks the 14-15 option, the only option containing a 15.
        ClickOn(options.First(e => e.iD.value == 15));
        Scene.Frames(5);
        Assert.Equal(ConstData.GAME_STATE_PENG_OUT_WAIT, game.state.value);
        Assert.Equal(new[] { 14, 15 }, Faces(ConstData.OWNER_P2_PENG));
        Assert.Empty(Cards(ConstData.OWNER_P2_EAT_SEL));
        // The chi and pass prompts go with the choice (EatSelSystem).
        Assert.DoesNotContain(game.GetEntities(), e => e.hasType && e.type.value == ConstData.TYPE_MSG);
    }

    [Fact]
    public void PengByKeyAThenDiscard()
    {
        // A 3 from east can only be peng'd by west, who holds the pair.
        Offer(3);
        Assert.True(Scene.View<audio_ctr>().isPlayPeng());
        Press(KeyCode.A);
        Assert.Equal(ConstData.GAME_STATE_PENG_OUT_WAIT, game.state.value);
        Assert.Equal(2, game.curPlayer.player_id);
        Assert.Equal(new[] { 3, 3 }, Faces(ConstData.OWNER_P3_PENG));
        Assert.Equal(new[] { 3 }, Faces(ConstData.OWNER_P3_PENG_OUT));
        // West discards the 33 from its arranged hand, and the turn goes on to north.
        Discard(Dealt(2).First(e => e.iD.value == 33));
        Assert.Equal(3, game.curPlayer.player_id);
    }

    [Fact]
    public void GangByKeyDDrawsAReplacement()
    {
        Offer(4);
        Assert.True(Scene.View<audio_ctr>().isPlayGang());
        Press(KeyCode.D);
        // After the claimed kong, north holds a replacement draw and waits in TOUCH.
        Assert.Equal(ConstData.GAME_STATE_TOUCH, game.state.value);
        Assert.Equal(3, game.curPlayer.player_id);
        Assert.Equal(new[] { 4, 4, 4, 4 }, Faces(ConstData.OWNER_P4_PENG).Concat(Faces(ConstData.OWNER_P4_PENG_OUT)).Concat(Faces(ConstData.OWNER_P4_GANG)));
        Assert.Single(Cards(ConstData.OWNER_TOUCH_PLAYER_4));
    }

    [Fact]
    public void PassByTheWheel()
    {
        Offer(0);
        Input.SetAxis("Mouse ScrollWheel", 0.1f);
        Scene.Frames(2);
        Settle();
        Assert.Equal(ConstData.GAME_STATE_TOUCH, game.state.value);
        // A pass leaves the discard in the shared discard area, and south draws next.
        Assert.Equal(new[] { 0 }, Faces(ConstData.OWNER_GAME_OUT));
        Assert.Equal(1, game.curPlayer.player_id);
        Assert.Single(Cards(ConstData.OWNER_TOUCH_PLAYER_2));
    }

    [Fact]
    public void PengThenKongFromTheHand()
    {
        // West also holds four 21s, so after the peng of 3 it is offered a kong from its own hand.
        Offer(3, null, new[] { 3, 3, 21, 21, 21, 21, 22, 22, 22, 23, 23, 30, 31 });
        Press(KeyCode.A);
        Scene.Frames(3);
        Assert.Equal(ConstData.GAME_STATE_PENG_AFTER_GANG_WAIT, game.state.value);
        ClickOn(Msgs(ConstData.MSG_GANG).Single());
        Settle();
        Assert.Equal(ConstData.GAME_STATE_TOUCH, game.state.value);
        Assert.Equal(2, game.curPlayer.player_id);
        // The laid tiles are the 3 peng plus the 21 kong, seven tiles in all.
        Assert.Equal(new[] { 3, 3, 3, 21, 21, 21, 21 }, Faces(ConstData.OWNER_P3_PENG).Concat(Faces(ConstData.OWNER_P3_PENG_OUT)).Concat(Faces(ConstData.OWNER_P3_GANG)).OrderBy(i => i));
        Assert.Single(Cards(ConstData.OWNER_TOUCH_PLAYER_3));
    }

    [Fact]
    public void KongAtAnyTimeDrawsTheClickedWallTile()
    {
        // With GangSort 2, the kong's replacement is not taken automatically; the game waits for a
        // wall tile to be clicked.
        Deal(j => j["GangRule"]["GangSort"] = 2, new[] { 5 }, new[] { 5, 5, 5, 0, 1, 2, 9, 10, 11, 18, 19, 27, 31 });
        Press(KeyCode.D);
        Assert.Equal(ConstData.GAME_STATE_ANY_TOUCH_WAIT, game.state.value);
        Assert.Single(Msgs(ConstData.MSG_ANY_GANG));
        GameEntity tile = Cards(ConstData.OWNER_GAME_DESK)[40];
        ClickOn(tile);
        Settle();
        // The clicked wall tile becomes east's drawn tile, and the prompt goes away.
        Assert.Equal(ConstData.OWNER_TOUCH_PLAYER_1, tile.cardOwner.value);
        Assert.Empty(Msgs(ConstData.MSG_ANY_GANG));
    }

    // ---- Job 33: wild cards (CaiSet: zhong, id 31, is the wild card).

    static void Cai(JObject j)
    {
        // Rule edits shared by the wild-card tests; they are passed as the rules callback and run
        // on the rules JSON before the deal.
        j["CaiSet"]["CaiOn"] = 1;
        j["CaiSet"]["CaiOne"] = 32;
        j["GangRule"]["CaiEatPengGang"] = 1;
        j["GangRule"]["CaiHua"] = 1;
    }

    static bool CaiMarked(GameEntity tile)
    {
        // Finds the active view linked to the entity through Entitas.Unity's EntityLink; First
        // throws when the tile has no view.
        GameObject view = PlayerLoop.ActiveObjects().First(g => g.GetComponent<CardView>() != null && g.GetEntityLink().entity == tile);
        // The marker is a direct child named "Cai", and its active flag is the answer; a view
        // without such a child counts as unmarked.
        foreach (Transform c in view.transform) if (c.gameObject.name == "Cai") return c.gameObject.activeSelf;
        return false;
    }

    [Fact]
    public void WildCardMarkedAndPengsWithOneCopy()
    {
        // West holds one 3 and one 31, so the peng of a discarded 3 is possible only by using the
        // wild card.
        Offer(3, Cai, new[] { 3, 31, 21, 21, 21, 22, 22, 22, 23, 23, 30, 28, 33 });
        Assert.True(CaiMarked(Dealt(2).First(e => e.iD.value == 31)));
        Assert.False(CaiMarked(Dealt(2).First(e => e.iD.value == 3)));
        Press(KeyCode.A);
        Assert.Equal(new[] { 3, 31 }, Faces(ConstData.OWNER_P3_PENG));
        Assert.Equal(new[] { 3 }, Faces(ConstData.OWNER_P3_PENG_OUT));
    }

    [Fact]
    public void WildCardPickedFromTheWallAtTheDeal()
    {
        // CaiType 2: the wild card is the face of the tile after the dealer's first draw.
        Deal(j => { Cai(j); j["CaiSet"]["CaiType"] = 2; }, new int[0]);
        // Reads the face of the wall tile at draw position 53 from the start position.
        int face = EntityService.singleton.Get_Desk_Card(game.touchPos.start_pos, 53).iD.value;
        Assert.True(ParamService.Instance.Check_Card_Cai(face));
        // Exactly one of the 34 non-flower faces is wild.
        Assert.Equal(1, Enumerable.Range(0, 34).Count(ParamService.Instance.Check_Card_Cai));
    }

    [Fact]
    public void CaiHuaSetsTheWildCardAside()
    {
        // East holds a 31 and draws a second 31, which brings up the CAI_HUA prompt.
        Deal(Cai, new[] { 31 }, new[] { 9, 9, 9, 10, 10, 10, 16, 16, 16, 17, 17, 31, 28 });
        ClickOn(Msgs(ConstData.MSG_CAI_HUA).Single());
        Scene.Frames(3);
        Assert.Equal(new[] { 31 }, Faces(ConstData.OWNER_GAME_HUA_1));
        // Setting the wild card aside leaves east waiting for a clicked wall tile, as with a kong
        // at any time.
        Assert.Equal(ConstData.GAME_STATE_ANY_TOUCH_WAIT, game.state.value);
    }

    // ---- Job 34: ma cards.

    [Fact]
    public void MaCardMarkedAndMovedBack()
    {
        Deal(null, new[] { 28 }, East);
        // The wall is ordered by iD2, and the 61st tile is taken, well inside the wall.
        GameEntity tile = Cards(ConstData.OWNER_GAME_DESK).OrderBy(e => e.iD2.value).ElementAt(60);
        // In TOUCH, clicking a wall tile moves it to the ma area and does not draw it.
        ClickOn(tile);
        Settle();
        Assert.Equal(ConstData.OWNER_GAME_MA, tile.cardOwner.value);
        Assert.Equal(ConstData.GAME_STATE_TOUCH, game.state.value);
        // A second click on a ma tile returns it to the wall and clears its selection.
        ClickOn(tile);
        Settle();
        Assert.Equal(ConstData.OWNER_GAME_DESK, tile.cardOwner.value);
        Assert.False(tile.isSel);
    }

    [Fact]
    public void CtrlDragMarksTheTilesInside()
    {
        Deal(null, new[] { 28 }, East, South, West, North);
        // Takes four wall tiles that are consecutive in iD2 order.
        GameEntity[] row = Cards(ConstData.OWNER_GAME_DESK).OrderBy(e => e.iD2.value).Skip(70).Take(4).ToArray();
        // The drag starts on the first tile: the press marks it, the release the tiles inside.
        var a = row.First().position.value;
        var b = row.Last().position.value;
        // Margins of 0.3 in the drag's own direction make the rectangle reach past both end tiles.
        // The start is pulled back only a third of that, so the press still lands on the first
        // tile.
        float dx = b.x < a.x ? -0.3f : 0.3f, dy = b.y < a.y ? -0.3f : 0.3f;
        Input.SetKey(KeyCode.LeftControl, true);
        Player.Drag(a.x - dx / 3, a.y - dy / 3, b.x + dx, b.y + dy);
        Input.SetKey(KeyCode.LeftControl, false);
        Settle();
        Assert.All(row, e => Assert.Equal(ConstData.OWNER_GAME_MA, e.cardOwner.value));
        Assert.Equal(ConstData.GAME_STATE_TOUCH, game.state.value);
        // Marking ma tiles leaves the drawn tile in place, and the turn continues with a normal
        // discard.
        GameEntity drawn = Cards(ConstData.OWNER_TOUCH_PLAYER_1).Single();
        Discard(drawn);
        Assert.Equal(ConstData.OWNER_GAME_OUT, drawn.cardOwner.value);
    }

    // ---- Job 35: forecast, claim arrows, ting.

    [Fact]
    public void ForecastShowsEachPlayersNextDraws()
    {
        Deal(null, new int[0]);
        // The dealer has drawn; south, west, north and east draw the next ones in turn.
        for (int k = 0; k < 8; k++)
            Assert.Equal(NextDraw(k).iD.value, Cards(ConstData.OWNER_FORECAST_PLAYER_1 + (k + 1) % 4).Single(e => e.iD1.value == k / 4).iD.value);
    }

    [Fact]
    public void ClaimArrowsPointAtTheHandTiles()
    {
        // East holds a 0 and a 3. South holds 1 and 2, which can chi a 0 or a 3, and a pair of 3s,
        // which can peng a 3. The 3 therefore gets two arrows.
        Deal(null, new int[0], new[] { 0, 3, 9, 10, 10, 10, 16, 16, 16, 17, 17, 17, 27 }, new[] { 1, 2, 3, 3, 18, 18, 19, 19, 19, 20, 20, 30, 31 }, West, North);
        // ID1 packs the player, the slot and the claim type + 1 in hundreds; ID 0 is the right.
        GameEntity zero = Dealt(0).First(e => e.iD.value == 0), three = Dealt(0).First(e => e.iD.value == 3);
        GameEntity[] arrows = game.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_ARROW && e.iD.value == ConstData.ARROW_RIGHT).ToArray();
        Assert.Contains(arrows, a => a.position.value.Equals(zero.position.value) && a.iD1.value == (ConstData.ARROW_TYPE_EAT + 1) * 100);
        Assert.Contains(arrows, a => a.position.value.Equals(three.position.value) && a.iD1.value == (ConstData.ARROW_TYPE_PENG + 1) * 100);
        Assert.Contains(arrows, a => a.position.value.Equals(three.position.value) && a.iD1.value == (ConstData.ARROW_TYPE_EAT + 1) * 100 + 10);
        // ArrowView stacks them on the screen: the first beside the tile, the next one arrow height on.
        Vector3[] at = arrows.Where(a => a.position.value.Equals(three.position.value)).OrderBy(a => a.iD1.value % 100 / 10)
            .Select(a => PlayerLoop.ActiveObjects().First(g => g.GetComponent<ArrowView>() != null && g.GetEntityLink().entity == a).transform.position).ToArray();
        // The second arrow sits at the tile's x, to two decimal places.
        Assert.Equal(three.position.value.x, at[1].x, 2);
        Assert.InRange(at[0].y - three.position.value.y, 0f, 1f);
        // The step between the stacked arrows is the service's arrow height divided by 100.
        Assert.Equal(CardPosService.Instance.Get_player_arrow_height() / 100, at[1].y - at[0].y, 2);
    }

    [Fact]
    public void TingShownOnTheDiscardClick()
    {
        Deal(null, new[] { 28 }, East);
        // One click on the drawn 28 shows the ting display. It lists 27, the tile the arranged
        // East hand waits on.
        ClickOn(Cards(ConstData.OWNER_TOUCH_PLAYER_1).Single());
        Assert.Single(game.GetEntities(), e => e.hasType && e.type.value == ConstData.TYPE_TING && e.iD1.value == 0);
        Assert.Equal(new[] { 27 }, game.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_TING_CARD && e.screenDir.value == 0).Select(e => e.iD.value));
    }

    // ---- Job 36: desk change; job 37: face correction.

    [Fact]
    public void ShiftClickSwapsTwoWallTiles()
    {
        Deal(null, new[] { 28 }, East);
        GameEntity[] wall = Cards(ConstData.OWNER_GAME_DESK).OrderBy(e => e.iD2.value).ToArray();
        // Takes the 71st and 81st wall tiles in iD2 order and records each one's side and slot
        // before the swap.
        GameEntity a = wall[70], b = wall[80];
        int[] at = { a.screenDir.value, a.iD1.value }, bt = { b.screenDir.value, b.iD1.value };
        Input.SetKey(KeyCode.LeftShift, true);
        ClickOn(a);
        ClickOn(b);
        Input.SetKey(KeyCode.LeftShift, false);
        Settle();
        Assert.Equal(ConstData.GAME_STATE_TOUCH, game.state.value);
        // The two tiles exchange side and slot, while the state stays TOUCH.
        Assert.Equal(bt, new[] { a.screenDir.value, a.iD1.value });
        Assert.Equal(at, new[] { b.screenDir.value, b.iD1.value });
    }

    [Theory]
    [InlineData(2, 0)]
    [InlineData(0, 1)]
    [InlineData(23, 26)]
    [InlineData(3, 3)]
    public void MiddleClickCorrectsAFace(int face, int corrected)
    {
        Deal(null, new[] { 28 }, new[] { face, 9, 9, 9, 10, 10, 10, 16, 16, 16, 17, 17, 27 });
        GameEntity tile = Dealt(0).First(e => e.iD.value == face);
        Player.Point(tile.position.value.x, tile.position.value.y);
        // Mouse button 2 is the middle button in Unity. It is held for one frame while the pointer
        // is over the tile.
        Input.SetMouseButton(2, true);
        Scene.Frames(1);
        Input.SetMouseButton(2, false);
        Scene.Frames(2);
        // The tile's face is changed in place to the corrected value given by each data row; the 3
        // row keeps its face.
        Assert.Equal(corrected, tile.iD.value);
    }

    // ---- The states the renaming mapped weakly (GameState.Touch_Card/Contest/Wait_Action/Robot,
    // E_Msg_Type.Pass/Pass1): undo (key X) after the prompt was taken puts the prompt back.
    [Theory]
    [InlineData("self kong", ConstData.GAME_STATE_TOUCH_MSG, ConstData.MSG_GANG)]
    [InlineData("peng", ConstData.GAME_STATE_OUT_MSG, ConstData.MSG_PENG)]
    [InlineData("kong choice", ConstData.GAME_STATE_TOUCH_GANG_SEL, ConstData.MSG_GANG)]
    [InlineData("kong after peng", ConstData.GAME_STATE_PENG_AFTER_GANG_WAIT, ConstData.MSG_GANG)]
    [InlineData("cai hua", ConstData.GAME_STATE_TOUCH_MSG, ConstData.MSG_CAI_HUA)]
    public void UndoPutsThePromptBack(string step, int state, int msg)
    {
        // Each step has its own setup: a discard to claim, a self-drawn kong, a choice between two
        // kongs, or a wild card to set aside.
        if (step == "peng" || step == "kong after peng") Offer(3, null, step == "peng" ? null : new[] { 3, 3, 21, 21, 21, 21, 22, 22, 22, 23, 23, 30, 31 });
        if (step == "self kong") Deal(null, new[] { 9 }, East);
        if (step == "kong choice") Deal(null, new[] { 9 }, new[] { 9, 9, 9, 10, 10, 10, 10, 16, 16, 16, 17, 17, 27 });
        if (step == "cai hua") Deal(Cai, new[] { 31 }, new[] { 9, 9, 9, 10, 10, 10, 16, 16, 16, 17, 17, 31, 28 });
        // The peng comes first, so the hand kong prompt exists before it is taken.
        if (step == "kong after peng") Press(KeyCode.A);
        GameEntity prompt = Msgs(msg).Single();
        // The prompt's position is saved, so the test can check that undo puts it back in the same
        // place.
        IntVector2 at = prompt.position.value;
        ClickOn(prompt);
        // The kong-choice step must also pick the 10 kong before the prompt counts as taken.
        if (step == "kong choice") ClickOn(Dealt(0).First(e => e.iD.value == 10));
        Settle();
        Key(KeyCode.X);
        // Undo is given ten fixed frames, because the state it restores may not be one Settle
        // waits for.
        Scene.Frames(10);
        Assert.Equal(state, game.state.value);
        Assert.Equal(at, Msgs(msg).Single().position.value);
    }
}
