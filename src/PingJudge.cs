/// <summary>
/// Reports a win only when cnt is zero; grp_id, card and the filter are not read.
/// </summary>
public class PingJudge : IHuJudge
{
	public bool Judge_Hu(int grp_id,int[] card, int cnt, IFilter t_filter)
	{
		
		if (cnt == 0)
        {
            return true;
        }
		return false;
	}
}
