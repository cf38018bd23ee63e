/*
 * Runs the settings panel: Start reads saved settings from ParamService and fills five dropdowns,
 * and OnOk_Click reads them back and saves them through Save_Person. OnNoHua_Click opens the
 * flower-tile panel by creating an entity with asset "GameHuaSet"; while such an entity exists,
 * check_hua_exist makes OK, cancel and another open do nothing. Update polls the GameHuaView under
 * the same parent, and when its is_close reaches 2 copies the selection into g_no_hua and sets
 * CloseCardDisp to 1 on that entity. Closing by OK or cancel sets GameSet to 1 on the first
 * "GameBtnSet" entity found and destroys this view.
 */
using System;
using Entitas;
using Entitas.Unity;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class GameSetView : MonoBehaviour, IView, IStateListener
{
    GameEntity g_entity;
    GameContext _gameContext;

    /// <summary>
    /// Set by OnNoHua_Click and never cleared, so it can still point at a destroyed entity;
    /// Save_No_Hua therefore checks check_hua_exist as well.
    /// </summary>
    GameEntity hua_entity;

    private ParamService.TZhuaRule g_zhua_rule;
    private ParamService.TPersonQue g_person_que;
    /// <summary>
    /// Updated in memory by Save_No_Hua; Save_Set passes only the rule and queue settings to
    /// Save_Person, not this one.
    /// </summary>
    private ParamService.TNoHuaSet g_no_hua;

    

    public virtual void Link(IEntity entity, IContext context)
    {
        gameObject.Link(entity, context);

        var e = (GameEntity)entity;
        e.AddStateListener(this);

        g_entity = e;
        _gameContext = (GameContext)context;
    }

    void Start()
    {
        ParamService.TSet g_set;
        g_set = ParamService.Instance.Get_Set();

        g_zhua_rule = g_set.ZhuaRule;
        g_person_que = g_set.PersonQue;
        g_no_hua = g_set.NoHuaSet;

        // Runs after the three fields are copied, since it reads them.
        Person_init();

    }

    // Update is called once per frame
    void Update()
    {
        // Each frame, while the flower entity exists and its view reports is_close 2, the
        // selection is saved and the panel is told to close.
        if ( check_hua_exist() )
        {
            GameHuaView hua_view;
            // Searches all children of this view's parent, so the flower view has to sit under the
            // same parent to be found.
            hua_view = transform.parent.GetComponentInChildren<GameHuaView>();

            if( hua_view != null )
            {
                if( hua_view.is_close == 2 )
                {
                    Save_No_Hua();
                    if( hua_entity != null )
                    {
                        // A positive value makes GameHuaView destroy its view and the entity,
                        // after which check_hua_exist returns false and this branch stops running.
                        hua_entity.ReplaceCloseCardDisp(1);
                    }
                }
                

            }
        }
    }

    /// <summary>
    /// A state change to GAME_STATE_GAME_SET_CANCEL is treated as a cancel. It has no effect while
    /// the flower panel is open.
    /// </summary>
    public void OnState(GameEntity entity, int value)
    {
        if (_gameContext.state.value == ConstData.GAME_STATE_GAME_SET_CANCEL)
        {
            OnCancel_Click();
        }
    }

    public void OnOk_Click()
    {
        // While the flower panel is open the click is ignored, so that panel must be closed first.
        if (check_hua_exist())
        {
            return;
        }
        Save_Set();
        var entitys = _gameContext.GetEntities();
        foreach (var e in entitys)
        {
            if (e.hasAsset)
            {
                if (e.asset.value == "GameBtnSet")
                {
                    // Only the first entity with asset "GameBtnSet" gets GameSet 1; the loop stops
                    // there.
                    e.ReplaceGameSet(1);
                    break;
                }
            }
        }
        destroy();
    }
    public void OnCancel_Click()
    {
        if (check_hua_exist())
        {
            return;
        }
        // Same as OnOk_Click but without Save_Set, so dropdown changes are not saved.
        var entitys = _gameContext.GetEntities();
        foreach (var e in entitys)
        {
            if (e.hasAsset)
            {
                if (e.asset.value == "GameBtnSet")
                {
                    e.ReplaceGameSet(1);
                    break;
                }
            }
        }
        destroy();
    }

    public void OnNoHua_Click()
    {
        if (check_hua_exist())
        {
            return;
        }
        hua_entity = _gameContext.CreateEntity();
        hua_entity.AddCloseCardDisp(0);
        // get_hua fills this array and returns how many leading entries are valid.
        int[] hua_array=new int[100];
        int hua_cnt;
        int hua_enable;

        hua_cnt = HuaService.Instance.get_hua(g_no_hua.HuaCnt, g_no_hua.Hua, hua_array);
        hua_enable = g_no_hua.Enable;
        hua_entity.AddData(hua_array);
        hua_entity.AddID(hua_cnt);
        hua_entity.AddID2(hua_enable);
        // Added last, and check_hua_exist matches on this asset name, so the entity counts as an
        // open panel only once it already carries its data.
        hua_entity.AddAsset("GameHuaSet");
    }

    protected virtual void destroy()
    {
        gameObject.Unlink();
        g_entity.Destroy();
        Destroy(gameObject);
    }

    void Person_init()
    {
        // Dropdown index values map one-to-one onto the stored settings, and Save_Set reads the
        // same five dropdowns back into the same fields.
        transform.Find("DropdownCnt").GetComponent<Dropdown>().value
            = g_zhua_rule.GamePersoncnt;
        transform.Find("Dropdown3").GetComponent<Dropdown>().value
            = g_person_que.Que1;
        transform.Find("Dropdown2").GetComponent<Dropdown>().value
            = g_person_que.Que2;
        transform.Find("DropdownZhua").GetComponent<Dropdown>().value
            = g_zhua_rule.ZhuaType;
        transform.Find("DropdownJump").GetComponent<Dropdown>().value
            = g_zhua_rule.Jump;
    }

    void Save_Set()
    {
        g_zhua_rule.GamePersoncnt = transform.Find("DropdownCnt").GetComponent<Dropdown>().value;
        g_person_que.Que1 = transform.Find("Dropdown3").GetComponent<Dropdown>().value;
        g_person_que.Que2 = transform.Find("Dropdown2").GetComponent<Dropdown>().value;
        g_zhua_rule.ZhuaType = transform.Find("DropdownZhua").GetComponent<Dropdown>().value;
        g_zhua_rule.Jump = transform.Find("DropdownJump").GetComponent<Dropdown>().value;

        ParamService.Instance.Save_Person(g_zhua_rule, g_person_que);

    }

    void Save_No_Hua()
    {
        if( check_hua_exist() )
        {
            if (hua_entity != null)
            {
                int hua_cnt;

                hua_cnt = hua_entity.iD.value;

                // An empty selection stores count 0 and enable 0 but leaves the previous Hua
                // string unchanged.
                if( hua_cnt == 0 )
                {
                    g_no_hua.HuaCnt = hua_cnt;
                    g_no_hua.Enable = 0;
                    return;
                }

                // Encodes each index as one character: 0–9 as '0'–'9', 10 and up from 'A'.
                // Example: indices 3, 12 and 27 give "3CR" (12 − 10 = 2 gives 'C', 27 − 10 = 17
                // gives 'R').
                char[] array = new char[hua_cnt];
                for (int i=0;i< hua_cnt;i++)
                {
                    int id = hua_entity.data.value[i];

                    if (id <= 9)
                    {
                        array[i] = Convert.ToChar(0x30 + id);
                    }
                    else
                    {
                        array[i] = Convert.ToChar(0x41 + id - 10);
                    }
                }
                String str_out = new string(array);

                g_no_hua.HuaCnt = hua_cnt;
                g_no_hua.Hua=str_out;
                g_no_hua.Enable = hua_entity.iD2.value;
            }
        }
    }
    private bool check_hua_exist()
    {
        // Returns true when any entity in the context has asset "GameHuaSet"; the loop only
        // records that at least one match exists.
        bool is_active = false;
        {
            foreach (var e in _gameContext.GetEntities().Where(e => e.hasAsset && e.asset.value == "GameHuaSet"))
            {
                is_active = true;
            }
        }
        return is_active;
    }
}
