/*
 * Drives a mahjong rule settings panel: it loads the saved rule set from ParamService, shows each
 * rule group in the panel's dropdowns, toggles and input fields, and on OK reads every widget back
 * and saves all groups together. Three popups (the card gear picker, the flower-tile set editor
 * and the eat-hu editor) are opened by creating entities that carry an asset name, are found again
 * by that name, and are polled in Update so their results can be copied back. The card gear also
 * follows the context's net state: a server-side card search can fix the gear, after which local
 * gear changes are ignored. Link must run before Start, because Start and every handler use the
 * stored game context.
 */
using Entitas;
using Entitas.Unity;
using UnityEngine;
using DG.Tweening;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Newtonsoft.Json;
using UnityEngine.SceneManagement;

/// <summary>
/// View component bound to one game entity; it listens for gear changes and net state changes on
/// that entity and keeps working copies of every rule group until OK saves them or Cancel drops
/// them.
/// </summary>
public class SetView : MonoBehaviour, IView, IGearListener, INetStateListener
{
    /// <summary>
    /// Entity this view is linked to; destroy() removes it together with the GameObject.
    /// </summary>
    GameEntity g_entity;
    /// <summary>
    /// Context used for the main state, the net state, the gear and the popup entities; assigned in
    /// Link and needed by Start.
    /// </summary>
    GameContext _gameContext;

    /// <summary>
    /// Working copies of the twelve rule groups loaded in Start. Init methods copy them into
    /// widgets, Save methods copy widgets back into them, and Save_Set passes all of them to
    /// ParamService in one call.
    /// </summary>
    ParamService.TDirCardCnt g_dir_cnt;
    ParamService.TXiSet g_xi;
    ParamService.TZhuaRule g_zhua;
    ParamService.TPersonQue g_person_que;
    ParamService.TTouchRule g_touch;
    ParamService.TEatRule g_eat;
    ParamService.TPengRule g_pon;
    ParamService.TGangRule g_gang;
    ParamService.THuRule g_hu_rule;
    ParamService.TProductSet g_product;
    ParamService.TNoHuaSet g_no_hua;
	ParamService.THuaSet g_hua;

    /// <summary>
    /// Tab images assigned in the Inspector; check_panel_valid needs all eleven before any tab
    /// highlight changes.
    /// </summary>
    public Image basic_plane;     
    public Image param1_plane;  
    public Image param2_plane;
    public Image param3_plane;
    public Image param4_plane;
    public Image param5_plane;
    public Image param6_plane;
    public Image param7_plane;
    public Image param8_plane;
    public Image param9_plane;
    public Image param10_plane;

    /// <summary>
    /// Entities created to open the gear, flower and eat-hu popups. They stay set after a popup
    /// closes, so the code checks whether the popup is open with the check_*_exist scans rather
    /// than with these references.
    /// </summary>
    GameEntity gear_entity = null;
    GameEntity hua_entity = null;
    GameEntity eat_entity = null;

    /// <summary>
    /// Links the GameObject to the entity, subscribes this view to that entity's gear and net state
    /// events, and stores both for later use.
    /// </summary>
    public virtual void Link(IEntity entity, IContext context)
    {
        this.gameObject.Link(entity, context);
        GameEntity gameEntity = (GameEntity)entity;
        gameEntity.AddGearListener(this);
        gameEntity.AddNetStateListener(this);

        g_entity = gameEntity;
        _gameContext = (GameContext)context;
    }

	// Use this for initialization
	void Start () 
	{   
        // Reads the whole saved rule set once; every group below is taken from this one result.
        ParamService.TSet full_set = ParamService.Instance.Get_Set();

        g_dir_cnt = full_set.DirCardCnt;
        g_xi = full_set.XiDir;
        g_zhua = full_set.ZhuaRule;
        g_person_que = full_set.PersonQue;
        g_touch = full_set.TouchRule;
        g_eat = full_set.EatRule;
        g_pon = full_set.PonRule;
        g_gang = full_set.GangRule;
        // The popups write these two in Update, before OK: copies, so that cancel leaves the rules in use.
        g_hu_rule = JsonConvert.DeserializeObject<ParamService.THuRule>(JsonConvert.SerializeObject(full_set.HuRule));
        g_product = full_set.Product;
        g_no_hua = JsonConvert.DeserializeObject<ParamService.TNoHuaSet>(JsonConvert.SerializeObject(full_set.NoHuaSet));
		g_hua = full_set.HuaSet;

		// Each init method only writes stored values into widgets under BasicPanel, so the order
		// among them does not matter, but all of them must run before set_gear and before any Save
		// call reads the widgets back.
		Dir_Cnt_Init ();
		Xi_Init ();
		Zhua_Rule_Init ();
		Que_Init ();
		Touch_Rule_Init ();
		Eat_Rule_Init ();
		Peng_Rule_Init ();
		Gang_Rule_Init ();
        Hu_rule_init();
        Product_init();
		Hua_Init();

        // Derives the gear from the four direction counts just loaded, publishes it to the context
        // and updates the gear button label.
        set_gear();

        // A non-empty product ID that is not in the is_eee_flag list starts a server card search
        // right away; an empty ID or a listed ID leaves the net state unchanged.
        if (!is_eee_flag(g_product.ID) && g_product.ID.Length > 0)
        {
            _gameContext.ReplaceNetState(ConstData.GAME_STATE_NET_CARD_SEARCH);
        }
	}
	
	// Update is called once per frame
	void Update () 
	{
	    // Polls the flower popup every frame. When its view reports is_close == 2, its data is
	    // copied into g_no_hua and its entity is told to close; this repeats each frame until the
	    // HuaSet entity is gone.
	    if(check_hua_exist() == true)
		{
			// The popup is looked up among the parent's children, so it must be created as a
			// sibling branch of this panel for the lookup to find it.
			HuaSetView hua_view = this.transform.parent.GetComponentInChildren<HuaSetView> ();
			if (hua_view != null && hua_view.is_close == 2)
			{
				Save_No_Hua ();
				if(hua_entity != null)
				{
					hua_entity.ReplaceCloseCardDisp (1);
				}
			}
		}
        // Same polling for the eat-hu popup: when is_close reaches 2, its choices go into
        // g_hu_rule and its entity is told to close.
        if (Check_EatHu_Exist() )
        {
            EatHuView eat_hu = this.transform.parent.GetComponentInChildren<EatHuView>();
            if (eat_hu != null && eat_hu.is_close == 2)
            {
                Save_Eat_Hu();
                if (eat_entity != null)
                {
                    eat_entity.ReplaceCloseCardDisp(1);
                }
            }
        }
	}

    //设置 确定按钮
    public void OnOk_Click()
    {
        // OK does nothing while any popup is still open, so results still sitting in a popup are
        // never skipped by the save.
        if (check_gear_exist() )
        {
            return;
        }

        if (check_hua_exist())
        {
            return;
        }

        if (Check_EatHu_Exist())
        {
            return;
        }

        // Clears the card count error label before saving.
        CardCnt_Set_OK();
        // Save_Set parses the direction count fields with int.Parse; empty or non-numeric text
        // throws there, and the state change and destroy below are then not reached.
        Save_Set();
        // Returns to the main state before removing this panel; _gameContext is a field, so it can
        // still be used after destroy() below.
        _gameContext.ReplaceState(ConstData.GAME_STATE_MAIN);
        destroy();

        // Any active network state is replaced with the exit confirm so the server side learns the
        // panel closed. With GAME_STATE_NET_NULL nothing is sent.
        if (_gameContext.netState.value != ConstData.GAME_STATE_NET_NULL)
        {
            _gameContext.ReplaceNetState(ConstData.GAME_STATE_NET_SET_CARD_EXIT);
        }
    }

    /// <summary>
    /// Closes without saving: g_* changes and copied popup results are dropped and ParamService
    /// keeps what it had. The same open-popup guards as OK apply.
    /// </summary>
    public void OnCancel_Click()
    {
        if (check_gear_exist() )
        {
            return;
        }

        if (check_hua_exist())
        {
            return;
        }

        if (Check_EatHu_Exist())
        {
            return;
        }

        _gameContext.ReplaceState(ConstData.GAME_STATE_MAIN);
        destroy();

        if (_gameContext.netState.value != ConstData.GAME_STATE_NET_NULL)
        {
            _gameContext.ReplaceNetState(ConstData.GAME_STATE_NET_SET_CARD_EXIT);
        }
    }

    /// <summary>
    /// Card gear button. If the gear popup is open it is asked to close; otherwise the net state
    /// and the product ID pick the next step: ignore, close the running search, start a server
    /// search, or open the local gear popup.
    /// </summary>
    public void OnCardCnt_Click()
    {
        // A second click while the gear popup is open sets its close flag to 1 instead of opening
        // another one.
        if(check_gear_exist() )
        {
			if(gear_entity != null)
			{
				gear_entity.ReplaceCloseCardDisp (1);
			}
            return;
        }

        // Blocked while the flower popup is open; the eat-hu popup is not checked here.
        if(check_hua_exist())
        {
            return;
        }

        Debug.Log("--OnCardCnt_Click-0----state:" + _gameContext.netState.value);
        // These three states mean a search or a close is already in progress, so the click is
        // ignored until OnNetState moves the state on.
        if (_gameContext.netState.value == ConstData.GAME_STATE_NET_CARD_SEARCH
            || _gameContext.netState.value == ConstData.GAME_STATE_NET_CARD_SEARCH_CLOSE_FINISH
            || _gameContext.netState.value == ConstData.GAME_STATE_NET_SET_CARD_CLOSE)
        {
            return;
        }

        // Any other active state is asked to close first; when it reaches
        // GAME_STATE_NET_CARD_SEARCH_CLOSE_FINISH, OnNetState opens the local gear popup.
        if (_gameContext.netState.value != ConstData.GAME_STATE_NET_NULL)
        {
            _gameContext.ReplaceNetState(ConstData.GAME_STATE_NET_CARD_SEARCH_CLOSE);//点击按钮档位设定
            return;
        }

        // With an empty product ID neither branch below runs, so the click has no effect.
        if (!is_eee_flag(g_product.ID) && g_product.ID.Length > 0)
        {
            _gameContext.ReplaceNetState(ConstData.GAME_STATE_NET_CARD_SEARCH);//房卡进入服务器
            return;
        }

        if (is_eee_flag(g_product.ID) && g_product.ID.Length > 0)//如果是房间验证
        {
            // CloseCardDisp starts at 0; setting it to 1 elsewhere is how this view asks the popup
            // to close.
            gear_entity = _gameContext.CreateEntity();
            gear_entity.AddCloseCardDisp(0);
            gear_entity.AddAsset("CardGear");
        }
    }

