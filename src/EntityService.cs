/*
 * Reads and changes the Entitas game context of a four-seat tile game. It counts and collects card
 * entities by owner code, picks the next seat to play, finds desk cards, and snapshots card and
 * message entities into BackManager mementos. Initialize must run first, because every method
 * except Get_Card_Sort reads _context or _contexts. Check_Ting works out the current player's
 * winning tiles and rebuilds the ting display entities. Out_Backup and Msg_Out_Backup call it
 * before saving, so taking those snapshots also changes what is shown.
 */
using System;
using System.Linq;
using UnityEngine;
using Entitas;

/// <summary>
/// One shared instance lives in singleton; the two context fields stay null until Initialize is
/// called on it.
/// </summary>
public class EntityService {
	public static EntityService singleton = new EntityService();

	private GameContext _context;
	private Contexts _contexts;

	/// <summary>
	/// _contexts is kept only for check_eat_card_sel; every other query goes through _context,
	/// which is the same game context.
	/// </summary>
	public void Initialize(Contexts contexts){
		_contexts = contexts;
		_context = contexts.game;
	}

	/// <summary>
	/// Returns, for each entity i, the hand slot it should move to: the player's hand start
	/// position plus the entity's rank after sorting by iD. For example, if the sort leaves
	/// sort_hand as [1,2,0] and the start position is S, entity 0 gets S+2, entity 1 gets S and
	/// entity 2 gets S+1. t_entity_set needs at least t_card_cnt entries.
	/// </summary>
	public int[] Get_Card_Sort(GameEntity[] t_entity_set, int t_card_cnt,int player_id){
		int i;
		int k;
		int[] sort_hand = new int[t_card_cnt];
		int[] t_sort = new int[t_card_cnt];
		int[] t_data = new int[t_card_cnt];
		int[] t_pos_set = new int[2]; 

		// sort_hand starts as the identity order, so after the sort sort_hand[k] is the original
		// index of the k-th card.
		for (i = 0; i < t_card_cnt; i++) {
			sort_hand [i] = i;
		}
		
		for (i = 0; i < t_card_cnt; i++) {
			t_data [i] = t_entity_set [i].iD.value;
		}
		// With cai enabled, Card_sort_up moves cai tiles after all other tiles; t_data is a local
		// copy, so any values it rewrites do not reach the entities.
		if (ParamService.Instance.Cai_Enable () == true) {
			Card_sort_up (t_data, t_card_cnt, sort_hand);
		} else {
			DataOperateService.Instance.sort_up (t_data, t_card_cnt, sort_hand);
		}
		// Inverts sort_hand: the position k at which original index i sits becomes that entity's
		// offset from the hand start.
		for (i = 0; i < t_card_cnt; i++) {
			for(k=0;k<t_card_cnt;k++){
				if(sort_hand[k]==i){
					t_sort[i] = CardPosService.Instance.Get_Hand_Start_Pos (player_id) +k;
					break;
				}
			}
		}
		return t_sort; 
    }


	/// <summary>
	/// Only sets isDestroyed; arrows stay in GetEntities until something removes flagged entities.
	/// </summary>
	public void Clear_Arrow(){
		foreach (var e in _context.GetEntities()) {
			if (e.hasType && e.type.value == ConstData.TYPE_ARROW) {
				e.isDestroyed = true;
			}
		}
	}

	/// <summary>
	/// Matches only arrows whose iD1 ends in a decimal digit of 4 to 9, such as 24 or 37 but not
	/// 13.
	/// </summary>
	public void Clear_Forecast_Arrow(){
		foreach (var e in _context.GetEntities()) {
			if (e.hasType && e.type.value == ConstData.TYPE_ARROW && e.iD1.value%10>=4) {
				e.isDestroyed = true;
			}
		}		
	}

	/// <summary>
	/// Seat player_id is an offset from OWNER_GAME_PLAYER_1. The hand iDs are written into the
	/// caller's t_hand, which must hold the whole hand. They are sorted in place and the count is
	/// returned; 0 leaves t_hand untouched.
	/// </summary>
	public int Get_Player_Hand(int player_id,int[] t_hand){
		int i = 0;
		int r_player_id = ConstData.OWNER_GAME_PLAYER_1 + player_id;
		foreach (var e in _context.GetEntities()) {
			if (e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == r_player_id) {
				t_hand[i++] = e.iD.value;
			}
		}
		DataOperateService.Instance.sort_up (t_hand, i);
		return i;
	}

	/// <summary>
	/// If several cards have OWNER_GAME_OUT_MSG, the last one met wins; 0 is returned when there is
	/// none, unlike get_msg_card, which returns -1.
	/// </summary>
	public int Get_Player_Out(){
		int res = 0;
		foreach (var e in _context.GetEntities()) {
			if (e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_OUT_MSG) {
				res = e.iD.value;
			}
		}
		return res;
	}

	/// <summary>
	/// Counts the player's PENG_OUT cards with screenDir 0 and multiplies by three, so two such
	/// cards give 6.
	/// </summary>
	public int Get_Player_Peng_Cnt(int player){
		int i = 0;
		foreach (var e in _context.GetEntities()) {
			if (e.hasType && e.type.value == ConstData.TYPE_CARD &&   e.cardOwner.value == ConstData.OWNER_P1_PENG_OUT+player &&e.screenDir.value==0) {
				i++;
			}
		}
		i = 3 * i;
		return i;
	}

