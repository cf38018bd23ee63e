/*
 * Converts between card indexes and screen positions. All table cards form one run split into four
 * segments, in the order EastCnt, SouthCnt, WestCnt and NorthCnt from ParamService. screen_dir
 * says which direction's segment each screen opens, so most lookups go screen to direction to
 * segment offset, or the reverse. The reverse-touch setting and the single gang flag decide how a
 * count from a start index maps to a card index. The singleton also holds shared per-game state:
 * backed-up cards, flags, arrow sizes, per-player hua counters, and message box coordinates taken
 * from ConstData tables.
 */
using UnityEngine;
using Entitas;

/// <summary>
///  用来计算牌的位置相关数据
/// </summary>
public class CardPosService
{
    private static CardPosService _instance;
    private int card_data_backup_cnt = 0;
    /// <summary>
    /// The backup buffers have a fixed capacity of 200 entries. card_data_backup_cnt records how
    /// many entries the last Backup_Card call wrote.
    /// </summary>
    private int[] card_code_backup = new int[200];
    private int[] card_data_backup = new int[200];
    private int[] card_screen = new int[200];
    private int[] card_id1 = new int[200];
    /// <summary>
    /// Filled by Set_Any_Zhua_Pos, which copies exactly three entries.
    /// </summary>
    private int[] any_zhua_pos = new int[3];
    private int[] disp_any_zhua_pos = new int[4];
    public int ENABLE_EEE_FLAG = 1;
    /// <summary>
    /// Set and cleared through set_jump and clear_jump; nothing else in this class reads it.
    /// </summary>
    private bool has_jump = false;
    /// <summary>
    /// Cards per row in the out area; Get_Out_Pos splits a position into column and row by this
    /// value.
    /// </summary>
    private int OUT_LINE_CNT = 17;
    /// <summary>
    /// Indexed by screen position (the SCREEN_* values), each entry holding the open direction
    /// shown on that screen. Get_Screen_Dir and get_pos_inf use the SCREEN_* values as indexes
    /// here, so they must lie in 0..3.
    /// </summary>
    private int[] screen_dir = new int[4];
    /// <summary>
    /// The arrow sizes are only stored and read back through their getters; nothing else in this
    /// class uses them.
    /// </summary>
    private float g_player_arrow_right_high;
    private float g_player_arrow_right_width;
    private float g_forecast_arrow_right_high;
    private float g_forecast_arrow_right_width;
    /// <summary>
    /// Only stored and returned through set_head2_start and get_head2_start.
    /// </summary>
    private int head2_start = 0;
    /// <summary>
    /// When set, get_reverse_id, Get_Gang_Touch_Id and get_pos_inf offset odd and even indexes by
    /// two in a different way.
    /// </summary>
    private bool is_single_gang = false;
    /// <summary>
    /// 确保开始发牌的时候，把鬼从左上角去除
    /// 0无需处理 1表处理（发牌时） 2表已经处理
    /// </summary>
    private int eee_flag = 0;
    /// <summary>
    /// 点亮/变暗 抓牌后牌的标记 0 表示常规，1 表示碰变暗，2杠变暗，3 杠  4 听变暗 5 胡 6抢杠变暗 7 抓□ 这在发光的时候，整体层级最高
    /// </summary>
    private int light_flag = 0;
    /// <summary>
    /// One counter per player, indexed by player id, so player must lie in 0..3. back_player_hua
    /// never lowers a counter below 0.
    /// </summary>
    private int[] player_hua_pos = new int[4];

    public static CardPosService Instance
    {
        get
        {
            if (_instance == null) _instance = new CardPosService();
            return _instance;
        }
    }
    /// <summary>
    /// 牌桌上打开牌的方向,第一个元素就是起手自己
    /// </summary>
    public CardPosService()
    {
        // Default mapping: screens 0, 1, 2 and 3 open east, south, west and north.
        // Update_Screen_Dir replaces it.
        screen_dir[0] = ConstData.DIR_EAST;
        screen_dir[1] = ConstData.DIR_SOURTH;
        screen_dir[2] = ConstData.DIR_WEST;
        screen_dir[3] = ConstData.DIR_NORTH;
    }

    public void set_head2_start(int start)
    {
        head2_start = start;
    }

    public int get_head2_start()
    {
        return head2_start;
    }
    /// <summary>
    /// 备份前一手牌，用来实现动牌
    /// </summary>
    /// <param name="card_code"></param>
    /// <param name="data"></param>
    /// <param name="cnt"></param>
    public void Backup_Card(int[] card_code, int[] data, int cnt)
    {
        // A count of zero or less leaves the previous backup and its count unchanged.
        if (cnt <= 0) return;
        DataOperateService.Instance.data_backup<int>(card_code, cnt, card_code_backup);
        DataOperateService.Instance.data_backup<int>(data, cnt, card_data_backup);
        card_data_backup_cnt = cnt;
    }

    public void Back_Card_Pos(int[] screen, int[] id1, int cnt)
    {
        // Unlike Backup_Card, this stores no count, so get_card_screen and get_card_id1 read
        // whatever the last call left at pos.
        if (cnt <= 0) return;
        DataOperateService.Instance.data_backup<int>(screen, cnt, card_screen);
        DataOperateService.Instance.data_backup<int>(id1, cnt, card_id1);
    }

