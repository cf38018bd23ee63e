/// <summary>
/// Holds the game's rule settings in a lazily created singleton and answers rule queries from them.
/// The stored settings live in g_set, a TSet loaded through DataSetService.Read_all when the
/// instance is built and reloaded by Do_Check_Data whenever it is null. The Save_ methods replace
/// parts of it and write the whole set back through DataSetService.Save_all. Many getters turn a
/// stored option index into a concrete count or a 0/1 or bool flag. Cai queries read g_cai_set, a
/// separate working copy that starts zeroed and is filled only by Start_Set_Cai, Set_Game_Cai or
/// Save_CaiSet1. Hu_Dir and Ting_Dir hold seat state that callers set at run time, apart from the
/// stored settings.
/// </summary>
public class ParamService
{
    private static ParamService _instance;
    static public ParamService Instance
	{
        get
        {
            if (_instance == null)
            {
                _instance = new ParamService();
            }
            return _instance;
        }
    }
    /// <summary>
    /// Ordered list of seat ids passed to Add_HU; only the first Hu_Dir_Cnt entries are meaningful,
    /// and it has room for four.
    /// </summary>
    private int[] Hu_Dir = new int[4];
	/// <summary>
	/// One flag per seat index 0..3, set to 1 by Set_Ting_Dir and back to 0 by Clear_Ting_Dir.
	/// </summary>
	private int[] Ting_Dir = new int[4];
    /// <summary>
    /// Number of valid entries in Hu_Dir and the index the next Add_HU writes to.
    /// </summary>
    private int Hu_Dir_Cnt = 0;
    public class TDirCardCnt
    {
        public int EastCnt;
        public int SouthCnt;
        public int WestCnt;
        public int NorthCnt;
    };
    public class TXiSet
    {
        public int Dir;
        public int BGColor;
    };
	public class TZhuaRule
    {
        public int OneHandDongCnt;
        public int OneHandZhangCnt;
        public int GamePersoncnt;
        public int ZhuaType;
        public int ReverseZhua;
        public int ReversePerson;
        public int Jump;
    }
    public class TPersonQue
    {
        public int Que1;
        public int Que2;
    };
    public class TTouchRule
    {
        public int TouchDir;
        public int ReverseOut;
    }
    public class TEatRule
    {
        public int Eat;
        public int FontEat;
        public int RoundEat;
    };
    public class TPengRule
    {
        public int Peng;
        public int HuaPeng;
    }
    public class TGangRule
    {
        public int GangSort;
        public int MingGang;
        public int AnGang;
        public int CaiEatPengGang;
        public int EastNorth;
        public int CaiHua;
    };
    public class THuRule
    {
        public int RobGang;
        public int Blood;
        public int QueOne;
        public int PingHu;
        public int Jang258;
        public int SevenHu;
        public int ThirteenHu;
        public int EatHu;
        public string EatHuType;
    };
    public class TCaiSet
    {
        public int CaiOn; 
        public int CaiType;
        public int StartCaiCnt;
        public int CaiOne;
        public int CaiTwo;
        public int CaiReplace;
        public int HuaCaiReplace;
    };
    public class TProductSet
    {
        public string ID;
        public string ACT;
        public string Server; // address of the licence server and the relay
    };
    public class TNoHuaSet
    {
        public int Enable;
        public int HuaCnt;
        public string Hua;
    }
    public class THuaSet
    {
        public int HuaType;
        public int BuHua;
    }
    /// <summary>
    /// Aggregate of every rule group; it is the unit DataSetService reads and writes, so each save
    /// rewrites all groups together.
    /// </summary>
    public class TSet
    {
        public TDirCardCnt DirCardCnt;
        public TXiSet XiDir;
		public TZhuaRule ZhuaRule;
        public TPersonQue PersonQue;
        public TTouchRule TouchRule;
        public TEatRule EatRule;
        public TPengRule PonRule;
        public TGangRule GangRule;
        public THuRule HuRule;
        public TCaiSet CaiSet;
        public TProductSet Product;
        public TNoHuaSet NoHuaSet;
        public THuaSet HuaSet;
    }