	/// <summary>
	/// Counts PENG and PENG_OUT cards, then subtracts one for each id that Get_Repeat_Cnt reports
	/// more than 3 times. The result is floored at 0. Buffers hold 100 cards and 20 such ids.
	/// </summary>
	public int Get_Player_Peng_Cnt1(int player){
		int i = 0;
		int[] t_card = new int[100];
		int t_card_cnt = 0;
		int[] t_set = new int[100];
		int t_set_cnt = 0;
		int[] t_gang = new int[20];
		int t_gang_cnt = 0;
		foreach(var e in _context.GetEntities()){
			if(e.hasType &&   e.type.value==ConstData.TYPE_CARD){
				if (e.cardOwner.value==ConstData.OWNER_P1_PENG+player || e.cardOwner.value == ConstData.OWNER_P1_PENG_OUT + player) {
					i++;
					t_card[t_card_cnt++] = e.iD.value;
				}
			}
		}
		for (int j = 0; j < t_card_cnt; j++) {
			// An id already in t_set is skipped, so a repeated id lowers the count once, not once
			// per copy.
			if (!DataOperateService.Instance.check_grp_exist (t_set, t_set_cnt, t_card [j])) {
				int t_rep = DataOperateService.Instance.Get_Repeat_Cnt (t_card, t_card_cnt, t_card [j]);
				if (t_rep > 3) {
					t_gang [t_gang_cnt++] = t_card [j];
				}
				t_set [t_set_cnt++] = t_card [j];
			}
		}
		i = i - t_gang_cnt;
		if (i < 0) {
			i = 0;
		}
		return i;
	}

	/// <summary>
	/// Fills card with the player's PENG, PENG_OUT and GANG cards in entity order and returns how
	/// many were written; card must be large enough.
	/// </summary>
	public int Get_Player_Peng_Card(int player,int[] card){
		int card_index = 0;
		foreach(var e in _context.GetEntities()){
			if(e.hasType &&e.type.value==ConstData.TYPE_CARD){				
				if (e.cardOwner.value==ConstData.OWNER_P1_PENG+player || e.cardOwner.value==ConstData.OWNER_P1_PENG_OUT+player || e.cardOwner.value==ConstData.OWNER_P1_GANG+player) {
					card [card_index++] = e.iD.value;
				}
			}
		}
		return card_index;
	}

	/// <summary>
	/// Integer arithmetic on the PENG card count n gives n + n/2 + 1, so 0 cards give 1, 3 give 5
	/// and 6 give 10.
	/// </summary>
	public int Get_Player_Peng_Pos(int player){
		int i = 0;
		foreach (var e in _context.GetEntities()) {
			if (e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_P1_PENG + player) {
				i++;
			}
		}
		i = i + i / 2 + 1; 
		return i;
	}

	/// <summary>
	/// Counts OWNER_GAME_OUT cards from every seat together; no player filter is applied.
	/// </summary>
	public int Get_Out_Cnt(){
		int i = 0;
		foreach (var e in _context.GetEntities()) {
			if (e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_OUT){
				i++;
			}
		}
		return i;
	}

	/// <summary>
	/// The owner code here is the player plus OWNER_GAME_HUA_1.
	/// </summary>
	public int Get_Player_Hua_Cnt(int player){
		int i = 0;
		foreach (var e in _context.GetEntities()) {
			if (e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == player+ConstData.OWNER_GAME_HUA_1){
				i++;
			}
		}
		return i;
	}

	public int Get_Cur_Player(){
		int i = _context.curPlayer.player_id;
		return i;
	}

	/// <summary>
	/// Steps from t_player to the next seat, forward or in reverse as Get_Reverse_Out says,
	/// skipping seats whose screen direction is in the break set. If every other seat is skipped,
	/// the loop reaches t_player again and returns it.
	/// </summary>
	public int Get_Next_Player(int t_player){
		int res = 0;
		int[] t_break_set = new int[4];
		int t_break_cnt = 0;
		int[] t_outcard_id_set = new int[4];
		
		int player_num = 4;
		
		// The break set joins get_que_dir's entries with the Get_Hu_Dir entries, each passed
		// through Get_Screen_Dir. As a result it holds screen directions, not seat numbers.
		t_break_cnt = Person23Service.Instance.get_que_dir (t_break_set);
		int t_hu_cnt = ParamService.Instance.Get_Hu_Dir (t_outcard_id_set);
		for (int k = 0; k < t_hu_cnt; k++) {
			t_break_set [t_break_cnt++] = CardPosService.Instance.Get_Screen_Dir (t_outcard_id_set [k]);
		}
		// 下家位置
		res = t_player + 1;
		// Reverse order is used only when Get_Reverse_Out returns exactly 1; seat 0 then wraps to
		// 3, and otherwise seat 3 wraps to 0.
		if (ParamService.Instance.Get_Reverse_Out () == 1) {
			res = t_player - 1;
			if (res < 0) {
				res = player_num - 1;
			}			
		} else {
			res = t_player + 1;
			if (res >= player_num) {
				res = 0;
			}
		}
		// Seats are tested by screen direction; for example, from t_player 3 going forward, seat
		// 0's direction is checked first, then seat 1's if 0 is in the set.
		int t_screen_id = CardPosService.Instance.Get_Screen_Dir (res);
		while (res != t_player) {
			if (DataOperateService.Instance.check_grp_exist (t_break_set, t_break_cnt, t_screen_id)==false) {
				break;
			}
			if (ParamService.Instance.Get_Reverse_Out () == 1) {
				res--;
				// The screen id is taken from the wrapped value (res + 4) % 4 before res itself is
				// wrapped, so -1 is looked up as seat 3.
				t_screen_id = CardPosService.Instance.Get_Screen_Dir ((res + player_num) % player_num);
				if (res < 0) {
					res = player_num - 1;
				}			
			} else {
				res++;
				t_screen_id = CardPosService.Instance.Get_Screen_Dir ((res + player_num) % player_num);
				if (res >= player_num) {
					res = 0;
				}
			}
		}
		return res;
	}

	/// <summary>
	/// Looks only at desk cards, returns the first whose screenDir and iD1 match, and returns null
	/// when none does.
	/// </summary>
	public GameEntity get_entity(int t_screen_dir,int t_dir_id){
		GameEntity r_entity = null;
		foreach(var e in _context.GetEntities().Where(e=>e.hasType&&e.type.value==ConstData.TYPE_CARD && e.cardOwner.value==ConstData.OWNER_GAME_DESK)){
			if(t_screen_dir==e.screenDir.value&&t_dir_id==e.iD1.value){
				r_entity = e;
				break;
			}
		}
		return r_entity;
	}

