/// <summary>
/// Separates the values in the list that ParamService.Get_Cai fills from the rest of the data,
/// rewrites the rest, and keeps the separated values for CaiJudge. Do_Filter appends matches to
/// g_cai, which nothing in this class clears, so Get_Filter and Get_All_Cai_cnt report every match
/// since construction. Per-group counts are stored by Set_jang_cai_cnt and read back by
/// Get_jang_cai.
/// </summary>
public class CaiFilter : IFilter
{
    int g_cai_cnt;
    int g_jang_cai_cnt;

    int[] g_cai = new int[20];
    int[] g_jang_cai = new int[20];

    public int Do_Filter(int[] data, int cnt)
    {
        int c;

        var tmp_cai = new int[2];
        int tmp_cai_cnt = ParamService.Instance.Get_Cai(tmp_cai);
        var tmp_filter = new int[cnt];
        int tmp_filter_cnt = 0;

        for (c = 0; c < cnt; c++)
        {
            if (DataOperateService.Instance.check_grp_exist(tmp_cai, tmp_cai_cnt, data[c]) == true)
            {
                g_cai[g_cai_cnt++] = data[c];
            }
            else
            {
                tmp_filter[tmp_filter_cnt++] = data[c];
            }
        }

        // In the first case every kept value above 33 becomes the first listed value. Otherwise a
        // non-negative Get_Cai_Replace() value is swapped for that first listed value. Example:
        // data {3, 40, 9}, list {9}, first rule on: 9 is stored, data becomes {3, 9}, and 2 is
        // returned.
        if (ParamService.Instance.Get_Cai_Hua_Replace() == 1 && tmp_cai[0] <= 33)
        {
            for(c = 0;c < tmp_filter_cnt;c++)
            {
                if(tmp_filter[c] > 33)
                {
                    tmp_filter[c] = tmp_cai[0];
                }
            }
        }
        else
        {
            int cai_raplace = ParamService.Instance.Get_Cai_Replace();
            if (cai_raplace >= 0)
            {
                var cai_filter = new int[5];
                ParamService.Instance.Get_Cai(cai_filter);


                //full replace
                for (c = 0; c < tmp_filter_cnt; c++)
                {
                    if (tmp_filter[c] == cai_raplace)
                    {
                        tmp_filter[c] = cai_filter[0];
                    }
                }
            }
        }

        DataOperateService.Instance.data_backup<int>(tmp_filter, tmp_filter_cnt, data);
        return tmp_filter_cnt;
    }

    public int Get_Filter(int[] filter_data)
    {
        for(int c = 0;c < g_cai_cnt;c++)
        {
            filter_data[c] = g_cai[c];
        }
        return g_cai_cnt;
    }

    public void Set_jang_cai_cnt(int[] jang_cai_cnt,int cnt)
    {
        // Earlier counts are discarded, not added to.
        g_jang_cai_cnt = 0;
        for(int c = 0;c < cnt;c++)
        {
            g_jang_cai[g_jang_cai_cnt++] = jang_cai_cnt[c];
        }
    }

    public int Get_jang_cai(int[] jang_cai)
    {
        for(int c = 0;c < g_jang_cai_cnt;c++)
        {
            jang_cai[c] = g_jang_cai[c];
        }
        return g_jang_cai_cnt;
    }

    public int Get_All_Cai_cnt()
    {
        return g_cai_cnt;
    }
}
