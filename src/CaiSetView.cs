/*
 * Lets the player edit a stored settings record of type ParamService.TCaiSet in a Unity UI. Start
 * wires the buttons and toggles, loads the record into g_cai_set and copies its values onto the
 * controls. The click handlers then write the picks into g_cai_set as they happen. Save_Click
 * copies the remaining toggles across and hands the record to ParamService.Instance.Save_CaiSet.
 * Both exit paths, and a GAME_STATE_SET_CAI_CANCEL state change, end in Destroy, which also
 * restores the game context's previous state.
 */
using Entitas;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Entitas.Unity;

/// <summary>
/// Each tile pick (CaiOne, CaiTwo, CaiReplace) is stored as a Get_Cai_Code value plus one, so 0
/// means nothing is picked.
/// </summary>
public class CaiSetView : MonoBehaviour, IView, IStateListener
{
    private GameEntity g_entity;
    private GameContext _gameContext;
    /// <summary>
    /// Loaded in Start and changed in place by the handlers. Start wires the listeners before this
    /// is assigned, so a handler that fired earlier would find it unset.
    /// </summary>
    private ParamService.TCaiSet g_cai_set;

    /// <summary>
    /// Called when the view is created for an entity. It links the GameObject and registers this
    /// view for state changes, so OnState and Destroy have both references they need.
    /// </summary>
    public virtual void Link(IEntity entity, IContext context)
    {
        gameObject.Link(entity, context);

        var gameEntity = (GameEntity)entity;
        gameEntity.AddStateListener(this);

        g_entity = gameEntity;
        _gameContext = (GameContext)context;

    }

    /// <summary>
    /// Save_Set must run before Destroy, because Destroy removes the GameObject whose toggles
    /// Save_Set reads.
    /// </summary>
    public void Save_Click()
    {
        Save_Set();
        Destroy();
    }

    public void Exit_Click()
    {
        Destroy();
    }

    /// <summary>
    /// Whenever the game state is set to GAME_STATE_SET_CAI_CANCEL while this view is open, the
    /// view closes itself.
    /// </summary>
    public void OnState(GameEntity entity, int value)
    {
        // Reads the context's current state rather than the value argument.
        if (_gameContext.state.value == ConstData.GAME_STATE_SET_CAI_CANCEL)
        {
            Destroy();
        }
    }

    /// <summary>
    /// Handles a button in OneTwoCaiSelGrp. isOn is the CaiSel's Enable flag when the callback
    /// runs. Calling Click on the CaiSel is how a pick that the current type can't take is turned
    /// back.
    /// </summary>
    public void OnCaiClick(string name, CaiSel t_cai_sel)
    {
        if (t_cai_sel == null)
        {
            return;
        }

        var isOn = false;
        if (t_cai_sel != null)
        {
            isOn = t_cai_sel.Enable;
        }

        // Types 2 and above take no tile picks, so any button that reports Enable is clicked back
        // and nothing is recorded.
        if (g_cai_set.CaiType > 1)
        {
            if (isOn)
            {
                t_cai_sel.Click();
            }
            return;
        }

        // Type 0 keeps a single pick. A second button turned on while CaiOne is set is clicked
        // back rather than replacing it.
        if (g_cai_set.CaiType == 0)
        {
            if (isOn)
            {
                if (g_cai_set.CaiOne > 0)
                {
                    t_cai_sel.Click();
                    return;
                }

                // For example, "pin3" has code 11 and is stored as 12.
                g_cai_set.CaiOne = Get_Cai_Code(name) + 1;
            }
            else
            {
                g_cai_set.CaiOne = 0;
            }
            return;
        }

        // Type 1 fills CaiOne first, then CaiTwo, and clicks back a third pick.
        if (isOn)
        {
            if (g_cai_set.CaiOne == 0)
            {
                g_cai_set.CaiOne = Get_Cai_Code(name) + 1;
            }

            else if (g_cai_set.CaiTwo == 0)
            {
                g_cai_set.CaiTwo = Get_Cai_Code(name) + 1;
            }
            else
            {
                t_cai_sel.Click();
            }
        }

        else
        {
            // Turning a button off clears only the slot whose stored code matches its name.
            // Because an unknown name maps to code 0, such a button would clear a slot holding
            // "wan1" (stored as 1).
            if (Get_Cai_Code(name) == g_cai_set.CaiOne - 1)
            {
                g_cai_set.CaiOne = 0;
            }
            else if (Get_Cai_Code(name) == g_cai_set.CaiTwo - 1)
            {
                g_cai_set.CaiTwo = 0;
            }
        }
    }

