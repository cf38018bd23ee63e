/*
 * Breaks a tile group into triplets and three-value runs, and spends a per-group budget to
 * complete pairs, adjacent pairs and gapped pairs. Both public methods sort a copy of the group
 * and take the budget as Get_All_Cai_cnt minus the count CaiFilter already holds for grp_id. When
 * they finish, they store the new count for grp_id through Set_jang_cai_cnt, copy the leftover
 * tiles back into t_remain_group and return how many are left. Each private helper tries one
 * removal on a scratch copy and changes the caller's array only when the whole removal succeeds.
 */
using UnityEngine;

public class CaiLink3 : ILink
{
	public int Remove_Link(int grp_id,int[] t_remain_group,int t_remain_a_group_cnt,IFilter t_filter)
	{
		int[] temp_data=new int[t_remain_a_group_cnt];
		int remain_a_group_cnt=t_remain_a_group_cnt;

		int[] jang = new int[20];
		// jang receives one count per group; cur_jang stays 0 when grp_id is outside the returned
		// range.
		int jang_cnt = ((CaiFilter)t_filter).Get_jang_cai(jang);
		int cur_jang = 0;
		if (grp_id >= 0 && grp_id < jang_cnt)
        {
			cur_jang = jang[grp_id];
		}
		// The budget for this call, for example a total of 2 with 1 already used by this group
		// leaves 1.
		int reply_jang = ((CaiFilter)t_filter).Get_All_Cai_cnt() - cur_jang;
		DataOperateService.Instance.data_backup<int> (t_remain_group, remain_a_group_cnt, temp_data);
		// Sorting puts equal values next to each other, so the triplet and pair checks below only
		// need to compare neighbours.
		DataOperateService.Instance.sort_up (temp_data, remain_a_group_cnt);

		int i = 0;
		int RemoveStatus = 0;
		bool match_flag = false;
		// Needs at least two tiles from i, since a pair is the smallest thing the budget can
		// complete. After any removal, i stays put so the next tiles shift into position i.
		while (i + 2 <= remain_a_group_cnt)
		{
			match_flag = false;
			if (i + 3 <= remain_a_group_cnt)
			{
				match_flag = true;
			}
			// Triplets come first and cost no budget; positions i to i+2 are removed as one block.
			if (match_flag && temp_data[i] == temp_data[i+1] && temp_data[i]==temp_data[i+2]) {
                remain_a_group_cnt = DataOperateService.Instance.Remove_grp_pos (temp_data, remain_a_group_cnt, i, (i + 2));
			
				if (remain_a_group_cnt == 0) {
					break;
				}
				continue;
			}
			// A free run needs one each of temp_data[i], +1 and +2; the helper returns -1 and
			// leaves the array alone if any is missing.
			RemoveStatus = Remove_3link(temp_data,remain_a_group_cnt,temp_data[i]);
            if (RemoveStatus >= 0)
            {
                remain_a_group_cnt =RemoveStatus;
				if (remain_a_group_cnt == 0) {
					break;
				}
				continue;
			} 
			// Each completion below spends one unit: reply_jang drops and cur_jang rises. Example:
			// sorted [3,3,5] with budget 1 has no triplet and no 3-4-5 run, so the pair 3,3 is
			// removed, which leaves [5] and ends the loop.
			if (reply_jang > 0)
            {
				if(temp_data[i]==temp_data[i+1])
                {
					remain_a_group_cnt=DataOperateService.Instance.Remove_grp_pos(temp_data,remain_a_group_cnt,i,(i+1));
					
					reply_jang--;
					cur_jang++;
					
					if(remain_a_group_cnt==0)
                    {
						break;
					}
					continue;
				}
				
				// Only values up to 26 try the run completions; larger values with no pair just
				// move i on.
				if(temp_data[i]<=26)
                {
					// Adjacent pair such as 3,4, completed as a run with one unit of budget.
					RemoveStatus=Remove_2link(temp_data,remain_a_group_cnt,temp_data[i]);
					if(RemoveStatus>=0)
                    {
                        reply_jang--;
						cur_jang++;
						remain_a_group_cnt=RemoveStatus;
						if(remain_a_group_cnt==0)
                        {
							break;
						}
						continue;
					}
					
					// Gapped pair such as 3,5; if this also fails, the tile at i is left in the
					// group and i moves on.
					RemoveStatus=Remove_link_1(temp_data,remain_a_group_cnt,temp_data[i]);
					if(RemoveStatus<0)
                    {
						i++;
						continue;
					}
                    reply_jang--;
					cur_jang++;
					remain_a_group_cnt=RemoveStatus;
					if(remain_a_group_cnt==0)
                    {
						break;
					}
					continue;
				}
				i++;
			}else
            {
				i++;
			}
			
			// Stops once fewer than two tiles remain from i.
			if((i+2)>remain_a_group_cnt)
            {
				break;
			}
		}
		
		// Stores the updated count for this group before the whole array goes back to the filter.
		jang[grp_id] = cur_jang;
		
		((CaiFilter)t_filter).Set_jang_cai_cnt(jang,jang_cnt);
		DataOperateService.Instance.data_backup<int> (temp_data, remain_a_group_cnt, t_remain_group);
		return remain_a_group_cnt;
	}
	/// <summary>
	/// Works like Remove_Link, with two differences. It needs at least three tiles from i on. It
	/// logs the sorted group.
	/// </summary>
	public int Remove_Link1(int grp_id,int[] t_remain_group,int t_remain_a_group_cnt,IFilter t_filter)
	{
		int[] temp_data=new int[t_remain_a_group_cnt];
		int remain_a_group_cnt=t_remain_a_group_cnt;
		
		
		int[] jang = new int[20];
		int jang_cnt = ((CaiFilter)t_filter).Get_jang_cai(jang);
		
		
		int cur_jang = 0;
		if (grp_id >= 0 && grp_id < jang_cnt)
        {
			cur_jang = jang[grp_id];
		}
		int reply_jang = ((CaiFilter)t_filter).Get_All_Cai_cnt() - cur_jang;
		
		DataOperateService.Instance.data_backup<int> (t_remain_group, remain_a_group_cnt, temp_data);
		DataOperateService.Instance.sort_up (temp_data, remain_a_group_cnt);
		
		// Builds a comma-separated dump of the sorted tiles for the log.
		string x = "Remove_Link("+0+"):";
		for (int p = 0; p < remain_a_group_cnt; p++)
		{	x=x+temp_data[p]+",";}
		Debug.Log(x);
		
		int i = 0;
		int RemoveStatus = 0;
		while (i + 3 <= remain_a_group_cnt)
		{
			if (temp_data[i] == temp_data[i+1] && temp_data[i]==temp_data[i+2])
            {
				remain_a_group_cnt=DataOperateService.Instance.Remove_grp_pos(temp_data,remain_a_group_cnt,i,(i+2));
				
				if (remain_a_group_cnt == 0)
                {
					break;
				}
				continue;
			}
			RemoveStatus=Remove_3link(temp_data,remain_a_group_cnt,temp_data[i]);
			// Unlike Remove_Link, a successful run here falls through to the end-of-loop check
			// instead of restarting at once.
			if (RemoveStatus >= 0)
            {
                remain_a_group_cnt =RemoveStatus;
				if (remain_a_group_cnt == 0)
                {
					break;
				}
			}else
            {
                if (reply_jang > 0)
                {
					if(temp_data[i]==temp_data[i+1])
                    {
						remain_a_group_cnt=DataOperateService.Instance.Remove_grp_pos(temp_data,remain_a_group_cnt,i,(i+1));
						
						reply_jang--;
						cur_jang++;
						
						if(remain_a_group_cnt==0)
                        {
							break;
						}
						continue;
					}
					
					if(temp_data[i]<=26)
                    {
						RemoveStatus=Remove_2link(temp_data,remain_a_group_cnt,temp_data[i]);
						if(RemoveStatus>=0)
                        {
                            reply_jang--;
							cur_jang++;
							remain_a_group_cnt=RemoveStatus;
							if(remain_a_group_cnt==0)
                            {
								break;
							}
							continue;
						}
						
						RemoveStatus=Remove_link_1(temp_data,remain_a_group_cnt,temp_data[i]);
						if(RemoveStatus<0)
                        {
							i++;
							continue;
						}
                        reply_jang--;
						cur_jang++;
						remain_a_group_cnt=RemoveStatus;
						if(remain_a_group_cnt==0)
                        {
							break;
						}
						continue;
					}
					i++;
				}else
                {
					i++;
				}
			}
			
			if((i+3)>remain_a_group_cnt)
            {
				break;
			}
		}
		
		jang[grp_id] = cur_jang;
		
		((CaiFilter)t_filter).Set_jang_cai_cnt(jang,jang_cnt);
		DataOperateService.Instance.data_backup<int> (temp_data, remain_a_group_cnt, t_remain_group);
		
		return remain_a_group_cnt;
	}
	/// <summary>
	/// True for run starts 0-6, 9-15 and 18-24, so a run never leaves its block of nine; a start of
	/// 7 would need 9, which lies in the next block.
	/// </summary>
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
	/// Returns the new count after removing one each of card, card+1 and card+2, or -1 if fewer
	/// than three tiles remain, the start is 27 or higher, or the start fails Check_3link.
	/// </summary>
	private int Remove_3link(int[] data,int cnt,int card)
	{
		int[] temp_data=new int[cnt];
		int remain_cnt=cnt;
		int[] link3=new int[cnt];
		
		int i;
		if (cnt < 3)
        {
			return -1;
		}
		if (card >= 27)
        {
			return -1;
		}
		if (!Check_3link(card))
        {
			return -1;
		}
		int reply_cnt;
		bool flag = true;
		DataOperateService.Instance.data_backup<int>(data,cnt,temp_data);
		link3[0]=card;
		link3[1]=card+1;
		link3[2]=card+2;
		for(i=0;i<3;i++)
        {
			reply_cnt = DataOperateService.Instance.remove_reply_cnt (temp_data, remain_cnt, link3[i],1);
			// Success means the count dropped by exactly one; otherwise that value was missing and
			// the scratch copy is dropped.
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
		// Only a full run reaches here, so the caller's data changes all at once or not at all.
		DataOperateService.Instance.data_backup<int>(temp_data,remain_cnt,data);
		return remain_cnt;
	}
	private bool Check_2link(int card)
	{
		if (card >= 0 && card <= 7)
        {
			return true;
		}
		if (card >= 9&& card <=16)
        {
			return true;
		}
		if (card >= 18 && card <= 25)
        {
			return true;
		}
		return false;
	}
	private int Remove_2link(int[] data,int cnt,int card)
	{
		// Removes one each of card and card+1; 8, 17 and 26 end their blocks, so their +1 would
		// belong to another block.
		switch (card)
        {
            case 8: return -1;
            case 17: return -1;
            case 26: return -1;
			default:
                break;			
		}
		
		int[] temp_data=new int[cnt];
		int remain_cnt=cnt;
		int[] link2=new int[cnt];
		int i;
		
		int reply_cnt;
		bool flag = true;
		DataOperateService.Instance.data_backup<int>(data,cnt,temp_data);
		link2[0]=card;
		link2[1]=card+1;
        for (i = 0; i < 2; i++)
        {
			reply_cnt = DataOperateService.Instance.remove_reply_cnt (temp_data, remain_cnt, link2[i],1);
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
	
	
	private int Remove_link_1(int[] data,int cnt,int card)
	{
		// Removes card and card+2; starts 7, 8, 16, 17, 25 and 26 are refused because +2 would
		// cross into the next block.
		switch (card)
        {
            case 8: return -1;
            case 17: return -1;
			case 26: return -1;
			case 7: return -1;
			case 16: return -1;
			case 25: return -1;
		}
		
		int[] temp_data=new int[cnt];
		int remain_cnt=cnt;
		int[] link2=new int[cnt];
		int i;
		
		int reply_cnt;
		bool flag = true;
		DataOperateService.Instance.data_backup<int>(data,cnt,temp_data);
		link2[0]=card;
		link2[1]=card+2;
        for (i = 0; i < 2; i++)
        {
			reply_cnt = DataOperateService.Instance.remove_reply_cnt (temp_data, remain_cnt, link2[i],1);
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
