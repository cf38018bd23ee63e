/// <summary>
/// Win checks. Joins the filters, pair removers, meld links and judges under the hu rules that
/// ParamService holds (PingHu, Jang258, SevenHu, ThirteenHu, QueOne, cai) and names the typed wins
/// of ConstData.HU_TYPE_*. Cards are tile codes: 0-8, 9-17, 18-26 the three suits, 27-33 honours,
/// 34-41 flowers.
/// </summary>
public class HuService
{
    private static HuService _instance;
    public static HuService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new HuService();
            }
            return _instance;
        }
    }

    /// <summary>
    /// True when the cards make a winning hand under one of the rules that are on. cards is not
    /// changed.
    /// </summary>
    public bool Check_Hu(int[] cards, int cnt)
    {
        if (ParamService.Instance.Get_Grp7_Hu() == 1 && Check_Hu_Type(cards, cnt, ConstData.HU_TYPE_GRP7))
        {
            return true;
        }
        if (ParamService.Instance.Get_Grp13_Hu() == 1 && Check_Hu_Type(cards, cnt, ConstData.HU_TYPE_GRP13))
        {
            return true;
        }
        if (ParamService.Instance.Get_Ping_Hu() == 1)
        {
            return Check_Hu_Type(cards, cnt, ParamService.Instance.get_jang258() ? ConstData.HU_TYPE_JANG258 : ConstData.HU_TYPE_PING);
        }
        return false;
    }

    /// <summary>
    /// Checks hands plus outCard. gou[0] gets the first type of hu_type the hand shows, or 0. Only
    /// a full hand is typed here; a hand with melds out is left at 0 for get_hu_type with its melds.
    /// </summary>
    public bool Check_Hu(int[] hands, int hands_cnt, int outCard, int[] gou, int[] hu_type)
    {
        int[] t_cards = new int[hands_cnt + 1];
        DataOperateService.Instance.data_backup(hands, hands_cnt, t_cards);
        t_cards[hands_cnt] = outCard;
        gou[0] = 0;
        if (!Check_Hu(t_cards, hands_cnt + 1))
        {
            return false;
        }
        if (hands_cnt >= ParamService.Instance.Get_Hand_Zhang())
        {
            gou[0] = get_hu_type(hands, hands_cnt, new int[0], 0, outCard, hu_type, hu_type.Length);
        }
        return true;
    }

    /// <summary>
    /// Returns the first of the hu_type_len codes in hu_type that the hand (hands plus outCard)
    /// with its melds (pengs, every tile of each meld) shows, or 0 when none does.
    /// </summary>
    public int get_hu_type(int[] hands, int hands_cnt, int[] pengs, int pengs_cnt, int outCard, int[] hu_type, int hu_type_len)
    {
        int i;
        int[] t_cards = new int[hands_cnt + 1];
        DataOperateService.Instance.data_backup(hands, hands_cnt, t_cards);
        t_cards[hands_cnt] = outCard;
        int[] t_pengs = new int[pengs_cnt];
        DataOperateService.Instance.data_backup(pengs, pengs_cnt, t_pengs);

        // Wild tiles are left out when the colours and sets of the whole hand are looked at.
        int[] t_all = new int[hands_cnt + 1 + pengs_cnt];
        DataOperateService.Instance.data_backup(t_cards, hands_cnt + 1, t_all);
        for (i = 0; i < pengs_cnt; i++)
        {
            t_all[hands_cnt + 1 + i] = pengs[i];
        }
        int all_cnt = hands_cnt + 1 + pengs_cnt;
        if (ParamService.Instance.Cai_Enable())
        {
            all_cnt = GameService.Instance.Do_Cai_Filter(t_all, all_cnt);
        }

        GameService g = GameService.Instance;
        for (i = 0; i < hu_type_len; i++)
        {
            bool is_type = false;
            switch (hu_type[i])
            {
                case ConstData.HU_TYPE_GRP7:
                case ConstData.HU_TYPE_GRP13:
                case ConstData.HU_TYPE_JANG258:
                    is_type = Check_Hu_Type(t_cards, hands_cnt + 1, hu_type[i]);
                    break;
                case ConstData.HU_TYPE_COLOR_1: is_type = g.is_color_1(t_all, all_cnt); break;
                case ConstData.HU_TYPE_MIX_COLOR_1: is_type = g.is_mix_color_1(t_all, all_cnt); break;
                case ConstData.HU_TYPE_PENG: is_type = g.is_peng_hu(t_all, all_cnt); break;
                case ConstData.HU_TYPE_DOOR_CLEAN: is_type = hands_cnt >= ParamService.Instance.Get_Hand_Zhang(); break;
                case ConstData.HU_TYPE_ROUND3_BIG: is_type = g.is_round3_big(t_all, all_cnt); break;
                case ConstData.HU_TYPE_ROUND3_LITTLE: is_type = g.is_round3_little(t_all, all_cnt); break;
                case ConstData.HU_TYPE_AN_GUI4: is_type = g.is_an_gui4(hands, hands_cnt, outCard); break;
                case ConstData.HU_TYPE_MING_GUI4: is_type = g.is_ming_gui4(pengs, pengs_cnt, outCard); break;
                case ConstData.HU_TYPE_GANG_HU: is_type = g.is_gang_hu(t_pengs, pengs_cnt); break;
            }
            if (is_type)
            {
                return hu_type[i];
            }
        }
        return 0;
    }

    /// <summary>
    /// Filters a copy of the cards (QueOne, then cai or plain, then flower pengs) and judges them as
    /// one shape: seven pairs, thirteen unrelated, or melds and a pair (with a 2-5-8 pair for
    /// HU_TYPE_JANG258). Each check takes new filters, since CaiFilter keeps what it removed.
    /// </summary>
    private bool Check_Hu_Type(int[] cards, int cnt, int hu_type)
    {
        int[] t_cards = new int[cnt];
        DataOperateService.Instance.data_backup(cards, cnt, t_cards);
        if (ParamService.Instance.Get_Que1_Hu() == 1)
        {
            cnt = new QueOneFilter().Do_Filter(t_cards, cnt);
            if (cnt < 0)
            {
                return false;
            }
        }
        bool cai = ParamService.Instance.Cai_Enable();
        IFilter t_filter = cai ? (IFilter)new CaiFilter() : new PingFilter();
        cnt = t_filter.Do_Filter(t_cards, cnt);
        if (ParamService.Instance.check_hua_peng() == 1)
        {
            cnt = new HuaPengFilter().Do_Filter(t_cards, cnt);
        }
        int cai_cnt = t_filter.Get_Filter(new int[20]);

        if (hu_type == ConstData.HU_TYPE_GRP7)
        {
            return Check_Grp7(t_cards, cnt, cai_cnt);
        }
        if (hu_type == ConstData.HU_TYPE_GRP13)
        {
            return Check_Grp13(t_cards, cnt, cai_cnt);
        }

        IRemoveJang t_jang = new RemoveJang();
        if (hu_type == ConstData.HU_TYPE_JANG258)
        {
            t_jang = new Jang258(t_jang);
        }
        ILink t_link = new Link3();
        IHuJudge t_judge = new PingJudge();
        if (cai)
        {
            t_jang = new CaiRemoveJang(t_jang);
            t_link = new CaiLink3();
            t_judge = new CaiJudge();
        }
        int grp_max = 40;
        int[][] t_grp = new int[grp_max][];
        int[] t_grp_cnt = new int[grp_max];
        for (int i = 0; i < grp_max; i++)
        {
            t_grp[i] = new int[20];
        }
        int grp_cnt = t_jang.remove_jang(t_cards, cnt, t_grp, t_grp_cnt, t_filter);
        int[] t_jang_card = new int[100];
        t_jang.get_jang(t_jang_card);
        for (int i = 0; i < grp_cnt; i++)
        {
            // CaiRemoveJang adds a group for each single tile, whose pair a wild makes, past Jang258.
            if (hu_type == ConstData.HU_TYPE_JANG258 && !GameService.Instance.is_jang258(t_jang_card[i]))
            {
                continue;
            }
            int remain_cnt = t_link.Remove_Link(i, t_grp[i], t_grp_cnt[i], t_filter);
            if (t_judge.Judge_Hu(i, t_grp[i], remain_cnt, t_filter))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Seven pairs: 14 tiles in all, where each wild tile can pair one tile left single.
    /// </summary>
    private bool Check_Grp7(int[] cards, int cnt, int cai_cnt)
    {
        int single = 0;
        for (int i = 0; i < cnt; i++)
        {
            if (DataOperateService.Instance.get_grp_id(cards, cnt, cards[i]) == i && DataOperateService.Instance.Get_Repeat_Cnt(cards, cnt, cards[i]) % 2 == 1)
            {
                single++;
            }
        }
        return cnt + cai_cnt == 14 && single <= cai_cnt;
    }

    /// <summary>
    /// Thirteen unrelated: 14 tiles in all with no two alike, and tiles of one suit at least three
    /// apart; wild tiles stand for any tile missing.
    /// </summary>
    private bool Check_Grp13(int[] cards, int cnt, int cai_cnt)
    {
        if (cnt + cai_cnt != 14)
        {
            return false;
        }
        for (int i = 0; i < cnt; i++)
        {
            for (int j = i + 1; j < cnt; j++)
            {
                if (cards[i] == cards[j])
                {
                    return false;
                }
                if (cards[i] <= 26 && cards[j] <= 26 && cards[i] / 9 == cards[j] / 9 && cards[i] - cards[j] < 3 && cards[j] - cards[i] < 3)
                {
                    return false;
                }
            }
        }
        return true;
    }
}
