/**
 * 平胡过滤器
 */
public class PingFilter : IFilter
{
	public int Do_Filter(int[] data, int cnt)
	{
		// Returns cnt and leaves the data alone, so no tile is excluded.
		return cnt;
	}
	public int Get_Filter(int[] filter_data)
	{
		return 0;
	}
}
