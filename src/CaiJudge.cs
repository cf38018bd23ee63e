/// <summary>
/// Judge_Hu casts t_filter to CaiFilter and takes its total stored matches. It subtracts the
/// per-group count for grp_id when grp_id is in range, then lets each full pair of what remains
/// cancel one unit of cnt. Example: total 5, group count 1 and cnt 2 leave 4, enough for both, so
/// the result is true; a total of 3 covers only one.
/// </summary>
public class CaiJudge : IHuJudge
{
    public bool Judge_Hu(int grp_id,int[] card,int cnt,IFilter t_filter)
    {
        var filter_card = new int[100];
        t_filter.Get_Filter(filter_card);

        var jang_cai = new int[20];
        int jang_cnt = ((CaiFilter)t_filter).Get_jang_cai(jang_cai);
        int less_cnt = 0;
        if (grp_id >= 0 && grp_id < jang_cnt)
        {
            less_cnt = jang_cai[grp_id];
        }

        int all_cai = ((CaiFilter)t_filter).Get_All_Cai_cnt() - less_cnt;

        while (cnt > 0)//2个鬼牌抵一对财神将
        {
            if (all_cai < 2)//没有财神将或者只剩一张财神将
                break;
            all_cai -= 2;
            cnt -= 1;//少一个不能用的将牌
        }

        if (cnt <= 0)
        {
            return true;
        }

        return false;
    }
}
