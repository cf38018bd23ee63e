/// <summary>
/// Declares Remove_Link, which takes a group id, a counted group array and an IFilter and returns
/// an int.
/// </summary>
public interface ILink
{
	int Remove_Link (int grp_id, int[] t_remain_group, int t_remain_a_group_cnt, IFilter t_filter);
}