    /// <summary>
    /// Stored settings; every query that calls Do_Check_Data reads from here.
    /// </summary>
    private TSet g_set;
    /// <summary>
    /// Working cai values used by Cai_Enable, Get_Cai and the other cai checks; it is separate from
    /// g_set.CaiSet so a game can change its cai values without saving them.
    /// </summary>
    private TCaiSet g_cai_set;
    /// <summary>
    /// g_set is always null when the constructor runs, so settings are loaded once here; g_cai_set
    /// starts with every field at zero, so Cai_Enable returns false until it is filled.
    /// </summary>
    public ParamService() 
	{
        if (g_set == null)
        {
            g_set = DataSetService.Instance.Read_all(); 
        }
        g_cai_set = new TCaiSet();
    }
    /// <summary>
    /// Reloads the stored settings only when none are cached, so a set edited through Save_ methods
    /// is not overwritten by a reload.
    /// </summary>
    private void Do_Check_Data()
    {
        if (g_set == null)
        {
            g_set = DataSetService.Instance.Read_all();
        }
    }
    public void Init()
    {
    }
	/// <summary>
	/// Replaces every rule group except CaiSet with the given objects and then saves the whole set;
	/// CaiSet keeps its current value and is saved through Save_CaiSet instead.
	/// </summary>
	public void Save_all(TDirCardCnt t_cnt,TXiSet t_xi, TZhuaRule t_zhua, TPersonQue t_que, TTouchRule t_touch,TEatRule t_eat,TPengRule t_pon,TGangRule t_gang,THuRule t_hu,
		TProductSet t_product, TNoHuaSet t_nohua,THuaSet t_hua)
    {
        Do_Check_Data();
        g_set.DirCardCnt = t_cnt;
        g_set.XiDir = t_xi;
        g_set.ZhuaRule = t_zhua;
        g_set.PersonQue = t_que;
        g_set.TouchRule = t_touch;
        g_set.EatRule = t_eat;
        g_set.PonRule = t_pon;
        g_set.GangRule =t_gang ;
        g_set.HuRule = t_hu;
        g_set.Product = t_product;
        g_set.NoHuaSet = t_nohua;
        g_set.HuaSet = t_hua;
        DataSetService.Instance.Save_all(g_set);
    }
    /// <summary>
    /// Stores the cai settings in the saved set only; the working copy g_cai_set does not change
    /// until Start_Set_Cai or Set_Game_Cai copies from it.
    /// </summary>
    public void Save_CaiSet(TCaiSet t_cai_set)
    {
        Do_Check_Data();
        g_set.CaiSet = t_cai_set;
        DataSetService.Instance.Save_all(g_set);
    }
    /// <summary>
    /// Swaps in the working cai values directly, without touching or saving g_set, so the change
    /// lasts only as long as this instance.
    /// </summary>
    public void Save_CaiSet1(TCaiSet t_cai_set)
    {
        Do_Check_Data();
        g_cai_set = t_cai_set;
    }
    /// <summary>
    /// Updates only the dealing rule and the player-selection groups, then saves the full set.
    /// </summary>
    public void Save_Person(TZhuaRule t_zhua, TPersonQue t_que)
    {
        Do_Check_Data();
        g_set.ZhuaRule = t_zhua;
        g_set.PersonQue = t_que;
        DataSetService.Instance.Save_all(g_set);
    }
    public TCaiSet Get_Cai_Set()
    {
        return g_set.CaiSet;
    }
    public TSet Get_Set()
    {
        Do_Check_Data();
        return g_set;
    }
    public TDirCardCnt Get_Dir_cnt()
    {
        Do_Check_Data();
        return g_set.DirCardCnt;
    }
    /// <summary>
    /// Maps seat index 0..3 to east, south, west, north; any other value falls back to the east
    /// count.
    /// </summary>
    public int Get_Dir_cnt(int dir)
    {
        TDirCardCnt dir_cnt = Get_Dir_cnt();
        switch (dir)
        {
            case 0: return dir_cnt.EastCnt;
            case 1: return dir_cnt.SouthCnt;
            case 2: return dir_cnt.WestCnt;
            case 3: return dir_cnt.NorthCnt;
        }
        return dir_cnt.EastCnt;
    }
    /// <summary>
    /// Sum of the four per-seat counts; check_hua_enable compares this total against 144 and 140.
    /// </summary>
    public int Get_Card_cnt()
    {
        Do_Check_Data();
        return g_set.DirCardCnt.EastCnt + g_set.DirCardCnt.SouthCnt + g_set.DirCardCnt.WestCnt + g_set.DirCardCnt.NorthCnt;
    }
    public int Get_East_Cnt()
    {
        Do_Check_Data();
        return g_set.DirCardCnt.EastCnt;
    }
    public int Get_South_Cnt()
    {
        Do_Check_Data();
        return g_set.DirCardCnt.SouthCnt;
    }
    public int Get_West_Cnt()
    {
        Do_Check_Data();
        return g_set.DirCardCnt.WestCnt;
    }
    public int Get_North_Cnt()
    {
        Do_Check_Data();
        return g_set.DirCardCnt.NorthCnt;
    }
    /// <summary>
    /// Option 0 gives 2 players and 1 gives 3; every other value gives 4.
    /// </summary>
    public int Get_Player_Cnt()
    {
        Do_Check_Data();
        int cnt = 4;
        switch (g_set.ZhuaRule.GamePersoncnt)
        {
            case 0:
                cnt = 2;
                break;
            case 1:
                cnt = 3;
                break;
            
        }
        return cnt;
    }
	/// <summary>
	/// Translates option Que1 into a seat index: 0→2, 1→0, 2→1, 3→3, and any other value also gives
	/// 3.
	/// </summary>
	public int Get_Player3_Que()
	{
        Do_Check_Data();
        switch (g_set.PersonQue.Que1)
		{
		case 0:
			return 2;
		case 1:
			return 0;
		case 2:
			return 1;
		case 3:
			return 3;
		}
		return 3;
	}
	/// <summary>
	/// Returns two seat indices chosen by option Que2; for example Que2 = 3 gives {0, 2}, and
	/// values outside 0..5 give the same pair as 0, {1, 3}.
	/// </summary>
	public int[] Get_Player2_Que ()
	{
        Do_Check_Data();
        int[] que = new int[2];
		switch (g_set.PersonQue.Que2) {
		case 0:
			que[0] = 1;
			que[1] = 3;
			break;
		case 1:
			que[0] = 2;
			que[1] = 3;
			break;
		case 2:
			que[0] = 0;
			que[1] = 3;
			break;
		case 3:
			que[0] = 0;
			que[1] = 2;
			break;
		case 4:
			que[0] = 1;
			que[1] = 2;
			break;
		case 5:
			que[0] = 0;
			que[1] = 1;
			break;
		default:
			que[0] = 1;
			que[1] = 3;
			break;
		}
		return que;
	}
	public int Get_Head2()
	{
        Do_Check_Data();
        if (g_set.ZhuaRule.ZhuaType == 1)
			return 1;
		return 0;
	}
	/// <summary>
	/// Returns 1 only when ZhuaType is 2 and the hand size from Get_Hand_Zhang is 13, which means
	/// OneHandZhangCnt must be 2.
	/// </summary>
	public int Get_Any_Zhua()
	{
        Do_Check_Data();
        if (g_set.ZhuaRule.ZhuaType == 2 && Get_Hand_Zhang () == 13)
			return 1;
		return 0;
	}
	public int Get_Zhu14X13_Zhua()
	{
        Do_Check_Data();
        if (g_set.ZhuaRule.ZhuaType == 3)
			return 1;
		return 0;
	}
	public int Get_Reverse_Zhua()
	{
        Do_Check_Data();
        if (g_set.ZhuaRule.ReverseZhua == 1)
			return 1;
		return 0;
	}
	public int Get_Reverse_Zhua_Player()
	{
        Do_Check_Data();
        if (g_set.ZhuaRule.ReversePerson == 1)
			return 1;
		return 0;
	}
	public int Get_Reverse_Out()
	{
        Do_Check_Data();
        if (g_set.TouchRule.ReverseOut == 1)
			return 1;
		return 0;
	}

