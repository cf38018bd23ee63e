/*
 * Reworks the dealt layout of a card entity array when ParamService enables it. repair_flow first
 * replays the deal to learn which array slots each seat receives. Every entity in those slots that
 * ParamService.check_is_hua accepts is then moved to its seat's OWNER_GAME_HUA_1 owner, and its
 * slot is refilled from the entities listed in idx through get_repair. ParamService.get_hua_type
 * selects one of three refill orders. All work is done by changing the passed entities and array;
 * the singleton keeps no state between calls.
 */
using UnityEngine;

public class FlowService {

    private static FlowService _instance;

    public static FlowService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new FlowService();
            }

            return _instance;
        }
    }

    /// <summary>
    /// t_entity_set is indexed by slot, card_cnt bounds the deal scan, idx lists the slots to draw
    /// refills from in draw order, and t_que_dir holds t_que_dir_cnt screen directions whose seats
    /// are skipped. When Get_Hand, the start_one pass or get_repair finds no entity, the method
    /// returns at once and keeps the changes made so far.
    /// </summary>
    public void repair_flow(GameEntity[] t_entity_set,int[] idx,int card_cnt,
        int t_zhu_screen_dir,int[] t_que_dir,int t_que_dir_cnt)
    {
        if (ParamService.Instance.check_hua_enable() == false) return;
        int c, e;

        // hand_data[p] collects, in deal order, the slots dealt to seat p, and hand_cnt[p] counts
        // them; seats are indexed by the values get_touch_sort returns.
        int[][] hand_data = new int[4][];      
        int[] hand_cnt = new int[4];

        // jump_cnt receives Get_Hand's results: [0] is how many null slots were skipped and [1] is
        // the slot found. player_dir lists the seats that are not skipped, in touch order, and
        // player_cnt counts them.
        int[] jump_cnt = new int[5];
        int[] player_dir = new int[4];

        int player_cnt = 0;
        int hand_recly = ParamService.Instance.Get_Hand_Recly();
        int dong_recly = ParamService.Instance.Get_Hand_Dong();

        int id = 0;
        int dir_owner = 0;
        int player = 0;

        //init a array for data.
        for (c = 0; c < 4; c++)
        {
            hand_data[c] = new int[20];
            hand_cnt[c] = 0;
        }

        // Replays the bulk deal: hand_recly rounds, each giving every seat in touch order
        // dong_recly cards. Null slots are skipped without using up a card, so id always points
        // just past the last dealt entity. Example: id 8 with slot 8 null and slot 9 filled gives
        // jump_cnt {1, 9}, records slot 9 and moves id to 10.
        for (c = 0; c < hand_recly; c++)
        {
            for (e = 0; e < 4; e++)
            {
                player = CardPosService.Instance.get_touch_sort(t_zhu_screen_dir)[e];
                dir_owner = CardPosService.Instance.Get_Screen_Dir(player);

                //ignore this grp
                if (DataOperateService.Instance.check_grp_exist(t_que_dir, t_que_dir_cnt, dir_owner) == true)
                    continue;

                for (int dong = 0; dong < dong_recly; dong++)
                {
                    var ef = Get_Hand(t_entity_set, id, card_cnt, jump_cnt);
                    if (ef == null)
                        return;

                    hand_data[player][hand_cnt[player]++] = jump_cnt[1];
                    id += jump_cnt[0] + 1;
                }
            }
        }

        // Deals start_one more cards per seat from consecutive slots; here a null slot is not
        // skipped but ends the method. This pass also fills player_dir, so player_dir[0] is the
        // first non-skipped seat in touch order.
        int start_one = ParamService.Instance.Get_Start_One();
        for (c = 0; c < 4; c++)
        {
            player = CardPosService.Instance.get_touch_sort(t_zhu_screen_dir)[c];
            dir_owner = CardPosService.Instance.Get_Screen_Dir(player);

            //ignore this grp
            if (DataOperateService.Instance.check_grp_exist(t_que_dir, t_que_dir_cnt, dir_owner) == true)
                continue;

            player_dir[player_cnt++] = player;

            //get this group 's card.
            for (e = 0; e < start_one; e++)
            {
                if (t_entity_set[id] == null)
                    return;
                hand_data[player][hand_cnt[player]++] = id;
                id++;
            }
        }

        //the first player one more card
        player = CardPosService.Instance.get_touch_sort(t_zhu_screen_dir)[0];
        // The seat first in touch order takes one extra slot, the one at id, and id is not
        // advanced past it.
        hand_data[player][hand_cnt[player]++] = id;

        // real_die is the position of that extra slot in the seat's list; the branches below treat
        // the entry at that position specially.
        int real_die = hand_cnt[player] - 1;//first player mo little is the live.
        // delta is the count of slots from id to card_cnt and bounds how many idx entries
        // get_repair may scan.
        int delta = card_cnt - id;

        int live_cnt = 0;
        // live_replace_id and player_skip keep the screenDir and iD1 of the hua entity at
        // real_die, so the entity drawn for that position can take them over.
        int live_replace_id = 0;
        int player_skip = 1;

        var hua_type = ParamService.Instance.get_hua_type();

        // Type 1 handles only player_dir[0]'s slots. Each hua entity there is moved to the seat's
        // hua owner and a refill is drawn; if it sits at real_die, its values are saved first,
        // before ReplaceID1 overwrites iD1. The refill takes over the slot, except at real_die:
        // that slot keeps the moved entity and the refill receives the saved screenDir and iD1
        // instead.
        if(hua_type == 1)
        {
            for (c = 0; c < hand_cnt[player_dir[0]]; c++)
            {
                player = hand_data[player_dir[0]][c];
                if(t_entity_set[player] == null)
                {
                    continue;
                }
                if(ParamService.Instance.check_is_hua(t_entity_set[player].iD.value)== false)
                {
                    continue;
                }

                live_cnt = EntityService.singleton.Get_Player_Hua_Cnt(player_dir[0]);
                if (c == real_die)
                {
                    live_replace_id = t_entity_set[player].screenDir.value;
                    player_skip =t_entity_set[player].iD1.value;
                }

                t_entity_set[player].ReplaceID1(live_cnt);
                t_entity_set[player].ReplaceCardOwner(ConstData.OWNER_GAME_HUA_1 + player_dir[0]);

                // This get_repair hands any hua entities it meets in idx straight to this seat and
                // returns only a non-hua entity, so the refill needs no further check.
                var er = get_repair(t_entity_set, idx,delta,player_dir[0]);                       
                if (er == null)
                    return;
                //replace the cur point which will be jianPai
                if (c == real_die)
                {
                    er.ReplaceScreenDir(live_replace_id);
                    er.ReplaceID1(player_skip);
                }
                else
                    t_entity_set[player] = er;
            }

            return;
        }

        // Type 0 does the same for every non-skipped seat in player_dir order, finishing each
        // seat's whole list before the next; the real_die case applies only to the first seat (c
        // == 0).
        if(hua_type == 0)
        {
            for (c = 0; c < player_cnt; c++)
            {
                for(e = 0;e < hand_cnt[player_dir[c]];e++)
                {
                    player = hand_data[player_dir[c]][e];
                    if (t_entity_set[player] == null)
                    {
                        continue;
                    }
                    if (ParamService.Instance.check_is_hua(t_entity_set[player].iD.value) == false)
                    {
                        continue;
                    }

                    //this one is the point which will be jianPai
                    if (c == 0 && e == real_die)
                    {
                        live_replace_id = t_entity_set[player].screenDir.value;
                        player_skip = t_entity_set[player].iD1.value;
                    }

                    live_cnt = EntityService.singleton.Get_Player_Hua_Cnt(player_dir[c]);
                    t_entity_set[player].ReplaceID1(live_cnt);
                    t_entity_set[player].ReplaceCardOwner(ConstData.OWNER_GAME_HUA_1 + player_dir[c]);

                    var er = get_repair(t_entity_set, idx, delta, player_dir[c]);
                    if (er == null)
                        return;

                    if (c == 0 && e == real_die)
                    {
                        er.ReplaceScreenDir(live_replace_id);
                        er.ReplaceID1(player_skip);
                    }
                    else
                        t_entity_set[player] = er;
                }//e
            }//c

            return;
        }

        // Any other type refills in turns. Each pass gives every pending hua entity one draw, seat
        // by seat, and a hua entity drawn as a refill stays pending for the next pass. is_hua[p]
        // counts seat p's pending entries, next_hua_pos[p] lists their slots, and hua_next_cnt is
        // the total still open.
        int[] is_hua = new int[4];
        int[] cur_hua_pos = new int[2];
        cur_hua_pos[0] = -1;
        int[][] next_hua_pos = new int[4][];

        int next_flag = 0;
        int i;
        int hua_next_cnt = 0;

        for (c = 0; c < player_cnt; c++)
        {
            is_hua[player_dir[c]] = 0;//not deal
            next_hua_pos[player_dir[c]] = new int[50];//i think 50 is enough
            i = 0;
            for (e = 0; e < hand_cnt[player_dir[c]]; e++)
            {
                player = hand_data[player_dir[c]][e];              
                if (t_entity_set[player] == null)
                    continue;
                if (ParamService.Instance.check_is_hua(t_entity_set[player].iD.value) == false)
                    continue;//only deal the long_live

                //flag
                if (c == 0 && e == real_die)
                {
                    // cur_hua_pos[0] records the slot at real_die only when it holds a hua entity;
                    // otherwise it stays -1.
                    cur_hua_pos[0] = player;
                }

                next_hua_pos[player_dir[c]][i++] = player;
                is_hua[player_dir[c]]++;
                hua_next_cnt++;
            }
        }

        //deal the hua in turn.
        int[] tmp_player = new int[2];

        while (hua_next_cnt > 0)
        {
            for (c = 0; c < player_cnt; c++)
            {
                for (e = 0; e < is_hua[player_dir[c]]; e++)
                {
                    player = next_hua_pos[player_dir[c]][e];
                    if (player < 0)
                    {
                        continue;//already deal
                    }

                    // The saved screenDir and iD1 are taken only on the first pass (next_flag 0),
                    // from the entity that was at real_die. On later passes that slot holds a
                    // drawn hua entity, whose values must not overwrite them.
                    if (c == 0 && cur_hua_pos[0] >= 0 && cur_hua_pos[0] == player
                        && next_flag == 0)
                    {
                        live_replace_id = t_entity_set[player].screenDir.value;
                        player_skip = t_entity_set[player].iD1.value;
                    }

                    //find in, deal
                    live_cnt = EntityService.singleton.Get_Player_Hua_Cnt(player_dir[c]);
                    t_entity_set[player].ReplaceID1(live_cnt);
                    t_entity_set[player].ReplaceCardOwner(ConstData.OWNER_GAME_HUA_1 + player_dir[c]);

                    tmp_player[0] = 0;//if we can't deal hua ,this set 1
                    // This overload takes the next entity from idx whatever it is, setting
                    // tmp_player[0] to 1 when it is hua and to 0 otherwise.
                    var er = get_repair(t_entity_set, idx, delta, player_dir[c], tmp_player);                   
                    if (er == null)
                        return;

                    // A hua refill is always placed in the slot, even at real_die, so the next
                    // pass moves it away in turn. Only a non-hua refill at real_die leaves the
                    // slot alone and gets the saved values.
                    if (c == 0 && cur_hua_pos[0] >= 0 && cur_hua_pos[0] == player
                        && tmp_player[0] == 0)
                    {
                        er.ReplaceScreenDir(live_replace_id);
                        er.ReplaceID1(player_skip);
                    }
                    else
                        t_entity_set[player] = er;

                    //deal this player 's hua finish,but we should
                    //make sure whether to deal the cur flag point,we should
                    //wait until the point get a er,set a next flag 
                    if(tmp_player[0] == 0)
                    {
                        // Marking the entry -1 takes it out of later passes, and the method ends
                        // when the last pending entry is settled. Example: with two pending
                        // entries whose first draws are hua and non-hua, pass one settles one
                        // entry and pass two draws again for the other.
                        next_hua_pos[player_dir[c]][e] = -1;
                        hua_next_cnt--;
                        if (hua_next_cnt == 0)
                        {
                            return;
                        }
                    }
                }
            }
            // next_flag counts completed passes; only whether it is nonzero is used.
            next_flag++;
        }
    }

    /// <summary>
    /// Returns the first non-null entity from slot id up to card_cnt - 1, or null if there is none.
    /// jump_cnt[0] ends as the number of null slots passed over. jump_cnt[1] ends as the slot
    /// found; if nothing is found it is the last slot scanned, or id when the range is empty.
    /// </summary>
    private GameEntity Get_Hand(GameEntity[] t_entity_set,int id,int card_cnt, int[] jump_cnt)
    {
        int c;
        GameEntity entity = null;

        jump_cnt[0] = 0;
        jump_cnt[1] = id;//if have problem
        for (c = id; c < card_cnt; c++)
        {
            jump_cnt[1] = c;
            if (t_entity_set[c] != null)
            {
                entity = t_entity_set[c];
                break;
            }
            jump_cnt[0]++;
        }

        return entity;
    }

    /// <summary>
    /// Scans idx[0..cnt-1], then removes and returns the first non-hua entity. Every hua entity met
    /// before it is given to player, with iD1 from Get_Player_Hua_Cnt and owner OWNER_GAME_HUA_1 +
    /// player, and also removed from the array. Taken slots become null, so repeated calls move on
    /// through idx even though each scan starts at idx[0]. Returns null when no non-hua entity
    /// remains within cnt entries.
    /// </summary>
    private GameEntity get_repair(GameEntity[] t_entity_set,
        int[] idx,int cnt,int player)
    {
        int c;
        GameEntity entity = null;
        int id = 0;

        for(c = 0;c < cnt;c++)
        {
            if(t_entity_set[idx[c]] != null)
            {
                if (ParamService.Instance.check_is_hua(t_entity_set[idx[c]].iD.value) == true)
                {
                    id = EntityService.singleton.Get_Player_Hua_Cnt(player);
                    t_entity_set[idx[c]].ReplaceID1(id);
                    t_entity_set[idx[c]].ReplaceCardOwner(ConstData.OWNER_GAME_HUA_1 + player);
                    t_entity_set[idx[c]] = null;
                }
                else
                {
                    entity = t_entity_set[idx[c]];
                    t_entity_set[idx[c]] = null;
                    break;
                }
            }
        }
        return entity;
    }

    /// <summary>
    /// Takes the first non-null entity in idx[0..cnt-1], removes it and reports through is_hua[0]
    /// whether check_is_hua accepts it. Returns null and leaves is_hua[0] unchanged when nothing
    /// remains.
    /// </summary>
    private GameEntity get_repair(GameEntity[] t_entity_set,
        int[] idx, int cnt, int player,int[] is_hua)
    {
        int c;
        GameEntity entity = null;

        for (c = 0; c < cnt; c++)
        {
            //find the really point to jianPai
            if (t_entity_set[idx[c]] != null)
            {
                if (ParamService.Instance.check_is_hua(t_entity_set[idx[c]].iD.value) == true)
                {
                    is_hua[0] = 1;
                }
                else
                {
                    is_hua[0] = 0;
                }
                entity = t_entity_set[idx[c]];
                t_entity_set[idx[c]] = null;
                break;
            }
        }
        return entity;
    }
}