    /// <summary>
    /// pos must be below 200. Entries past the count of the last Back_Card_Pos call hold older
    /// values, or 0 if never written.
    /// </summary>
    public int get_card_screen(int pos)
    {
        return card_screen[pos];
    }

    public int get_card_id1(int pos)
    {
        return card_id1[pos];
    }

    /// <summary>
    /// Returns the backing arrays themselves, not copies. Callers see later backups and can change
    /// the stored data; only the first Get_Backup_Card_Cnt entries come from the last backup.
    /// </summary>
    public int[] Get_Backup_Card_Code()
    {
        return card_code_backup;
    }

    public int[] Get_Backup_Card_Data()
    {
        return card_data_backup;
    }

    public int Get_Backup_Card_Cnt()
    {
        return card_data_backup_cnt;
    }

    /// <summary>
    /// 获取某个方位上的牌下标，偶数下标取其后一张
    /// </summary>
    /// <param name="screen_pos"></param>
    /// <param name="id"></param>
    /// <returns></returns>
    public int get_start_id(int screen_pos, int id)
    {
        ParamService.TDirCardCnt cnt = ParamService.Instance.Get_Dir_cnt();
        int eastCnt = cnt.EastCnt;
        int southCnt = cnt.SouthCnt;
        int westCnt = cnt.WestCnt;
        // An even id moves to the next odd one before the segment start of the screen's open
        // direction is added. With 34 cards per segment and a screen opening west, id 4 becomes 5
        // and the result is 34 + 34 + 5 = 73.
        if (id % 2 == 0) id++;
        switch (Get_Screen_Dir(screen_pos))
        {
            case ConstData.DIR_EAST:
                return id;
            case ConstData.DIR_SOURTH:
                return eastCnt + id;
            case ConstData.DIR_WEST:
                return eastCnt + southCnt + id;
            case ConstData.DIR_NORTH:
                return eastCnt + southCnt + westCnt + id;
            // A direction outside the four known ones gives the bare id with no segment offset.
            default:
                return id;
        }
    }

    private int get_foward_id(int start,
    int id, int card_cnt)
    {
        // Distance counted backwards from start, wrapping past index 0 to the end of the run. With
        // start 10 and 136 cards, id 7 gives 3 and id 12 gives 136 - 12 + 10 = 134.
        if (id <= start)
            return start - id;
        else
            return (card_cnt - id) + start;
    }

    private int get_reverse_id(int start, int id, int card_cnt)
    {
        // With single gang, odd ids lose an extra 2 and a negative result wraps by card_cnt. With
        // start 10 and 136 cards, id 11 gives -1, which wraps to 135, and id 12 gives 2.
        if (Instance.get_single_gang())
        {
            int t_id;
            if (id % 2 == 1)
            {
                t_id = id - start - 2;
            }
            else
            {
                t_id = id - start;
            }
            if (t_id < 0) t_id += card_cnt;
            return t_id;
        }
        else
        {
            // Without single gang, odd and even ids are paired the other way. With start 10 and
            // 136 cards: id 11 gives 1, id 10 gives 2, id 9 gives 136 - 10 + 9 = 135, and id 4,
            // below start - 1, gives 136 - 10 + 4 + 2 = 132.
            if (id >= start - 1)
            {
                return (id % 2 == 1) ? (id >= start ? id - start : card_cnt - start + id) : id - start + 2;
            }
            else
            {
                return ((id % 2 == 1) ? card_cnt - start + id : card_cnt - start + id + 2);
            }
        }
    }

    /// <summary>
    /// 获取id序列
    /// </summary>
    /// <param name="t_id"></param>
    /// <param name="t_screen_dir"></param>
    /// <param name="start"></param>
    /// <param name="card_cnt"></param>
    /// <returns></returns>
    public int get_start_id(int t_id,
     int t_screen_dir,
     int start,
     int card_cnt)
    {
        // t_id is relative to the screen's segment. get_start_id_1 makes it absolute without the
        // odd adjustment. Then a Get_Reverse_Touch value of 0 counts backward through
        // get_foward_id, and any other value uses get_reverse_id.
        int id = get_start_id_1(t_screen_dir, t_id);

        int zhua_pos = ParamService.Instance.Get_Reverse_Touch();

        if (zhua_pos == 0)
        {
            return get_foward_id(start,
             id,
             card_cnt);
        }
        else
        {
            return get_reverse_id(start,
            id,
            card_cnt);
        }
    }