	public int Get_Reverse_Touch()
	{
        Do_Check_Data();
        if (g_set.TouchRule.TouchDir == 1)
			return 1;
		return 0;
	}
	/// <summary>
	/// Option index 0..3 maps to 7, 10, 13 or 16 cards; other values give 0, which callers must
	/// treat as unset.
	/// </summary>
	public int Get_Hand_Zhang()
	{
        Do_Check_Data();
        switch (g_set.ZhuaRule.OneHandZhangCnt)
		{
		case 0:
			return 7;
		case 1:
			return 10;
		case 2:
			return 13;
		case 3:
			return 16;
		}
		return 0;
	}
	/// <summary>
	/// Same option index as Get_Hand_Zhang but mapped to 6, 10, 12 or 16; out-of-range values give
	/// 0.
	/// </summary>
	public int Get_Hand_Zhang1()
	{
        Do_Check_Data();
        switch (g_set.ZhuaRule.OneHandZhangCnt)
		{
		case 0:
			return 6;
		case 1:
			return 10;
		case 2:
			return 12;
		case 3:
			return 16;
		}
		return 0;
	}
    
	/// <summary>
	/// Option index 0..3 maps to 2, 4, 6 or 12; other values give 0.
	/// </summary>
	public int Get_Hand_Dong()
	{
        Do_Check_Data();
        switch (g_set.ZhuaRule.OneHandDongCnt)
		{
		case 0:
			return 2;
		case 1:
			return 4;
		case 2:
			return 6;
		case 3:
			return 12;
		}
		return 0;
	}
	/// <summary>
	/// Divides the card count for OneHandZhangCnt by twice (option + 1). Example: OneHandDongCnt 1
	/// and OneHandZhangCnt 2 give 12 / ((1 + 1) * 2) = 3.
	/// </summary>
	public int Get_Hand_Recly()
	{
        Do_Check_Data();
        // Option 3 is replaced by 5, so the divisor becomes (5 + 1) * 2 = 12 and matches the 12
        // that Get_Hand_Dong returns for that option.
        int dong = g_set.ZhuaRule.OneHandDongCnt;
		if (dong == 3) {
			dong = 5;
		}
		switch (g_set.ZhuaRule.OneHandZhangCnt)
		{
		case 0:
				return 7/((dong+1) * 2);
		case 1:
			return 10 / ((dong + 1) * 2);
		case 2:
			return (12 /((dong + 1) * 2));
		case 3:
			return 16/((dong + 1) * 2);
		}
		return 0;
	}
	/// <summary>
	/// Remainder counterpart of Get_Hand_Recly. Example: OneHandDongCnt 1 and OneHandZhangCnt 2
	/// give 13 % 4 = 1; with OneHandDongCnt 3 and OneHandZhangCnt 3 the result is 16 % 12 = 4.
	/// Out-of-range sizes return 1.
	/// </summary>
	public int Get_Start_One()
	{
        Do_Check_Data();
        int dong = g_set.ZhuaRule.OneHandDongCnt;
		if (dong == 3) {
			dong = 5;
		}
		switch (g_set.ZhuaRule.OneHandZhangCnt)
		{
		case 0:
			return 7 % ((dong + 1) * 2);
		case 1:
			return 10 % ((dong + 1) * 2);
		case 2:
			return (13 %((dong + 1) * 2));
		case 3:
			return 16 % ((dong + 1) * 2);
		}
		return 1;
	}
	public int Get_Jump()
	{
        Do_Check_Data();
        return g_set.ZhuaRule.Jump;
	}
	public int Get_Gang_Sort()
	{
        Do_Check_Data();
        return g_set.GangRule.GangSort;
	}
	public int Get_Eat_Enable()
	{
        Do_Check_Data();
        return g_set.EatRule.Eat;
	}
	public int Get_Peng_Enable()
	{
        Do_Check_Data();
        return g_set.PonRule.Peng;
	}
    public int Get_Gang_Enable()
    {
        Do_Check_Data();
        return g_set.GangRule.MingGang;
    }
    public int Get_AnGang_Enable()
    {
        Do_Check_Data();
        return g_set.GangRule.AnGang;
    }
    public int Get_CaiEatPengGang_Enable()
    {
        Do_Check_Data();
        return g_set.GangRule.CaiEatPengGang;
    }
    /// <summary>
    /// Copies every stored cai field into the working copy; run it before the cai queries so they
    /// see the saved configuration.
    /// </summary>
    public void Start_Set_Cai()
    {
        Do_Check_Data();
        g_cai_set.CaiOn = g_set.CaiSet.CaiOn;
        g_cai_set.CaiType = g_set.CaiSet.CaiType;
        g_cai_set.StartCaiCnt = g_set.CaiSet.StartCaiCnt ;
        g_cai_set.CaiOne = g_set.CaiSet.CaiOne;
        g_cai_set.CaiTwo = g_set.CaiSet.CaiTwo;
        g_cai_set.CaiReplace = g_set.CaiSet.CaiReplace;
        g_cai_set.HuaCaiReplace = g_set.CaiSet.HuaCaiReplace;
    }
    public int Get_Ping_Hu()
	{
        Do_Check_Data();
        return g_set.HuRule.PingHu;
	}
	public int Get_Grp7_Hu()
	{
        Do_Check_Data();
        return g_set.HuRule.SevenHu;
	}
	public int Get_Grp13_Hu()
	{
        Do_Check_Data();
        return g_set.HuRule.ThirteenHu;
	}
	public int Get_Que1_Hu()
	{
        Do_Check_Data();
        return g_set.HuRule.QueOne;
	}

