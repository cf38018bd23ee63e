/*
 * Shows a gear picker of 39 toggles named GToggle1 to GToggle39 under the child "Image". Start
 * turns on and highlights the toggle for the gear stored in the game context, then unlocks
 * OnChange_Click. OK stores the lowest toggled gear in the context, while a change stores the
 * chosen gear at once and, when is_eee_flag rejects the product ID, also sets the net state to
 * GAME_STATE_NET_SET_CARD. OK, cancel, a change and a positive CloseCardDisp on this entity each
 * destroy the view and its entity.
 */
using Entitas;
using Entitas.Unity;
using UnityEngine;
using UnityEngine.UI;


public class GearView : MonoBehaviour, IView, ICloseCardDispListener
{
    GameEntity g_entity;
    GameContext _gameContext;
    /// <summary>
    /// Toggle names run from 1 to total_gear, so gear numbers are 1-based.
    /// </summary>
    private int total_gear = 39;

    private ParamService.TDirCardCnt g_dir_cnt;

    /// <summary>
    /// At 0, OnChange_Click returns at once. Start sets it to 1 only after selecting the initial
    /// toggle, so any change call raised during that selection is ignored.
    /// </summary>
    private int lock_change;
    public virtual void Link(IEntity entity, IContext context)
    {

        lock_change = 0;
        gameObject.Link(entity, context);

        var e = (GameEntity)entity;
        e.AddCloseCardDispListener(this);

        g_entity = e;
        _gameContext = (GameContext)context;
    }

    void Start()
    {
        lock_change = 0;
        // The stored gear must lie in 1–39 because it is used directly as the name suffix; e.g.
        // gear 5 selects GToggle5.
        int gear_id = get_gear_id();
        string name = "GToggle"+ gear_id.ToString();
        Toggle toggle_test = transform.Find("Image").Find(name).GetComponent<Toggle>();
        toggle_test.isOn = true;

        GameObject focus = toggle_test.transform.Find("focus").gameObject;
        focus.SetActive(true);
        lock_change = 1;
    }

    void Update()
    {

    }

    public void OnOk_Click()
    {
        // Fallback gear when no toggle is on.
        int gear = 3;
        for (int i=0;i< total_gear;i++)
        {
            string name;
            name = "GToggle" + (i+ 1).ToString();

            if (transform.Find("Image").Find(name).GetComponent<Toggle>().isOn)
            {
                // Toggles are scanned from GToggle1 upward, so the lowest toggled one wins; e.g.
                // GToggle12 on gives gear 12.
                gear = i + 1;
                break;
            }

        }
        _gameContext.ReplaceGear(gear);
        destroy();
    }
    public void OnCancel_Click()
    {
        destroy();

    }
    public void OnChange_Click()
    {
        string name;

        if( lock_change == 0)
        {
            return;
        }
        // Cleared before the scan, so a second change call during this one returns at once. If no
        // toggle is on, nothing is set and the lock stays at 0, so later changes are ignored as
        // well.
        lock_change = 0;

        for (int i = 0; i < total_gear; i++)
        {
            
            name = "GToggle" + (i + 1).ToString();
            if (transform.Find("Image").Find(name).GetComponent<Toggle>().isOn)
            {
                set_gear(i + 1);
                break;
            }

        }

    }

    public void OnCloseCardDisp(GameEntity entity, int state)
    {
        // Changes on other entities are ignored; only a state above 0 closes this view.
        if (g_entity != entity)
        {
            return;
        }
        if (state > 0)
        {
            destroy();
        }
    }

    protected virtual void destroy()
    {
        gameObject.Unlink();
        g_entity.Destroy();
        Destroy(gameObject);
    }

    private int get_gear_id()
    {
        return _gameContext.gear.gear;
    }

    private void set_gear(int gear)
    {
        // The net state is replaced only when is_eee_flag returns false, and always before the
        // gear.
        if( is_eee_flag(ParamService.Instance.Get_Product_ID()) == false)
        {
            _gameContext.ReplaceNetState(ConstData.GAME_STATE_NET_SET_CARD);
        }
        _gameContext.ReplaceGear(gear);
        destroy();
    }

    bool is_eee_flag(string user)
    {
        // With ENABLE_EEE_FLAG at 0 every product ID is accepted; otherwise only "test" and the
        // IDs listed below return true.
        if(CardPosService.Instance.ENABLE_EEE_FLAG == 0)
        {
            return true;
        }
        if (user == "test")
        {
            return true;
        }
        if (user == "eee00001")
        {
            return true;
        }
        if (user == "eee00002")
        {
            return true;
        }
        if (user == "eee00003")
        {
            return true;
        }
        if (user == "eee00004")
        {
            return true;
        }
        if (user == "eee00005")
        {
            return true;
        }
        if (user == "eee00006")
        {
            return true;
        }
        if (user == "eee00007")
        {
            return true;
        }
        if (user == "eee00008")
        {
            return true;
        }
        if (user == "eee00009")
        {
            return true;
        }
        if (user == "eee00010")
        {
            return true;
        }
        if (user == "eee00011")
        {
            return true;
        }
        if (user == "eee00012")
        {
            return true;
        }
        if (user == "eee00013")
        {
            return true;
        }
        if (user == "eee00014")
        {
            return true;
        }
        if (user == "eee00015")
        {
            return true;
        }
        if (user == "eee00016")
        {
            return true;
        }
        if (user == "eee00017")
        {
            return true;
        }
        if (user == "eee00018")
        {
            return true;
        }
        if (user == "eee00019")
        {
            return true;
        }
        if (user == "eee00020")
        {
            return true;
        }
        if (user == "eee00021")
        {
            return true;
        }
        if (user == "eee00022")
        {
            return true;
        }
        if (user == "eee00023")
        {
            return true;
        }
        if (user == "eee00024")
        {
            return true;
        }
        if (user == "eee00025")
        {
            return true;
        }
        if (user == "eee00026")
        {
            return true;
        }
        if (user == "eee00027")
        {
            return true;
        }
        if (user == "eee00028")
        {
            return true;
        }
        if (user == "eee00029")
        {
            return true;
        }
        if (user == "eee00030")
        {
            return true;
        }
        if (user == "eee00031")
        {
            return true;
        }
        return false;
    }


}