	/// <summary>
	/// get_pos_inf turns the two positions into a DESK_CARD_INF. iD1 is matched against its
	/// screen_pos and screenDir against its dir_id. null comes back if no desk card matches.
	/// </summary>
	public GameEntity Get_Desk_Card(int start_pos,int cur_pos){
		GameEntity t_entity = null;
		CardPosService.DESK_CARD_INF t_card_inf = CardPosService.Instance.get_pos_inf (start_pos, cur_pos);
		foreach(var e in _context.GetEntities().Where(e=>e.hasType && e.type.value==ConstData.TYPE_CARD && e.cardOwner.value==ConstData.OWNER_GAME_DESK)){
			if(e.iD1.value==t_card_inf.screen_pos && e.screenDir.value==t_card_inf.dir_id){
				t_entity = e;
				break;
			}
		}
		return t_entity;
	}

	/// <summary>
	/// Returns the iD of the first selected TYPE_SELECT_ZHU entity that has both a position and an
	/// ID, or 0 if there is none.
	/// </summary>
	public int get_zhu_screen_pos(){
		int i = 0;
		foreach (var e in _context.GetEntities().Where(e=>e.isSel && e.hasType && e.type.value==ConstData.TYPE_SELECT_ZHU)) {
			if (e.hasPosition && e.hasID) {
				i = e.iD.value;
				break;
			}
		}
		return i;
	}

	/// <summary>
	/// Saves every card that has iD2 into slot iD2 of a new memento, along with state, current
	/// player, touch position and a ting comparison. Each iD2 must be below Get_Card_cnt, since
	/// that is the array length.
	/// </summary>
	public void Out_Backup(){
		BackManager.Memento t_mem;
		int i;
		int t_card_cnt = ParamService.Instance.Get_Card_cnt ();
		int t_out_data_cnt = 0;
		int[] t_first = new int[50];
		
		// Check_Ting runs first and rebuilds the ting display; t_first receives this turn's
		// winning tiles.
		int t_first_cnt = Check_Ting (t_first); 
		int[] t_error = new int[50];
		// t_error is filled from BackManager with the ting tiles stored for the current player.
		int t_error_cnt = BackManager.Instance.Get_Previous_Ting (_context.curPlayer.player_id, t_error);
		
		t_mem = new BackManager.Memento ();
		t_mem = new BackManager.Memento ();
		t_mem.t_data_set = new BackManager.TDataSet ();
		t_mem.t_data_set.back_data = new BackManager.TBackData[t_card_cnt];
		for (i = 0; i < t_card_cnt; i++) {
			t_mem.t_data_set.back_data [i] = new BackManager.TBackData ();
			t_mem.t_data_set.back_data [i].data = new int[6];
		}
		// Slot layout: [0] type, [1] screenDir, [2] owner, [3] iD1, [5] open display state. [4]
		// stays 0, and [5] is also 0 when there is no OpenCardDisp, since the arrays are new.
		foreach (var e in _context.GetEntities().Where(e=>e.hasType&&e.type.value==ConstData.TYPE_CARD&&e.hasID2)) {
			int t_id = e.iD2.value;
			t_mem.t_data_set.back_data[t_id].data[0] = e.type.value;
			t_mem.t_data_set.back_data[t_id].data[1] = e.screenDir.value;  
			t_mem.t_data_set.back_data[t_id].data[2] = e.cardOwner.value;  
			t_mem.t_data_set.back_data[t_id].data[3] = e.iD1.value;  
			if (e.hasOpenCardDisp) {
				t_mem.t_data_set.back_data [t_id].data [5] = e.openCardDisp.state;
			}
			t_mem.t_data_set.back_data[t_id].data_cnt = 6;
			t_out_data_cnt++;
		}
		// Counts cards actually written, so slots for missing iD2 values stay zero and are not
		// counted.
		t_mem.t_data_set.data_set_cnt = t_out_data_cnt;
		
		t_mem.state = _context.state.value;
		t_mem.cur_player = _context.curPlayer.player_id;
		t_mem.cur_pos = _context.touchPos.cur_pos;
		t_mem.hu_flag = 0;
		int t_flag = 0;
		// ting_flag is 1 when there were no stored tiles but there are now, and 3 when the counts
		// differ or tiles were stored but none remain. It is 2 when the counts match but the
		// sorted contents differ, and 0 otherwise. For example, stored [7,3] and new [3,7] sort
		// alike and keep 0, while [3,7] against [3,8] gives 2.
		if (t_error_cnt == 0 && t_first_cnt > 0) {
			t_flag = 1;
		} else if (t_error_cnt > 0 && t_first_cnt > 0) {
			if (t_error_cnt == t_first_cnt) {
				DataOperateService.Instance.sort_up (t_error, t_error_cnt);
				DataOperateService.Instance.sort_up (t_first, t_first_cnt);					
				// SequenceEqual compares the full 50-element arrays, so entries past the counts
				// take part in the comparison.
				if (t_error.SequenceEqual (t_first) != true) {
					t_flag = 2;
				}
			} else {
				t_flag = 3;
			}
		} else if (t_error_cnt > 0 && t_first_cnt == 0) {
			t_flag = 3;
		}
		t_mem.ting_flag = t_flag;
		t_mem.ting_cnt = t_first_cnt;
		// ting_card is allocated only when there are winning tiles; otherwise the memento keeps
		// whatever it was built with.
		if (t_first_cnt > 0) {
			t_mem.ting_card = new int[t_first_cnt];
			for (int k = 0; k < t_first_cnt; k++) {
				t_mem.ting_card [k] = t_first [k];
			}
		}
		BackManager.Instance.AddUpdate (t_mem);   
	}

