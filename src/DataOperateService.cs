/*
 * Provides a lazily created singleton for working on int arrays where only the first cnt entries
 * count. Sorting, membership checks, reply filtering, single lookup, reply removal and copying are
 * all handed to DataOperte.Instance through its IDataCommon interface. Index lookup, counting, max
 * and min scans and range removal run here as plain loops. Remove_grp_pos builds its result in a
 * temporary array and then copies it back through data_backup, so it also depends on the forwarded
 * implementation.
 */
using System.Windows.Forms;
using Application = UnityEngine.Application;

public class DataOperateService
{
    private static DataOperateService _instance;
    public static DataOperateService Instance
    {
        get
        {
            // The instance is created on first access and the same object is returned afterwards.
            if (_instance == null)
            {
                _instance = new DataOperateService();
            }
            return _instance;
        }
    }
    
    public void sort_up(int[] t_t1, int cnt)
    {
        ((IDataCommon)DataOperte.Instance).sort_up(t_t1, cnt);
    }
    
    public void sort_up(int[] t_t1, int cnt, int[] t_idx)
    {
        ((IDataCommon)DataOperte.Instance).sort_up(t_t1, cnt, t_idx);
    }
    
    public void sort_down(int[] t_t1, int cnt)
    {
        ((IDataCommon)DataOperte.Instance).sort_down(t_t1, cnt);
    }
    
    public void sort_down(int[] t_t1, int cnt, int[] t_idx)
    {
        ((IDataCommon)DataOperte.Instance).sort_down(t_t1, cnt, t_idx);
    }
    
    public bool check_grp_exist(int[] grp, int cnt,int find)
    {
        return ((IDataCommon)DataOperte.Instance).check_grp_exist(grp, cnt, find);
    }
    
    //回牌过滤掉相同点数的牌
    public int get_reply_data(int[] grp, int cnt, int reply_cnt)
    {
        return ((IDataCommon)DataOperte.Instance).get_reply_data(grp, cnt, reply_cnt);
    }
    
    public int Get_Single(int[] grp, int cnt)
    {
        return ((IDataCommon)DataOperte.Instance).Get_Single(grp, cnt);
    }
    
    public int get_grp_id(int[] grp, int grp_cnt, int id)
    {
        // Scans only the first grp_cnt slots and returns the index of the first match, or -1 if
        // none matches; for {3,5,5} and id 5 the result is 1.
        for (int i = 0; i < grp_cnt; i++)
        {
            if (grp[i] == id)
            {
                return i;
            }
        }
        return -1;
    }
    
    public int Get_Repeat_Cnt(int[] grp, int cnt, int data)
    {
        int repeat_cnt = 0;
        for (int i = 0; i < cnt; i++)
        {
            if (grp[i] == data)
            {
                repeat_cnt++;
            }
        }
        return repeat_cnt;
    }
    public int Get_Grp_Max(int[] grp, int cnt)
    {
        // A zero or negative count returns 0, which callers cannot tell apart from a real maximum
        // of 0; Get_Grp_Max_ID and Get_Grp_Min do the same.
        if (cnt <= 0)
        {
            return 0;
        }
        int max = grp[0];
        for (int i = 0; i < cnt; i++)
        {
            if (grp[i] > max)
            {
                max = grp[i];
            }
        }
        return max;
    }
    
    public int Get_Grp_Max_ID(int[] grp, int cnt)
    {
        if (cnt <= 0)
        {
            return 0;
        }
        int max = grp[0];
        int max_id = 0;
        for (int i = 0; i < cnt; i++)
        {
            // The strict comparison keeps the earliest index on ties, so {2,7,7} gives 1, not 2.
            if (grp[i] > max)
            {
                max = grp[i];
                max_id = i;
            }
        }
        return max_id;
    }
    
    public int Get_Grp_Min(int[] grp, int cnt)
    {
        if (cnt <= 0)
        {
            return 0;
        }
        int min = grp[0];
        for (int i = 0; i < cnt; i++)
        {
            if (grp[i] < min)
            {
                min = grp[i];
            }
        }
        return min;
    }
    
    /// <summary>
    /// ***去掉grp数据中 start-end之间的数据
    /// </summary>
    public int Remove_grp_pos(int[] grp, int cnt, int start, int end)
    {
        int i;
        // Kept values are gathered here so that grp can be read and overwritten without clashing.
        int[] t = new int[cnt];
        int c = 0;
        for (i = 0; i < cnt; i++)
        {
            // Both start and end are removed, so with cnt 5, start 1 and end 2 the entries at 0, 3
            // and 4 stay and c becomes 3.
            if (i < start || i > end)
            {
                t[c++] = grp[i];
            }
        }
        // Copies the c kept values back to the front of grp, and the returned c tells callers how
        // many entries are now valid.
        data_backup<int>(t, c, grp);
        return c;
    }
    
    public int remove_reply_cnt(int[] grp, int cnt, int reply_card, int reply_cnt)
    {
        return ((IDataCommon)DataOperte.Instance).remove_reply_cnt(grp, cnt, reply_card, reply_cnt);
    }
    
    public void data_backup<T>(T[] src_data, int cnt, T[] dest_data)
    {
        ((IDataCommon)DataOperte.Instance).data_backup(src_data, cnt, dest_data);
    }
}
