/// <summary>
/// Base for pair removers that wrap an inner IRemoveJang, held in i_jang, and build their results
/// from its output.
/// </summary>
public abstract class AbsJangDecroator : IRemoveJang 
{
	protected IRemoveJang i_jang;
	
	public abstract int remove_jang(int[] card,int card_cnt, int[][] t_remain_group,int[] t_remain_a_group_cnt,IFilter t_filter);
	
	public abstract int get_jang(int[] jang);
	public AbsJangDecroator(IRemoveJang jang)
	{
		i_jang=jang;
	}
}
