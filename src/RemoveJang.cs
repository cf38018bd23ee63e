/**
 * 输出将牌的处理...
 */
public class RemoveJang : IRemoveJang
{
	private int g_jang_cnt;
	private int[] g_jang=new int[100];
	
	public int remove_jang(int[] card,int card_cnt, int[][] t_remain_group,int[] t_remain_a_group_cnt,IFilter t_filter)
	{
		int[] jang = new int[20];
		int jang_cnt = card_cnt;
		DataOperte.Instance.data_backup<int>(card,card_cnt,jang);
		// jang keeps the candidate values that get_reply_data leaves at threshold 2, and g_jang
		// copies that list for get_jang.
		jang_cnt = DataOperte.Instance.get_reply_data(jang, jang_cnt, 2);
		
		g_jang_cnt = jang_cnt;
		DataOperateService.Instance.data_backup<int>(jang,jang_cnt,g_jang);
		
		for (int i = 0; i < jang_cnt; i++)
		{
		
			DataOperte.Instance.data_backup<int>(card,card_cnt,t_remain_group[i]);
			t_remain_a_group_cnt[i] = card_cnt;
			// Group i is the full hand with jang[i] removed at count 2, so group order matches the
			// pair list.
			t_remain_a_group_cnt[i] = DataOperte.Instance.remove_reply_cnt(t_remain_group[i],t_remain_a_group_cnt[i],jang[i],2);
		}
		return jang_cnt;
	}
	public int get_jang(int[] jang)
	{
		DataOperateService.Instance.data_backup<int>(g_jang,g_jang_cnt,jang);
		return g_jang_cnt;
	}
}
