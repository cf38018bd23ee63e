/**
 * 定缺过滤器
 */
public class QueOneFilter : IFilter
{
	public int Do_Filter(int[] data, int cnt)
	{
		int n = 0;
		int t = 0;
		int w = 0;
		for (int i = 0; i < cnt; i++)
		{
			// Marks which of the ranges 0-8, 9-17 and 18-26 occur; -1 is returned only if all
			// three appear, otherwise cnt.
			if (data [i] >= 0 && data [i] <= 8)
            {
				n = 1;
			}else if (data [i] >= 9 && data [i] <= 17)
            {
				t = 1;
			}else if (data [i] >= 18 && data [i] <= 26)
            {
				w = 1;
			}
		}
		if (n > 0 && t > 0 && w > 0) {
			return -1;
		}
		return cnt;
	}
	public int Get_Filter(int[] filter_data)
	{
		return 0;
	}
}