    public int[] Get_Gang_Touch_Id(int card_cnt)
    {
        // Lists indexes from the end of the run in pairs. Without single gang, 8 cards give 6, 7,
        // 4, 5, 2, 3, 0, 1. With single gang the last index comes first, the pairs shift down by
        // one and 0 closes the list: 7, 5, 6, 3, 4, 1, 2, 0. For an odd card_cnt, slots that are
        // not reached stay 0.
        int[] disp_id = new int[card_cnt];
        int half = card_cnt / 2;
        int t_idx = 0;
        if (get_single_gang())
        {
            half -= 1;
            disp_id[t_idx++] = card_cnt - 1;
            for (int i = 0; i < half; i++)
            {
                disp_id[t_idx++] = card_cnt - (2 * i + 3);
                disp_id[t_idx++] = card_cnt - (2 * i + 2);
            }
            disp_id[t_idx++] = 0;
            return disp_id;
        }
        for (int i = 0; i < half; i++)
        {
            disp_id[t_idx++] = card_cnt - (2 * i + 2);
            disp_id[t_idx++] = card_cnt - (2 * i + 1);
        }
        return disp_id;
    }

    public int[] get_start_screen_id(int start)
    {
        ParamService.TDirCardCnt cnt = ParamService.Instance.Get_Dir_cnt();
        int eastCnt = cnt.EastCnt;
        int southCnt = cnt.SouthCnt;
        int westCnt = cnt.WestCnt;
        int northCnt = cnt.NorthCnt;
        // Returns the segment number 0 to 3, in east, south, west, north order, and the offset
        // inside that segment. With 34 per segment, start 75 gives {2, 7}. Any start past the west
        // segment lands in segment 3, even one beyond the run's end.
        int[] ret = new int[2];
        if (start < eastCnt)
        {
            ret[0] = 0;
            ret[1] = start;
        }
        else if (start < (eastCnt + southCnt))
        {
            ret[0] = 1;
            ret[1] = start - eastCnt;
        }
        else if (start < eastCnt + southCnt + westCnt)
        {
            ret[0] = 2;
            ret[1] = start - eastCnt - southCnt;
        }
        else
        {
            ret[0] = 3;
            ret[1] = start - eastCnt - southCnt - westCnt;
        }
        return ret;
    }

    /// <summary>
    /// Same as get_start_id(screen_pos, id), but keeps id as given, whether even or odd.
    /// </summary>
    public int get_start_id_1(int screen_pos, int id)
    {
        ParamService.TDirCardCnt cnt = ParamService.Instance.Get_Dir_cnt();
        int eastCnt = cnt.EastCnt;
        int southCnt = cnt.SouthCnt;
        int westCnt = cnt.WestCnt;
        switch (Get_Screen_Dir(screen_pos))
        {
            case ConstData.DIR_EAST:
                return id;
            case ConstData.DIR_SOURTH:
                return eastCnt + id;
            case ConstData.DIR_WEST:
                return eastCnt + southCnt + id;
            case ConstData.DIR_NORTH:
                return eastCnt + southCnt + westCnt + id;
            default:
                return id;
        }
    }
    /// <summary>
    /// 获取某个方位起始牌的下标，以前是0 eastCnt,.... 
    /// 为了适应客户端的需求需要乘以2
    /// </summary>
    /// <param name="screen_pos"></param>
    /// <returns></returns>
    public int Get_start_id(int screen_pos)
    {
        ParamService.TDirCardCnt cnt = ParamService.Instance.Get_Dir_cnt();
        int eastCnt = cnt.EastCnt;
        int southCnt = cnt.SouthCnt;
        int westCnt = cnt.WestCnt;
        // A direction outside the four known ones gives 0.
        switch (Get_Screen_Dir(screen_pos))
        {
            case ConstData.DIR_EAST:
                return 0;
            case ConstData.DIR_SOURTH:
                return eastCnt;
            case ConstData.DIR_WEST:
                return eastCnt + southCnt;
            case ConstData.DIR_NORTH:
                return eastCnt + southCnt + westCnt;
            default:
                return 0;
        }
    }
    /// <summary>
    /// 获取某个方位结束牌的下标，以前是0 eastCnt,.... 
    /// 为了适应客户端的需求需要乘以2
    /// </summary>
    /// <param name="screen_pos"></param>
    /// <returns></returns>
    public int Get_end_id(int screen_pos)
    {
        ParamService.TDirCardCnt p = ParamService.Instance.Get_Dir_cnt();
        int e = p.EastCnt;
        int s = p.SouthCnt;
        int w = p.WestCnt;
        int n = p.NorthCnt;
        // The segment's last index, which is its start plus its count minus 1. A direction outside
        // the four known ones gives 0, not -1.
        switch (Get_Screen_Dir(screen_pos))
        {
            case ConstData.DIR_EAST:
                return (e - 1);
            case ConstData.DIR_SOURTH:
                return (e + s - 1);
            case ConstData.DIR_WEST:
                return (e + s + w - 1);
            case ConstData.DIR_NORTH:
                return (e + s + w + n - 1);
            default:
                return 0;
        }
    }
    /// <summary>
    /// 获取某张牌其所在方位的起始下标
    /// 也就是某人打开最左端的那张牌
    /// </summary>
    /// <param name="id1"></param>
    /// <returns></returns>
    public int Get_Dir_Start_IDX(int id1)
    {
        ParamService.TDirCardCnt p = ParamService.Instance.Get_Dir_cnt();
        int e = p.EastCnt;
        int s = p.SouthCnt;
        int w = p.WestCnt;
        int n = p.NorthCnt;
        int[] s_idx = new int[4];
        int[] e_idx = new int[4];
        s_idx[0] = 0;
        e_idx[0] = e - 1;

        s_idx[1] = e;
        e_idx[1] = e + s - 1;

        s_idx[2] = e + s;
        e_idx[2] = e + s + w - 1;

        s_idx[3] = e + s + w;
        e_idx[3] = e + s + w + n - 1;
        // Returns the start of the segment holding id1: with 34 per segment, id1 40 gives 34. A
        // segment with count 0 is never matched, and an id1 outside every segment makes the loop
        // fall through to 0.
        for (int i = 0; i < 4; i++)
        {
            if (id1 >= s_idx[i] && id1 <= e_idx[i]) return s_idx[i];
        }
        return 0;
    }