	public int Get_Blood_Hu()
	{
        Do_Check_Data();
        return g_set.HuRule.Blood;
	}
	public int Get_RobGang_Hu()
	{
        Do_Check_Data();
        return g_set.HuRule.RobGang;
	}
	/// <summary>
	/// True only when plain hu is enabled and the 2-5-8 pair rule is also set; Jang258 alone has no
	/// effect.
	/// </summary>
	public bool get_jang258()
	{
        Do_Check_Data();
        if (Get_Ping_Hu () == 1 &&  g_set.HuRule.Jang258 == 1)
			return true;
		return false;
	}
	public string Get_Product_ID()
	{
        Do_Check_Data();
        return g_set.Product.ID;
	}
	public string Get_Product_ACT()
	{
        Do_Check_Data();
        return g_set.Product.ACT;
	}
	public int Get_Xi_Dir()
	{
        Do_Check_Data();
        return g_set.XiDir.Dir;
	}
	public int Get_East_North()
	{
        Do_Check_Data();
        return g_set.GangRule.EastNorth;
	}
	public int Get_Eat_Hu()
	{
        Do_Check_Data();
        return g_set.HuRule.EatHu;
	}
	public int Get_Cai_Enable()
	{
        Do_Check_Data();
        return g_set.CaiSet.CaiOn;
	}
	public int Get_Cai_Type()
	{
        Do_Check_Data();
        return g_set.CaiSet.CaiType;
	}
	/// <summary>
	/// Decides from the working copy whether cai is active, so it stays false until that copy has
	/// been filled.
	/// </summary>
	public bool Cai_Enable()
	{
        if (g_cai_set.CaiOn == 0)
        {
            return false;
        }
        Do_Check_Data();
        // A set QueOne rule switches cai off whatever the cai values are.
        if (g_set.HuRule.QueOne == 1)
        {
            return false;
        }
        // Each cai type needs at least one value above zero, except type 6, which is active with
        // no value set. Type 1 accepts either CaiOne or CaiTwo; types 0, 2..5 and 7 need CaiOne.
        if (g_cai_set.CaiType == 0 && g_cai_set.CaiOne > 0)
            return true;
		if (g_cai_set.CaiType == 1 && (g_cai_set.CaiOne > 0 || g_cai_set.CaiTwo > 0))
			return true;
        if (g_cai_set.CaiType == 6)
            return true;
        if ((g_cai_set.CaiType >= 2 && g_cai_set.CaiType <= 5 || g_cai_set.CaiType == 7 )&& g_cai_set.CaiOne > 0)
            return true;

        return false;
	}
	/// <summary>
	/// Only type 0 uses a replacement card; the stored value is one-based, so 5 returns index 4,
	/// and 0 or a non-zero type returns -1.
	/// </summary>
	public int Get_Cai_Replace()
	{
        if (g_cai_set.CaiType != 0)
            return -1;
		if (g_cai_set.CaiReplace > 0)
			return g_cai_set.CaiReplace - 1;
		return -1;
	}
    public int Get_Cai_Hua_Replace()
    {
        return g_cai_set.HuaCaiReplace;
    }
    /// <summary>
    /// Writes zero-based cai cards into cai and returns how many it wrote, either 1 or 2. The
    /// working values are stored one above the card index. For example, with type 1, CaiOne 0 and
    /// CaiTwo 8, it writes cai[0] = 7 and returns 1.
    /// </summary>
    public int Get_Cai(int[] cai)
	{
        switch (g_cai_set.CaiType)
        {
            case 0:
		    cai [0] = g_cai_set.CaiOne - 1;
		    return 1;
            case 1:
			if (g_cai_set.CaiOne > 0 && g_cai_set.CaiTwo > 0) {
				cai [0] = g_cai_set.CaiOne - 1;
				cai [1] = g_cai_set.CaiTwo - 1;
				return 2;
			} 
			if (g_cai_set.CaiOne > 0) {
				cai [0] = g_cai_set.CaiOne - 1;
				return 1;
			} 
				cai [0] = g_cai_set.CaiTwo - 1;
				return 1;
            // With StartCaiCnt 0 only CaiOne is reported; otherwise the same one-or-two rule as
            // type 1 applies.
            case 6:
                if (g_cai_set.StartCaiCnt == 0)
                {
                    cai[0] = g_cai_set.CaiOne - 1;
                    return 1;
                }
                if (g_cai_set.CaiOne > 0 && g_cai_set.CaiTwo > 0)
                {
                    cai[0] = g_cai_set.CaiOne - 1;
                    cai[1] = g_cai_set.CaiTwo - 1;
                    return 2;
                }
                if (g_cai_set.CaiOne > 0)
                {
                    cai[0] = g_cai_set.CaiOne - 1;
                    return 1;
                }
                cai[0] = g_cai_set.CaiTwo - 1;
                return 1;
        }
		// Types 2..5, 7 and any other type report only CaiOne.
		cai [0] = g_cai_set.CaiOne - 1;
		return 1;
	}
    /// <summary>
    /// Compares the one-based CaiOne, so any stored value above 34 gives true.
    /// </summary>
    public bool Check_Hua_Is_Cai()
    {
        if (g_cai_set.CaiOne > 34)
            return true;
        return false;
    }
	/// <summary>
	/// True only when cai is active and the working type is 6.
	/// </summary>
	public bool Check_Cai_Every()
	{
        if (!Cai_Enable())
            return false;
		if (g_cai_set.CaiType == 6)
			return true;
		return false;
	}