    /// <summary>
    /// Handles a button in OneCaiRelSelGrp. It records a single replacement pick only under type 0
    /// and clicks back any pick under other types.
    /// </summary>
    public void OnCaiRelClick(string name, CaiSel t_cai_sel)
    {
        if (t_cai_sel == null)
        {
            return;
        }

        var isOn = false;
        if (t_cai_sel != null)
        {
            isOn = t_cai_sel.Enable;
        }

        if (g_cai_set.CaiType > 0)
        {
            if (isOn)
            {
                t_cai_sel.Click();
            }

            return;
        }

        if (isOn)
        {
            if (g_cai_set.CaiReplace > 0)
            {
                t_cai_sel.Click();
                return;
            }

            g_cai_set.CaiReplace = Get_Cai_Code(name) + 1;
        }
        else
        {
            g_cai_set.CaiReplace = 0;
        }
    }

    /// <summary>
    /// Runs for every toggle in CaiSelGroup. The event for a toggle turning off is ignored, so only
    /// the newly selected toggle does any work.
    /// </summary>
    public void OnTypeClick(Toggle toggle, bool value)
    {
        int cai_type = 0;

        if (value == true)
        {
            cai_type = Get_cai_type(toggle.name);
        }

        else
        {
            return;
        }

        // Both groups are cleared while CaiType still holds the previous type.
        ALL_Cai_Off();
        ALL_Cai_Rel_Off();

        g_cai_set.CaiType = cai_type;

        // The stored picks are not cleared on a type change. They stay in g_cai_set and are shown
        // again whenever a type that uses them is selected.
        if (cai_type > 1)
        {
            return;
        }

        // Re-clicks the stored picks so they show again after the clear. For example, switching to
        // type 0 with CaiOne 5 and CaiTwo 12 clicks "wan5" only, and CaiTwo stays stored but
        // hidden.
        if (g_cai_set.CaiOne > 0)
        {
            Open_Cai_Sel(Get_Cai_Name(g_cai_set.CaiOne - 1));
        }

        if (g_cai_set.CaiReplace > 0 && cai_type == 0)
        {
            Open_Cai_Rel_Sel(Get_Cai_Name(g_cai_set.CaiReplace - 1));
        }

        if (cai_type == 1 && g_cai_set.CaiTwo > 0)
        {
            Open_Cai_Sel(Get_Cai_Name(g_cai_set.CaiTwo - 1));
        }
    }