    /// <summary>
    /// Same search as Get_Dir_Start_IDX but returns the segment's last index. With 34 per segment,
    /// id1 40 gives 67; an id1 outside the run gives 0.
    /// </summary>
    public int Get_Dir_End_IDX(int id1)
    {
        ParamService.TDirCardCnt p = ParamService.Instance.Get_Dir_cnt();
        int e = p.EastCnt;
        int s = p.SouthCnt;
        int w = p.WestCnt;
        int n = p.NorthCnt;
        int[] s_idx = new int[4];
        int[] e_idx = new int[4];
        s_idx[0] = 0;
        e_idx[0] = e - 1;

        s_idx[1] = e;
        e_idx[1] = e + s - 1;

        s_idx[2] = e + s;
        e_idx[2] = e + s + w - 1;

        s_idx[3] = e + s + w;
        e_idx[3] = e + s + w + n - 1;
        for (int i = 0; i < 4; i++)
        {
            if (id1 >= s_idx[i] && id1 <= e_idx[i]) return e_idx[i];
        }
        return 0;
    }

    public int Get_Dir_Screen(int dir)
    {
        // Reverse lookup from open direction to screen. A direction that no screen has yields
        // SCREEN_BOTTOM.
        for (int i = 0; i < 4; i++)
        {
            if (screen_dir[i] == dir)
            {
                return i;
            }
        }
        return ConstData.SCREEN_BOTTOM;
    }
    /// <summary>
    /// 获取屏幕的朝向
    /// </summary>
    /// <returns></returns>
    public int[] Get_Screen_Dir()
    {
        // Returns the live screen_dir array, so a caller's writes change the mapping every method
        // here uses.
        return screen_dir;
    }

    /// <summary>
    /// 获取四个屏幕的方向
    /// </summary>
    /// <param name="screen"></param>
    /// <returns></returns>
    public int Get_Screen_Dir(int screen)
    {
        // A screen value that matches none of the SCREEN_* cases keeps the bottom screen's
        // direction.
        int ret = screen_dir[ConstData.SCREEN_BOTTOM];
        switch (screen)
        {
            case ConstData.SCREEN_BOTTOM:
                ret = screen_dir[ConstData.SCREEN_BOTTOM];
                break;
            case ConstData.SCREEN_RIGHT:
                ret = screen_dir[ConstData.SCREEN_RIGHT];
                break;
            case ConstData.SCREEN_TOP:
                ret = screen_dir[ConstData.SCREEN_TOP];
                break;
            case ConstData.SCREEN_LEFT:
                ret = screen_dir[ConstData.SCREEN_LEFT];
                break;
        }
        return ret;
    }

    /// <summary>
    /// 设置某个玩家的桌子
    /// </summary>
    /// <param name="t_dir"></param>
    public void Update_Screen_Dir(int[] t_dir)
    {
        // Copies the first four entries, so t_dir must hold at least four; the array itself is not
        // kept.
        for (int i = 0; i < 4; i++)
        {
            screen_dir[i] = t_dir[i];
        }
    }