	/// <summary>
	/// Uses a two-slot buffer because Get_Cai writes at most two entries; the card is compared
	/// against the zero-based values.
	/// </summary>
	public bool Check_Card_Cai(int card)
	{
		int [] cai=new int[2];
		int cnt = Get_Cai(cai);
		for (int i = 0; i < cnt;i++ ) {
			if (cai[i] == card)
				return true;
		}
		return false;
	}
    /// <summary>
    /// Types 0 and 1 take their cai cards from the saved settings; types 2..7 take them from the
    /// first cnt entries of cai, stored as given. Get_Cai later subtracts one, so a value of 5
    /// stored here is reported as 4. Other types leave CaiOne and CaiTwo unchanged.
    /// </summary>
    public void Set_Game_Cai(int[] cai, int cnt)
    {
        Do_Check_Data();
        g_cai_set.CaiType = g_set.CaiSet.CaiType;
        g_cai_set.CaiOn = g_set.CaiSet.CaiOn;
        g_cai_set.HuaCaiReplace = g_set.CaiSet.HuaCaiReplace;
        switch (g_set.CaiSet.CaiType)
        {
            case 0:
                g_cai_set.CaiReplace = g_set.CaiSet.CaiReplace;
                g_cai_set.CaiOne = g_set.CaiSet.CaiOne;
                break;
            case 1:
                g_cai_set.CaiOne = g_set.CaiSet.CaiOne;
                g_cai_set.CaiTwo = g_set.CaiSet.CaiTwo;
                break;
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:
            case 7:
                if (cnt > 0)
                    g_cai_set.CaiOne = cai[0];
                if (cnt > 1)
                    g_cai_set.CaiTwo = cai[1];
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// For type 6 it clears both cai values. Cai_Enable stays true for type 6, and Get_Cai then
    /// reports one less than zero, which is -1.
    /// </summary>
    public void Init_Every_Cai()
    {
        if(Cai_Enable() && g_set.CaiSet.CaiType == 6)
        {
            g_cai_set.CaiOne = 0;
            g_cai_set.CaiTwo = 0;
        }
        
    }
	/// <summary>
	/// Appends a seat id at Hu_Dir_Cnt and advances the count.
	/// </summary>
	public void Add_HU(int hu_id)
	{
		Hu_Dir[Hu_Dir_Cnt++] = hu_id;
	}
	public void Clear_Hu()
	{
		Hu_Dir_Cnt = 0;
	}
	public void Back_Hu()
	{
		// Drops the most recent Add_HU entry by shrinking the count; the array slot keeps its old
		// value until it is overwritten.
		Hu_Dir_Cnt--;
	}
	/// <summary>
	/// Copies the valid entries in the order they were added; t_dir must hold at least Get_Hu_Cnt()
	/// elements.
	/// </summary>
	public int Get_Hu_Dir(int[] t_dir)
	{
		for (int i = 0; i < Hu_Dir_Cnt; i++) {
			t_dir [i] = Hu_Dir [i];
		}
		return Hu_Dir_Cnt;
	}
	/// <summary>
	/// Returns the most recently added seat; it needs at least one entry.
	/// </summary>
	public int Get_Hu_Dir()
	{
		return Hu_Dir [Hu_Dir_Cnt - 1];
	}
	public int Get_Hu_Cnt()
	{
		return Hu_Dir_Cnt;
	}
	public bool Check_Dir_Hu(int dir)
	{
		for (int i = 0; i < Hu_Dir_Cnt; i++) {
			if (Hu_Dir [i] == dir)
				return true;
		}
		return false;
	}
	public void Set_Ting_Dir(int dir)
	{
		Ting_Dir [dir] = 1;
	}
	public void Clear_Ting_Dir(int dir)
	{
		Ting_Dir [dir] = 0;
	}
	public int Get_Ting_Dir(int dir)
	{
		return Ting_Dir [dir];
	}
    public int Get_No_Hua_cnt()
    {
        Do_Check_Data();
        if (g_set.NoHuaSet.HuaCnt == 0)
            return 0;
        if (g_set.NoHuaSet.Enable == 0)
            return 0;
        return g_set.NoHuaSet.HuaCnt;
    }
    /// <summary>
    /// Parses the NoHuaSet.Hua text one character per entry: digits give 0..9 and letters give 10
    /// plus the offset from 'A'. For example, "1C" gives {1, 12}. It returns null when the count is
    /// zero, the set is disabled, or the text length differs from HuaCnt.
    /// </summary>
    public int[] Get_No_Hua()
    {
        Do_Check_Data();
        if (g_set.NoHuaSet.HuaCnt == 0)
            return null;
        if (g_set.NoHuaSet.Enable == 0)
            return null;
        int cnt = g_set.NoHuaSet.HuaCnt;
        if (cnt != g_set.NoHuaSet.Hua.Length)
            return null;
        int[] hua = new int[cnt];

        char[] data = g_set.NoHuaSet.Hua.ToCharArray();
        for (int i = 0; i < cnt; i++)
        {
            if(data[i] >= '0' && data[i]<='9')
            {
                hua[i] = data[i] - '0';
            }
            else
            {
                hua[i] = 10 + data[i] - 'A';
            }
        }
        return hua;
    }
    /// <summary>
    /// Returns true when the total card count is 144 or 140 and both HuaPeng and HuaCaiReplace are
    /// 0. Otherwise it returns true only when the NoHuaSet list is enabled and not empty.
    /// </summary>
    public bool check_hua_enable()
    {
        if ((Get_Card_cnt() == 144 || Get_Card_cnt() == 140) && check_hua_peng ()== 0 && g_set.CaiSet.HuaCaiReplace == 0)
        {
            return true;
        }
        if (g_set.NoHuaSet.HuaCnt == 0)
            return false;
        if (g_set.NoHuaSet.Enable == 0)
            return false;
        return true;
    }
    public bool check_hua_enable1()
    {
        if (g_set.NoHuaSet.HuaCnt == 0)
            return false;
        if (g_set.NoHuaSet.Enable == 0)
            return false;
        return true;
    }
    /// <summary>
    /// Returns false when check_hua_enable fails. Otherwise any card at or above 34 counts; a lower
    /// card counts only when the enabled NoHuaSet list contains it. Example: with Enable 1, HuaCnt
    /// 1 and Hua "A", card 10 counts.
    /// </summary>
    public bool check_is_hua(int card)
    {
        if (!check_hua_enable())
        {
            return false;
        }
        if(card >= 34)
            return true;
        if (!check_hua_enable1())
            return false;
        int cnt = Get_No_Hua_cnt();
        int[] hua = Get_No_Hua ();
        for (int i = 0; hua != null && i < cnt; i++)
        {
            if (hua[i] == card)
                return true;
        }
        return false;
    }
    public int get_hua_type()
    {
        return g_set.HuaSet.HuaType;
    }
    public int check_hua_peng()
    {
        return g_set.PonRule.HuaPeng;
    }
    public int get_bu_hua()
    {
        return g_set.HuaSet.BuHua;
    }
    /// <summary>
    /// Parses HuRule.EatHuType with the same per-character rule as Get_No_Hua, and returns null for
    /// empty text.
    /// </summary>
    public int [] Get_HU_Type()
    {
        Do_Check_Data();
        int cnt = g_set.HuRule.EatHuType.Length;
        if (cnt == 0)
            return null;
        int[] card = new int[cnt];

        char[] data = g_set.HuRule.EatHuType.ToCharArray();
        for (int i = 0; i < cnt; i++)
        {
            if(data[i] >= '0' && data[i]<='9')
            {
                card[i] = data[i] - '0';
            }
            else
            {
                card[i] = 10 + data[i] - 'A';
            }
        }
        return card;
    }
    /// <summary>
    /// Same parsing for any given text; an empty string gives null.
    /// </summary>
    public int[] Get_HU_Type(string type)
    {
        int cnt = type.Length;
        if (cnt == 0)
            return null;
        int[] card = new int[cnt];

        char[] data = type.ToCharArray();
        for (int i = 0; i < cnt; i++)
        {
            if (data[i] >= '0' && data[i] <= '9')
            {
                card[i] = data[i] - '0';
            }
            else
            {
                card[i] = 10 + data[i] - 'A';
            }
        }
        return card;
    }
    public int Get_Bg_Color()
    {
        Do_Check_Data();
        return g_set.XiDir.BGColor;
    }
    public bool Get_Font_Eat()
    {
        Do_Check_Data();
        if (g_set.EatRule.FontEat == 1)
            return true;
        return false;
    }
    public bool Get_Round3_Eat()
    {
        Do_Check_Data();
        if (g_set.EatRule.RoundEat == 1)
            return true;
        return false;
    }
    public bool Get_Cai_Hua_Bu()
    {
        Do_Check_Data();
        if (g_set.GangRule.CaiHua == 1)
            return true;
        return false;
    }

}
