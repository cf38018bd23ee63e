/**
 * 补花过滤器
 */
public class HuaPengFilter : IFilter
{
    public int Do_Filter(int[] data, int cnt)
	{
        for (int i = 0; i < cnt; i++)
		{
			// Folds 34-37 into 34 and 38-41 into 38 in place, so each range compares as one value.
			if (data [i] >=34 && data [i] <= 37) {
				data [i] =34;
			}else if (data [i] >=38 && data [i] <= 41) {
				data [i] =38;
			}
		}
		return cnt;
	}
	public int Get_Filter(int[] filter_data)
	{
		return 0;
	}
}
