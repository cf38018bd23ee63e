/*
 * Answers gang and peng questions by building observer chains from the rule flags in ParamService.
 * Each query builds a new TouchGangMsg or OutPengGangMsg, adds one observer per enabled rule, and
 * hands the work to that chain, so a rule change applies on the next call. Observer classes are
 * created by name through reflection from the class-name arrays, indexed by the TOUCH_GUANG_ and
 * OUT_PENGGANG_ ids. When no rule is enabled, no chain is built and the query answers false, 0 or
 * does nothing.
 */
using TouchGangSpace;
using OutPengGangSpace;
using Entitas;
using System;
public class PengGangService
{
    private static PengGangService _instance;
    private static int TOUCH_GUANG_NORMAL = 0;
    private static int TOUCH_GUANG_HUA = 1;
    private static int TOUCH_GUANG_EASTWEST = 2;
    private static int TOUCH_CAI_BU_HUA = 3;

    private static int OUT_PENGGANG_NORMAL = 0;
    private static int OUT_PENGGANG_HUA = 1;
    private static int OUT_PENGGANG_CAI = 2;

    /// <summary>
    /// Indexed by the TOUCH_GUANG_ ids; each name must match a class in the TouchGangSpace
    /// namespace.
    /// </summary>
    private string[] g_touch_class_name = new string[]{"NormalGang","HuaGang","EastWestGang"};
    /// <summary>
    /// Indexed by the OUT_PENGGANG_ ids; each name must match a class in the OutPengGangSpace
    /// namespace.
    /// </summary>
    private string[] g_out_class_name = new string[]{"NormalPengGang","HuaPengGang","CaiPengGang"};
    static public PengGangService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PengGangService();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Fills id_set with the enabled touch-gang ids, in the order hua, east-west, normal, and
    /// returns the count. Example: HuaPeng 1, EastNorth 0 and MingGang 1 give {1, 0} and a count of
    /// 2.
    /// </summary>
    private int get_touch_class_set(int[] id_set)
    {
        int w = 0;
        if (ParamService.Instance.check_hua_peng() != 0 || ParamService.Instance.Get_Cai_Hua_Replace () != 0)
        {
            id_set[w++] = TOUCH_GUANG_HUA;
        }
        if (ParamService.Instance.Get_East_North () == 1)
        {
            id_set[w++] = TOUCH_GUANG_EASTWEST;
        }
        if (ParamService.Instance.Get_Gang_Enable () == 1)
        {
            id_set[w++] = TOUCH_GUANG_NORMAL;
        }
        return w;
    }
    /// <summary>
    /// Type.GetType is given the namespace and class name without an assembly name, so the class
    /// must be resolvable from this assembly.
    /// </summary>
    private AbsTouchGang create_touch_gang_type()
    {
        AbsTouchGang m = new TouchGangMsg();
        int[] g_touch_data = new int[20];
        int cnt = get_touch_class_set(g_touch_data);
        if (cnt == 0)
        {
            return null;
        }
        int j;
        for (j = 0; j < cnt; j++)
        {
            TouchGangObserver touch = (TouchGangObserver)Activator.CreateInstance(Type.GetType("TouchGangSpace." + g_touch_class_name [g_touch_data [j]]));
            m.add(touch);
        }
        return m;
    }
    public bool check_touch_gang(GameEntity[] e_hand,int e_hand_cnt,GameEntity touch, int[] t_peng,int t_peng_cnt)
    {
        AbsTouchGang m = create_touch_gang_type();
        if (m == null)
        {
            return false;
        }
        return m.notifyObserver(e_hand, e_hand_cnt,touch, t_peng, t_peng_cnt);
    }
    public bool check_hand_gang(int[] t_hand,int t_hand_cnt, int[] t_peng, int t_peng_cnt)
    {
        AbsTouchGang m = create_touch_gang_type();
        if (m == null)
        {
            return false;
        }
        return m.notifyObserver(t_hand,t_hand_cnt,t_peng, t_peng_cnt);
    }
    public int get_touch_gang_cnt(GameEntity[] e_hand, int e_hand_cnt, GameEntity touch, int[] t_peng, int t_peng_cnt, GameEntity[] e_gang, int[] e_gang_cnt)
    {
        AbsTouchGang m = create_touch_gang_type();
        if (m == null)
        {
            return 0;
        }
        return m.notifyObserverGangCnt(e_hand, e_hand_cnt, touch,t_peng, t_peng_cnt, e_gang, e_gang_cnt);
    }
    public int get_gang_cnt(GameEntity[] e_hand, int e_hand_cnt, int[] t_peng, int t_peng_cnt, GameEntity[] e_gang, int[] e_gang_cnt)
    {
        AbsTouchGang m = create_touch_gang_type();
        if (m == null)
        {
            return 0;
        }
        return m.notifyObserverGangCnt(e_hand, e_hand_cnt,t_peng, t_peng_cnt, e_gang, e_gang_cnt);
    }