    /// <summary>
    /// 获取某个方位牌的个数
    /// </summary>
    /// <param name="dir"></param>
    /// <returns></returns>
    public int Get_Dir_Cnt(int dir)
    {
        ParamService.TDirCardCnt p = ParamService.Instance.Get_Dir_cnt();
        int eastCnt = p.EastCnt;
        int southCnt = p.SouthCnt;
        int westCnt = p.WestCnt;
        int northCnt = p.NorthCnt;
        // Takes a direction, not a screen; any other value gives 0.
        switch (dir)
        {
            case ConstData.DIR_EAST:
                return eastCnt;
            case ConstData.DIR_SOURTH:
                return southCnt;
            case ConstData.DIR_WEST:
                return westCnt;
            case ConstData.DIR_NORTH:
                return northCnt;
            default:
                return 0;
        }
    }
    /// <summary>
    /// 获取某个方位牌的个数
    /// </summary>
    /// <param name="screen_pos"></param>
    /// <returns></returns>
    public int Get_Screen_Cnt(int screen_pos)
    {
        ParamService.TDirCardCnt p = ParamService.Instance.Get_Dir_cnt();
        int[] dirs = Get_Screen_Dir();
        int key = ConstData.DIR_EAST;
        int ret = p.EastCnt;
        // A screen_pos outside 0..3 leaves key at DIR_EAST and returns the east count.
        for (int i = 0; i < 4; i++)
        {
            if (i == screen_pos)
            {
                key = dirs[i];
                break;
            }
        }
        // If dirs holds a direction outside the four known ones, the east count set above is kept.
        switch (key)
        {
            case ConstData.DIR_EAST:
                ret = p.EastCnt;
                break;
            case ConstData.DIR_SOURTH:
                ret = p.SouthCnt;
                break;
            case ConstData.DIR_WEST:
                ret = p.WestCnt;
                break;
            case ConstData.DIR_NORTH:
                ret = p.NorthCnt;
                break;
        }
        return ret;
    }
    /// <summary>
    /// 获取四个屏幕输赢顺序
    /// </summary>
    /// <returns></returns>
    public int[] get_touch_sort(int start_screen_pos)
    {
        int[] ret = new int[4];
        // Normal order moves forward from the start screen and reverse order moves backward,
        // wrapping after 3. Starting on the right gives 1, 2, 3, 0 or 1, 0, 3, 2. An unknown start
        // is treated like the bottom screen.
        if (ParamService.Instance.Get_Reverse_Zhua_Player() == 0)
        {
            switch (start_screen_pos)
            {
                case ConstData.SCREEN_BOTTOM:
                    ret[0] = 0;
                    ret[1] = 1;
                    ret[2] = 2;
                    ret[3] = 3;
                    return ret;
                case ConstData.SCREEN_RIGHT:
                    ret[0] = 1;
                    ret[1] = 2;
                    ret[2] = 3;
                    ret[3] = 0;
                    return ret;
                case ConstData.SCREEN_TOP:
                    ret[0] = 2;
                    ret[1] = 3;
                    ret[2] = 0;
                    ret[3] = 1;
                    return ret;
                case ConstData.SCREEN_LEFT:
                    ret[0] = 3;
                    ret[1] = 0;
                    ret[2] = 1;
                    ret[3] = 2;
                    return ret;
                default:
                    ret[0] = 0;
                    ret[1] = 1;
                    ret[2] = 2;
                    ret[3] = 3;
                    return ret;
            }
        }
        else
        {
            switch (start_screen_pos)
            {
                case ConstData.SCREEN_BOTTOM:
                    ret[0] = 0;
                    ret[1] = 3;
                    ret[2] = 2;
                    ret[3] = 1;
                    return ret;
                case ConstData.SCREEN_RIGHT:
                    ret[0] = 1;
                    ret[1] = 0;
                    ret[2] = 3;
                    ret[3] = 2;
                    return ret;
                case ConstData.SCREEN_TOP:
                    ret[0] = 2;
                    ret[1] = 1;
                    ret[2] = 0;
                    ret[3] = 3;
                    return ret;
                case ConstData.SCREEN_LEFT:
                    ret[0] = 3;
                    ret[1] = 2;
                    ret[2] = 1;
                    ret[3] = 0;
                    return ret;
                default:
                    ret[0] = 0;
                    ret[1] = 3;
                    ret[2] = 2;
                    ret[3] = 1;
                    return ret;
            }
        }


    }
    /// <summary>
    /// 获取四个屏幕走向
    /// </summary>
    /// <returns></returns>
    public int[] get_out_sort(int start_screen_pos)
    {
        int[] ret = new int[4];
        // Same tables as get_touch_sort, but chosen by Get_Reverse_Out instead of
        // Get_Reverse_Zhua_Player, so out order and touch order can differ.
        if (ParamService.Instance.Get_Reverse_Out() == 0)
        {
            switch (start_screen_pos)
            {
                case ConstData.SCREEN_BOTTOM:
                    ret[0] = 0;
                    ret[1] = 1;
                    ret[2] = 2;
                    ret[3] = 3;
                    return ret;
                case ConstData.SCREEN_RIGHT:
                    ret[0] = 1;
                    ret[1] = 2;
                    ret[2] = 3;
                    ret[3] = 0;
                    return ret;
                case ConstData.SCREEN_TOP:
                    ret[0] = 2;
                    ret[1] = 3;
                    ret[2] = 0;
                    ret[3] = 1;
                    return ret;
                case ConstData.SCREEN_LEFT:
                    ret[0] = 3;
                    ret[1] = 0;
                    ret[2] = 1;
                    ret[3] = 2;
                    return ret;
                default:
                    ret[0] = 0;
                    ret[1] = 1;
                    ret[2] = 2;
                    ret[3] = 3;
                    return ret;
            }
        }
        else
        {
            switch (start_screen_pos)
            {
                case ConstData.SCREEN_BOTTOM:
                    ret[0] = 0;
                    ret[1] = 3;
                    ret[2] = 2;
                    ret[3] = 1;
                    return ret;
                case ConstData.SCREEN_RIGHT:
                    ret[0] = 1;
                    ret[1] = 0;
                    ret[2] = 3;
                    ret[3] = 2;
                    return ret;
                case ConstData.SCREEN_TOP:
                    ret[0] = 2;
                    ret[1] = 1;
                    ret[2] = 0;
                    ret[3] = 3;
                    return ret;
                case ConstData.SCREEN_LEFT:
                    ret[0] = 3;
                    ret[1] = 2;
                    ret[2] = 1;
                    ret[3] = 0;
                    return ret;
                default:
                    ret[0] = 0;
                    ret[1] = 3;
                    ret[2] = 2;
                    ret[3] = 1;
                    return ret;
            }
        }
    }