	/// <summary>
	/// Saves cards by iD2 in slots 0 to card_cnt-1, then appends each message entity after them. A
	/// selected message with iD 3 sets hu_flag. With 108 cards and 2 messages, the messages go to
	/// slots 108 and 109 and data_set_cnt is 110.
	/// </summary>
	public void Msg_Backup(){
		BackManager.Memento t_mem;
		int card_cnt = ParamService.Instance.Get_Card_cnt ();
		int t_msg_cnt = 0;
		int t_hu_flag = 0;

		foreach (var e in _context.GetEntities().Where(e=>e.hasType&&e.type.value==ConstData.TYPE_MSG)) {
			if (e.isSel && e.iD.value == 3) {
				t_hu_flag = 1;
			}
			t_msg_cnt++;
		} 
		// The array covers every card slot plus one per message; here data_set_cnt counts slots,
		// not only filled ones as in Out_Backup.
		t_msg_cnt = t_msg_cnt + card_cnt;

		t_mem = new BackManager.Memento ();
		t_mem = new BackManager.Memento ();
		t_mem.t_data_set = new BackManager.TDataSet ();
		t_mem.t_data_set.back_data = new BackManager.TBackData[t_msg_cnt];
		for (int i = 0; i < t_msg_cnt; i++) {
			t_mem.t_data_set.back_data [i] = new BackManager.TBackData ();
			t_mem.t_data_set.back_data [i].data = new int[6];
		}
		
		foreach (var e in _context.GetEntities().Where(e=>e.hasType && e.type.value==ConstData.TYPE_CARD && e.hasID2)) {
			int t_id = e.iD2.value;
			t_mem.t_data_set.back_data [t_id].data [0] = e.type.value;
			t_mem.t_data_set.back_data [t_id].data [1] = e.screenDir.value;
			t_mem.t_data_set.back_data [t_id].data [2] = e.cardOwner.value;
			t_mem.t_data_set.back_data [t_id].data [3] = e.iD1.value;
			t_mem.t_data_set.back_data [t_id].data [5] = 0;
			if (e.hasOpenCardDisp) {
				t_mem.t_data_set.back_data [t_id].data [5] = e.openCardDisp.state;
			}
			t_mem.t_data_set.back_data [t_id].data_cnt = 6;
		}
		int t_index = card_cnt;
		// Message slots hold [0] type, [1] iD, [2] iD1, and data_cnt 3 marks that only those three
		// are used.
		foreach (var e in _context.GetEntities().Where(e=>e.hasType&&e.type.value==ConstData.TYPE_MSG)) {
			t_mem.t_data_set.back_data [t_index].data [0] = e.type.value;
			t_mem.t_data_set.back_data [t_index].data [1] = e.iD.value;
			t_mem.t_data_set.back_data [t_index].data [2] = e.iD1.value;
			t_mem.t_data_set.back_data [t_index].data_cnt = 3;
			t_index++;
		}
		t_mem.t_data_set.data_set_cnt = t_index;
		
		t_mem.state = _context.state.value;
		t_mem.cur_player = _context.curPlayer.player_id;
		t_mem.cur_pos = _context.touchPos.cur_pos;
		t_mem.hu_flag = t_hu_flag;
		BackManager.Instance.AddUpdate (t_mem);   
	}

	/// <summary>
	/// Uses Msg_Backup's layout of card slots followed by message slots, with hu_flag fixed at 0.
	/// It also adds Out_Backup's ting comparison, including the display rebuild done by Check_Ting.
	/// </summary>
	public void Msg_Out_Backup(){
		BackManager.Memento t_mem;
		int card_cnt = ParamService.Instance.Get_Card_cnt ();
		int t_msg_cnt = 0;
		int[] t_first = new int[50];
		
		int t_first_cnt = Check_Ting (t_first); 
		int[] t_error = new int[50];
		int t_error_cnt = BackManager.Instance.Get_Previous_Ting (_context.curPlayer.player_id, t_error);
		
		foreach (var e in _context.GetEntities().Where(e=>e.hasType&&e.type.value==ConstData.TYPE_MSG)) {
			t_msg_cnt++;
		} 
		t_msg_cnt = t_msg_cnt + card_cnt;
		
		t_mem = new BackManager.Memento ();
		t_mem = new BackManager.Memento ();
		t_mem.t_data_set = new BackManager.TDataSet ();
		t_mem.t_data_set.back_data = new BackManager.TBackData[t_msg_cnt];
		for (int i = 0; i < t_msg_cnt; i++) {
			t_mem.t_data_set.back_data [i] = new BackManager.TBackData ();
			t_mem.t_data_set.back_data [i].data = new int[6];
		}
		foreach (var e in _context.GetEntities().Where(e=>e.hasType&&e.type.value==ConstData.TYPE_CARD&&e.hasID2)) {
			int t_id = e.iD2.value;
			t_mem.t_data_set.back_data [t_id].data [0] = e.type.value;
			t_mem.t_data_set.back_data [t_id].data [1] = e.screenDir.value;
			t_mem.t_data_set.back_data [t_id].data [2] = e.cardOwner.value;
			t_mem.t_data_set.back_data [t_id].data [3] = e.iD1.value;
			t_mem.t_data_set.back_data [t_id].data [5] = 0;
			if (e.hasOpenCardDisp) {
				t_mem.t_data_set.back_data [t_id].data [5] = e.openCardDisp.state;
			}
			t_mem.t_data_set.back_data [t_id].data_cnt = 6;
		}
		int t_index = card_cnt;
		foreach (var e in _context.GetEntities().Where(e=>e.hasType&&e.type.value==ConstData.TYPE_MSG)) {
			t_mem.t_data_set.back_data [t_index].data [0] = e.type.value;
			t_mem.t_data_set.back_data [t_index].data [1] = e.iD.value;
			t_mem.t_data_set.back_data [t_index].data [2] = e.iD1.value;
			t_mem.t_data_set.back_data [t_index].data_cnt = 3;
			t_index++;
		}
		t_mem.t_data_set.data_set_cnt = t_index;
		
		t_mem.state = _context.state.value;
		t_mem.cur_player = _context.curPlayer.player_id;
		t_mem.cur_pos = _context.touchPos.cur_pos;
		t_mem.hu_flag = 0;
		int t_flag = 0;
		if (t_error_cnt == 0 && t_first_cnt > 0) {
			t_flag = 1;
		} else if (t_error_cnt > 0 && t_first_cnt > 0) {
			if (t_error_cnt == t_first_cnt) {
				DataOperateService.Instance.sort_up (t_error, t_error_cnt);
				DataOperateService.Instance.sort_up (t_first, t_first_cnt);					
				if (t_error.SequenceEqual (t_first) != true) {
					t_flag = 2;
				}
			} else {
				t_flag = 3;
			}
		} else if (t_error_cnt > 0 && t_first_cnt == 0) {
			t_flag = 3;
		}
		t_mem.ting_flag = t_flag;
		t_mem.ting_cnt = t_first_cnt;
		if (t_first_cnt > 0) {
			t_mem.ting_card = new int[t_first_cnt];
			for (int k = 0; k < t_first_cnt; k++) {
				t_mem.ting_card [k] = t_first [k];
			}
		}
		BackManager.Instance.AddUpdate (t_mem);   
	}

