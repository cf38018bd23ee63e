/// <summary>
/// Declares Do_Filter over a counted int array, and Get_Filter, which fills a caller-supplied
/// array.
/// </summary>
public interface IFilter {
	int Do_Filter (int[] data,int cnt);

	int Get_Filter (int[] filter_data);

}
