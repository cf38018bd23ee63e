/*
 * Drives the game screen's toolbar through scripted clicks and frame steps, then checks
 * game.state, game.netState, the entities left and the saved set.json. Each test reaches a dealt
 * desk through the Scene helpers (Dealer, GameScreen, Exercise) or through Hand, presses toolbar
 * buttons on the view fetched by bar, and advances frames so the systems react. Settings tests
 * read the file back through Saved. Wall tests compare the per-card slot arrays from Slots before
 * and after an action.
 */
using System;
using System.IO;
using System.Linq;
using Entitas.Unity;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scene;

// Jobs 15-24: the game screen's toolbar (GameBtnSetView), on the game screen a trial ID reaches
// after the licence verdict (netState 12, forced here as the licence stand-in always refuses).
public class ToolbarTests
{
    /// <summary>
    /// Queried afresh on every access, so once the toolbar is gone it yields null, which the exit
    /// tests assert.
    /// </summary>
    static GameBtnSetView bar { get { return Scene.View<GameBtnSetView>(); } }

    // Break point on a wall tile: start hands dealt, the dealer has drawn.
    static void Hand(Action<JObject> edit = null)
    {
        // Quiet runs before the caller's edit, so a test's edit can add to those rule changes or
        // override them.
        Dealer(j => { Quiet(j); if (edit != null) edit(j); });
        // Clicking the eleventh desk card sets the break point and starts the deal; the ten frames
        // let the deal and the dealer's draw finish.
        ClickOn(Cards(ConstData.OWNER_GAME_DESK)[10]);
        Scene.Frames(10);
    }

    // No chi, peng, gang or hu: no prompt stops the hand (the wall is shuffled).
    static readonly Action<JObject> Quiet = j =>
    {
        // Zeroing these flags in the settings object handed to Dealer means no claim or win prompt
        // can pause a scripted hand.
        j["EatRule"]["Eat"] = 0;
        j["PonRule"]["Peng"] = 0;
        j["GangRule"]["MingGang"] = 0;
        j["GangRule"]["AnGang"] = 0;
        j["HuRule"]["PingHu"] = 0;
    };

