/**
 * 用于分解带性的牌
 */
public class CaiRemoveJang : IRemoveJang
{
    private IRemoveJang g_remove_jang;
    private int g_jang_cnt;
    private int[] g_jang = new int[100];
    public CaiRemoveJang(IRemoveJang t_remove_jang)
	{
		g_remove_jang=t_remove_jang;
	}
	public int remove_jang(int[] card,int card_cnt, int[][] t_remain_group,int[] t_remain_a_group_cnt,IFilter t_filter)
	{
		int[] grp=new int[20];
		int cnt=card_cnt;
		DataOperte.Instance.data_backup<int>(card,card_cnt,grp);
		// grp keeps the cnt values Get_Single leaves, one extra group is built for each of them
		// below.
		cnt = DataOperte.Instance.Get_Single(grp,cnt);
		// The inner remover fills groups 0 to cnt1-1 first, and its pair list is copied into
		// g_jang.
		int cnt1=g_remove_jang.remove_jang(card,card_cnt,t_remain_group,t_remain_a_group_cnt,t_filter);
        g_jang_cnt = g_remove_jang.get_jang (g_jang);
		// filter marks each group: 0 for inner groups and 1 for single-removal groups. Example: 2
		// inner groups and 3 values give [0,0,1,1,1].
		int max=cnt+cnt1;
		int[] filter = new int[max];
		for(int i = 0; i < cnt1; i++)
		{
			filter[i]=0;
		}
        for (int i = 0; i < cnt; i++)
        {
            // Each value is appended to g_jang, and its group is the full hand minus one copy of
            // that value, placed right after the inner groups.
            g_jang[g_jang_cnt++] = grp[i];
            DataOperte.Instance.data_backup<int>(card, card_cnt, t_remain_group[cnt1]);
            t_remain_a_group_cnt[cnt1] = card_cnt;
            t_remain_a_group_cnt[cnt1] = Remove_single(t_remain_group[cnt1],t_remain_a_group_cnt[cnt1],grp[i]);
            filter[cnt1] = 1;
            cnt1++;
        }
        
		((CaiFilter)t_filter).Set_jang_cai_cnt(filter,max);
		return cnt1;
	}
	public int get_jang(int[] jang)
	{
		DataOperateService.Instance.data_backup<int>(g_jang,g_jang_cnt,jang);
		return g_jang_cnt;
	}
	/// <summary>
	/// Removes only the first copy of t_data and keeps the order of the rest; if t_data is absent,
	/// the count comes back unchanged.
	/// </summary>
	private int Remove_single(int[] card,int cnt,int t_data)
	{
		int[] temp_data=new int[cnt];
		int remain_cnt=0;
		bool find_flag=false;
        for (int i = 0; i < cnt; i++)
        {
			if(find_flag)
            {
				temp_data[remain_cnt]=card[i];
				remain_cnt++;
				continue;
			}
			if(card[i]==t_data){
				find_flag=true;
				continue;
			}
			temp_data[remain_cnt]=card[i];
			remain_cnt++;
		}
		for(int i=0;i<remain_cnt;i++)
        {
			card[i]=temp_data[i];
		}
		return remain_cnt;
	}
}