    /// <summary>
    /// Result of get_pos_inf: screen_pos holds the card's offset inside its area, and dir_id holds
    /// the screen that Get_Dir_Screen returned for that area.
    /// </summary>
    public class DESK_CARD_INF
    {
        public int screen_pos;
        public int dir_id;
    }

    public DESK_CARD_INF get_pos_inf(int start_pos, int cur_pos)
    {
        // Maps cur_pos, counted from start_pos, to one card of the run and reports that card's
        // area offset and screen.
        ParamService.TDirCardCnt p = ParamService.Instance.Get_Dir_cnt();
        int e = p.EastCnt;
        int s = p.SouthCnt;
        int w = p.WestCnt;
        int n = p.NorthCnt;
        int i, j, t;
        int area_cnt = 4;
        int target;
        int total_cnt = e + s + w + n;
        int[] screen = new int[total_cnt];
        int[] dir = new int[total_cnt];
        int index = 0;
        int area_card_cnt = 0;
        DESK_CARD_INF ret = new DESK_CARD_INF();
        // Builds a lookup over the whole run. Area i gets EastCnt, SouthCnt, WestCnt or NorthCnt
        // by matching i against the bottom, right, top and left screens. Each card records its
        // offset j and Get_Dir_Screen(i), with i passed as a direction.
        for (i = 0; i < area_cnt; i++)
        {
            switch (i)
            {
                case ConstData.SCREEN_BOTTOM:
                    area_card_cnt = e;
                    break;
                case ConstData.SCREEN_RIGHT:
                    area_card_cnt = s;
                    break;
                case ConstData.SCREEN_TOP:
                    area_card_cnt = w;
                    break;
                case ConstData.SCREEN_LEFT:
                    area_card_cnt = n;
                    break;
            }

            for (j = 0; j < area_card_cnt; j++)
            {
                screen[index] = j;
                dir[index] = Get_Dir_Screen(i);
                index++;
            }
        }

        // Reverse touch counts forward from start_pos. Odd and even cur_pos are offset by two
        // differently depending on single gang, and the result wraps past total_cnt. With start 10
        // and no single gang, cur_pos 4 gives 14 and cur_pos 5 gives 13.
        if (ParamService.Instance.Get_Reverse_Touch() == 1)
        {
            if (get_single_gang())
            {
                if (cur_pos % 2 == 1)
                    target = start_pos + cur_pos;
                else
                    target = start_pos + cur_pos - 2;
                // Wraps only once, so start_pos + cur_pos must stay below twice total_cnt.
                if (target >= total_cnt)
                    target -= total_cnt;
            }
            else
            {
                if (cur_pos % 2 == 0)
                    target = start_pos + cur_pos;
                else
                    target = start_pos - 2 + cur_pos;
                if (target >= total_cnt)
                    target -= total_cnt;
            }
        }
        else
        {
            // Otherwise counts backward. When Get_Reverse_Zhua is not 1, start 10 and cur_pos 15
            // give -5, and adding index (the number of entries filled above) turns that into 131
            // for 136 cards.
            target = start_pos - cur_pos;
            //加2是要确保得到的点数正确
            if (ParamService.Instance.Get_Reverse_Zhua() == 1)
            {
                // Adding 2 can run past the end, hence the wrap here; a target that is still
                // negative is handled below.
                target += 2;
                if (target >= total_cnt)
                    target -= total_cnt;
            }

            if (target < 0) target += index;
        }

        // target must end in 0..total_cnt - 1 to index the lookup arrays.
        ret.screen_pos = screen[target];
        ret.dir_id = dir[target];
        return ret;
    }