    /// <summary>
    /// Read from disk on every call, so it always shows the last save and never a cached copy.
    /// </summary>
    static JObject Saved() { return JObject.Parse(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "set.json"))); }

    // A desk card's slot in the wall, by its deal index.
    static int[] Slots()
    {
        // Indexed by deal index (iD2); each entry is the wall slot worked out from the card's
        // screen direction and iD1.
        int[] slot = new int[ParamService.Instance.Get_Card_cnt()];
        foreach (GameEntity e in Cards(ConstData.OWNER_GAME_DESK)) slot[e.iD2.value] = CardPosService.Instance.Get_GUO_id1(e.screenDir.value, e.iD1.value);
        return slot;
    }

    [Fact]
    public void EndHandClearsTheDeskBackToWelcome()
    {
        Dealer();
        // End clears the hand; one frame later no typed entity remains and every child of
        // "GameObject" is inactive.
        bar.End_Click();
        Scene.Frames(1);
        Assert.Equal(ConstData.GAME_STATE_GAME_WAIT, game.state.value);
        Assert.DoesNotContain(game.GetEntities(), e => e.hasType);
        Assert.DoesNotContain(GameObject.Find("GameObject").transform.Cast<Transform>(), t => t.gameObject.activeSelf);
        // Exercise starts again from the welcome state; after two frames the game asks for the
        // dealer.
        bar.Exercise_Click();
        Scene.Frames(2);
        Assert.Equal(ConstData.GAME_STATE_SELECT_ZHU, game.state.value);
    }

    [Fact]
    public void ExitWithATrialIdGoesStraightToTheStartScreen()
    {
        Dealer();
        // With a trial ID there is no relay step, so netState is already back to NET_NULL one
        // frame later.
        bar.Exit_Click();
        Scene.Frames(1);
        Assert.Equal(ConstData.GAME_STATE_MAIN, game.state.value);
        Assert.Equal(ConstData.GAME_STATE_NET_NULL, game.netState.value);
        Assert.Null(bar);
        Assert.True(Scene.View<Main>().gameObject.activeSelf);
        Assert.DoesNotContain(game.GetEntities(), e => e.hasType);
    }

    // Job 3: closing from the game screen goes through state 59, on which the start screen quits.
    [Fact]
    public void CloseQuitsThroughState59()
    {
        Dealer();
        bar.win_close();
        Scene.Frames(1);
        Assert.Equal(ConstData.GAME_STATE_APP_EXIT, game.state.value);
        Assert.True(PlayerLoop.quitRequested);
        // Reset so that later tests do not see a quit request.
        PlayerLoop.quitRequested = false;
    }

    // A non-trial ID (its light turned on through the relay stand-in) has the relay turn the light
    // off before the start screen.
    [Fact]
    public void ExitWithANonTrialIdTurnsTheLightOffFirst()
    {
        // Disposing the peer at the end of the using block ends the relay for the next test.
        using (PeerTests.Peer relay = new PeerTests.Peer("Relay", ""))
        {
            GameScreen(j => j["Product"]["ID"] = "abc12345");
            // First wait until the light-on request has been answered, then until the game idles
            // with netState 0.
            Assert.True(PeerTests.Until(() => game.netState.value != ConstData.GAME_STATE_NET_LIGHT_ON, false));
            Assert.True(PeerTests.Until(() => game.state.value == ConstData.GAME_STATE_GAME_WAIT && game.netState.value == 0));
            bar.Exit_Click();
            // Straight after the click the state has not moved: the exit waits for the relay to
            // answer NET_LIGHT_OFF.
            Assert.Equal(ConstData.GAME_STATE_GAME_WAIT, game.state.value);
            Assert.Equal(ConstData.GAME_STATE_NET_LIGHT_OFF, game.netState.value);
            Scene.Frames(1);
            // No frames while the relay answers: the 1 s fallback would leave without it.
            Assert.True(PeerTests.Until(() => game.netState.value != ConstData.GAME_STATE_NET_LIGHT_OFF, false));
            Scene.Frames(1);
            Assert.Equal(ConstData.GAME_STATE_MAIN, game.state.value);
            Assert.Null(bar);
            // The relay's output records the light-off for this ID.
            Assert.True(PeerTests.Until(() => relay.Output.Contains("abc12345: light off"), false));
        }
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
        // Wan1 is picked and flowers are enabled before Cancel; the assertions below show that
        // both are saved with the settings OK.
        hua.OnWan1_Click();
        hua.transform.Find("HuaEnable").GetComponent<Toggle>().isOn = true;
        hua.OnCancel_Click();
        Scene.Frames(1);
        Assert.Null(Scene.View<GameHuaView>());
        // Dropdown index 1 is saved as GamePersoncnt 1, which the ma dropdown reads as three
        // players.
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

    // A tile pressed in CaiSet's grid: the wild card is saved and framed on the next visit; a
    // second tile is refused in one-wild-card mode; the CaiTwo toggle changes the mode.
    [Fact]
    public void WildCardSettingsAreSaved()
    {
        Dealer();
        bar.Cai_Set_Click();
        Scene.Frames(2);
        CaiSetView cai = Scene.View<CaiSetView>();
        cai.transform.Find("CaiEnable").GetComponent<Toggle>().isOn = true;
        // wan5 becomes the single wild card; pressing sou2 next is refused, so it stays disabled
        // and unframed.
        Player.Press(cai.transform.Find("OneTwoCaiSelGrp/wan5").gameObject);
        Transform sou2 = cai.transform.Find("OneTwoCaiSelGrp/sou2");
        Player.Press(sou2.gameObject);
        Assert.False(sou2.GetComponent<CaiSel>().Enable);
        Assert.False(sou2.Find("Frame").gameObject.activeSelf);
        cai.Save_Click();
        Scene.Frames(1);
        Assert.Null(Scene.View<CaiSetView>());
        Assert.Equal(ConstData.GAME_STATE_ZHU, game.state.value);
        Assert.Equal(1, (int)Saved()["CaiSet"]["CaiOn"]);
        // The saved CaiOne is 5, matching the wan5 press.
        Assert.Equal(5, (int)Saved()["CaiSet"]["CaiOne"]);

        bar.Cai_Set_Click();
        Scene.Frames(2);
        cai = Scene.View<CaiSetView>();
        // On the next visit the saved wild card is framed again.
        Assert.True(cai.transform.Find("OneTwoCaiSelGrp/wan5/Frame").gameObject.activeSelf);
        cai.transform.Find("CaiSelGroup/CaiTwo").GetComponent<Toggle>().isOn = true;
        // Turning CaiTwo on turns CaiOne off, so only one mode is set at a time; it is saved as
        // CaiType 1.
        Assert.False(cai.transform.Find("CaiSelGroup/CaiOne").GetComponent<Toggle>().isOn);
        cai.Save_Click();
        Scene.Frames(1);
        Assert.Equal(1, (int)Saved()["CaiSet"]["CaiType"]);
    }

    [Fact]
    public void WildCardIsChosenEachHand()
    {
        // With CaiOn 1 and CaiType 6 the hand stops in GAME_STATE_EVERY_CAI_SET, as asserted next.
        Hand(j => { j["CaiSet"]["CaiOn"] = 1; j["CaiSet"]["CaiType"] = 6; });
        Assert.Equal(ConstData.GAME_STATE_EVERY_CAI_SET, game.state.value);
        EveryCaiSetView every = Scene.View<EveryCaiSetView>();
        // The settings buttons wait while the hand's wild card is being chosen.
        bar.Set_Click();
        // Both settings buttons are ignored in this state, so the state does not change.
        bar.Cai_Set_Click();
        Scene.Frames(1);
        Assert.Equal(ConstData.GAME_STATE_EVERY_CAI_SET, game.state.value);
        // The face of a wall tile: the choice refreshes the wall's tiles.
        int face = Cards(ConstData.OWNER_GAME_DESK).First(e => e.iD.value < 9).iD.value;
        Player.Press(every.transform.Find("OneTwoCaiSelGrp/wan" + (face + 1)).gameObject);
        every.Exit_Click();
        Scene.Frames(10);
        Assert.Equal(ConstData.GAME_STATE_TOUCH, game.state.value);
        int[] cai = new int[2];
        // Get_Cai returns how many wild cards were set and fills the array; here one, equal to the
        // face pressed.
        Assert.Equal(1, ParamService.Instance.Get_Cai(cai));
        Assert.Equal(face, cai[0]);
        // The wild card's marker on its tiles.
        Assert.Contains(PlayerLoop.ActiveObjects(), g => g.GetComponent<CardView>() != null && g.GetEntityLink().entity is GameEntity e
            && e.iD.value == face && g.transform.Find("Cai").gameObject.activeSelf);
    }

    // Two wild cards a hand: a tile pressed again is unpicked from whichever slot holds it.
    [Fact]
    public void TwoWildCardsChosenEachHandAreUnpicked()
    {
        // StartCaiCnt 1 allows two wild cards per hand.
        Hand(j => { j["CaiSet"]["CaiOn"] = 1; j["CaiSet"]["CaiType"] = 6; j["CaiSet"]["StartCaiCnt"] = 1; });
        EveryCaiSetView every = Scene.View<EveryCaiSetView>();
        // Trace: wan5 and sou2 are picked, then pressing each again unpicks it, and wan7 fills the
        // free slot. That leaves one wild card, iD 6 (wan7 counted from 0).
        foreach (string tile in new[] { "wan5", "sou2", "wan5", "sou2", "wan7" })
            Player.Press(every.transform.Find("OneTwoCaiSelGrp/" + tile).gameObject);
        every.Exit_Click();
        Scene.Frames(10);
        int[] cai = new int[2];
        Assert.Equal(1, ParamService.Instance.Get_Cai(cai));
        Assert.Equal(6, cai[0]);
    }

    [Fact]
    public void WallArrangementCutsBackResetAndOk()
    {
        Dealer();
        int[] before = Slots();
        bar.Guo_Click();
        Scene.Frames(2);
        GuoView guo = Scene.View<GuoView>();
        // Every wall card gets a matching arrangement card, so the counts agree.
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
        // Buttons 3 and 7 are clicked in turn, which swaps their slots: each card's iD1 becomes
        // the other card's iD2, and only these two cards differ.
        GameEntity first = (GameEntity)buttons[3].gameObject.GetEntityLink().entity, second = (GameEntity)buttons[7].gameObject.GetEntityLink().entity;
        buttons[3].onClick.Invoke();
        buttons[7].onClick.Invoke();
        Scene.Frames(1);
        Assert.Equal(second.iD2.value, first.iD1.value);
        Assert.Equal(first.iD2.value, second.iD1.value);
        Assert.Equal(2, guoCards.Count(e => e.iD1.value != e.iD2.value));
        // Reset puts every card back on its own deal index, as Back did after the full cut.
        guo.OnResetClick();
        Scene.Frames(1);
        Assert.All(guoCards, e => Assert.Equal(e.iD2.value, e.iD1.value));
        // All cut again and OK: the wall itself moves on by one stack.
        guo.g_dongdrop.value = 1;
        guo.AllDongGuo();
        Scene.Frames(1);
        // OK applies the cut to the real wall, and three frames let the popup close.
        guo.Exit_Click();
        Scene.Frames(3);
        Assert.Null(Scene.View<GuoView>());
        Assert.Equal(ConstData.GAME_STATE_ZHU, game.state.value);
        int[] after = Slots();
        // Each desk card's wall slot moves on by the same two slots, wrapping at the card count.
        for (int i = 0; i < before.Length; i++) Assert.Equal((before[i] + 2) % before.Length, after[i]);
    }

    [Fact]
    public void RotateTurnsTheDeskAndAsksForTheDealerAgain()
    {
        Dealer();
        GameEntity[] desk = Cards(ConstData.OWNER_GAME_DESK);
        int[] dirs = desk.Select(e => e.screenDir.value).ToArray();
        // Rotate moves every desk card to the next screen direction, wrapping 3 to 0.
        bar.Rotate_Click();
        Scene.Frames(3);
        Assert.Equal(ConstData.GAME_STATE_SELECT_ZHU, game.state.value);
        for (int i = 0; i < desk.Length; i++) Assert.Equal((dirs[i] + 1) % 4, desk[i].screenDir.value);
        // The four dealer markers are shown again, so a dealer must be picked anew.
        Assert.Equal(4, game.GetEntities().Count(e => e.hasAsset && e.asset.value == "zhu"));
    }

    // The seat from the ma dropdown, or from a number button (GameController.send_num, job 41).
    [Theory]
    [InlineData("dropdown")]
    [InlineData("number")]
    public void MaColourMarksTheWallTilesOfTheChosenSeat(string how)
    {
        Hand();
        Dropdown ma = bar.transform.Find("DropdownMa").GetComponent<Dropdown>();
        // Index 1 is the first seat after "none"; send_num(1) picks the same seat without the
        // dropdown.
        if (how == "dropdown") { ma.value = 1; bar.Ma_Color_Click(); }
        else Scene.View<GameController>().send_num(1);
        Scene.Frames(3);
        Assert.Equal(ConstData.GAME_STATE_TOUCH, game.state.value);
        // The dropdown goes back to "none" once the colours are applied.
        Assert.Equal(0, ma.value);
        // East is the dealer and the chosen seat: four players, so faces 1, 5 and 9 (winds and
        // dragons count from 1).
        foreach (CardView v in PlayerLoop.ActiveObjects().SelectMany(g => g.GetComponents<CardView>()))
        {
            GameEntity e = (GameEntity)v.gameObject.GetEntityLink().entity;
            // Faces per tile: iD 0–26 gives iD % 9 + 1 (iD 13 gives 5), iD 27–30 gives 1–4, and iD
            // above 30 gives iD − 30 (iD 31 gives 1).
            int id = e.iD.value, face = id <= 26 ? id % 9 + 1 : id <= 30 ? id - 26 : id - 30;
            // Only desk tiles carry the marker; tiles in hands or discards never do.
            bool marked = e.cardOwner.value == ConstData.OWNER_GAME_DESK && (face == 1 || face == 5 || face == 9);
            Assert.Equal(marked, v.transform.Find("ma").gameObject.activeSelf);
        }
    }

    [Theory]
    [InlineData("button")]
    [InlineData("X")]
    [InlineData("right click")]
    public void BackTakesTheDiscardBack(string how)
    {
        Hand();
        GameEntity tile = Cards(ConstData.OWNER_GAME_PLAYER_1)[0];
        ClickOn(tile);
        Scene.Frames(10);
        Assert.Equal(ConstData.OWNER_GAME_OUT, tile.cardOwner.value);
        // After the discard the turn has passed to player 1.
        Assert.Equal(1, game.curPlayer.player_id);
        if (how == "button") bar.OnBack_Click();
        if (how == "X") Input.SetKey(KeyCode.X, true);
        if (how == "right click") Input.SetMouseButton(1, true);
        Scene.Frames(1);
        // Released whatever the case, so held input cannot repeat the back action in later frames.
        Input.SetKey(KeyCode.X, false);
        Input.SetMouseButton(1, false);
        Scene.Frames(10);
        Assert.Equal(ConstData.OWNER_GAME_PLAYER_1, tile.cardOwner.value);
        Assert.Equal(0, game.curPlayer.player_id);
        // Player 0 again holds exactly one drawn tile and is back in the touch state.
        Assert.Single(Cards(ConstData.OWNER_TOUCH_PLAYER_1));
        Assert.Equal(ConstData.GAME_STATE_TOUCH, game.state.value);
    }

    [Fact]
    public void ResetDealsTheOriginalWallAgain()
    {
        Exercise(Quiet);
        // A fingerprint of the wall in deal order, one face@direction/slot entry per card,
        // compared after Reset.
        string wall = string.Join(",", Cards(ConstData.OWNER_GAME_DESK).OrderBy(e => e.iD2.value).Select(e => e.iD.value + "@" + e.screenDir.value + "/" + e.iD1.value));
        // Picks the dealer through the marker with iD 0, sets the break point, then discards a
        // tile, so a hand is in progress before Reset.
        ClickOn(game.GetEntities().First(e => e.hasAsset && e.asset.value == "zhu" && e.iD.value == 0));
        ClickOn(Cards(ConstData.OWNER_GAME_DESK)[10]);
        Scene.Frames(10);
        ClickOn(Cards(ConstData.OWNER_GAME_PLAYER_1)[0]);
        Scene.Frames(10);
        bar.OnRest_Click();
        Scene.Frames(3);
        Assert.Equal(ConstData.GAME_STATE_SELECT_ZHU, game.state.value);
        Assert.Equal(wall, string.Join(",", Cards(ConstData.OWNER_GAME_DESK).OrderBy(e => e.iD2.value).Select(e => e.iD.value + "@" + e.screenDir.value + "/" + e.iD1.value)));
        // Reset restores the full card count, with no cards lost to hands or discards.
        Assert.Equal(ParamService.Instance.Get_Card_cnt(), game.GetEntities().Count(e => e.hasType && e.type.value == ConstData.TYPE_CARD));
        Assert.Equal(4, game.GetEntities().Count(e => e.hasAsset && e.asset.value == "zhu"));
    }

    [Fact]
    public void AiOutOnlyShowsThePermissionMessage()
    {
        GameScreen();
        bar.AIOut_Click();
        Scene.Frames(1);
        // AIOut only shows a message, so neither state changes.
        Assert.Equal(ConstData.GAME_STATE_GAME_WAIT, game.state.value);
        Assert.Equal(ConstData.GAME_STATE_NET_NULL, game.netState.value);
    }

    // A settings popup or the wall arrangement holds off End and Exit; its button again closes it.
    [Theory]
    [InlineData("Set_Click", ConstData.GAME_STATE_GAME_SET)]
    [InlineData("Cai_Set_Click", ConstData.GAME_STATE_SET_CAI)]
    [InlineData("Guo_Click", ConstData.GAME_STATE_GUO_WAIT)]
    public void APopupHoldsOffEndAndExitUntilClosed(string button, int state)
    {
        Dealer();
        // Each case names a public toolbar method; invoking it a second time closes the popup it
        // opened.
        System.Reflection.MethodInfo click = typeof(GameBtnSetView).GetMethod(button);
        click.Invoke(bar, null);
        Scene.Frames(2);
        // End and Exit are ignored while the popup is open, so the popup's state remains.
        bar.End_Click();
        bar.Exit_Click();
        Scene.Frames(1);
        Assert.Equal(state, game.state.value);
        click.Invoke(bar, null);
        Scene.Frames(3);
        Assert.Equal(ConstData.GAME_STATE_ZHU, game.state.value);
        // Closing removes the popup's entities, and only the toolbar remains under Canvas.
        Assert.DoesNotContain(game.GetEntities(), e => e.hasAsset && new[] { "GameSet", "CaiSet", "GuoSet", "GuoCard" }.Contains(e.asset.value));
        Assert.Equal(new[] { "GameBtnSet(Clone)" }, PlayerLoop.ActiveObjects().Where(g => g.transform.parent == GameObject.Find("Canvas").transform).Select(g => g.name));
        // Every card is back on the desk, including the ones the wall arrangement showed.
        Assert.Equal(ParamService.Instance.Get_Card_cnt(), Cards(ConstData.OWNER_GAME_DESK).Length);
    }
}