	/// <summary>
	/// Saves cards by iD2, then messages from slot card_cnt, then every card owned by
	/// OWNER_P1_EAT_SEL to OWNER_P1_EAT_SEL+3. No ting or hu fields are set. An eat-selection card
	/// that also has iD2 is written in both the card part and the last part.
	/// </summary>
	public void Eat_Sel_Backup(){
		BackManager.Memento t_mem;
		int card_cnt = ParamService.Instance.Get_Card_cnt ();
		int t_msg_cnt = 0;
		foreach (var e in _context.GetEntities().Where(e=>e.hasType&&e.type.value==ConstData.TYPE_MSG)) {
			t_msg_cnt++;
		} 
		int t_sel_cnt = 0;
		foreach(var e in _context.GetEntities().Where(e=>e.hasType && e.type.value==ConstData.TYPE_CARD && e.cardOwner.value>=ConstData.OWNER_P1_EAT_SEL && e.cardOwner.value<=ConstData.OWNER_P1_EAT_SEL+3)){
			t_sel_cnt++;
		}
		t_sel_cnt=t_sel_cnt + card_cnt + t_msg_cnt;
		
		t_mem = new BackManager.Memento ();
		t_mem = new BackManager.Memento ();
		t_mem.t_data_set = new BackManager.TDataSet ();
		t_mem.t_data_set.back_data = new BackManager.TBackData[t_sel_cnt];
		int t_index = 0;
		for (int i = 0; i < t_sel_cnt; i++) {
			t_mem.t_data_set.back_data [i] = new BackManager.TBackData ();
			t_mem.t_data_set.back_data [i].data = new int[6];
		}		
		foreach (var e in _context.GetEntities().Where(e=>e.hasType && e.type.value==ConstData.TYPE_CARD && e.hasID2)) {
			int t_id = e.iD2.value;
			t_mem.t_data_set.back_data [t_id].data [0] = e.type.value;
			t_mem.t_data_set.back_data [t_id].data [1] = e.screenDir.value;
			t_mem.t_data_set.back_data [t_id].data [2] = e.cardOwner.value;
			t_mem.t_data_set.back_data [t_id].data [3] = e.iD1.value;
			if (e.hasOpenCardDisp) {
				t_mem.t_data_set.back_data [t_id].data [5] = e.openCardDisp.state;
			}
			t_mem.t_data_set.back_data [t_id].data_cnt = 6;
		}
		t_index = card_cnt;
		foreach (var e in _context.GetEntities().Where(e=>e.hasType&&e.type.value==ConstData.TYPE_MSG)) {
			t_mem.t_data_set.back_data [t_index].data [0] = e.type.value;
			t_mem.t_data_set.back_data [t_index].data [1] = e.iD.value;
			t_mem.t_data_set.back_data [t_index].data [2] = e.iD1.value;
			t_mem.t_data_set.back_data [t_index].data_cnt = 3;
			t_index++;
		}
		// Eat-selection slots hold [0] type, [2] owner, [3] iD1 and [4] iD, and leave [1] at 0.
		foreach(var e in _context.GetEntities().Where(e=>e.hasType && e.type.value==ConstData.TYPE_CARD && e.cardOwner.value>=ConstData.OWNER_P1_EAT_SEL && e.cardOwner.value<=ConstData.OWNER_P1_EAT_SEL+3)){
			t_mem.t_data_set.back_data [t_index].data [0] = e.type.value;
			t_mem.t_data_set.back_data [t_index].data [2] = e.cardOwner.value;
			t_mem.t_data_set.back_data [t_index].data [3] = e.iD1.value;
			t_mem.t_data_set.back_data [t_index].data [4] = e.iD.value;
			t_mem.t_data_set.back_data [t_index].data_cnt = 6;
			t_index++;
		}
		t_mem.t_data_set.data_set_cnt = t_index;
		t_mem.state = _context.state.value;
		t_mem.cur_player = _context.curPlayer.player_id;
		t_mem.cur_pos = _context.touchPos.cur_pos;
		BackManager.Instance.AddUpdate (t_mem);   
	}

	/// <summary>
	/// True only for MSG_HU when the player is among the entries Get_Hu_Dir writes, which has room
	/// for four.
	/// </summary>
	public bool Check_Hu_Msg(int msg_id,int player){
		if (msg_id != ConstData.MSG_HU) {
			return false;
		}
		int[] t_player_set = new int[4];
		int t_player_cnt = ParamService.Instance.Get_Hu_Dir (t_player_set);
		if (DataOperateService.Instance.check_grp_exist (t_player_set, t_player_cnt, player) == true) {
			return true;
		}
		return false;
	}

	public void EnterParam(){
		_context.ReplaceState(ConstData.GAME_STATE_PARAM);
	}

	public void EnterGame(){
		_context.ReplaceState(ConstData.GAME_STATE_GAME_ENTER);
	}