    /// <summary>
    /// Ignored once the state is GAME_STATE_NET_SET_CARD_OK, because the server has fixed the gear.
    /// A gear of 0 or below is also ignored.
    /// </summary>
    public void OnGear(GameEntity entity, int gear)
    {
        if(_gameContext.netState.value == ConstData.GAME_STATE_NET_SET_CARD_OK)
        {
            return ;//服务器确定档位后，本地不能在修改档位，否则会出错。
        }

        // Example: gear 7 gives 26/28/26/28, total 108, and the button label shows 7/108 followed
        // by the Chinese unit character.
        if (gear > 0)
        {
            // get_dir_cnt replaces only the working copy; nothing is saved until OK.
            g_dir_cnt = get_dir_cnt(gear);
            Dir_Cnt_Init();
            int total = g_dir_cnt.EastCnt + g_dir_cnt.SouthCnt + g_dir_cnt.WestCnt + g_dir_cnt.NorthCnt;
            set_card_cnt(gear, total);

            // When a search has succeeded, the NetCardCnt marker is shown as well.
            if (_gameContext.netState.value == ConstData.GAME_STATE_NET_CARD_SEARCH_OK)
            {
                Debug.Log("net gear!!!");
                set_card_cnt_net();
            }
        }
    }

    /// <summary>
    /// Reacts to net state changes. The later branches test the context's current net state rather
    /// than the value argument.
    /// </summary>
    public void OnNetState(GameEntity entity, int value)
    {
        if (value == ConstData.GAME_STATE_NET_FAIL )
        {
            // On a count error the state is reset to GAME_STATE_NET_NULL first, so the repeated
            // OnCardCnt_Click takes the account or local path instead of being forwarded again.
            _gameContext.ReplaceNetState(ConstData.GAME_STATE_NET_NULL);
            OnCardCnt_Click();
        }
        else if (value == ConstData.GAME_STATE_NET_CARD_SEARCH_OK)
        {
            _gameContext.ReplaceNetState(ConstData.GAME_STATE_NET_SET_CARD_OK);//服务器确定档位后，本地不能在修改档位，否则会出错。

            // The gear set in the context after the search is applied in the same way as OnGear,
            // and the NetCardCnt marker is shown.
            int gear = _gameContext.gear.gear;
            if (gear > 0)
            {
                g_dir_cnt = get_dir_cnt(gear);
                Dir_Cnt_Init();
                int total = g_dir_cnt.EastCnt + g_dir_cnt.SouthCnt + g_dir_cnt.WestCnt + g_dir_cnt.NorthCnt;
                set_card_cnt(gear, total);
                set_card_cnt_net();
            }
        }
        else if(_gameContext.netState.value == ConstData.GAME_STATE_NET_CARD_SEARCH_CLOSE_FINISH)
        {
            // The close has finished, so the state goes back to null and the local gear popup
            // opens in place of the closed search.
            _gameContext.ReplaceNetState(ConstData.GAME_STATE_NET_NULL);

			 gear_entity = _gameContext.CreateEntity();
			 gear_entity.AddCloseCardDisp(0);
			 gear_entity.AddAsset("CardGear");
        }
        else if(_gameContext.netState.value == ConstData.GAME_STATE_NET_SET_CARD_CLOSE)
        {
            // A finished set-card close only resets the state to null; no popup is opened.
            _gameContext.ReplaceNetState(ConstData.GAME_STATE_NET_NULL);
        }
    }

    /// <summary>
    /// Clears the card count error text and keeps its current colour; CardCnt_Set_OK also resets
    /// the colour to black.
    /// </summary>
    public void CardCnt_Change()
    {
        GameObject card_error = get_basic_transform().Find("CardCntPanel").Find("CardError").gameObject;
        Text text = card_error.GetComponent<Text>();
        text.text = "";
    }

	/// <summary>
	/// Opens the flower-tile popup, or, if it is already open, sets its view's is_close flag to 1.
	/// </summary>
	public void OnHuaSet()
	{
       if( check_hua_exist() )
		{
			if (hua_entity != null)
			{
				HuaSetView hua_view = this.transform.parent.GetComponentInChildren<HuaSetView> ();
				if (hua_view != null)
				{
					hua_view.is_close = 1;
				}
			}
			return;
		}

		// Fixed buffer size for the decoded flower list; HuaService fills it and returns how many
		// entries are valid.
		const int MAX_HUA_CNT = 100;

		int[] hua_arr = new int[MAX_HUA_CNT];
		// Decodes the stored flower string using its stored count into integer entries;
		// Save_No_Hua later encodes them back into characters.
		int hua_cnt = HuaService.Instance.get_hua (g_no_hua.HuaCnt, g_no_hua.Hua, hua_arr);
		int enable = g_no_hua.Enable;

		// The popup receives the array as Data, the valid count as ID and the enable flag as ID2;
		// Save_No_Hua reads the same three components back.
		hua_entity = _gameContext.CreateEntity ();
		hua_entity.AddCloseCardDisp (0);
		hua_entity.AddData (hua_arr);
		hua_entity.AddID (hua_cnt);
		hua_entity.AddID2 (enable);
		hua_entity.AddAsset ("HuaSet");
	}

    /// <summary>
    /// Opens the eat-hu popup with the current g_hu_rule choices, or flags an open one to close
    /// with is_close = 1.
    /// </summary>
    public void OnEatHuSet()
    {
        if (Check_EatHu_Exist())
        {
            if (eat_entity != null)
            {
                EatHuView eat_hu = this.transform.parent.GetComponentInChildren<EatHuView>();
                if (eat_hu != null)
                {
                    eat_hu.is_close = 1;
                }
            }
            return;
        }

        // ParamService decodes the stored type string into an array; a null result is treated as
        // zero entries.
        int[] eat_arr = ParamService.Instance.Get_HU_Type(g_hu_rule.EatHuType);
        int eat_hu_cnt = 0;
        if(eat_arr != null)
        {
            eat_hu_cnt = eat_arr.Length;
        }
        // The eat-hu enable flag travels as ID2, next to the entry count in ID, matching what
        // Save_Eat_Hu reads back.
        int enable = g_hu_rule.EatHu;

        eat_entity = _gameContext.CreateEntity();
        eat_entity.AddCloseCardDisp(0);
        eat_entity.AddData(eat_arr);
        eat_entity.AddID(eat_hu_cnt);
        eat_entity.AddID2(enable);
        eat_entity.AddAsset("EatHuSet");
    }

    /// <summary>
    /// Tears the panel down: the view is detached from its entity before the entity is destroyed,
    /// then the GameObject is destroyed.
    /// </summary>
    protected virtual void destroy()
    {
        this.gameObject.Unlink();
        g_entity.Destroy();
        GameObject.Destroy(gameObject);
    }

    /// <summary>
    /// Tab handlers, one per panel image: each returns without any change unless all eleven images
    /// are assigned, then highlights its own tab by index, 0 for the basic tab and 1 to 10 for the
    /// parameter tabs.
    /// </summary>
    public void set_basic_panel()
    {
        if (!check_panel_valid())
        {
            return;
        }

        set_panel_activate(0);
    }

    public void set_param1_panel()
    {
        if (!check_panel_valid())
        {
            return;
        }

        set_panel_activate(1);
    }

    public void set_param2_panel()
    {
        if (!check_panel_valid())
        {
            return;
        }

        set_panel_activate(2);
    }

    public void set_param3_panel()
    {
        if (!check_panel_valid())
        {
            return;
        }

        set_panel_activate(3);
    }

    public void set_param4_panel()
    {
        if (!check_panel_valid())
        {
            return;
        }

        set_panel_activate(4);
    }

    public void set_param5_panel()
    {
        if (!check_panel_valid())
        {
            return;
        }

        set_panel_activate(5);
    }

    public void set_param6_panel()
    {
        if (!check_panel_valid())
        {
            return;
        }

        set_panel_activate(6);
    }

    public void set_param7_panel()
    {
        if (!check_panel_valid())
        {
            return;
        }

        set_panel_activate(7);
    }

    public void set_param8_panel()
    {
        if (!check_panel_valid())
        {
            return;
        }

        set_panel_activate(8);
    }

    public void set_param9_panel()
    {
        if (!check_panel_valid())
        {
            return;
        }

        set_panel_activate(9);
    }

    public void set_param10_panel()
    {
        if (!check_panel_valid())
        {
            return;
        }

        set_panel_activate(10);
    }