    public IntVector2 Get_Msg_Pos(int msg_id)
    {
        // The player comes from MsgService and depends on the message. Message 0 uses
        // player_eat_id, 1 and 2 use player_peng_id, and 3 uses the first player_hu_id entry. Any
        // other message uses player_eat_id with the PENG table. Every table is indexed by player
        // id.
        int player_id = MsgService.Instance.player_eat_id;
        switch (msg_id)
        {
            //吃 
            case 0:
                return new IntVector2(ConstData.CHI_X[player_id], ConstData.CHI_Y[player_id]);
            //碰
            case 1:
                player_id = MsgService.Instance.player_peng_id;
                return new IntVector2(ConstData.PENG_X[player_id], ConstData.PENG_Y[player_id]);
            //杠
            case 2:
                player_id = MsgService.Instance.player_peng_id;
                return new IntVector2(ConstData.GANG_X[player_id], ConstData.GANG_Y[player_id]);
            //胡
            case 3:
                player_id = MsgService.Instance.player_hu_id[0];
                return new IntVector2(ConstData.HU_X[player_id], ConstData.HU_Y[player_id]);
            //某个门子是否是你的
            default:
                return new IntVector2(ConstData.PENG_X[player_id], ConstData.PENG_Y[player_id]);
        }
    }
    /// <summary>
    /// 获取胡牌消息框的显示坐标
    /// </summary>
    /// <param name="player_id"></param>
    /// <returns></returns>
    public IntVector2 Get_Msg_Hu_Pos(int player_id)
    {
        return new IntVector2(ConstData.HU_X[player_id], ConstData.HU_Y[player_id]);
    }
    /// <summary>
    /// 不同的消息显示的位置不一样
    /// </summary>
    /// <param name="msg_id"></param>
    /// <returns></returns>
    public IntVector2 Get_Msg_Pos(int msg_id, int player_id)
    {
        // Same tables with an explicit player id. Message 4 uses the MO table, and unknown ids
        // fall back to the PENG table.
        switch (msg_id)
        {
            //吃 
            case 0:
                return new IntVector2(ConstData.CHI_X[player_id], ConstData.CHI_Y[player_id]);
            //碰
            case 1:
                return new IntVector2(ConstData.PENG_X[player_id], ConstData.PENG_Y[player_id]);
            //杠
            case 2:
                return new IntVector2(ConstData.GANG_X[player_id], ConstData.GANG_Y[player_id]);
            //胡
            case 3:
                return new IntVector2(ConstData.HU_X[player_id], ConstData.HU_Y[player_id]);
            //某个门子是否是你的
            case 4:  //为了扩展
                return new IntVector2(ConstData.MO_X[player_id], ConstData.MO_Y[player_id]);
            default:
                return new IntVector2(ConstData.PENG_X[player_id], ConstData.PENG_Y[player_id]);
        }
    }
    /// <summary>
    /// 不同的消息进行的操作
    /// </summary>
    /// <param name="msg_id"></param>
    /// <returns></returns>
    public int Get_Player_Id(int msg_id)
    {
        // Starts from player_eat_id, so message 4 gives the player after player_eat_id, and an
        // unknown id gives player_eat_id itself.
        int player_id = MsgService.Instance.player_eat_id;
        switch (msg_id)
        {
            //吃 
            case 0:
                player_id = MsgService.Instance.player_eat_id;
                break;
            //碰
            case 1:
                player_id = MsgService.Instance.player_peng_id;
                break;
            //杠
            case 2:
                player_id = MsgService.Instance.player_peng_id;
                break;
            //胡
            case 3:
                player_id = MsgService.Instance.player_hu_id[0];
                break;
            //摸牌,玩家摸牌，是基于玩家吃碰的下家
            case 4:  //为了扩展
                player_id = EntityService.singleton.Get_Next_Player(player_id);
                break;
        }
        return player_id;
    }

    public int[] Get_Hu_Player_Id()
    {
        // Returns MsgService's array itself, not a copy.
        return MsgService.Instance.player_hu_id;
    }

    public int Get_Hu_Player_Cnt()
    {
        return MsgService.Instance.player_hu_cnt;
    }
    /// <summary>
    /// 获取出牌的坐标信息
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public CARD_POS Get_Out_Pos(int pos)
    {
        CARD_POS t_pos = new CARD_POS();
        int t_pos_1 = pos;
        // Row-major split by OUT_LINE_CNT: position 20 with 17 per row gives x 3, y 1.
        t_pos.x = t_pos_1 % OUT_LINE_CNT;
        t_pos.y = t_pos_1 / OUT_LINE_CNT;
        return t_pos;
    }

    /// <summary>
    /// 获取手牌初始位置，有多少碰就意味着后移多少张牌
    /// </summary>
    /// <param name="player_id"></param>
    /// <returns></returns>
    public int Get_Hand_Start_Pos(int player_id)
    {
        // The hand start offset is the player's peng count from EntityService.
        return EntityService.singleton.Get_Player_Peng_Cnt(player_id);
    }

    public int Get_Peng_Pos(int player_id)
    {
        return EntityService.singleton.Get_Player_Peng_Pos(player_id);
    }

    public class CARD_POS
    {
        public int x;
        public int y;
    }

    public void Set_player_arrow_height(float height)
    {
        g_player_arrow_right_high = height;
    }

    public float Get_player_arrow_height()
    {
        return g_player_arrow_right_high;
    }

    public void Set_forecast_arrow_height(float height)
    {
        g_forecast_arrow_right_high = height;
    }

    public float Get_forecast_arrow_height()
    {
        return g_forecast_arrow_right_high;
    }

    public void Set_player_arrow_width(float width)
    {
        g_player_arrow_right_width = width;
    }

    public float Get_player_arrow_width()
    {
        return g_player_arrow_right_width;
    }

    public void Set_forecast_arrow_width(float width)
    {
        g_forecast_arrow_right_width = width;
    }

    public float Get_forecast_arrow_width()
    {
        return g_forecast_arrow_right_width;
    }