	/// <summary>
	/// A number button's number (a seat counted from 1) goes to the GameBtnSet entity as the ma
	/// dropdown's does in GameBtnSetView.Ma_Color_Click, and the ma colour marking runs, coming back
	/// to the current state.
	/// </summary>
	public void Send_text_number(int id){
		// Every GameBtnSet entity gets the number; each one's data.value must have at least one
		// element.
		foreach (var e in _context.GetEntities().Where(e=>e.hasAsset && e.asset.value=="GameBtnSet")) {
			e.iD.value = ConstData.MOUSE_INPUT_NUMBER;
			e.data.value[0] = id;
		}
		// Only the first entity with state1 receives the current state, which is saved before the
		// state is replaced below.
		foreach (var e in _context.GetEntities().Where(e=>e.hasState1)) {
			e.state1.value = _context.state.value;
			break;
		}
		_context.ReplaceState(ConstData.GAME_STATE_MA_COLOR_WAIT);
	}

	/// <summary>
	/// Entities already flagged isDestroyed still match until they are removed, because the filter
	/// does not check that flag.
	/// </summary>
	public bool check_player_ting(int player){
		foreach(var e in _context.GetEntities().Where(e=>e.hasType && (e.type.value==ConstData.TYPE_TING)&&e.iD1.value == player)){
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same search as Get_Player_Out, but -1 marks that no card has OWNER_GAME_OUT_MSG.
	/// </summary>
	public int get_msg_card(){
		int res = -1;
		foreach(var e in _context.GetEntities().Where(e=>e.hasType && e.type.value==ConstData.TYPE_CARD && e.cardOwner.value==ConstData.OWNER_GAME_OUT_MSG)){
			res = e.iD.value;
		}
		return res;
	}

	public GameContext Get_Context(){
		return _context;
	}

	/// <summary>
	/// Collects up to 20 of the player's eat-selection cards and keeps the highest one of each
	/// group. The first kept card whose iD equals card is marked selected and true is returned.
	/// With no eat-selection cards the result is false.
	/// </summary>
	public bool check_eat_card_sel(int card,int player){
		int t_eat_cnt = 0;
		GameEntity[] t_eat_set = new GameEntity[20];
		foreach(var e in _contexts.game.GetEntities().Where(e=>e.hasType && e.type.value==ConstData.TYPE_CARD && e.cardOwner.value==ConstData.OWNER_P1_EAT_SEL+player)){
			t_eat_set [t_eat_cnt++] = e;
		}
		if (t_eat_cnt == 0) {
			return false;
		}
		GameEntity[] t_entity_set = new GameEntity[t_eat_cnt];
		
		int t_entity_cnt = get_eat_grp_high (t_eat_set, t_eat_cnt, t_entity_set);
		for(int i=0;i<t_entity_cnt;i++){
			if (t_entity_set [i].iD.value == card) {
				t_entity_set [i].isSel = true;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Groups cards by iD1 / 10 - 1, so iD1 10 to 19 is group 0 and 20 to 29 is group 1. It keeps
	/// one card per group and writes them to t_grp_high by iD, largest first. Each group may hold
	/// at most 5 cards, and there are at most 10 groups.
	/// </summary>
	int get_eat_grp_high(GameEntity[] t_eat_set,int t_eat_cnt,GameEntity[] t_grp_high){
		int i,j;
		GameEntity[][] t_data_set = new GameEntity[10][];
		GameEntity[] t_res_set = new GameEntity[t_eat_cnt];
		
		int t_break =  0;
		int[] t_max_set = new int[10];
		int t_max_cnt = 0;
		int t_max = 0;
		
		int[] t_grp_set = new int[10];
		int[] t_idx_set = new int[10];
		
		for (i = 0; i < 10; i++) {
			t_data_set [i] = new GameEntity[5];
			t_max_set [i] = 0;
			for (j = 0; j < 5; j++) {
				t_data_set [i] [j] = null;
			}
		}
		for (i = 0; i < t_eat_cnt; i++) {
			t_break = t_eat_set [i].iD1.value/10-1;
			// Any iD1 below 10 makes the whole result empty.
			if (t_break < 0) {
				return 0; 
			}
			t_data_set [t_break] [t_max_set [t_break]++] = t_eat_set [i];
		}
		t_max_cnt = 0;
		for (i = 0; i < 10; i++) {
			// Scanning stops at the first empty group, so groups after a gap are left out; for
			// example, iD1 11 and 31 keep only the group-0 card.
			if (t_max_set [i] == 0) {
				break;
			}
			for (j = 0; j < t_max_set [i]; j++) {
				t_grp_set [j] = t_data_set [i] [j].iD.value;
			}
			// The value is used as a position inside the group, so it must run from 0 to count-1.
			t_max = DataOperateService.Instance.Get_Grp_Max_ID (t_grp_set, t_max_set [i]);			
			t_res_set [t_max_cnt] = t_data_set [i] [t_max];
			t_max_cnt++;
		}
		for (i = 0; i < t_max_cnt; i++) {
			t_grp_set [i] = t_res_set [i].iD.value;
			t_idx_set [i] = i;
		}
		// sort_down moves t_idx_set together with the ids, and t_res_set is read back through it.
		DataOperateService.Instance.sort_down (t_grp_set, t_max_cnt,t_idx_set);
		for (i = 0; i < t_max_cnt; i++) {
			t_grp_high [i] = t_res_set [t_idx_set[i]];
		}
		return t_max_cnt;
	}

	/// <summary>
	/// Splits the cards into non-cai and cai tiles. Non-cai tiles are sorted with their indices
	/// carried along, and cai tiles follow in their original order. For example, with cai 5, hua
	/// replace on, cards [40,5,2] and indices [0,1,2], the result is cards [2,5,5] and indices
	/// [2,0,1].
	/// </summary>
	void Card_sort_up(int[] t_card,int t_card_cnt,int[] t_card_idx){
		int i;
		int[] t_cai_set = new int[10];
		int t_cai_cnt=0;
		int[] t_cai_data = new int[t_card_cnt];
		int t_cai_idx_cnt=0;
		int[] t_cai_idx = new int[t_card_cnt];
		int t_hua_cnt=0;
		int[] t_hua_idx = new int[t_card_cnt];
		int[] t_hua_data = new int[t_card_cnt];
		int t_hua_replace = ParamService.Instance.Get_Cai_Hua_Replace ();
		// When cai is off, t_cai_cnt stays 0, so every tile goes to the first list and this
		// becomes a plain ascending sort.
		if (ParamService.Instance.Cai_Enable () == true) {
			t_cai_cnt = ParamService.Instance.Get_Cai (t_cai_set);
		}
		bool t_hua_replace_enable = false;
		// Hua replacement needs the replace setting to be 1, exactly one cai tile, and that tile
		// at 33 or below.
		if (t_hua_replace == 1 && t_cai_cnt == 1 && t_cai_set [0] <= 33) {
			t_hua_replace_enable = true;
		}
		for (i = 0; i < t_card_cnt; i++) {
			if (DataOperateService.Instance.check_grp_exist (t_cai_set, t_cai_cnt, t_card [i]) == false) {
				// A tile above 33 is sorted as the cai value and written back into t_card as that
				// value.
				if (t_hua_replace_enable == true && t_card [i] > 33) {
					t_cai_data [t_cai_idx_cnt] = t_cai_set [0];
				} else {
					t_cai_data [t_cai_idx_cnt] = t_card [i];
				}
				t_cai_idx [t_cai_idx_cnt] = t_card_idx [i];
				t_cai_idx_cnt++;
			} else {
				t_hua_idx [t_hua_cnt] = t_card [i];
				t_hua_data [t_hua_cnt] = t_card_idx [i];
				t_hua_cnt++;
			}
		}
		DataOperateService.Instance.sort_up (t_cai_data, t_cai_idx_cnt,t_cai_idx);
		for (i = 0; i < t_cai_idx_cnt; i++) {
			t_card [i] = t_cai_data [i];
			t_card_idx [i] = t_cai_idx [i];
		}
		for (i = 0; i < t_hua_cnt; i++) {
			t_card[t_cai_idx_cnt+i] = t_hua_idx[i];
			t_card_idx [t_cai_idx_cnt+i] = t_hua_data [i];
		}
	}

	/// <summary>
	/// Finds every tile in 0..33 that completes the current player's hand, writes them to ting_hu
	/// and returns how many. It also rebuilds the ting messages and forecast-tile display states, so
	/// every backup that calls it changes what is on screen. ting_hu needs room for up to 34
	/// entries.
	/// </summary>
	int Check_Ting(int[] ting_hu){
		int i;
		int[] t_card = new int[20];
		int t_card_cnt = 0;
		
		int cur_player = _context.curPlayer.player_id;
		// Hand and touch cards that are not selected are combined; t_card has room for 20.
		foreach (var e in _context.GetEntities().Where(e=>e.hasType&&!e.isSel&&e.type.value==ConstData.TYPE_CARD&& e.cardOwner.value==ConstData.OWNER_GAME_PLAYER_1+cur_player)) {
			t_card [t_card_cnt] = e.iD.value;
			t_card_cnt++;
		}
		foreach (var e in _context.GetEntities().Where(e=>e.hasType&&!e.isSel&&e.type.value==ConstData.TYPE_CARD&& e.cardOwner.value==ConstData.OWNER_TOUCH_PLAYER_1+cur_player)) {
			t_card [t_card_cnt] = e.iD.value;
			t_card_cnt++;
		}
		DataOperateService.Instance.sort_up (t_card, t_card_cnt);
		int[] check_card_set = new int[50];
		int check_card_cnt = 0;
		int ting_cnt = 0;
		int[] req_card = new int[20];
		int req_cnt = 0;
		bool t_cai_enable = false;
		if (ParamService.Instance.Cai_Enable () == true) {
			t_cai_enable = true;
		}
		// Candidates are 0 to 33, minus every tile Check_Card_Cai reports as cai when cai is on.
		for (i = 0; i <= 33; i++) {
			if (t_cai_enable == false) {
				check_card_set [check_card_cnt++] = i;
			} else {
				if (ParamService.Instance.Check_Card_Cai (i) == false) {
					check_card_set [check_card_cnt++] = i;
				}
			}

		}
		// All of the player's forecast tiles are reset to CLOSE_TINGHU first, so any tile not
		// re-marked below keeps that state.
		foreach (var e in _context.GetEntities().Where(e=>e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_FORECAST_PLAYER_1+cur_player)) {
			e.ReplaceCloseCardDisp (ConstData.CLOSE_TINGHU);
		}
		for (i = 0; i < check_card_cnt; i++) {
			// Each candidate is appended to a fresh copy of the sorted hand before Check_Hu, so
			// earlier candidates never build up.
			DataOperateService.Instance.data_backup (t_card, t_card_cnt, req_card);
			req_cnt = t_card_cnt;
			req_card [req_cnt++] = check_card_set [i];
			if (MsgService.Instance.Check_Hu (req_card, req_cnt) == true) {
				ting_hu [ting_cnt++] = check_card_set [i];
			}
		}
		GameEntity[] t_disp_set = new GameEntity[50];
		int t_disp_cnt = 0;
		if (ting_cnt > 0) {
			// Old ting entities for this player are flagged first, so each rebuild leaves one new
			// set.
			foreach (var e in _context.GetEntities().Where(e=>e.hasType && e.type.value == ConstData.TYPE_TING && e.iD1.value == cur_player)) {
				e.isDestroyed = true;
			}
			foreach (var e in _context.GetEntities().Where(e=>e.hasType && e.type.value == ConstData.TYPE_TING_CARD && e.screenDir.value == cur_player)) {
				e.isDestroyed = true;
			}
			GameEntity t_entity;
			t_entity = _context.CreateEntity ();
			t_entity.AddID (ConstData.MSG_TING);
			t_entity.AddID1 (cur_player);
			t_entity.AddType (ConstData.TYPE_TING);
			t_entity.AddAsset ("msg");
			// More than get_ting_max tiles gives one TING_DISP_ALL entity. From 8 up to that
			// maximum, a TING_DISP_ALL+1 header and the first 6 tiles are shown with iD1 1 to 6.
			// With 1 to 7 tiles, each tile is shown with iD1 from 0; for example, 108 cards allow
			// up to 27.
			if (ting_cnt > get_ting_max ()) {
				GameEntity t_msg;
				t_msg = _context.CreateEntity ();
				t_msg.AddID (ConstData.TING_DISP_ALL);
				t_msg.AddID1 (0);
				t_msg.AddScreenDir (cur_player);
				t_msg.AddType (ConstData.TYPE_TING_CARD);
				t_msg.AddAsset ("Ting");
			} else if (ting_cnt > 7) {
				GameEntity t_msg;
				t_msg = _context.CreateEntity ();
				t_msg.AddID (ConstData.TING_DISP_ALL+1);
				t_msg.AddID1 (0);
				t_msg.AddScreenDir (cur_player);
				t_msg.AddType (ConstData.TYPE_TING_CARD);
				t_msg.AddAsset ("Ting");
				int t_msg_cnt = 6;
				for (i = 0; i < t_msg_cnt; i++) {
					t_msg = _context.CreateEntity ();
					t_msg.AddID (ting_hu [i]);
					t_msg.AddID1 (i + 1);
					t_msg.AddScreenDir (cur_player);
					t_msg.AddType (ConstData.TYPE_TING_CARD);
					t_msg.AddAsset ("Ting");
				}
			} else {
				GameEntity t_msg;
				for (i = 0; i < ting_cnt; i++) {
					t_msg = _context.CreateEntity ();
					t_msg.AddID (ting_hu [i]);
					t_msg.AddID1 (i);
					t_msg.AddScreenDir (cur_player);
					t_msg.AddType (ConstData.TYPE_TING_CARD);
					t_msg.AddAsset ("Ting");
				}
			}
			ParamService.Instance.Set_Ting_Dir (cur_player);
			// Forecast tiles that are winning tiles get open state 1; the rest are collected for
			// the gang check below.
			foreach (var e in _context.GetEntities().Where(e=>e.hasType&&e.type.value==ConstData.TYPE_CARD && e.cardOwner.value==ConstData.OWNER_FORECAST_PLAYER_1+cur_player)) {
				if (DataOperte.Instance.check_grp_exist (ting_hu, ting_cnt, e.iD.value) == true) {
					e.ReplaceOpenCardDisp (1);
				} else {
					t_disp_set[t_disp_cnt++] = e;
				}
			}
		} else {
			foreach (var e in _context.GetEntities().Where(e=>e.hasType && e.type.value == ConstData.TYPE_TING && e.iD1.value == cur_player)) {
				e.isDestroyed = true;
			}
			foreach (var e in _context.GetEntities().Where(e=>e.hasType && e.type.value == ConstData.TYPE_TING_CARD && e.screenDir.value == cur_player)) {
				e.isDestroyed = true;
			}
			ParamService.Instance.Clear_Ting_Dir (cur_player);
		}

		// If no forecast tile was collected, either because there is no ting or because every forecast
		// tile is a winning tile, all of the player's forecast tiles are checked for a gang instead.
		if (t_disp_cnt == 0) {
			foreach (var e in _context.GetEntities().Where(e=>e.hasType&&e.type.value==ConstData.TYPE_CARD && e.cardOwner.value==ConstData.OWNER_FORECAST_PLAYER_1+cur_player)) {
				t_disp_set[t_disp_cnt++] = e;
			}
		}
		// A gang result replaces the state set above with CLOSE_FRT_GANG.
		for (i = 0; i < t_disp_cnt; i++) {
			if (check_hand_gang (cur_player, t_disp_set [i].iD.value) == true) {
				t_disp_set [i].ReplaceOpenCardDisp (ConstData.CLOSE_FRT_GANG);
			} 
		}
		return ting_cnt;
	}

	/// <summary>
	/// Each listed card count maps to a quarter of itself, such as 108 to 27 and 72 to 18; any
	/// other count gives 30.
	/// </summary>
	int get_ting_max(){
		int res = 30;
		switch (ParamService.Instance.Get_Card_cnt ()) {
		case 108:
			res = 27;
			break;
		case 72:
			res = 18;
			break;
		case 84:
			res = 21;
			break;
		case 120:
			res = 30;
			break;
		case 104:
			res = 26;
			break;
		case 112:
			res = 28;
			break;
		case 100:
			res = 25;
			break;
		}
		return res;
	}

	/// <summary>
	/// True when the player's hand holds card at least three times, or when card is among the first
	/// t_e_cnt entries that get_reply_data leaves in t_card for the player's PENG cards with
	/// argument 2.
	/// </summary>
	bool check_hand_gang(int player,int card){
		int[] t_card = new int[50];
		int t_card_cnt = Get_Player_Hand (player, t_card);
		int i;
		int j = 0;
		j = 0;
		for (i = 0; i < t_card_cnt; i++) {
			if (t_card [i] == card) {
				j++;
			}
			// Returns at the third match; the hand is sorted, but the loop does not depend on
			// that.
			if (j >= 3) {
				return true;
			}
		}
		j = 0;
		// t_card is reused here, and the hand values are overwritten by the PENG card iDs.
		foreach(var e in _context.GetEntities().Where(e=>e.hasType &&e.type.value==ConstData.TYPE_CARD && e.cardOwner.value==ConstData.OWNER_P1_PENG+player)){
			t_card [j++] = e.iD.value;
		}
		int t_e_cnt = 0;
		t_e_cnt = DataOperateService.Instance.get_reply_data (t_card, j, 2);
		for (i = 0; i < t_e_cnt; i++) {
			if (t_card [i] == card) {
				return true;
			}
		}
		return false;
	}

}