    /// <summary>
    /// True only when every one of the eleven tab images is assigned; one missing image disables
    /// all the tab handlers.
    /// </summary>
    bool check_panel_valid()
    {
        if (basic_plane == null)
        {
            return false;
        }

        if (param1_plane == null)
        {
            return false;
        }

        if (param2_plane == null)
        {
            return false;
        }

        if (param3_plane == null)
        {
            return false;
        }

        if (param4_plane == null)
        {
            return false;
        }

        if (param5_plane == null)
        {
            return false;
        }

        if (param6_plane == null)
        {
            return false;
        }

        if (param7_plane == null)
        {
            return false;
        }

        if (param8_plane == null)
        {
            return false;
        }

        if (param9_plane == null)
        {
            return false;
        }

        if (param10_plane == null)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Resets all eleven tab images to the same grey, then turns the chosen one white, so exactly
    /// one tab looks active.
    /// </summary>
    void set_panel_activate(int id)
    {
        basic_plane.color = new Color32(126, 119, 119, 255);
        param1_plane.color = new Color32(126, 119, 119, 255);
        param2_plane.color = new Color32(126, 119, 119, 255);
        param3_plane.color = new Color32(126, 119, 119, 255);
        param4_plane.color = new Color32(126, 119, 119, 255);
        param5_plane.color = new Color32(126, 119, 119, 255);
        param6_plane.color = new Color32(126, 119, 119, 255);
        param7_plane.color = new Color32(126, 119, 119, 255);
        param8_plane.color = new Color32(126, 119, 119, 255);
        param9_plane.color = new Color32(126, 119, 119, 255);
        param10_plane.color = new Color32(126, 119, 119, 255);

        switch (id)
        {
            case 0:
                basic_plane.color = Color.white;
                break;
            case 1:
                param1_plane.color = Color.white;
                break;
            case 2:
                param2_plane.color = Color.white;
                break;
            case 3:
                param3_plane.color = Color.white;
                break;
            case 4:
                param4_plane.color = Color.white;
                break;
            case 5:
                param5_plane.color = Color.white;
                break;
            case 6:
                param6_plane.color = Color.white;
                break;
            case 7:
                param7_plane.color = Color.white;
                break;
            case 8:
                param8_plane.color = Color.white;
                break;
            case 9:
                param9_plane.color = Color.white;
                break;
            case 10:
                param10_plane.color = Color.white;
                break;
            // An id outside 0 to 10 leaves every tab grey.
            default:
                break;
        }
    }

    /// <summary>
    /// Root of every widget lookup. If the BasicPanel child is missing this returns null and each
    /// Init or Save call that uses it throws.
    /// </summary>
    Transform get_basic_transform()
    {
        return this.transform.Find("BasicPanel");
    }

    /// <summary>
    /// Shows the gang rules: the sort order is a dropdown index, and each toggle is on only when
    /// its stored flag is exactly 1.
    /// </summary>
    void Gang_Rule_Init()
    {
        GameObject gangsort = get_basic_transform().Find("EPGPanel").Find("GangSortDropdown").gameObject;

        Dropdown d_gangsort = gangsort.GetComponent<Dropdown>();

        d_gangsort.value = g_gang.GangSort;

        GameObject ming_gang = get_basic_transform().Find("EPGPanel").Find("Ming").gameObject;
        GameObject angang = get_basic_transform().Find("EPGPanel").Find("angang").gameObject;
        GameObject cpg = get_basic_transform().Find("EPGPanel").Find("cai_chi_peng_gang").gameObject;
        GameObject east_north = get_basic_transform().Find("EPGPanel").Find("EastWest").gameObject;
        GameObject cai_hua = get_basic_transform().Find("EPGPanel").Find("CaiHua").gameObject;

        Toggle t_mignggang = ming_gang.GetComponent<Toggle>();
        Toggle t_angang = angang.GetComponent<Toggle>();
        Toggle t_cpg = cpg.GetComponent<Toggle>();
        Toggle t_east_north = east_north.GetComponent<Toggle>();
        Toggle t_cai_hua = cai_hua.GetComponent<Toggle>();
        if (g_gang.MingGang == 1)
        {
            t_mignggang.isOn = true;
        }
        else
        {
            t_mignggang.isOn = false;
        }

        if (g_gang.AnGang == 1)
        {
            t_angang.isOn = true;
        }
        else
        {
            t_angang.isOn = false;
        }

        if (g_gang.CaiEatPengGang == 1)
        {
            t_cpg.isOn = true;
        }
        else
        {
            t_cpg.isOn = false;
        }

        if (g_gang.EastNorth == 1)
        {
            t_east_north.isOn = true;
        }
        else
        {
            t_east_north.isOn = false;
        }

        if (g_gang.CaiHua == 1)
        {
            t_cai_hua.isOn = true;
        }
        else
        {
            t_cai_hua.isOn = false;
        }
    }

	/// <summary>
	/// Shows the eat rules as toggles; any stored value other than 1 shows as off, and
	/// Save_Eat_Rule writes back only 1 or 0.
	/// </summary>
	void Eat_Rule_Init()
	{
		GameObject chi = get_basic_transform().Find("EPGPanel").Find("chi").gameObject;
		GameObject FontEat = get_basic_transform().Find("EPGPanel").Find("FontEat").gameObject;
		GameObject Round3Eat = get_basic_transform().Find("EPGPanel").Find("Round3Eat").gameObject;

		Toggle t_chi = chi.GetComponent<Toggle> ();
		Toggle t_font_eat = FontEat.GetComponent<Toggle> ();
		Toggle t_round3eat = Round3Eat.GetComponent<Toggle> ();

		if (g_eat.Eat == 1)
		{
			t_chi.isOn = true;
		} 
		else
		{
			t_chi.isOn = false;
		}

		if (g_eat.FontEat == 1)
		{
			t_font_eat.isOn = true;
		}
		else
		{
			t_font_eat.isOn = false;
		}

		if (g_eat.RoundEat == 1)
		{
			t_round3eat.isOn = true;
		}
		else
		{
			t_round3eat.isOn = false;
		}
	}

	/// <summary>
	/// Shows the peng rules as two toggles using the same 1 means on rule.
	/// </summary>
	void Peng_Rule_Init()
	{
		GameObject Peng = get_basic_transform().Find("EPGPanel").Find("Peng").gameObject;
		GameObject HuaPeng = get_basic_transform().Find("EPGPanel").Find("HuaPeng").gameObject;

		Toggle t_peng = Peng.GetComponent<Toggle> ();
		Toggle t_hua_peng = HuaPeng.GetComponent<Toggle> ();

		if (g_pon.Peng == 1)
		{
			t_peng.isOn = true;
		}
		else
		{
			t_peng.isOn = false;
		}

		if (g_pon.HuaPeng == 1)
		{
			t_hua_peng.isOn = true;
		}
		else
		{
			t_hua_peng.isOn = false;
		}
	}

    /// <summary>
    /// Writes the four direction counts as text; Save_Dir_Cnt and check_card_cnt later parse these
    /// same four fields.
    /// </summary>
    void Dir_Cnt_Init()
    {
        GameObject east = get_basic_transform().Find("CardCntPanel").Find("EastInputField").gameObject;
        GameObject south = get_basic_transform().Find("CardCntPanel").Find("SouthInputField").gameObject;
        GameObject west = get_basic_transform().Find("CardCntPanel").Find("WestInputField").gameObject;
        GameObject north = get_basic_transform().Find("CardCntPanel").Find("NorthInputField").gameObject;

        InputField east_input_field = east.GetComponent<InputField>();
        InputField south_input_field = south.GetComponent<InputField>();
        InputField west_input_field = west.GetComponent<InputField>();
        InputField north_input_field = north.GetComponent<InputField>();

        string u_ec = g_dir_cnt.EastCnt.ToString();
        east_input_field.text = u_ec;

        string u_sc = g_dir_cnt.SouthCnt.ToString();
        south_input_field.text = u_sc;

        string u_wc = g_dir_cnt.WestCnt.ToString();
        west_input_field.text = u_wc;

        string u_nc = g_dir_cnt.NorthCnt.ToString();
        north_input_field.text = u_nc;
    }

    /// <summary>
    /// Shows the hu rule toggles from g_hu_rule. EatHu and EatHuType are not shown here; they are
    /// edited only through the eat-hu popup.
    /// </summary>
    void Hu_rule_init()
    {
        GameObject GangHu = get_basic_transform().Find("HuPanel").Find("GangHu").gameObject;
        GameObject Blood = get_basic_transform().Find("HuPanel").Find("Blood").gameObject;
        GameObject Que = get_basic_transform().Find("HuPanel").Find("Que").gameObject;
        GameObject Ping = get_basic_transform().Find("HuPanel").Find("Ping").gameObject;
        GameObject Dui7 = get_basic_transform().Find("HuPanel").Find("Dui7").gameObject;
        GameObject Lan13 = get_basic_transform().Find("HuPanel").Find("Lan13").gameObject;
        GameObject Jang258 = get_basic_transform().Find("HuPanel").Find("Jang258").gameObject;
        

        Toggle t_gang_hu = GangHu.GetComponent<Toggle>();
        Toggle t_blood = Blood.GetComponent<Toggle>();
        Toggle t_que = Que.GetComponent<Toggle>();
        Toggle t_ping = Ping.GetComponent<Toggle>();
        Toggle t_dui7 = Dui7.GetComponent<Toggle>();
        Toggle t_lan13 = Lan13.GetComponent<Toggle>();
        Toggle t_jang258 = Jang258.GetComponent<Toggle>();

        if (g_hu_rule.RobGang == 1)
        {
            t_gang_hu.isOn = true;
        }
        else
        {
            t_gang_hu.isOn = false;
        }

        if (g_hu_rule.Blood == 1)
        {
            t_blood.isOn = true;
        }
        else
        {
            t_blood.isOn = false;
        }

        if (g_hu_rule.QueOne == 1)
        {
            t_que.isOn = true;
        }
        else
        {
            t_que.isOn = false;
        }

        if (g_hu_rule.PingHu == 1)
        {
            t_ping.isOn = true;
        }
        else
        {
            t_ping.isOn = false;
        }

        if(g_hu_rule.SevenHu == 1)
        {
            t_dui7.isOn = true;
        }
        else
        {
            t_dui7.isOn = false;
        }

        if (g_hu_rule.ThirteenHu == 1)
        {
            t_lan13.isOn = true;
        }
        else
        {
            t_lan13.isOn = false;
        }

        if (g_hu_rule.Jang258 == 1)
        {
            t_jang258.isOn = true;
        }
        else
        {
            t_jang258.isOn = false;
        }
    }

    /// <summary>
    /// Shows the dealing rules; the stored numbers are used directly as dropdown indexes, so each
    /// stored value must be a valid option index.
    /// </summary>
    void Zhua_Rule_Init()
	{
        GameObject hand = get_basic_transform().Find("ZhuaPanel").Find("HandDropdown").gameObject;
        GameObject hand_cnt = get_basic_transform().Find("ZhuaPanel").Find("HandCntDropdown").gameObject;
        GameObject person = get_basic_transform().Find("ZhuaPanel").Find("PersonDropdown").gameObject;
		GameObject zhua_dir = get_basic_transform().Find("ZhuaPanel").Find("ZhuaDirDropdown").gameObject;
		GameObject jump = get_basic_transform().Find("ZhuaPanel").Find("JumpDropdown").gameObject;

		GameObject rev_zhua = get_basic_transform().Find("ZhuaPanel").Find("ReverseZhua").gameObject;
		GameObject rev_player = get_basic_transform().Find("ZhuaPanel").Find("ReversePlayer").gameObject;


        Dropdown d_hand = hand.GetComponent<Dropdown>();
        Dropdown d_hand_cnt = hand_cnt.GetComponent<Dropdown>();
        Dropdown d_personcnt = person.GetComponent<Dropdown>();
		Dropdown d_zhuadir = zhua_dir.GetComponent<Dropdown>();
		Dropdown d_jump = jump.GetComponent<Dropdown>();


		Toggle t_rev_zhua = rev_zhua.GetComponent<Toggle>();
		Toggle t_rev_player = rev_player.GetComponent<Toggle>();

        d_hand.value = g_zhua.OneHandDongCnt;
        d_hand_cnt.value = g_zhua.OneHandZhangCnt;
        d_personcnt.value = g_zhua.GamePersoncnt;
        d_zhuadir.value = g_zhua.ZhuaType;
		d_jump.value = g_zhua.Jump;
       

		if (g_zhua.ReverseZhua == 1)
		{
			t_rev_zhua.isOn = true;
		}
		else
		{
			t_rev_zhua.isOn = false;
		}

		if (g_zhua.ReversePerson == 1)
		{
			t_rev_player.isOn = true;
		}
		else
		{
			t_rev_player.isOn = false;
		}
	}

	/// <summary>
	/// Shows the two que settings as dropdown indexes; Que1 goes to the Person3 dropdown and Que2
	/// to the Person2 dropdown, and Save_Que keeps the same pairing.
	/// </summary>
	void Que_Init()
	{
        GameObject person3 = get_basic_transform().Find("NullPanel").Find("Person3Dropdown").gameObject;
        GameObject person2 = get_basic_transform().Find("NullPanel").Find("Person2Dropdown").gameObject;
        
        Dropdown d_zn = person3.GetComponent<Dropdown>();
        Dropdown d_rn = person2.GetComponent<Dropdown>();

        d_zn.value = g_person_que.Que1;
        d_rn.value = g_person_que.Que2;

    }

	/// <summary>
	/// Shows the touch direction as a dropdown index and the reverse-out flag as a toggle.
	/// </summary>
	void Touch_Rule_Init()
	{
        GameObject touch_dir = get_basic_transform().Find("TouchPanel").Find("TouchDirDropdown").gameObject;
        Dropdown d_touch = touch_dir.GetComponent<Dropdown>();

        d_touch.value = g_touch.TouchDir;

        GameObject rev_out = get_basic_transform().Find("TouchPanel").Find("ReverseOut").gameObject;
        
        Toggle t_rev_out = rev_out.GetComponent<Toggle>();

        if (g_touch.ReverseOut == 1)
        {
            t_rev_out.isOn = true;
        }
        else
        {
            t_rev_out.isOn = false;
        }
    }

    /// <summary>
    /// Shows the product ID and ACT strings; the ID later decides between the server search and the
    /// local gear popup.
    /// </summary>
    void Product_init()
    {
        GameObject gobj_id = get_basic_transform().Find("InputFieldID").gameObject;
        GameObject gobj_act = get_basic_transform().Find("InputFieldACT").gameObject;

        InputField id = gobj_id.GetComponent<InputField>();
        InputField t_act = gobj_act.GetComponent<InputField>();

        id.text = g_product.ID.ToString();
        t_act.text = g_product.ACT.ToString();
    }

	/// <summary>
	/// The dropdown lists HuaType values 1 and 2 in swapped order. Stored 2 shows as index 1 and
	/// stored 1 as index 2, and any other value is used as its own index; Save_Hua applies the
	/// reverse mapping.
	/// </summary>
	void Hua_Init()
	{
		GameObject hua_type = get_basic_transform().Find("HuaPanel").Find("HuaType").gameObject;
		GameObject front = get_basic_transform().Find("HuaPanel").Find("buHua").Find("front").gameObject;
		GameObject behind = get_basic_transform().Find("HuaPanel").Find("buHua").Find("behind").gameObject;

		Dropdown d_hua_type = hua_type.GetComponent<Dropdown>();
		Toggle t_front = front.GetComponent<Toggle>();
		Toggle t_behind = behind.GetComponent<Toggle>();

        if(g_hua.HuaType == 2)//连杠
        {
            d_hua_type.value = 1;
        }
        else if(g_hua.HuaType == 1)
        {
            d_hua_type.value = 2;
        }
        else
        {
            d_hua_type.value = g_hua.HuaType;
        }

		// BuHua 0 turns on the front toggle, and any other value turns on the behind toggle. Only
		// one toggle is set, so the other one keeps whatever state the panel gives it.
		if (g_hua.BuHua == 0)
		{
			t_front.isOn = true;
		}
		else
		{
			t_behind.isOn = true;
		}
	}

    /// <summary>
    /// Shows the direction and background colour choices as dropdown indexes.
    /// </summary>
    void Xi_Init()
    {
        GameObject dd_xi = get_basic_transform().Find("XiDirPanel").Find("XiSelDropdown").gameObject;
        GameObject dd_bc = get_basic_transform().Find("XiDirPanel").Find("BgColor").gameObject;

        Dropdown d_xi = dd_xi.GetComponent<Dropdown>();
        Dropdown d_bc = dd_bc.GetComponent<Dropdown>();

        d_xi.value = g_xi.Dir;
        d_bc.value = g_xi.BGColor;
    }

    /// <summary>
    /// Reads every widget back into the g_* copies, then saves all twelve groups in one call.
    /// g_no_hua and the eat-hu part of g_hu_rule are not read here; Update filled them from the
    /// popups.
    /// </summary>
    void Save_Set()
    {
		Save_Dir_Cnt();
		Save_Xi();
		Save_Zhua_Rule();
		Save_Que();
		Save_Touch_Rule();
		Save_Eat_Rule();
		Save_Peng_Rule ();
		Save_Gang_Rule();
        Save_hu_rule();
        Save_Product();
		Save_Hua ();

		// ParamService receives all the groups together; no group is saved on its own.
		ParamService.Instance.Save_all (g_dir_cnt, g_xi, g_zhua, g_person_que	
			, g_touch, g_eat, g_pon, g_gang, g_hu_rule, g_product, g_no_hua, g_hua);
    }

	/// <summary>
	/// Reverse of Gang_Rule_Init: stores the dropdown index and turns each toggle into 1 or 0.
	/// </summary>
	void Save_Gang_Rule() 
	{
        GameObject dd_gang_sort = get_basic_transform().Find("EPGPanel").Find("GangSortDropdown").gameObject;
		GameObject ming_gang = get_basic_transform().Find("EPGPanel").Find("Ming").gameObject;
		GameObject angang = get_basic_transform().Find("EPGPanel").Find("angang").gameObject;
		GameObject cpg = get_basic_transform().Find("EPGPanel").Find("cai_chi_peng_gang").gameObject;
		GameObject east_north = get_basic_transform().Find("EPGPanel").Find("EastWest").gameObject;
		GameObject cai_hua = get_basic_transform().Find("EPGPanel").Find("CaiHua").gameObject;


        Dropdown d_gang_sort = dd_gang_sort.GetComponent<Dropdown>();
		Toggle t_mignggang = ming_gang.GetComponent<Toggle>();
		Toggle t_angang = angang.GetComponent<Toggle>();
		Toggle t_cpg = cpg.GetComponent<Toggle>();
		Toggle t_east_north = east_north.GetComponent<Toggle>();
		Toggle t_cai_hua = cai_hua.GetComponent<Toggle>();

        g_gang.GangSort = d_gang_sort.value;

		if (t_mignggang.isOn)
		{
			g_gang.MingGang = 1;
		}
		else
		{
			g_gang.MingGang = 0;
		}

		if (t_angang.isOn)
		{
			g_gang.AnGang = 1;
		}
		else
		{
			g_gang.AnGang = 0;
		}

		if (t_cpg.isOn)
		{
			g_gang.CaiEatPengGang = 1;
		}
		else
		{
			g_gang.CaiEatPengGang = 0;
		}

		if (t_east_north.isOn)
		{
			g_gang.EastNorth = 1;
		}
		else
		{
			g_gang.EastNorth = 0;
		}

		if (t_cai_hua.isOn)
		{
			g_gang.CaiHua = 1;
		}
		else
		{
			g_gang.CaiHua = 0;
		}

	}

	/// <summary>
	/// Stores each eat toggle as 1 for on and 0 for off.
	/// </summary>
	void Save_Eat_Rule()
	{
		GameObject chi = get_basic_transform().Find("EPGPanel").Find("chi").gameObject;
		GameObject FontEat = get_basic_transform().Find("EPGPanel").Find("FontEat").gameObject;
		GameObject Round3Eat = get_basic_transform().Find("EPGPanel").Find("Round3Eat").gameObject;

		Toggle t_chi = chi.GetComponent<Toggle> ();
		Toggle t_font_eat = FontEat.GetComponent<Toggle> ();
		Toggle t_round3eat = Round3Eat.GetComponent<Toggle> ();

		if (t_chi.isOn)
		{
			g_eat.Eat = 1;
		}
		else
		{
			g_eat.Eat = 0;
		}

		if (t_font_eat.isOn)
		{
			g_eat.FontEat = 1;
		}
		else
		{
			g_eat.FontEat = 0;
		}

		if (t_round3eat.isOn)
		{
			g_eat.RoundEat = 1;
		}
		else
		{
			g_eat.RoundEat = 0;
		}
	}

	/// <summary>
	/// Stores the two peng toggles as 1 or 0.
	/// </summary>
	void Save_Peng_Rule()
	{
		GameObject Peng = get_basic_transform().Find("EPGPanel").Find("Peng").gameObject;
		GameObject HuaPeng = get_basic_transform().Find("EPGPanel").Find("HuaPeng").gameObject;

		Toggle t_peng = Peng.GetComponent<Toggle> ();
		Toggle t_hua_peng = HuaPeng.GetComponent<Toggle> ();

		if (t_peng.isOn)
		{
			g_pon.Peng = 1;
		}
		else
		{
			g_pon.Peng = 0;
		}

		if (t_hua_peng.isOn)
		{
			g_pon.HuaPeng = 1;
		}
		else
		{
			g_pon.HuaPeng = 0;
		}
	}

    /// <summary>
    /// Parses the four direction fields as integers. int.Parse throws on empty or non-numeric text,
    /// which stops Save_Set before anything is saved.
    /// </summary>
    void Save_Dir_Cnt()
    {
        GameObject east = get_basic_transform().Find("CardCntPanel").Find("EastInputField").gameObject;
        GameObject south = get_basic_transform().Find("CardCntPanel").Find("SouthInputField").gameObject;
        GameObject west = get_basic_transform().Find("CardCntPanel").Find("WestInputField").gameObject;
        GameObject north = get_basic_transform().Find("CardCntPanel").Find("NorthInputField").gameObject;

        InputField east_input_field = east.GetComponent<InputField>();
        InputField south_input_field = south.GetComponent<InputField>();
        InputField west_input_field = west.GetComponent<InputField>();
        InputField north_input_field = north.GetComponent<InputField>();

        string u_ec = east_input_field.text;
        string u_sc = south_input_field.text;
        string u_wc = west_input_field.text;
        string u_nc = north_input_field.text;

        g_dir_cnt.EastCnt = int.Parse(u_ec);
        g_dir_cnt.SouthCnt = int.Parse(u_sc);
        g_dir_cnt.WestCnt = int.Parse(u_wc);
        g_dir_cnt.NorthCnt = int.Parse(u_nc);
    }

    /// <summary>
    /// Stores the dealing dropdown indexes and the two reverse toggles as 1 or 0.
    /// </summary>
    void Save_Zhua_Rule()
    {
        GameObject hand = get_basic_transform().Find("ZhuaPanel").Find("HandDropdown").gameObject;
        GameObject hand_cnt = get_basic_transform().Find("ZhuaPanel").Find("HandCntDropdown").gameObject;
        GameObject person = get_basic_transform().Find("ZhuaPanel").Find("PersonDropdown").gameObject;
		GameObject zhua_dir = get_basic_transform().Find("ZhuaPanel").Find("ZhuaDirDropdown").gameObject;
		GameObject jump = get_basic_transform().Find("ZhuaPanel").Find("JumpDropdown").gameObject;

		GameObject rev_zhua = get_basic_transform().Find("ZhuaPanel").Find("ReverseZhua").gameObject;
		GameObject rev_player = get_basic_transform().Find("ZhuaPanel").Find("ReversePlayer").gameObject;


        Dropdown d_hand = hand.GetComponent<Dropdown>();
        Dropdown d_hand_cnt = hand_cnt.GetComponent<Dropdown>();
        Dropdown d_personcnt = person.GetComponent<Dropdown>();
		Dropdown d_zhuadir = zhua_dir.GetComponent<Dropdown>();
		Dropdown d_jump = jump.GetComponent<Dropdown>();


		Toggle t_rev_zhua = rev_zhua.GetComponent<Toggle>();
		Toggle t_rev_player = rev_player.GetComponent<Toggle>();

        g_zhua.OneHandDongCnt = d_hand.value;
        g_zhua.OneHandZhangCnt = d_hand_cnt.value;
        g_zhua.GamePersoncnt = d_personcnt.value;
        g_zhua.ZhuaType = d_zhuadir.value;
		g_zhua.Jump = d_jump.value;
       

		if (t_rev_zhua.isOn)
		{
			g_zhua.ReverseZhua = 1;
		}
		else
		{
			g_zhua.ReverseZhua = 0;
		}

		if (t_rev_player.isOn)
		{
			g_zhua.ReversePerson = 1;
		}
		else
		{
			g_zhua.ReversePerson = 0;
		}
	}

	/// <summary>
	/// Stores the touch direction index and the reverse-out toggle as 1 or 0.
	/// </summary>
	void Save_Touch_Rule()
	{
        GameObject touch_dir = get_basic_transform().Find("TouchPanel").Find("TouchDirDropdown").gameObject;
        Dropdown d_touch = touch_dir.GetComponent<Dropdown>();

        g_touch.TouchDir = d_touch.value;

        GameObject rev_out = get_basic_transform().Find("TouchPanel").Find("ReverseOut").gameObject;

        Toggle t_rev_out = rev_out.GetComponent<Toggle>();

        if (t_rev_out.isOn)
        {
            g_touch.ReverseOut = 1;
        }
        else
        {
            g_touch.ReverseOut = 0;
        }
    }

	/// <summary>
	/// Stores the two que dropdown indexes back with the same pairing that Que_Init used.
	/// </summary>
	void Save_Que()
	{
        GameObject person3 = get_basic_transform().Find("NullPanel").Find("Person3Dropdown").gameObject;
        GameObject person2 = get_basic_transform().Find("NullPanel").Find("Person2Dropdown").gameObject;


        Dropdown d_que3 = person3.GetComponent<Dropdown>();
        Dropdown d_que2 = person2.GetComponent<Dropdown>();

        g_person_que.Que1 = d_que3.value;
        g_person_que.Que2 = d_que2.value;


    }

    /// <summary>
    /// Stores the ID and ACT text as typed, with no trimming or check.
    /// </summary>
    void Save_Product()
    {
        GameObject gobj_id = get_basic_transform().Find("InputFieldID").gameObject;
        GameObject gobj_act = get_basic_transform().Find("InputFieldACT").gameObject;

        InputField id = gobj_id.GetComponent<InputField>();
        InputField t_act = gobj_act.GetComponent<InputField>();

        g_product.ID = id.text.ToString();
        g_product.ACT = t_act.text.ToString();
    }

	/// <summary>
	/// Stores the direction and background colour dropdown indexes.
	/// </summary>
	void Save_Xi()
	{
		GameObject dd_xi = get_basic_transform().Find("XiDirPanel").Find("XiSelDropdown").gameObject;
		GameObject dd_bc = get_basic_transform().Find("XiDirPanel").Find("BgColor").gameObject;

		Dropdown d_xi = dd_xi.GetComponent<Dropdown>();
		Dropdown d_bc = dd_bc.GetComponent<Dropdown>();

		g_xi.Dir = d_xi.value;
		g_xi.BGColor = d_bc.value;
	}

	/// <summary>
	/// Copies the flower popup's result into g_no_hua, encoding each entry as one character.
	/// </summary>
	void Save_No_Hua()
	{
		if( check_hua_exist() == true)
		{
			if (hua_entity != null)
			{
				int hua_cnt = hua_entity.iD.value;
				// With zero entries, the count becomes 0 and the feature is turned off, but the
				// old Hua string is kept.
				if (hua_cnt == 0)
				{
					g_no_hua.HuaCnt = hua_cnt;
					g_no_hua.Enable = 0;
					return;
				}
				else
				{
					int i;
					char[] hua_arr = new char[hua_cnt];
					for (i = 0; i < hua_cnt; ++i)
					{
						int cnt = hua_entity.data.value [i];
						// Values 0 to 9 become the digits '0' to '9', and 10 and above become
						// letters from 'A'. Example: entries 1 and 12 give "1C".
						if (cnt <= 9)
						{
							hua_arr [i] = System.Convert.ToChar (48 + cnt);
						} 
						else
						{
							hua_arr [i] = System.Convert.ToChar (65+ (cnt - 10) );
						}
					}

					string str_hua = new string (hua_arr);
					g_no_hua.HuaCnt = hua_cnt;
					g_no_hua.Hua = str_hua;
					// The enable flag comes from the popup's ID2, so the user's on or off choice
					// is kept whenever at least one entry exists.
					g_no_hua.Enable = hua_entity.iD2.value;
				}
			}
		}
	}

    /// <summary>
    /// Copies the eat-hu popup's result into g_hu_rule using the same one character per entry
    /// encoding as the flower list.
    /// </summary>
    void Save_Eat_Hu()
    {
        if (Check_EatHu_Exist())
        {
            if (eat_entity != null)
            {
                // The enable flag is copied before the count check, so it is saved even when the
                // list is empty.
                g_hu_rule.EatHu = eat_entity.iD2.value;

                int eat_hu_cnt = eat_entity.iD.value;
                // An empty list is stored as an empty type string.
                if (eat_hu_cnt == 0)
                {
                    g_hu_rule.EatHuType = "";
                    return;
                }
                else
                {
                    int i;
                    char[] eat_type_arr = new char[eat_hu_cnt];
                    for (i = 0; i < eat_hu_cnt; ++i)
                    {
                        int cnt = eat_entity.data.value[i];
                        // Example: entries 3 and 11 give "3B"; 10 maps to 'A', the first letter.
                        if (cnt < 10)
                        {
                            eat_type_arr[i] = System.Convert.ToChar(48 + cnt);
                        }
                        else
                        {
                            eat_type_arr[i] = System.Convert.ToChar(65 + (cnt - 10));
                        }
                    }

                    string str_eat_type = new string(eat_type_arr);
                    g_hu_rule.EatHuType = str_eat_type;
                }
            }
        }
    }

	/// <summary>
	/// Reverse of Hua_Init: dropdown index 2 is stored as 1 and index 1 as 2, and other indexes are
	/// stored as they are.
	/// </summary>
	void Save_Hua()
	{
		GameObject hua_type = get_basic_transform().Find("HuaPanel").Find("HuaType").gameObject;
		GameObject front = get_basic_transform().Find("HuaPanel").Find("buHua").Find("front").gameObject;
		GameObject behind = get_basic_transform().Find("HuaPanel").Find("buHua").Find("behind").gameObject;

		Dropdown d_hua_type = hua_type.GetComponent<Dropdown>();
		Toggle t_front = front.GetComponent<Toggle>();
		Toggle t_behind = behind.GetComponent<Toggle>();

        if(d_hua_type.value == 2)
        {
            g_hua.HuaType = 1;
        }
        else if(d_hua_type.value == 1)
        {
            g_hua.HuaType = 2;
        }
        else
        {
            g_hua.HuaType = d_hua_type.value;
        }

		// Front on stores BuHua 0; otherwise 1 is stored, whatever the behind toggle shows.
		if (t_front.isOn)
		{
			g_hua.BuHua = 0;
		}
		else
		{
			g_hua.BuHua = 1;
		}
	}

    /// <summary>
    /// Stores the seven hu toggles as 1 or 0 and leaves EatHu and EatHuType as the eat-hu popup
    /// last set them.
    /// </summary>
    void Save_hu_rule()
    {
        GameObject GangHu = get_basic_transform().Find("HuPanel").Find("GangHu").gameObject;
        GameObject Blood = get_basic_transform().Find("HuPanel").Find("Blood").gameObject;
        GameObject Que = get_basic_transform().Find("HuPanel").Find("Que").gameObject;
        GameObject Ping = get_basic_transform().Find("HuPanel").Find("Ping").gameObject;
        GameObject Dui7 = get_basic_transform().Find("HuPanel").Find("Dui7").gameObject;
        GameObject Lan13 = get_basic_transform().Find("HuPanel").Find("Lan13").gameObject;
        GameObject Jang258 = get_basic_transform().Find("HuPanel").Find("Jang258").gameObject;

        Toggle t_gang_hu = GangHu.GetComponent<Toggle>();
        Toggle t_blood = Blood.GetComponent<Toggle>();
        Toggle t_que = Que.GetComponent<Toggle>();
        Toggle t_ping = Ping.GetComponent<Toggle>();
        Toggle t_dui7 = Dui7.GetComponent<Toggle>();
        Toggle t_lan13 = Lan13.GetComponent<Toggle>();
        Toggle t_jang258 = Jang258.GetComponent<Toggle>();

        if(t_gang_hu.isOn)
        {
            g_hu_rule.RobGang = 1;
        }
        else
        {
            g_hu_rule.RobGang = 0;
        }

        if(t_blood.isOn)
        {
            g_hu_rule.Blood = 1;
        }
        else
        {
            g_hu_rule.Blood = 0;
        }

        if(t_que.isOn)
        {
            g_hu_rule.QueOne = 1;
        }
        else
        {
            g_hu_rule.QueOne = 0;
        }

        if(t_ping.isOn)
        {
            g_hu_rule.PingHu = 1;
        }
        else
        {
            g_hu_rule.PingHu = 0;
        }

        if(t_dui7.isOn)
        {
            g_hu_rule.SevenHu = 1;
        }
        else
        {
            g_hu_rule.SevenHu = 0;
        }

        if(t_lan13.isOn)
        {
            g_hu_rule.ThirteenHu = 1;
        }
        else
        {
            g_hu_rule.ThirteenHu = 0;
        }

        if(t_jang258.isOn)
        {
            g_hu_rule.Jang258 = 1;
        }
        else
        {
            g_hu_rule.Jang258 = 0;
        }
    }

	/// <summary>
	/// Checks the four typed counts against the allowed layouts for their total. It returns true on
	/// a match; otherwise it shows a red error message and returns false.
	/// </summary>
	bool check_card_cnt()
	{
		GameObject east = get_basic_transform().Find ("CardCntPanel").Find ("EastInputField").gameObject;
		GameObject south = get_basic_transform().Find ("CardCntPanel").Find ("SouthInputField").gameObject;
		GameObject west = get_basic_transform().Find ("CardCntPanel").Find ("WestInputField").gameObject;
		GameObject north = get_basic_transform().Find ("CardCntPanel").Find ("NorthInputField").gameObject;

		InputField east_input_field = east.GetComponent<InputField>();
		InputField south_input_field = south.GetComponent<InputField>();
		InputField west_input_field = west.GetComponent<InputField>();
		InputField north_input_field = north.GetComponent<InputField>();

		string u_ec = east_input_field.text;
		string u_sc = south_input_field.text;
		string u_wc = west_input_field.text;
		string u_nc = north_input_field.text;

		// Parsing throws on empty or non-numeric text, just as in Save_Dir_Cnt.
		int east_cnt = int.Parse (u_ec);
		int south_cnt = int.Parse (u_sc);
		int west_cnt = int.Parse (u_wc);
		int north_cnt = int.Parse (u_nc);

		int total_cnt = east_cnt + south_cnt + west_cnt + north_cnt;

		int cnt;

		// Totals 104, 112, 120, 128 and 136 need all four counts equal to total/4, for example 26
		// each for 104. Any other total not listed is rejected.
		switch (total_cnt)
		{
		// 108 needs two directions at 28 and two at 26, in any positions.
		case 108:
			{
				if( Check_card_cnt(east_cnt, south_cnt, west_cnt, north_cnt, 28, 26) == true)
					return true;
			}
			break;
		case 104:
			cnt = total_cnt / 4;
			if (east_cnt == cnt && south_cnt == cnt && west_cnt == cnt && north_cnt == cnt)
			{
				return true;
			}
			break;
		case 112:
			cnt = total_cnt / 4;
			if (east_cnt == cnt && south_cnt == cnt && west_cnt == cnt && north_cnt == cnt)
			{
				return true;
			}
			break;
		// 100 needs two directions at 26 and two at 24.
		case 100:
			{
				if( Check_card_cnt(east_cnt, south_cnt, west_cnt, north_cnt, 26, 24) == true)
				{
					return true;
				}
			}
			break;
		// 72 allows three directions at 24 with one at 0, or four at 18.
		case 72:
			{
			if( Check_dir_3(east_cnt, south_cnt, west_cnt, north_cnt, total_cnt) == true)
			{
				return true;
			}
			cnt = total_cnt / 4;
			if (east_cnt == cnt && south_cnt == cnt && west_cnt == cnt && north_cnt == cnt)
			{
				return true;
			}
			}
			break;
		// 84 allows three directions at 28 with one at 0, or two at 22 and two at 20.
		case 84:
			{
				if( Check_dir_3(east_cnt, south_cnt, west_cnt, north_cnt, total_cnt) == true)
				{
					return true;
				}
				
				if( Check_card_cnt(east_cnt, south_cnt, west_cnt, north_cnt, 22, 20) == true)
				{
					return true;
				}
			}
			break;
		case 120:
			cnt = total_cnt / 4;
			if (east_cnt == cnt && south_cnt == cnt && west_cnt == cnt && north_cnt == cnt)
			{
				return true;
			}
			break;
		case 128:
			cnt = total_cnt / 4;
			if (east_cnt == cnt && south_cnt == cnt && west_cnt == cnt && north_cnt == cnt)
			{
				return true;
			}
			break;
		case 136:
			cnt = total_cnt / 4;
			if (east_cnt == cnt && south_cnt == cnt && west_cnt == cnt && north_cnt == cnt)
			{
				return true;
			}
			break;
		default:
			break;
		}

		// Every path that does not return true ends here and shows the error message in red.
		GameObject card_error = get_basic_transform().Find("CardCntPanel").Find("CardError").gameObject;
		Text text = card_error.GetComponent<Text>();
		text.color = Color.red;
		text.text = "设置错误";

		return false;
	}

    /// <summary>
    /// Resets the error label to black and empty before OK saves the settings.
    /// </summary>
    public void CardCnt_Set_OK()
    {
        GameObject card_error = get_basic_transform().Find("CardCntPanel").Find("CardError").gameObject;
        Text text = card_error.GetComponent<Text>();
        text.color = Color.black;
        text.text = "";
    }

	/// <summary>
	/// True only when exactly two of the four counts equal cnt1 and exactly two equal cnt2. Example
	/// with 28 and 26: 28/26/26/28 passes, while 28/28/28/24 fails with a cnt1 count of 3.
	/// </summary>
	bool Check_card_cnt(int east_cnt, int south_cnt, int west_cnt, int north_cnt, int cnt1, int cnt2)
	{
		int i;
		int[] cnt_arr = new int[4];
		cnt_arr[0] = east_cnt;
		cnt_arr [1] = south_cnt;
		cnt_arr [2] = west_cnt;
		cnt_arr [3] = north_cnt;

		int cnt1_cnt = 0;
		int cnt2_cnt = 0;
		// Each count is compared with cnt1 first, so a value is counted toward cnt2 only when it
		// does not equal cnt1.
		for(i=0; i<4; ++i)
		{
			if (cnt_arr [i] == cnt1)
			{
				cnt1_cnt++;
			}
			else if (cnt_arr [i] == cnt2)
			{
				cnt2_cnt++;
			}
		}

		if (cnt1_cnt == 2 && cnt2_cnt ==  2) 
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// True when exactly one direction is 0 and the other three each equal all/3. Example: all 72
	/// with 24/24/24/0 passes; two zeros fail.
	/// </summary>
	bool Check_dir_3(int east_cnt, int south_cnt, int west_cnt, int north_cnt, int all)
	{
		int i;
		int[] cnt_arr = new int[4];
		cnt_arr[0] = east_cnt;
		cnt_arr [1] = south_cnt;
		cnt_arr [2] = west_cnt;
		cnt_arr [3] = north_cnt;

		int zero_cnt = 0;
		int zero_id = 0;
		// zero_id keeps the index of the last zero seen; it matters only when there is exactly one
		// zero.
		for(i=0; i<4; ++i)
		{
			if (cnt_arr [i] == 0)
			{
				zero_id = i;
				zero_cnt++;
			}
		}

		if (zero_cnt == 1) 
		{
			// Integer division: 84 / 3 = 28, and a total that is not divisible by 3 cannot be
			// matched exactly by three equal counts.
			int cnt = all / 3;
			zero_cnt = 0;
			for (i = 0; i < 4; ++i) 
			{
				if( i != zero_id )
				{
					if (cnt_arr [i] == cnt) 
					{
						zero_cnt++;
					}

				}
			}

			if (zero_cnt == 3) {
				return true;
			}
		}

		return false;
	}

    /// <summary>
    /// Turns a gear number into the four direction counts. Each listed gear sets all four counts.
    /// The default case keeps 34 for each and also resets the context gear to Gear_100.
    /// </summary>
    ParamService.TDirCardCnt get_dir_cnt(int gear)
    {
        ParamService.TDirCardCnt dir_cnt = new ParamService.TDirCardCnt();

        // Starting values; only the default case returns them unchanged.
        dir_cnt.EastCnt = 34;
        dir_cnt.SouthCnt = 34;
        dir_cnt.WestCnt = 34;
        dir_cnt.NorthCnt = 34;

        switch (gear)
        {
            // Example: gear 1 gives 36 per direction, total 144.
            case 1:
                dir_cnt.EastCnt = 36;
                dir_cnt.SouthCnt = 36;
                dir_cnt.WestCnt = 36;
                dir_cnt.NorthCnt = 36;
                break;
            case 2:
                dir_cnt.EastCnt = 34;
                dir_cnt.SouthCnt = 36;
                dir_cnt.WestCnt = 34;
                dir_cnt.NorthCnt = 36;
                break;
            case 3:
                dir_cnt.EastCnt = 34;
                dir_cnt.SouthCnt = 34;
                dir_cnt.WestCnt = 34;
                dir_cnt.NorthCnt = 34;
                break;
            case 4:
                dir_cnt.EastCnt = 32;
                dir_cnt.SouthCnt = 32;
                dir_cnt.WestCnt = 32;
                dir_cnt.NorthCnt = 32;
                break;
            case 5:
                dir_cnt.EastCnt = 30;
                dir_cnt.SouthCnt = 30;
                dir_cnt.WestCnt = 30;
                dir_cnt.NorthCnt = 30;
                break;
            case 6:
                dir_cnt.EastCnt = 28;
                dir_cnt.SouthCnt = 28;
                dir_cnt.WestCnt = 28;
                dir_cnt.NorthCnt = 28;
                break;
            case 7:
                dir_cnt.EastCnt = 26;
                dir_cnt.SouthCnt = 28;
                dir_cnt.WestCnt = 26;
                dir_cnt.NorthCnt = 28;
                break;
            case 8:
                dir_cnt.EastCnt = 24;
                dir_cnt.SouthCnt = 26;
                dir_cnt.WestCnt = 24;
                dir_cnt.NorthCnt = 26;
                break;
            // Gears 9, 14 and 24 leave North at 0 so only three directions hold cards: 72, 84 and
            // 96 cards in total.
            case 9:
                dir_cnt.EastCnt = 24;
                dir_cnt.SouthCnt = 24;
                dir_cnt.WestCnt = 24;
                dir_cnt.NorthCnt = 0;
                break;

            case 12:
                dir_cnt.EastCnt = 28;
                dir_cnt.SouthCnt = 30;
                dir_cnt.WestCnt = 28;
                dir_cnt.NorthCnt = 30;
                break;
            case 13:
                dir_cnt.EastCnt = 28;
                dir_cnt.SouthCnt = 28;
                dir_cnt.WestCnt = 28;
                dir_cnt.NorthCnt = 26;
                break;
            case 14:
                dir_cnt.EastCnt = 28;
                dir_cnt.SouthCnt = 28;
                dir_cnt.WestCnt = 28;
                dir_cnt.NorthCnt = 0;
                break;

            // Gear 15 is the only layout here with East above the other three: 24+20+20+20 = 84.
            case 15:
                dir_cnt.EastCnt = 24;
                dir_cnt.SouthCnt = 20;
                dir_cnt.WestCnt = 20;
                dir_cnt.NorthCnt = 20;
                break;
            case 16:
                dir_cnt.EastCnt = 20;
                dir_cnt.SouthCnt = 22;
                dir_cnt.WestCnt = 20;
                dir_cnt.NorthCnt = 22;
                break;
            case 18:
                dir_cnt.EastCnt = 22;
                dir_cnt.SouthCnt = 20;
                dir_cnt.WestCnt = 22;
                dir_cnt.NorthCnt = 20;
                break;

            case 19:
                dir_cnt.EastCnt = 18;
                dir_cnt.SouthCnt = 18;
                dir_cnt.WestCnt = 18;
                dir_cnt.NorthCnt = 18;
                break;
            case 23:
                dir_cnt.EastCnt = 32;
                dir_cnt.SouthCnt = 34;
                dir_cnt.WestCnt = 32;
                dir_cnt.NorthCnt = 34;
                break;
            case 24:
                dir_cnt.EastCnt = 32;
                dir_cnt.SouthCnt = 32;
                dir_cnt.WestCnt = 32;
                dir_cnt.NorthCnt = 0;
                break;
            case 25:
                dir_cnt.EastCnt = 30;
                dir_cnt.SouthCnt = 32;
                dir_cnt.WestCnt = 30;
                dir_cnt.NorthCnt = 32;
                break;
            case 26:
                dir_cnt.EastCnt = 32;
                dir_cnt.SouthCnt = 32;
                dir_cnt.WestCnt = 32;
                dir_cnt.NorthCnt = 30;
                break;
            case 27:
                dir_cnt.EastCnt = 26;
                dir_cnt.SouthCnt = 26;
                dir_cnt.WestCnt = 26;
                dir_cnt.NorthCnt = 26;
                break;
            case 28:
                dir_cnt.EastCnt = 26;
                dir_cnt.SouthCnt = 26;
                dir_cnt.WestCnt = 26;
                dir_cnt.NorthCnt = 24;
                break;
            case 29:
                dir_cnt.EastCnt = 24;
                dir_cnt.SouthCnt = 24;
                dir_cnt.WestCnt = 24;
                dir_cnt.NorthCnt = 24;
                break;

            // Gear 38 puts 34 in each of three directions and 6 in North, 108 in total.
            case 38:
                dir_cnt.EastCnt = 34;
                dir_cnt.SouthCnt = 34;
                dir_cnt.WestCnt = 34;
                dir_cnt.NorthCnt = 6;
                break;
            case 39:
                dir_cnt.EastCnt = 28;
                dir_cnt.SouthCnt = 26;
                dir_cnt.WestCnt = 28;
                dir_cnt.NorthCnt = 26;
                break;
            // An unknown gear also changes the context gear, which can notify gear listeners such
            // as OnGear.
            default:
                _gameContext.ReplaceGear((int)EnumGear.Gear_100);
                break;
        }

        return dir_cnt;
    }

    /// <summary>
    /// Matches the current direction counts against the known layouts and picks the matching
    /// EnumGear value. A layout with no match falls back to Gear_100, the same value the all-34
    /// layout gets.
    /// </summary>
    void set_gear()
    {
        // Default used when none of the exact four-count patterns below match.
        int gear = (int)EnumGear.Gear_100;
        // Every branch needs all four counts to match in this exact order; for example 26/28/26/28
        // maps to Gear_136, while the mirror 28/26/28/26 maps to Gear_KouKou.
        if (g_dir_cnt.EastCnt == 34 && g_dir_cnt.SouthCnt == 34 && g_dir_cnt.WestCnt == 34 && g_dir_cnt.NorthCnt == 34)
        {
            gear = (int)EnumGear.Gear_100;
        }
        else if (g_dir_cnt.EastCnt == 26 && g_dir_cnt.SouthCnt == 28 && g_dir_cnt.WestCnt == 26 && g_dir_cnt.NorthCnt == 28)
        {
            gear = (int)EnumGear.Gear_136;
        }
        else if (g_dir_cnt.EastCnt == 28 && g_dir_cnt.SouthCnt == 26 && g_dir_cnt.WestCnt == 28 && g_dir_cnt.NorthCnt == 26)
        {
            gear = (int)EnumGear.Gear_KouKou;
        }
        else if (g_dir_cnt.EastCnt == 32 && g_dir_cnt.SouthCnt == 32 && g_dir_cnt.WestCnt == 32 && g_dir_cnt.NorthCnt == 32)
        {
            gear = (int)EnumGear.Gear_128;
        }
        else if (g_dir_cnt.EastCnt == 30 && g_dir_cnt.SouthCnt == 30 && g_dir_cnt.WestCnt == 30 && g_dir_cnt.NorthCnt == 30)
        {
            gear = (int)EnumGear.Gear_120;
        }
        else if (g_dir_cnt.EastCnt == 28 && g_dir_cnt.SouthCnt == 28 && g_dir_cnt.WestCnt == 28 && g_dir_cnt.NorthCnt == 28)
        {
            gear = (int)EnumGear.Gear_112;
        }
        else if (g_dir_cnt.EastCnt == 26 && g_dir_cnt.SouthCnt == 26 && g_dir_cnt.WestCnt == 26 && g_dir_cnt.NorthCnt == 26)
        {
            gear = (int)EnumGear.Gear_104;
        }
        else if (g_dir_cnt.EastCnt == 24 && g_dir_cnt.SouthCnt == 26 && g_dir_cnt.WestCnt == 24 && g_dir_cnt.NorthCnt == 26)
        {
            gear = (int)EnumGear.Gear_DONG;
        }
        else if (g_dir_cnt.EastCnt == 24 && g_dir_cnt.SouthCnt == 24 && g_dir_cnt.WestCnt == 24 && g_dir_cnt.NorthCnt == 0)
        {
            gear = (int)EnumGear.Gear_ZHANG;
        }
        else if (g_dir_cnt.EastCnt == 18 && g_dir_cnt.SouthCnt == 18 && g_dir_cnt.WestCnt == 18 && g_dir_cnt.NorthCnt == 18)
        {
            gear = (int)EnumGear.Gear_72;
        }
        else if (g_dir_cnt.EastCnt == 28 && g_dir_cnt.SouthCnt == 28 && g_dir_cnt.WestCnt == 28 && g_dir_cnt.NorthCnt == 0)
        {
            gear = (int)EnumGear.Gear_ZHA;
        }
        else if (g_dir_cnt.EastCnt == 20 && g_dir_cnt.SouthCnt == 22 && g_dir_cnt.WestCnt == 20 && g_dir_cnt.NorthCnt == 22)
        {
            gear = (int)EnumGear.Gear_ER_84;
        }
        else if (g_dir_cnt.EastCnt == 28 && g_dir_cnt.SouthCnt == 30 && g_dir_cnt.WestCnt == 28 && g_dir_cnt.NorthCnt == 30)
        {
            gear = (int)EnumGear.Gear_WAN;
        }
        else if (g_dir_cnt.EastCnt == 28 && g_dir_cnt.SouthCnt == 28 && g_dir_cnt.WestCnt == 28 && g_dir_cnt.NorthCnt == 26)
        {
            gear = (int)EnumGear.Gear_ER;
        }
        else if (g_dir_cnt.EastCnt == 24 && g_dir_cnt.SouthCnt == 20 && g_dir_cnt.WestCnt == 20 && g_dir_cnt.NorthCnt == 20)
        {
            gear = (int)EnumGear.Gear_15;
        }
        else if (g_dir_cnt.EastCnt == 32 && g_dir_cnt.SouthCnt == 34 && g_dir_cnt.WestCnt == 32 && g_dir_cnt.NorthCnt == 34)
        {
            gear = (int)EnumGear.Gear_23;
        }
        else if (g_dir_cnt.EastCnt == 32 && g_dir_cnt.SouthCnt == 32 && g_dir_cnt.WestCnt == 32 && g_dir_cnt.NorthCnt == 0)
        {
            gear = (int)EnumGear.Gear_24;
        }
        else if (g_dir_cnt.EastCnt == 30 && g_dir_cnt.SouthCnt == 32 && g_dir_cnt.WestCnt == 30 && g_dir_cnt.NorthCnt == 32)
        {
            gear = (int)EnumGear.Gear_25;
        }
        else if (g_dir_cnt.EastCnt == 32 && g_dir_cnt.SouthCnt == 32 && g_dir_cnt.WestCnt == 32 && g_dir_cnt.NorthCnt == 30)
        {
            gear = (int)EnumGear.Gear_26;
        }
        else if (g_dir_cnt.EastCnt == 26 && g_dir_cnt.SouthCnt == 26 && g_dir_cnt.WestCnt == 26 && g_dir_cnt.NorthCnt == 24)
        {
            gear = (int)EnumGear.Gear_28;
        }
        else if (g_dir_cnt.EastCnt == 24 && g_dir_cnt.SouthCnt == 24 && g_dir_cnt.WestCnt == 24 && g_dir_cnt.NorthCnt == 24)
        {
            gear = (int)EnumGear.Gear_29;
        }
        else if (g_dir_cnt.EastCnt == 34 && g_dir_cnt.SouthCnt == 34 && g_dir_cnt.WestCnt == 34 && g_dir_cnt.NorthCnt == 6)
        {
            gear = (int)EnumGear.Gear_38;
        }
        else if (g_dir_cnt.EastCnt == 22 && g_dir_cnt.SouthCnt == 20 && g_dir_cnt.WestCnt == 22 && g_dir_cnt.NorthCnt == 20)
        {
            gear = (int)EnumGear.Gear_XIAN88;
        }
        else if (g_dir_cnt.EastCnt == 34 && g_dir_cnt.SouthCnt == 36 && g_dir_cnt.WestCnt == 34 && g_dir_cnt.NorthCnt == 36)
        {
            gear = (int)EnumGear.Gear_ZHOU10;
        }
        else if (g_dir_cnt.EastCnt == 36 && g_dir_cnt.SouthCnt == 36 && g_dir_cnt.WestCnt == 36 && g_dir_cnt.NorthCnt == 36)
        {
            gear = (int)EnumGear.Gear_144;
        }

        // Publishing the gear through the context can notify gear listeners, including this view's
        // OnGear.
        _gameContext.ReplaceGear(gear);

        // The label shows the numeric gear value together with the card total from the current
        // counts.
        int total = g_dir_cnt.EastCnt + g_dir_cnt.SouthCnt + g_dir_cnt.WestCnt + g_dir_cnt.NorthCnt;
        set_card_cnt(gear, total);
    }

    /// <summary>
    /// Shows the NetCardCnt marker once the server has fixed the gear; nothing here hides it again.
    /// </summary>
    void set_card_cnt_net()
    {
        GameObject net_gobj = get_basic_transform().Find("CardCntPanel").Find("NetCardCnt").gameObject;
        net_gobj.SetActive(true);
    }

    /// <summary>
    /// Popup-open checks: each scans every entity in the context for the asset name given when that
    /// popup's entity was created. The scans take time in proportion to the number of entities and
    /// are called every frame from Update.
    /// </summary>
    bool check_gear_exist()
    {
        var list = _gameContext.GetEntities();
        foreach (var e in list)
        {
            if (e.hasAsset && e.asset.value == "CardGear")
            {
                return true;
            }
        }

        return false;
    }

	/// <summary>
	/// True while an entity with the HuaSet asset exists, even one not created by this view.
	/// </summary>
	bool check_hua_exist()
	{
		var list = _gameContext.GetEntities();
		foreach (var e in list)
		{
			if (e.hasAsset && e.asset.value == "HuaSet")
			{
				return true;
			}
		}

		return false;
	}

    /// <summary>
    /// True while an entity with the EatHuSet asset exists.
    /// </summary>
    bool Check_EatHu_Exist()
    {
        var list = _gameContext.GetEntities();
        foreach (var e in list)
        {
            if (e.hasAsset && e.asset.value == "EatHuSet")
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Builds the gear button label from the gear number and the card total, with Chinese prefix
    /// and unit text around them.
    /// </summary>
    void set_card_cnt(int gear, int total)
    {
        GameObject gobj = get_basic_transform().Find("CardCntPanel").Find("BtnCardCnt").gameObject;
        Text text_cnt = gobj.GetComponentInChildren<Text>();

        string text = "档位:";
        text += gear.ToString();
        text += "/";
        text += total.ToString();
        text += "张";
        text_cnt.text = text;
    }

    /// <summary>
    /// Decides whether a product ID takes the local gear popup path (true) or the server search
    /// path (false).
    /// </summary>
    bool is_eee_flag(string user)
    {
        // With ENABLE_EEE_FLAG at 0, every ID returns true, so no server search is ever started
        // from Start or OnCardCnt_Click.
        if (CardPosService.Instance.ENABLE_EEE_FLAG == 0)
        {
            return true;
        }

        // Otherwise only exact, case-sensitive matches with "test" or the numbered "eee" IDs from
        // 00001 to 00031 return true.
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

        // Any other ID, the empty string included, returns false; callers also check Length > 0,
        // so an empty ID still starts no search.
        return false;
    }
}