    /// <summary>
    /// 得到过牌的方位
    /// </summary>
    /// <param name="id1"></param>
    /// <returns></returns>
    public int Get_Guo_Dir(int id1)
    {
        ParamService.TDirCardCnt p = ParamService.Instance.Get_Dir_cnt();
        int e = p.EastCnt;
        int s = p.SouthCnt;
        int w = p.WestCnt;
        int dir;
        // Finds the segment holding id1 and returns the screen that opens that segment's
        // direction. An id1 at or past the end of the west segment counts as north.
        if (id1 < e)
            dir = ConstData.DIR_EAST;
        else if (id1 < (e + s))
            dir = ConstData.DIR_SOURTH;
        else if (id1 < (e + s + w))
            dir = ConstData.DIR_WEST;
        else
            dir = ConstData.DIR_NORTH;

        dir = Get_Dir_Screen(dir);
        return dir;
    }

    /// <summary>
    /// 获取过牌的绝对位置索引
    /// </summary>
    /// <param name="id1"></param>
    /// <returns></returns>
    public int Get_Guo_ADir_idx(int id1)
    {
        ParamService.TDirCardCnt p = ParamService.Instance.Get_Dir_cnt();
        int e = p.EastCnt;
        int s = p.SouthCnt;
        int w = p.WestCnt;
        int dir_idx = 0;
        // Offset of id1 inside its segment: with 34 per segment, id1 40 gives 6.
        if (id1 < e)
            dir_idx = id1;
        else if (id1 < (e + s))
            dir_idx = id1 - e;
        else if (id1 < (e + s + w))
            dir_idx = id1 - (e + s);
        else
            dir_idx = id1 - (e + s + w);
        return dir_idx;
    }

    /// <summary>
    /// 获取过牌显示的层级Idx
    /// </summary>
    /// <param name="id1"></param>
    /// <returns></returns>
    public int Get_Guo_Disp_IDX(int id1)
    {
        ParamService.TDirCardCnt p = ParamService.Instance.Get_Dir_cnt();
        int e = p.EastCnt;
        int s = p.SouthCnt;
        int w = p.WestCnt;
        int n = p.NorthCnt;
        int disp_id;
        // Counts pairs from the segment's far end, starting at 1. With 34 cards in the segment,
        // offsets 32 and 33 give 1, and offset 0 gives 33 / 2 + 1 = 17.
        if (id1 < e)
            disp_id = (e - 1 - id1) / 2 + 1;
        else if (id1 < (e + s))
            disp_id = (s - 1 - (id1 - e)) / 2 + 1;
        else if (id1 < (e + s + w))
            disp_id = (w - 1 - (id1 - (e + s))) / 2 + 1;
        else
            disp_id = (n - 1 - (id1 - (e + s + w))) / 2 + 1;
        return disp_id;
    }

    /// <summary>
    /// 根据屏幕位置和当前idx，计算得到
    /// 放置过牌的位置
    /// </summary>
    /// <param name="screen_dir"></param>
    /// <param name="idx"></param>
    /// <returns></returns>
    public int Get_GUO_id1(int screen_dir, int idx)
    {
        ParamService.TDirCardCnt p = ParamService.Instance.Get_Dir_cnt();
        int e = p.EastCnt;
        int s = p.SouthCnt;
        int w = p.WestCnt;
        int open_dir = Get_Screen_Dir(screen_dir);
        // Reverses Get_Guo_ADir_idx for a screen: it adds idx to the segment start of the screen's
        // open direction. Any direction other than east, south or west uses the north start.
        if (open_dir == ConstData.DIR_EAST) return idx;
        else if (open_dir == ConstData.DIR_SOURTH) return e + idx;
        else if (open_dir == ConstData.DIR_WEST) return e + s + idx;
        else return e + s + w + idx;
    }

    /// <summary>
    /// 设置抓不定鬼的pos
    /// </summary>
    /// <param name="pos"></param>
    public void Set_Any_Zhua_Pos(int[] pos)
    {
        // Copies exactly three entries, so pos must hold at least three.
        for (int i = 0; i < 3; i++)
        {
            any_zhua_pos[i] = pos[i];
        }
    }

    public int[] Get_Any_Zhua_Pos()
    {
        return any_zhua_pos;
    }

    public int[] Get_Player_Any_Zhua_Pos()
    {
        return disp_any_zhua_pos;
    }

    public void set_jump()
    {
        has_jump = true;
    }

    public void clear_jump()
    {
        has_jump = false;
    }

    public bool get_jump()
    {
        return has_jump;
    }

    public void set_single_gang(bool is_single)
    {
        is_single_gang = is_single;
    }

    public bool get_single_gang()
    {
        return is_single_gang;
    }

    public void set_eee_flag(int t_flag)
    {
        eee_flag = t_flag;
    }

    public int get_eee_flag()
    {
        return eee_flag;
    }

    public void init_Player_hua_pos()
    {
        for (int i = 0; i < 4; i++)
        {
            player_hua_pos[i] = 0;
        }
    }

    public void add_player_hua_pos(int player)
    {
        player_hua_pos[player]++;
    }

    public int get_player_hua_pos(int player)
    {
        return player_hua_pos[player];
    }

    public void back_player_hua(int player)
    {
        if (player_hua_pos[player] > 0)
            player_hua_pos[player]--;
    }

    public void set_light_flag(int flag)
    {
        light_flag = flag;
    }

    public int get_light_flag()
    {
        return light_flag;
    }
}
