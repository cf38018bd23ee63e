/*
 * Removes triplets and three-value runs from a group with no budget, leaving the tiles that fit
 * neither. It works on a sorted copy so equal values sit side by side. Triplets are checked before
 * runs at each position, and the leftover tiles are copied back into t_remain_group with their
 * count returned.
 */
using UnityEngine;

public class Link3 : ILink
{
	public int Remove_Link(int grp_id,int[] t_remain_group,int t_remain_a_group_cnt,IFilter t_filter)
	{
		int[] temp_data=new int[t_remain_a_group_cnt];
		int remain_a_group_cnt=t_remain_a_group_cnt;
		DataOperateService.Instance.data_backup<int> (t_remain_group, remain_a_group_cnt, temp_data);
		DataOperateService.Instance.sort_up (temp_data, remain_a_group_cnt);
		int i = 0;
		
		// Needs three tiles from i; after a removal, i stays put so the shifted tiles are checked
		// at the same position.
		while (i + 3 <= remain_a_group_cnt)
		{
			if (temp_data[i] == temp_data[i+1] && temp_data[i]==temp_data[i+2]) {
				remain_a_group_cnt=DataOperateService.Instance.Remove_grp_pos(temp_data,remain_a_group_cnt,i,(i+2));
				if (remain_a_group_cnt == 0) {
					break;
				}
				continue;
			}
			// Check_3link limits run starts to 0-6, 9-15 and 18-24, so a start of 7 never reaches
			// into 9.
			if(Check_3link(temp_data[i]))
			{
			int RemoveStatus=Remove_3link(temp_data,remain_a_group_cnt,temp_data[i]);
			if (RemoveStatus < 0)
            {
				i++;
			} 
            else
            {
				if (RemoveStatus == 0) {
					remain_a_group_cnt = 0;
					break;
				}
				remain_a_group_cnt = RemoveStatus;
			}
			}else
			{
				i++;
			}
			if((i+3)>remain_a_group_cnt)
            {
				break;
			}
		}
		
		DataOperateService.Instance.data_backup<int> (temp_data, remain_a_group_cnt, t_remain_group);
		return remain_a_group_cnt;
	}
	
	private bool Check_3link(int card)
	{
		if (card >= 0 && card <= 6)
        {
			return true;
		}
		if (card >= 9 && card <= 15)
        {
			return true;
		}
		if (card >= 18 && card <= 24)
        {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Removes one each of card, card+1 and card+2 from a scratch copy, and copies back only if all
	/// three were found; otherwise it returns -1.
	/// </summary>
	private int Remove_3link(int[] data,int cnt,int card)
	{
		int[] temp_data=new int[cnt];
		int remain_cnt=cnt;
		int[] link3=new int[cnt];
		
		int i;
		int reply_cnt;
		bool flag = true;
		DataOperateService.Instance.data_backup<int>(data,cnt,temp_data);
		link3[0]=card;
		link3[1]=card+1;
		link3[2]=card+2;
        for (i = 0; i < 3; i++)
        {
			reply_cnt = DataOperateService.Instance.remove_reply_cnt (temp_data, remain_cnt, link3[i],1);
			if(reply_cnt+1!=remain_cnt)
			{
				flag = false;
				break;
			}
			remain_cnt=reply_cnt;
		}
		
		if (!flag)
        {
			return -1;
		}
		DataOperateService.Instance.data_backup<int>(temp_data,remain_cnt,data);
		return remain_cnt;
	}
}
