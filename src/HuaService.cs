/*
 * Handles the tiles that ParamService reports as hua: it moves them into the current player's hua
 * area and draws replacements. A touch first maps every desk card to a draw position, then draws
 * in one of two ways, chosen by get_bu_hua. Both ways move each hua card they meet to owner
 * OWNER_GAME_HUA_1 + player, with ID1 set to the player's hua count before the move, and return
 * the first other card they reach. get_hua turns a string of one-character codes into numbers.
 */
using System.Linq;
using UnityEngine;

public class HuaService {
	private static HuaService _instance;
	public static  HuaService Instance{
		get{
			if (_instance==null)
            {
				_instance=new HuaService();
			}
			return _instance;
		}
	}
	/**
	 * 检查是否有花牌
	 */
	public bool check_hand_hua(GameContext _context)
	{
		int t_player = _context.curPlayer.player_id;
		int[] hand_pai=new int[20];
		int hand_pai_cnt = EntityService.singleton.Get_Player_Hand (t_player, hand_pai);
		for (int i = 0; i < hand_pai_cnt; i++) {
			if (ParamService.Instance.check_is_hua (hand_pai [i])) {
				return true;
			}
		}
		return false;
	}
	/**
	 * 触牌,获取花牌,检查花牌,补花牌
	 */
	public GameEntity hua_touch(GameContext _context,GameEntity t_entity)
	{
		GameEntity gang = null;
		int player = _context.curPlayer.player_id;
		int replace=EntityService.singleton.Get_Player_Hua_Cnt(player);
		// The hua count is read before the owner changes, so a player who already holds 2 hua
		// gives this card ID1 2.
		t_entity.ReplaceID1(replace);
		t_entity.ReplaceCardOwner(ConstData.OWNER_GAME_HUA_1 + player);
		//补花观察
		int card_cnt = ParamService.Instance.Get_Card_cnt ();
		int temp_pos = 0;
		GameEntity[] temp_entity=new GameEntity[card_cnt];
		int j=0;
		int k = 0;
		int start_pos = _context.touchPos.start_pos;
		for(j=0;j<card_cnt;j++)
		{
			temp_entity[j]=null;
		}
		foreach(GameEntity e in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_DESK))
		{
			// Desk cards are indexed by draw position; if any position falls outside card_cnt, no
			// card is drawn.
			temp_pos=CardPosService.Instance.get_start_id(e.iD1.value,e.screenDir.value,start_pos,card_cnt);
			if(temp_pos>=card_cnt)
			{
				return gang;
			}
			temp_entity[temp_pos]=e;
			k++;
		}
		if(k>0)
		{
			// Mode 0 draws in order from touchPos.cur_pos; any other mode follows the
			// Get_Gang_Touch_Id order.
			if(ParamService.Instance.get_bu_hua()==0)
			{
				return hua_touch(_context,temp_entity,card_cnt,player);
			}
			int[] touch_pai_id=CardPosService.Instance.Get_Gang_Touch_Id(card_cnt);
			bool flag_once=false;
			for(j=0;j<card_cnt;j++)
			{
				// After the replacement is chosen, the next card present in that order gets
				// OpenCardDisp(3) and the walk ends.
				if(flag_once)
				{
					if(temp_entity[touch_pai_id[j]]!=null)
					{
						temp_entity[touch_pai_id[j]].ReplaceOpenCardDisp(3);
						break;
					}
					
					continue;
				}
				if(temp_entity[touch_pai_id[j]]!=null)
				{
					// Hua cards found on the way are moved to the player and the walk goes on.
					if(ParamService.Instance.check_is_hua(temp_entity[touch_pai_id[j]].iD.value))
					{
						replace=EntityService.singleton.Get_Player_Hua_Cnt(player);
						temp_entity[touch_pai_id[j]].ReplaceID1(replace);
						temp_entity[touch_pai_id[j]].ReplaceCardOwner(ConstData.OWNER_GAME_HUA_1 + player);
						continue;
					}
					gang=temp_entity[touch_pai_id[j]];
					flag_once=true;
				}
				
			}
		}
		return gang;
	}
	/**
	 * 检查补花
	 */
	public bool check_bu_hua(GameContext _context)
    {
        if (ParamService.Instance.check_hua_enable()==false){
            return false;
        }
		if (ParamService.Instance.get_hua_type()!= 1){
            return false;
        }
        if (check_hand_hua(_context) == false){
            return false;
        }
        return true;
	}
	private GameEntity hua_touch(GameContext _context,GameEntity[] t_entity_set,int card_cnt,int player)
	{
		// Visits each position from cur_pos to the end. Empty slots are skipped, hua cards are
		// moved aside, and the first other card stops the loop.
		int touch_cnt = card_cnt - _context.touchPos.cur_pos;
		int replace = 0;
		GameEntity gang = null;
		int start_pos=_context.touchPos.start_pos;
		int cur_pos=_context.touchPos.cur_pos;
		for(int i=0;i<touch_cnt;i++)
		{
			gang = t_entity_set[cur_pos];
			cur_pos++;
			if (gang != null)
            {
				if(ParamService.Instance.check_is_hua(gang.iD.value))
				{
					replace=EntityService.singleton.Get_Player_Hua_Cnt(player);
					gang.ReplaceID1(replace);
					gang.ReplaceCardOwner(ConstData.OWNER_GAME_HUA_1 + player);
					gang = null;
					continue;
				}
				break;
			}
		}
		// cur_pos now points past the returned card. If every slot was used up, gang is null.
		_context.ReplaceTouchPos(start_pos,cur_pos);
		return gang;
	}
		
	/**
	 * get_hua		得到原始顺序的补花
	 */
	public int get_hua(int hua_cnt,string s_hua,int[] hua)
	{
		int count = 0;
		if (hua_cnt == 0) {
			return count;
		}
		
		char[] chars = s_hua.ToCharArray();
		if (chars.Length != hua_cnt) {
			return count;
		}
		for (int i = 0; i < hua_cnt; i++)
		{
			// '0'-'9' become 0-9, and any other character becomes 10 + (c - 'A'), so "2B" gives
			// [2,11]. If hua_cnt is 0 or does not match the string length, nothing is written.
			if(chars[i]>='0' && chars[i] <='9'){
				hua[i]=chars[i]-48;
				
			}else{
				hua[i]=10+chars[i]-65;
			}
		}
		count = hua_cnt;
		return count;
	}
}
