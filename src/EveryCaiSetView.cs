/*
 * Lets the player pick up to two tiles from a group of buttons and saves them into the stored Cai
 * settings. Start connects every Button under OneTwoCaiSelGrp to OnCaiClick and loads the settings
 * with both choices cleared. OnCaiClick keeps the choices in g_cai_set and calls Click on the
 * CaiSel of any button it replaces. Exit_Click saves the choices, removes the view and moves the
 * game to the Cai-finished state. The two tables convert button names to 0-based codes and back.
 * Codes are stored plus one, so 0 means an empty slot.
 */
using UnityEngine;
using UnityEngine.UI;
using Entitas;
using Entitas.Unity;

public class EveryCaiSetView : MonoBehaviour, IView
{
    GameEntity g_entity;
    GameContext _gameContext;
    ParamService.TCaiSet g_cai_set;
    /// <summary>
    /// Lets each button listener call OnCaiClick with that button's name and CaiSel.
    /// </summary>
    private delegate void argument(string name, CaiSel t_cai_sel);
    public virtual void Link(IEntity entity, IContext context)
    {
        gameObject.Link(entity, context);
        GameEntity _TheEntity = (GameEntity)entity;
        g_entity = _TheEntity;
        _gameContext = (GameContext)context;
    }

    public void OnCaiClick(string name, CaiSel t_cai_sel)
    {

        // When StartCaiCnt is zero, only CaiOne is used. Clicking the chosen tile again clears it,
        // and clicking another tile replaces it after clicking off the old button.
        if (g_cai_set.StartCaiCnt == 0)
        {
            // Example: wan1 gives code 0, which is stored as 1. A name that is not in the table
            // also gives 0.
            int t_cai_code = Get_Cai_Code(name) + 1;
            if (g_cai_set.CaiOne > 0)
            {
                if (g_cai_set.CaiOne == t_cai_code)
                {
                    g_cai_set.CaiOne = 0;
                    return;
                }
                Close_Cai_Sel(Get_Cai_Name(g_cai_set.CaiOne - 1));
            }
            g_cai_set.CaiOne = t_cai_code;
            return;
        }
        else
        {
            int t_cai_code = Get_Cai_Code(name) + 1;
            // Any nonzero StartCaiCnt allows two slots. CaiOne is filled only if it is empty and
            // the tile is not already in CaiTwo. Clicking a stored tile clears its slot. A new
            // tile when both slots are full replaces CaiTwo. Example: pin3 (12) fills CaiOne, east
            // (28) fills CaiTwo, then sou1 (19) clicks off the east button and takes CaiTwo.
            if (g_cai_set.CaiOne == 0 && g_cai_set.CaiTwo != t_cai_code)
            {
                g_cai_set.CaiOne = t_cai_code;
                return;
            }
            if (g_cai_set.CaiOne == t_cai_code)
            {
                g_cai_set.CaiOne = 0;
                return;
            }
            if (g_cai_set.CaiTwo == 0)
            {
                g_cai_set.CaiTwo = t_cai_code;
                return;
            }
            if (g_cai_set.CaiTwo == t_cai_code)
            {
                g_cai_set.CaiTwo = 0;
                return;
            }
            Close_Cai_Sel(Get_Cai_Name(g_cai_set.CaiTwo - 1));
            g_cai_set.CaiTwo = t_cai_code;
        }
    }

    public void Exit_Click()
    {
        // Saves through Save_CaiSet1 first, then Destroy removes the view and moves the state
        // forward.
        ParamService.Instance.Save_CaiSet1(g_cai_set);
        Destroy();
    }
    // Start is called before the first frame update
    void Start()
    {
        argument arg = new argument(OnCaiClick);
        GameObject txt = transform.Find("OneTwoCaiSelGrp").gameObject;
        for (int i = 0; i < txt.GetComponentsInChildren<Button>().Length; i++)
        {
            // btn and t_cai_sel are declared inside the loop, so each listener captures its own
            // button and not the last one.
            Button btn = txt.GetComponentsInChildren<Button>()[i];
            CaiSel t_cai_sel = btn.transform.GetComponent<CaiSel>();
            // Clearing existing listeners first means a click calls only this handler.
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(delegate { if (arg != null) { arg(btn.name, t_cai_sel); } });
        }

        ParamService.TSet t_set = ParamService.Instance.Get_Set();
        // Starts from the stored settings but clears both slots, so a new selection is made each
        // time the view opens.
        g_cai_set = t_set.CaiSet;
        g_cai_set.CaiOne = 0;
        g_cai_set.CaiTwo = 0;
    }

