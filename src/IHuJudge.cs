/// <summary>
/// Declares Judge_Hu, which takes a group id, a counted card array and an IFilter and returns a
/// bool.
/// </summary>
public interface IHuJudge
{
	bool Judge_Hu (int grp_id, int[] card, int cnt,IFilter t_filter);
}