	public void Do_Touch_Gang_Sort( GameContext _context,int t_player_id)
	{
        AbsTouchGang m = create_touch_gang_type();
        if (m == null)
        {
            return;
        }
        m.DoTouchGangSort(_context, t_player_id);
	}
    /// <summary>
    /// The message object is wrapped in TouchGangMsgAdd1 first and filled with observers
    /// afterwards; the sort that takes the card argument then runs through the wrapper. Nothing
    /// runs when no rule is enabled.
    /// </summary>
    public void Do_Touch_Gang_Sort(GameContext _context, int t_player_id,int card)
	{
        TouchGangMsg m = new TouchGangMsg();
        ITouchGangAdd1 m_1 = new TouchGangMsgAdd1(m);

        int[] g_touch_data = new int[20];
        int cnt = get_touch_class_set(g_touch_data);
        if (cnt == 0)
        {
            return;
        }
        int j;
        for (j = 0; j < cnt; j++)
        {
            TouchGangObserver touch = (TouchGangObserver)Activator.CreateInstance(Type.GetType("TouchGangSpace." + g_touch_class_name[g_touch_data[j]]));
            m.add(touch);
        }
        m_1.DoTouchGangSort(_context, t_player_id, card);
	}
	public void Do_Hand_Gang_Sort( GameContext _context,int t_player_id)
    {
        AbsTouchGang m = create_touch_gang_type();
        if (m == null)
        {
            return;
        }
        m.DoHandGangSort(_context, t_player_id );
    }
    /// <summary>
    /// Same wrapper-based build as the touch sort that takes a card, but it calls DoHandGangSort.
    /// </summary>
    public void Do_Hand_Gang_Sort(GameContext _context, int t_player_id,int card)
    {
        TouchGangMsg m = new TouchGangMsg();
        ITouchGangAdd1 m_1 = new TouchGangMsgAdd1(m);

        int[] g_touch_data = new int[20];
        int cnt = get_touch_class_set(g_touch_data);
        if (cnt == 0)
        {
            return;
        }
        int j;
        for (j = 0; j < cnt; j++)
        {
            TouchGangObserver touch = (TouchGangObserver)Activator.CreateInstance(Type.GetType("TouchGangSpace." + g_touch_class_name[g_touch_data[j]]));
            m.add(touch);
        }
        m_1.DoHandGangSort(_context, t_player_id,card);
	}
    /// <summary>
    /// flag_pg 0 asks about a gang and 1 about a peng; the normal observer needs MingGang for a
    /// gang or Peng for a peng. The cai observer depends on ParamService.Cai_Enable, which reads
    /// the working cai copy, so that copy must be filled first.
    /// </summary>
    private int get_out_class_set(int[] id_set,int flag_pg)
    {
        int w = 0;
        if (ParamService.Instance.check_hua_peng() == 1 || ParamService.Instance.Get_Cai_Hua_Replace() == 1)
        {
            id_set[w++] = OUT_PENGGANG_HUA;
        }
        if ((ParamService.Instance.Get_Gang_Enable() == 1 && flag_pg == 0)||((ParamService.Instance.Get_Peng_Enable() == 1) && flag_pg == 1))
        {
            id_set[w++] = OUT_PENGGANG_NORMAL;
        }
        if (ParamService.Instance.Cai_Enable() && ParamService.Instance.Get_CaiEatPengGang_Enable() == 1)
        {
            id_set[w++] = OUT_PENGGANG_CAI;
        }
        return w;
    }
    private AbsOutPengGang create_out_pg_type(int flag_pg)
    {
        AbsOutPengGang m = new OutPengGangMsg();
        int[] g_out_data = new int[20];
        int cnt = get_out_class_set(g_out_data,flag_pg);
        if (cnt == 0)
        {
            return null;
        }
        int j;
        for (j = 0; j < cnt; j++)
        {
            OutPengGangObserver ob = (OutPengGangObserver)Activator.CreateInstance(Type.GetType("OutPengGangSpace." + g_out_class_name [g_out_data [j]]));
            m.add(ob);
        }
        return m;
    }
    /// <summary>
    /// Builds the chain in gang mode (flag 0); 0 is returned when no observer applies.
    /// </summary>
    public int check_out_gang( int [] players)
    {
        AbsOutPengGang m = create_out_pg_type(0);
        if (m == null)
        {
            return 0;
        }
        return m.check_out_gang(players);
    }
    /// <summary>
    /// Builds the chain in peng mode (flag 1); 0 is returned when no observer applies.
    /// </summary>
    public int check_out_peng(int [] players)
    {
        AbsOutPengGang m = create_out_pg_type(1);
        if (m == null)
        {
            return 0;
        }
        return m.check_out_peng(players);
    }
    /// <summary>
    /// Uses the same peng-mode chain as check_out_peng, so both see the same set of observers for
    /// unchanged rules.
    /// </summary>
    public void do_peng(GameContext _context,GameEntity t_entity)
    {
        AbsOutPengGang m = create_out_pg_type(1);
        if (m == null)
        {
            return ;
        }
        m.do_peng(_context, t_entity);
      }
    /// <summary>
    /// Uses the gang-mode chain, as check_out_gang does.
    /// </summary>
    public void do_gang(GameContext _context,GameEntity t_entity)
    {
        AbsOutPengGang m = create_out_pg_type(0);
        if (m == null)
        {
            return ;
        }
        m.do_gang(_context, t_entity);
      }

}