    // Update is called once per frame
    void Update()
    {
    }
    protected virtual void Destroy()
    {
        gameObject.Unlink();
        g_entity.Destroy();
        GameObject.Destroy(gameObject);
        // The state change comes after GameObject.Destroy. Unity waits until the end of the frame
        // to destroy the object, so this component can still reach the context.
        _gameContext.ReplaceState(ConstData.GAME_STATE_EVERY_CAI_FINISH);
    }
    string Get_Cai_Name(int t_cai_code)
    {
        // Turns a 0-based code back into a button name, in the same order as Get_Cai_Code. Any
        // code outside 0 to 33 falls back to wan1.
        string name = "wan1";
        switch (t_cai_code)
        {
            case 0:
                name = "wan1";
                break;

            case 1:
                name = "wan2";
                break;

            case 2:
                name = "wan3";
                break;

            case 3:
                name = "wan4";
                break;

            case 4:
                name = "wan5";
                break;

            case 5:
                name = "wan6";
                break;

            case 6:
                name = "wan7";
                break;

            case 7:
                name = "wan8";
                break;

            case 8:
                name = "wan9";
                break;

            case 9:
                name = "pin1";
                break;

            case 10:
                name = "pin2";
                break;

            case 11:
                name = "pin3";
                break;

            case 12:
                name = "pin4";
                break;

            case 13:
                name = "pin5";
                break;

            case 14:
                name = "pin6";
                break;

            case 15:
                name = "pin7";
                break;

            case 16:
                name = "pin8";
                break;

            case 17:
                name = "pin9";
                break;

            case 18:
                name = "sou1";
                break;

            case 19:
                name = "sou2";
                break;

            case 20:
                name = "sou3";
                break;

            case 21:
                name = "sou4";
                break;

            case 22:
                name = "sou5";
                break;

            case 23:
                name = "sou6";
                break;

            case 24:
                name = "sou7";
                break;

            case 25:
                name = "sou8";
                break;

            case 26:
                name = "sou9";
                break;

            case 27:
                name = "east";
                break;

            case 28:
                name = "south";
                break;

            case 29:
                name = "west";
                break;

            case 30:
                name = "north";
                break;

            case 31:
                name = "zhong";
                break;

            case 32:
                name = "fa";
                break;

            case 33:
                name = "bai";
                break;
        }
        return name;
    }
    int Get_Cai_Code(string name)
    {
        // Covers 34 names, coded 0 to 33: nine each of wan, pin and sou, then east through bai.
        int t_cai_code = 0;
        switch (name)
        {
            case "wan1":
                t_cai_code = 0;
                break;

            case "wan2":
                t_cai_code = 1;
                break;

            case "wan3":
                t_cai_code = 2;
                break;

            case "wan4":
                t_cai_code = 3;
                break;

            case "wan5":
                t_cai_code = 4;
                break;

            case "wan6":
                t_cai_code = 5;
                break;

            case "wan7":
                t_cai_code = 6;
                break;

            case "wan8":
                t_cai_code = 7;
                break;

            case "wan9":
                t_cai_code = 8;
                break;

            case "pin1":
                t_cai_code = 9;
                break;

            case "pin2":
                t_cai_code = 10;
                break;

            case "pin3":
                t_cai_code = 11;
                break;

            case "pin4":
                t_cai_code = 12;
                break;

            case "pin5":
                t_cai_code = 13;
                break;

            case "pin6":
                t_cai_code = 14;
                break;

            case "pin7":
                t_cai_code = 15;
                break;

            case "pin8":
                t_cai_code = 16;
                break;

            case "pin9":
                t_cai_code = 17;
                break;

            case "sou1":
                t_cai_code = 18;
                break;

            case "sou2":
                t_cai_code = 19;
                break;

            case "sou3":
                t_cai_code = 20;
                break;

            case "sou4":
                t_cai_code = 21;
                break;

            case "sou5":
                t_cai_code = 22;
                break;

            case "sou6":
                t_cai_code = 23;
                break;

            case "sou7":
                t_cai_code = 24;
                break;

            case "sou8":
                t_cai_code = 25;
                break;

            case "sou9":
                t_cai_code = 26;
                break;

            case "east":
                t_cai_code = 27;
                break;

            case "south":
                t_cai_code = 28;
                break;

            case "west":
                t_cai_code = 29;
                break;

            case "north":
                t_cai_code = 30;
                break;

            case "zhong":
                t_cai_code = 31;
                break;

            case "fa":
                t_cai_code = 32;
                break;

            case "bai":
                t_cai_code = 33;
                break;
        }
        return t_cai_code;
    }
    void Close_Cai_Sel(string name)
    {
        // Finds the button with the given name that has a CaiSel and calls its Click. Buttons
        // without a CaiSel are skipped.
        GameObject txt = transform.Find("OneTwoCaiSelGrp").gameObject;
        for (int i = 0; i < txt.GetComponentsInChildren<Button>().Length; i++)
        {
            Button btn = txt.GetComponentsInChildren<Button>()[i];
            CaiSel t_cai_sel = btn.transform.GetComponent<CaiSel>();
            if (t_cai_sel != null)
            {
                if (btn.name == name)
                {
                    t_cai_sel.Click();
                }
            }
        }
    }
}
