/**
 * 提取2、5、8将牌的处理...
 */
public class Jang258 : AbsJangDecroator
{
	private int g_jang_cnt;
	private int[] g_jang=new int[100];
	public Jang258(IRemoveJang jang)
		:base(jang)
	{
	}
	public override int remove_jang(int[] card,int card_cnt, int[][] remain_group,int[] remain_a_group_cnt,IFilter t_filter)
	{
		int TempGroupLen=200;
		int i;
		int[] jang = new int[100];
		int[][] temp_group=new int[TempGroupLen][];
		int[] temp_group_cnt = new int[TempGroupLen];
		
		for (i = 0; i <TempGroupLen; i++) 
		{
			temp_group[i]=new int[20];
			temp_group_cnt [i]=0;
		}
		// The inner remover fills up to 200 scratch groups of 20 tiles each, and jang receives its
		// pair values in the same order.
		int jang_cnt = i_jang.remove_jang(card,card_cnt,temp_group,temp_group_cnt,t_filter);
		i_jang.get_jang(jang);

		int reply_cnt = 0;
		g_jang_cnt = 0;
		for ( i = 0; i < jang_cnt; i++)
        {
			// Only groups whose pair passes is_jang258 are kept, packed to the front. If only the
			// second pair passes, scratch group 1 becomes output group 0 and 1 is returned.
			if (GameService.Instance.is_jang258(jang[i])) {
				DataOperte.Instance.data_backup<int>(temp_group[i],temp_group_cnt[i],remain_group[reply_cnt]);
				remain_a_group_cnt[reply_cnt] = temp_group_cnt[i];
				
				g_jang[g_jang_cnt]= jang[i];
				g_jang_cnt++;
				reply_cnt++;
			}	
		}
		return reply_cnt;
	}
	public override int get_jang(int[] jang)
	{
		DataOperateService.Instance.data_backup<int>(g_jang,g_jang_cnt,jang);
		return g_jang_cnt;
	}
}
