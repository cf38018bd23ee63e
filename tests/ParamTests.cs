/*
 * Tests of the parameter screen that drive the program through Scene. Each test starts the
 * program, opens SetView from Main's parameter button and changes controls or popups. It then
 * presses OK or Cancel, steps frames and checks set.json, the game state and what ParamService or
 * CardLogService report. Open writes the product ID into set.json before start, and Reopen visits
 * the screen again so that a test sees what the saved file brings back. Set and Shown read and
 * write a control by its kind, which lets the edits table be applied and compared in one loop.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Jobs 8, 9, 11, 12, 38, 40: the parameter screen and its popups, rule tooltips, the card log.
public class ParamTests
{
    /// <summary>
    /// The file Open patches before start and the tests read back after OK or Cancel.
    /// </summary>
    static string SetJson { get { return Path.Combine(Application.streamingAssetsPath, "set.json"); } }

    // The start screen with this product ID in set.json, then Main's parameter button.
    static SetView Open(string id = "eee00001")
    {
        // Only an empty "ID": "" entry with exactly one space after the colon is replaced; if the
        // file has no such text, it stays as it was and the given id is not used.
        Scene.Start(p => File.WriteAllText(p, File.ReadAllText(p).Replace("\"ID\": \"\"", "\"ID\": \"" + id + "\"")));
        return Reopen();
    }

    /// <summary>
    /// Each call returns the SetView that Scene.View finds after two frames, so a test must go on
    /// with the view this returns and not with an earlier one.
    /// </summary>
    static SetView Reopen()
    {
        Scene.View<Main>().OnParamclick();
        Scene.Frames(2);
        return Scene.View<SetView>();
    }

    /// <summary>
    /// A wrong path fails at once, because Find gives null and reading gameObject from it throws.
    /// </summary>
    static GameObject Part(Component view, string path) { return view.transform.Find(path).gameObject; }

    // What a user sets on a control (as the player's `set`) and what the control shows.
    static void Set(GameObject go, string value)
    {
        // The value is checked before the control kind, so Set can never type "on" or "off" into
        // an input field, and a dropdown value that is not a number makes int.Parse throw.
        if (value == "on" || value == "off") go.GetComponent<Toggle>().isOn = value == "on";
        else if (go.GetComponents<Dropdown>().Any()) go.GetComponent<Dropdown>().value = int.Parse(value);
        else go.GetComponent<InputField>().text = value;
    }
    static string Shown(GameObject go)
    {
        // Here the kind is told by the components alone, so Shown(go) after Set(go, v) gives v
        // back for every row of edits.
        if (go.GetComponents<Toggle>().Any()) return go.GetComponent<Toggle>().isOn ? "on" : "off";
        if (go.GetComponents<Dropdown>().Any()) return go.GetComponent<Dropdown>().value.ToString();
        return go.GetComponent<InputField>().text;
    }

    /// <summary>
    /// Each row pairs a path under BasicPanel with the value to set. The values are chosen to
    /// differ from what the file starts with, and the JSON in the first test fixes where each one
    /// lands: for example, XiSelDropdown at 2 is expected as XiDir.Dir 2 and HuaType at 1 as
    /// HuaSet.HuaType 2.
    /// </summary>
    static readonly string[,] edits =
    {
        { "CardCntPanel/EastInputField", "26" }, { "CardCntPanel/SouthInputField", "28" },
        { "CardCntPanel/WestInputField", "26" }, { "CardCntPanel/NorthInputField", "28" },
        { "XiDirPanel/XiSelDropdown", "2" }, { "XiDirPanel/BgColor", "1" },
        { "ZhuaPanel/HandDropdown", "3" }, { "ZhuaPanel/HandCntDropdown", "1" }, { "ZhuaPanel/PersonDropdown", "1" },
        { "ZhuaPanel/ZhuaDirDropdown", "3" }, { "ZhuaPanel/JumpDropdown", "1" },
        { "ZhuaPanel/ReverseZhua", "on" }, { "ZhuaPanel/ReversePlayer", "on" },
        { "NullPanel/Person3Dropdown", "2" }, { "NullPanel/Person2Dropdown", "4" },
        { "TouchPanel/TouchDirDropdown", "1" }, { "TouchPanel/ReverseOut", "on" },
        { "EPGPanel/chi", "off" }, { "EPGPanel/FontEat", "on" }, { "EPGPanel/Round3Eat", "on" },
        { "EPGPanel/Peng", "off" }, { "EPGPanel/HuaPeng", "on" }, { "EPGPanel/GangSortDropdown", "1" },
        { "EPGPanel/Ming", "off" }, { "EPGPanel/angang", "off" }, { "EPGPanel/cai_chi_peng_gang", "on" },
        { "EPGPanel/EastWest", "on" }, { "EPGPanel/CaiHua", "on" },
        { "HuPanel/GangHu", "on" }, { "HuPanel/Blood", "on" }, { "HuPanel/Que", "on" }, { "HuPanel/Ping", "off" },
        { "HuPanel/Dui7", "on" }, { "HuPanel/Lan13", "on" }, { "HuPanel/Jang258", "on" },
        { "InputFieldID", "eee00002" }, { "InputFieldACT", "abc" },
        { "HuaPanel/HuaType", "1" }, { "HuaPanel/buHua/behind", "on" },
    };

    // Job 8: every rule on the screen goes into set.json on OK and shows again on the next visit.
    [Fact]
    public void OkSavesEveryRuleAndTheScreenShowsThemAgain()
    {
        SetView set = Open();
        // The rows are applied in table order, one Set per control.
        for (int i = 0; i < edits.GetLength(0); i++) Set(Part(set, "BasicPanel/" + edits[i, 0]), edits[i, 1]);
        set.OnOk_Click();
        Scene.Frames(2);

        Assert.Equal(ConstData.GAME_STATE_MAIN, Scene.game.state.value);
        // DeepEquals compares structure and ignores property order. Fields that no edit touches,
        // such as CaiSet, NoHuaSet and Server, must still hold the values written here. The third
        // argument prints the whole file if the check fails.
        Assert.True(JToken.DeepEquals(JObject.Parse(@"{
            'DirCardCnt':{'EastCnt':26,'SouthCnt':28,'WestCnt':26,'NorthCnt':28},'XiDir':{'Dir':2,'BGColor':1},
            'ZhuaRule':{'OneHandDongCnt':3,'OneHandZhangCnt':1,'GamePersoncnt':1,'ZhuaType':3,'ReverseZhua':1,'ReversePerson':1,'Jump':1},
            'PersonQue':{'Que1':2,'Que2':4},'TouchRule':{'TouchDir':1,'ReverseOut':1},'EatRule':{'Eat':0,'FontEat':1,'RoundEat':1},
            'PonRule':{'Peng':0,'HuaPeng':1},'GangRule':{'GangSort':1,'MingGang':0,'AnGang':0,'CaiEatPengGang':1,'EastNorth':1,'CaiHua':1},
            'HuRule':{'RobGang':1,'Blood':1,'QueOne':1,'PingHu':0,'Jang258':1,'SevenHu':1,'ThirteenHu':1,'EatHu':0,'EatHuType':''},
            'CaiSet':{'CaiOn':0,'CaiType':0,'StartCaiCnt':0,'CaiOne':0,'CaiTwo':0,'CaiReplace':0,'HuaCaiReplace':0},
            'Product':{'ID':'eee00002','ACT':'abc','Server':'127.0.0.1'},'NoHuaSet':{'Enable':0,'HuaCnt':0,'Hua':''},'HuaSet':{'HuaType':2,'BuHua':1}}"),
            JObject.Parse(File.ReadAllText(SetJson))), File.ReadAllText(SetJson));

        set = Reopen();
        // A second visit must show every edited value again, so saving and loading agree for each
        // control.
        for (int i = 0; i < edits.GetLength(0); i++) Assert.Equal(edits[i, 1], Shown(Part(set, "BasicPanel/" + edits[i, 0])));
        // The 108 in the label equals 26 + 28 + 26 + 28, the four seat counts set through edits.
        Assert.Equal("档位:7/108张", Part(set, "BasicPanel/CardCntPanel/BtnCardCnt").GetComponentInChildren<Text>().text);
        // Only behind is set on in edits, and front is expected off on the next visit.
        Assert.Equal("off", Shown(Part(set, "BasicPanel/HuaPanel/buHua/front")));
    }

    // Job 8: a tab lights only its own plane; cancel leaves set.json and the rules in use as they
    // were, a flower list chosen in the popup too.
    [Fact]
    public void TabsLightOnePlaneAndCancelKeepsTheRules()
    {
        SetView set = Open();
        string before = File.ReadAllText(SetJson);
        set.set_param3_panel();
        Assert.Equal(Color.white, set.param3_plane.color);
        // The colour is compared as Color32, whose conversion rounds each channel to a byte, so
        // small float differences cannot fail the check.
        Assert.Equal(new Color32(126, 119, 119, 255), (Color32)set.basic_plane.color);

        Set(Part(set, "BasicPanel/HuPanel/Dui7"), "on");
        set.OnHuaSet();
        Scene.Frames(2);
        HuaSetView hua = Scene.View<HuaSetView>();
        // The Zhong choice and the enabled toggle are made inside the popup. Its Cancel closes it,
        // and the screen's Cancel that follows must drop them.
        hua.OnZhong_Click();
        hua.transform.Find("HuaEnable").GetComponent<Toggle>().isOn = true;
        hua.OnCancel_Click();
        Scene.Frames(2);
        set.OnCancel_Click();
        Scene.Frames(2);

        Assert.Equal(ConstData.GAME_STATE_MAIN, Scene.game.state.value);
        Assert.Null(Scene.View<SetView>());
        // The file is byte for byte the text read before any change.
        Assert.Equal(before, File.ReadAllText(SetJson));
        // ParamService still gives the same answers after Cancel, so neither the Dui7 toggle nor
        // the popup's choices reached the rules in use.
        Assert.Equal(0, ParamService.Instance.Get_Grp7_Hu());
        Assert.False(ParamService.Instance.check_is_hua(31));
    }

    // Job 9: a trial/test ID picks the card count locally: the gear popup's OK sets the counts.
    [Fact]
    public void GearPopupOkSetsTheCardCounts()
    {
        SetView set = Open("test");
        set.OnCardCnt_Click();
        Scene.Frames(2);
        GearView gear = Scene.View<GearView>();
        // When the popup opens, GToggle3 is expected on.
        Assert.True(gear.transform.Find("Image/GToggle3").GetComponent<Toggle>().isOn);

        gear.transform.Find("Image/GToggle9").GetComponent<Toggle>().isOn = true;
        gear.OnOk_Click();
        Scene.Frames(2);

        Assert.Null(Scene.View<GearView>());
        Assert.Equal(9, Scene.game.gear.gear);
        // Gear 9 is expected as 24, 24, 24 and 0 seat counts. Their sum, 72, matches the label
        // checked next.
        Assert.Equal(new[] { "24", "24", "24", "0" }, new[] { "East", "South", "West", "North" }
            .Select(d => Shown(Part(set, "BasicPanel/CardCntPanel/" + d + "InputField"))));
        Assert.Equal("档位:9/72张", Part(set, "BasicPanel/CardCntPanel/BtnCardCnt").GetComponentInChildren<Text>().text);
        // With the test ID, choosing a gear leaves the network state at NET_NULL.
        Assert.Equal(ConstData.GAME_STATE_NET_NULL, Scene.game.netState.value);
    }

    // Job 9: each gear picked (a toggle change closes the popup) is saved as seat counts that the
    // next visit maps back to the same gear.
    [Theory]
    [InlineData(1)] [InlineData(2)] [InlineData(3)] [InlineData(4)] [InlineData(5)] [InlineData(6)] [InlineData(7)]
    [InlineData(8)] [InlineData(9)] [InlineData(12)] [InlineData(13)] [InlineData(14)] [InlineData(15)] [InlineData(16)]
    [InlineData(18)] [InlineData(19)] [InlineData(23)] [InlineData(24)] [InlineData(25)] [InlineData(26)] [InlineData(27)]
    [InlineData(28)] [InlineData(29)] [InlineData(38)] [InlineData(39)]
    public void PickedGearComesBackOnTheNextVisit(int gear)
    {
        // Every case starts over through Open, so one gear's save cannot leak into the next.
        SetView set = Open();
        set.OnCardCnt_Click();
        Scene.Frames(2);
        GearView view = Scene.View<GearView>();
        view.transform.Find("Image/GToggle" + gear).GetComponent<Toggle>().isOn = true;
        // A toggle change alone closes the popup, as the next assertion checks, so there is no
        // OnOk_Click here.
        view.OnChange_Click();
        Scene.Frames(2);
        Assert.Null(Scene.View<GearView>());
        set.OnOk_Click();
        Scene.Frames(2);

        Reopen();
        // The gear is read after Reopen, so it comes from the saved seat counts and not from the
        // popup.
        Assert.Equal(gear, Scene.game.gear.gear);
    }

    // Job 11: tiles chosen in the flower popup become NoHuaSet and count as flowers in play.
    [Fact]
    public void FlowerListIsSavedAndUsedInPlay()
    {
        SetView set = Open();
        set.OnHuaSet();
        Scene.Frames(2);
        HuaSetView hua = Scene.View<HuaSetView>();
        hua.OnWan1_Click();
        hua.OnSou3_Click();
        hua.OnBan_Click();
        hua.transform.Find("HuaEnable").GetComponent<Toggle>().isOn = true;
        // The popup's Cancel closes it, but the three picks and the enabled toggle still reach
        // set.json through the screen's OK below.
        hua.OnCancel_Click();
        Scene.Frames(2);
        Assert.Null(Scene.View<HuaSetView>());
        set.OnOk_Click();
        Scene.Frames(2);

        JToken saved = JObject.Parse(File.ReadAllText(SetJson))["NoHuaSet"];
        // HuaCnt counts the three tiles picked. The Hua string is compared as a whole and is not
        // taken apart here.
        Assert.True(JToken.DeepEquals(JObject.Parse("{'Enable':1,'HuaCnt':3,'Hua':'0KX'}"), saved), saved.ToString());
        // For 0, 1, 20 and 33, check_is_hua must give true, false, true and true, so only the
        // picked entries count as flowers.
        Assert.Equal(new[] { true, false, true, true }, new[] { 0, 1, 20, 33 }.Select(ParamService.Instance.check_is_hua));

        Reopen().OnHuaSet();
        Scene.Frames(2);
        hua = Scene.View<HuaSetView>();
        // All 34 flags are scanned. Exactly entries 0, 20 and 33 must be set again, the same ones
        // check_is_hua accepted.
        Assert.Equal(new[] { 0, 20, 33 }, Enumerable.Range(0, 34).Where(i => hua.g_hua_flag[i]));
    }

    // Job 12: the win types allowed on a discard become HuRule.EatHu/EatHuType for the claim check.
    [Fact]
    public void EatHuTypesAreSavedForTheClaimCheck()
    {
        SetView set = Open();
        set.OnEatHuSet();
        Scene.Frames(2);
        EatHuView eat = Scene.View<EatHuView>();
        // Three win types are switched on and the dropdown set to 2. As with the flower popup,
        // Cancel closes it but keeps the choice for the screen's OK.
        foreach (string t in new[] { "Dui7", "PengHu", "GangHu" }) eat.transform.Find(t).GetComponent<Toggle>().isOn = true;
        eat.transform.Find("EatEnable").GetComponent<Dropdown>().value = 2;
        eat.OnCancel_Click();
        Scene.Frames(2);
        Assert.Null(Scene.View<EatHuView>());
        set.OnOk_Click();
        Scene.Frames(2);

        JToken hu = JObject.Parse(File.ReadAllText(SetJson))["HuRule"];
        // Both fields are joined with one space, so a single check covers the number and the type
        // string.
        Assert.Equal("2 15C", hu["EatHu"] + " " + hu["EatHuType"]);
        Assert.Equal(2, ParamService.Instance.Get_Eat_Hu());
        // Get_HU_Type must give 1, 5 and 12 for the three toggles chosen.
        Assert.Equal(new[] { 1, 5, 12 }, ParamService.Instance.Get_HU_Type());

        Reopen().OnEatHuSet();
        Scene.Frames(2);
        eat = Scene.View<EatHuView>();
        Assert.Equal(2, eat.transform.Find("EatEnable").GetComponent<Dropdown>().value);
        Assert.True(eat.transform.Find("PengHu").GetComponent<Toggle>().isOn);
        // A toggle that was never chosen stays off after the reload.
        Assert.False(eat.transform.Find("Color1").GetComponent<Toggle>().isOn);
    }

    // Job 38: a rule name under the pointer shows its tooltip; an unknown name shows "未定义".
    [Theory]
    [InlineData("PlayBeiJing", "北京麻将", 500)]
    [InlineData("PlayGuoBiao", "国际麻将", 500)]
    [InlineData("NoSuchRule", "未定义", 100)]
    public void RuleNameShowsItsTooltip(string name, string text, int width)
    {
        SetView set = Open();
        TipView tip = set.transform.Find(name).GetComponent<TipView>();
        Input.mousePosition = new Vector3(20, 540, 0);
        Scene.Frames(1);
        tip.OnPointerEnter(new PointerEventData());
        Scene.Frames(1);
        // Single fails if no box, or more than one, is drawn in that frame.
        string box = GUI.Drawn().Single();
        // The mouse was moved to (20, 540) before the pointer entered. The box must start there
        // with width 500 for a known rule and 100 for the unknown one. Its height is not checked.
        Assert.StartsWith("box (20, 540, " + width + ", ", box);
        Assert.Contains(text, box);

        tip.OnPointerExit(new PointerEventData());
        Scene.Frames(1);
        // After the pointer leaves and one frame passes, nothing is drawn.
        Assert.Empty(GUI.Drawn());
    }

    // Job 40: the deal log is written to Card.json / Card1.json and read back.
    [Fact]
    public void CardLogIsWrittenAndReadBack()
    {
        // The program starts without a callback, so set.json is used as it is.
        Scene.Start();
        CardLogService.TRec[] recs = { new CardLogService.TRec { ID = 1, DATA = 27 }, new CardLogService.TRec { ID = 2, DATA = 5 }, new CardLogService.TRec { ID = 3, DATA = 9 } };
        // Save_Data is given a count of 2 and Save_Data1 a count of 3 for the same three records.
        // The assertions expect only the first two back from Card.json and all three from
        // Card1.json.
        CardLogService.Instance.Save_Data(recs, 2);
        CardLogService.Instance.Save_Data1(recs, 3);

        Assert.Equal(new[] { "1:27", "2:5" }, CardLogService.Instance.Get_Card_Data().Select(r => r.ID + ":" + r.DATA));
        Assert.Equal(new[] { "1:27", "2:5", "3:9" }, CardLogService.Instance.Get_Card_Data1().Select(r => r.ID + ":" + r.DATA));
    }
}