    // Use this for initialization
    void Start()
    {
         // The delegate is assigned just above, so the null check inside the listener always
         // passes.
         argument arg = OnCaiClick;
        var obj = this.transform.Find("OneTwoCaiSelGrp").gameObject;
        for (int i = 0; i < obj.GetComponentsInChildren<Button>().Length; i++)
        {
            var button = obj.GetComponentsInChildren<Button>()[i];
            var t_cai_sel = button.transform.GetComponent<CaiSel>();
            button.onClick.RemoveAllListeners();
            // button and t_cai_sel are declared inside the loop body, so each lambda captures its
            // own button. RemoveAllListeners first drops any runtime listeners, so each button
            // ends up with just this handler.
            button.onClick.AddListener(() =>
            {
                if (arg != null)
                {
                    arg(button.name, t_cai_sel);
                }
            });
        }

        argument arg1 = OnCaiRelClick;
        obj = this.transform.Find("OneCaiRelSelGrp").gameObject;
        for (int i = 0; i < obj.GetComponentsInChildren<Button>().Length; i++)
        {
            var button = obj.GetComponentsInChildren<Button>()[i];
            var t_cai_sel = button.transform.GetComponent<CaiSel>();
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(() =>
            {
                if (arg1 != null)
                {
                    arg1(button.name, t_cai_sel);
                }
            });
        }

        obj = this.transform.Find("CaiSelGroup").gameObject;
        for (int i = 0; i < obj.GetComponentsInChildren<Toggle>().Length; i++)
        {
            var button = obj.GetComponentsInChildren<Toggle>()[i];
            button.onValueChanged.RemoveAllListeners();
            button.onValueChanged.AddListener((value) => { OnTypeClick(button, value); });
        }

        // This must come before Cai_set_init. Setting a Toggle's isOn raises onValueChanged when
        // the value changes, so init can run OnTypeClick, which reads g_cai_set.
        var msgset = ParamService.Instance.Get_Set();
        g_cai_set = msgset.CaiSet;

        Cai_set_init();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Unity's Object.Destroy is deferred to the end of the frame, so the code after it still runs
    /// against a live context.
    /// </summary>
    protected virtual void Destroy()
    {
        gameObject.Unlink();
        g_entity.Destroy();
        Destroy(gameObject);

        // Only the first entity that has state1 is used. Its value becomes the context state
        // again. If no such entity exists, the state is left unchanged.
        foreach (var entity in _gameContext.GetEntities().Where(e => e.hasState1))
        {
            _gameContext.ReplaceState(entity.state1.value);
            return;
        }
    }

    //设置界面初始化
    private void Cai_set_init()
    {
        if (g_cai_set.CaiOn == 1)
        {
            this.transform.Find("CaiEnable").GetComponent<Toggle>().isOn = true;
        }
        else
        {
            this.transform.Find("CaiEnable").GetComponent<Toggle>().isOn = false;
        }

        // Type values outside 0 to 7 select no toggle in CaiSelGroup. StartCaiCnt values other
        // than 0 and 1 do the same for EverySetCntGrp.
        switch (g_cai_set.CaiType)
        {
            case 0:
                this.transform.Find("CaiSelGroup").Find("CaiOne").GetComponent<Toggle>().isOn = true;
                break;
            case 1:
                this.transform.Find("CaiSelGroup").Find("CaiTwo").GetComponent<Toggle>().isOn = true;
                break;
            case 2:
                this.transform.Find("CaiSelGroup").Find("CaiStartTouch").GetComponent<Toggle>().isOn = true;
                break;
            case 3:
                this.transform.Find("CaiSelGroup").Find("UpCaiStartTouch").GetComponent<Toggle>().isOn = true;
                break;
            case 4:
                this.transform.Find("CaiSelGroup").Find("CaiEndTouch").GetComponent<Toggle>().isOn = true;
                break;
            case 5:
                this.transform.Find("CaiSelGroup").Find("UpCaiEndTouch").GetComponent<Toggle>().isOn = true;
                break;
            case 6:
                this.transform.Find("CaiSelGroup").Find("CaiSelEvery").GetComponent<Toggle>().isOn = true;
                break;
            case 7:
                this.transform.Find("CaiSelGroup").Find("FrontUpCaiEnd").GetComponent<Toggle>().isOn = true;
                break;
        }

        switch (g_cai_set.StartCaiCnt)
        {
            case 0:
                this.transform.Find("EverySetCntGrp").Find("One").GetComponent<Toggle>().isOn = true;
                break;
            case 1:
                this.transform.Find("EverySetCntGrp").Find("two").GetComponent<Toggle>().isOn = true;
                break;
        }

        // Picks are shown only for the types that use them. This matches the rules in OnCaiClick
        // and OnCaiRelClick. Here Enable is set directly instead of going through Click.
        var idx = 0;
        if (g_cai_set.CaiOne > 0)
        {
            if (g_cai_set.CaiType == 0 || g_cai_set.CaiType == 1)
            {
                idx = g_cai_set.CaiOne - 1;
                Enable_Cai_Sel(Get_Cai_Name(idx), true);
            }
        }

        if (g_cai_set.CaiTwo > 0)
        {
            if (g_cai_set.CaiType == 1)
            {
                idx = g_cai_set.CaiTwo - 1;
                Enable_Cai_Sel(Get_Cai_Name(idx), true);
            }
        }

        if (g_cai_set.CaiReplace > 0)
        {
            if (g_cai_set.CaiType == 0)
            {
                idx = g_cai_set.CaiReplace - 1;
                Enable_Cai_Replace(Get_Cai_Name(idx), true);
            }
        }

        if (g_cai_set.HuaCaiReplace == 1)
        {
            this.transform.Find("HuaReplaceCai").GetComponent<Toggle>().isOn = true;
        }
        else
        {
            this.transform.Find("HuaReplaceCai").GetComponent<Toggle>().isOn = false;
        }
    }

    //获取财选择代码
    int Get_cai_type(string name)
    {
        if (name == "CaiOne")
        {
            return 0;
        }
        if (name == "CaiTwo")
        {
            return 1;
        }
        if (name == "CaiStartTouch")
        {
            return 2;
        }
        if (name == "UpCaiStartTouch")
        {
            return 3;
        }
        if (name == "CaiEndTouch")
        {
            return 4;
        }
        if (name == "UpCaiEndTouch")
        {
            return 5;
        }
        if (name == "CaiSelEvery")
        {
            return 6;
        }
        if (name == "FrontUpCaiEnd")
        {
            return 7;
        }
        // This is the inverse of the switch in Cai_set_init. A name not listed maps to type 0.
        return 0;
    }

    /// <summary>
    /// Sets the Enable flag on the CaiSel in OneTwoCaiSelGrp whose button has the given name,
    /// without clicking it. The group is searched by button name, so a name that matches no button
    /// changes nothing.
    /// </summary>
    void Enable_Cai_Sel(string name, bool is_on)
    {
        var obj = this.transform.Find("OneTwoCaiSelGrp").gameObject;
        for (int i = 0; i < obj.GetComponentsInChildren<Button>().Length; i++)
        {
            var button = obj.GetComponentsInChildren<Button>()[i];
            var t_cai_sel = button.transform.GetComponent<CaiSel>();
            if (t_cai_sel != null)
            {
                if (button.name == name)
                {
                    t_cai_sel.Enable = is_on;
                }
            }
        }
    }

    /// <summary>
    /// Unlike Enable_Cai_Sel, this calls Click on the matching CaiSel. OnTypeClick uses it to show
    /// the stored picks again.
    /// </summary>
    void Open_Cai_Sel(string name)
    {
        var obj = this.transform.Find("OneTwoCaiSelGrp").gameObject;
        for (int i = 0; i < obj.GetComponentsInChildren<Button>().Length; i++)
        {
            var button = obj.GetComponentsInChildren<Button>()[i];
            var t_cai_sel = button.transform.GetComponent<CaiSel>();
            if (t_cai_sel != null)
            {
                if (button.name == name)
                {
                    t_cai_sel.Click();
                }
            }
        }
    }

    void Open_Cai_Rel_Sel(string name)
    {
        var obj = this.transform.Find("OneCaiRelSelGrp").gameObject;
        for (int i = 0; i < obj.GetComponentsInChildren<Button>().Length; i++)
        {
            var button = obj.GetComponentsInChildren<Button>()[i];
            var t_cai_sel = button.transform.GetComponent<CaiSel>();
            if (t_cai_sel != null)
            {
                if (button.name == name)
                {
                    t_cai_sel.Click();
                }
            }
        }
    }

    /// <summary>
    /// Clicks every CaiSel in OneTwoCaiSelGrp that reports Enable. GetComponentsInChildren skips
    /// inactive children by default, so hidden buttons are left as they are.
    /// </summary>
    void ALL_Cai_Off()
    {
        var obj = this.transform.Find("OneTwoCaiSelGrp").gameObject;
        for (int i = 0; i < obj.GetComponentsInChildren<Button>().Length; i++)
        {
            var button = obj.GetComponentsInChildren<Button>()[i];
            var t_cai_sel = button.transform.GetComponent<CaiSel>();
            if (t_cai_sel != null)
            {
                if (t_cai_sel.Enable == true)
                {
                    t_cai_sel.Click();
                }

            }
        }
    }

    void ALL_Cai_Rel_Off()
    {
        var obj = this.transform.Find("OneCaiRelSelGrp").gameObject;
        for (int i = 0; i < obj.GetComponentsInChildren<Button>().Length; i++)
        {
            var button = obj.GetComponentsInChildren<Button>()[i];
            var t_cai_sel = button.transform.GetComponent<CaiSel>();
            if (t_cai_sel != null)
            {
                if (t_cai_sel.Enable == true)
                {
                    t_cai_sel.Click();
                }
            }
        }
    }

    /// <summary>
    /// This is the OneCaiRelSelGrp counterpart of Enable_Cai_Sel, used only by Cai_set_init.
    /// </summary>
    void Enable_Cai_Replace(string name, bool is_on)
    {
        var obj = this.transform.Find("OneCaiRelSelGrp").gameObject;
        for (int i = 0; i < obj.GetComponentsInChildren<Button>().Length; i++)
        {
            var button = obj.GetComponentsInChildren<Button>()[i];
            var t_cai_rel = button.transform.GetComponent<CaiSel>();
            if (t_cai_rel != null)
            {
                if (button.name == name)
                {
                    t_cai_rel.Enable = is_on;
                }
            }
        }
    }

    /// <summary>
    /// Only the three toggles not tracked by handlers are read here. The type and picks are already
    /// in g_cai_set from the click handlers.
    /// </summary>
    void Save_Set()
    {
        if (this.transform.Find("EverySetCntGrp").Find("two").GetComponent<Toggle>().isOn)
        {
            g_cai_set.StartCaiCnt = 1;
        }
        else
        {
            g_cai_set.StartCaiCnt = 0;
        }

        if (this.transform.Find("CaiEnable").GetComponent<Toggle>().isOn)
        {
            g_cai_set.CaiOn = 1;
        }
        else
        {
            g_cai_set.CaiOn = 0;
        }

        if (this.transform.Find("HuaReplaceCai").GetComponent<Toggle>().isOn)
        {
            g_cai_set.HuaCaiReplace = 1;
        }
        else
        {
            g_cai_set.HuaCaiReplace = 0;
        }

        //保存
        ParamService.Instance.Save_CaiSet(g_cai_set);
    }

    //************************************
    /** Get_Cai_Name: 获取财名字
	 *
	 * @param: int t_cai_code
	 * @returns string
	 */
    string Get_Cai_Name(int t_cai_code)
    {
        // Maps codes 0 to 33 to the button names. Any other code falls back to "wan1", so
        // Get_Cai_Name(Get_Cai_Code(n)) returns n for every listed name.
        string t_cai_name = "wan1";
        switch (t_cai_code)
        {
            case 0: t_cai_name = "wan1"; break;
            case 1: t_cai_name = "wan2"; break;
            case 2: t_cai_name = "wan3"; break;
            case 3: t_cai_name = "wan4"; break;
            case 4: t_cai_name = "wan5"; break;
            case 5: t_cai_name = "wan6"; break;
            case 6: t_cai_name = "wan7"; break;
            case 7: t_cai_name = "wan8"; break;
            case 8: t_cai_name = "wan9"; break;

            case 9: t_cai_name = "pin1"; break;
            case 10: t_cai_name = "pin2"; break;
            case 11: t_cai_name = "pin3"; break;
            case 12: t_cai_name = "pin4"; break;
            case 13: t_cai_name = "pin5"; break;
            case 14: t_cai_name = "pin6"; break;
            case 15: t_cai_name = "pin7"; break;
            case 16: t_cai_name = "pin8"; break;
            case 17: t_cai_name = "pin9"; break;

            case 18: t_cai_name = "sou1"; break;
            case 19: t_cai_name = "sou2"; break;
            case 20: t_cai_name = "sou3"; break;
            case 21: t_cai_name = "sou4"; break;
            case 22: t_cai_name = "sou5"; break;
            case 23: t_cai_name = "sou6"; break;
            case 24: t_cai_name = "sou7"; break;
            case 25: t_cai_name = "sou8"; break;
            case 26: t_cai_name = "sou9"; break;

            case 27: t_cai_name = "east"; break;
            case 28: t_cai_name = "south"; break;
            case 29: t_cai_name = "west"; break;
            case 30: t_cai_name = "north"; break;

            case 31: t_cai_name = "zhong"; break;
            case 32: t_cai_name = "fa"; break;
            case 33: t_cai_name = "bai"; break;
        }
        return t_cai_name;
    }

    //************************************
    /** Get_Cai_Code: 获取财代码
	 *
	 * @param: string name
	 * @returns int
	 */
    int Get_Cai_Code(string name)
    {
        // An unlisted name yields 0, the same code as "wan1". Callers add one before storing, so
        // such a name is stored as 1.
        int t_cai_code = 0;
        switch (name)
        {
            case "wan1": t_cai_code = 0; break;
            case "wan2": t_cai_code = 1; break;
            case "wan3": t_cai_code = 2; break;
            case "wan4": t_cai_code = 3; break;
            case "wan5": t_cai_code = 4; break;
            case "wan6": t_cai_code = 5; break;
            case "wan7": t_cai_code = 6; break;
            case "wan8": t_cai_code = 7; break;
            case "wan9": t_cai_code = 8; break;

            case "pin1": t_cai_code = 9; break;
            case "pin2": t_cai_code = 10; break;
            case "pin3": t_cai_code = 11; break;
            case "pin4": t_cai_code = 12; break;
            case "pin5": t_cai_code = 13; break;
            case "pin6": t_cai_code = 14; break;
            case "pin7": t_cai_code = 15; break;
            case "pin8": t_cai_code = 16; break;
            case "pin9": t_cai_code = 17; break;

            case "sou1": t_cai_code = 18; break;
            case "sou2": t_cai_code = 19; break;
            case "sou3": t_cai_code = 20; break;
            case "sou4": t_cai_code = 21; break;
            case "sou5": t_cai_code = 22; break;
            case "sou6": t_cai_code = 23; break;
            case "sou7": t_cai_code = 24; break;
            case "sou8": t_cai_code = 25; break;
            case "sou9": t_cai_code = 26; break;

            case "east": t_cai_code = 27; break;
            case "south": t_cai_code = 28; break;
            case "west": t_cai_code = 29; break;
            case "north": t_cai_code = 30; break;

            case "zhong": t_cai_code = 31; break;
            case "fa": t_cai_code = 32; break;
            case "bai": t_cai_code = 33; break;
        }

        return t_cai_code;
    }

    /// <summary>
    /// Both OnCaiClick and OnCaiRelClick match this signature, which lets Start wire the two button
    /// groups the same way.
    /// </summary>
    private delegate void argument(string name, CaiSel t_cai_sel);
}
