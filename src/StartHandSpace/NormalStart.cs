/*
 * Sorts every desk-owned card into a slot of t_entity_set by its start id, then runs the shared
 * reordering helpers. It then deals to each seat whose screen direction is not in t_que_dir: a
 * fixed number of cards per round for repeat_cnt rounds, then one_cnt more each. c_ind walks the
 * slots from 0, and its final value is kept in the touch position.
 */
namespace StartHandSpace
{
    public class NormalStart : StartHand
    {
        public override void do_start_hand(GameEntity[] t_entity_set, 
            int t_screen_dir, int t_dir_id)
        {
            
            GameContext context = get_context();
            int i, j, m, t;
            int c_ind = 0;
            int card_cnt = ParamService.Instance.Get_Card_cnt();
            int e_id = get_start(t_screen_dir, t_dir_id);
            
            // Sets the shared TouchPos to this start id with -1; Update_Rverse may replace it
            // again.
            context.ReplaceTouchPos(e_id, -1);
            
            foreach (var e in System.Linq.Enumerable.Where(context.GetEntities(),
                e => e.hasType && e.type.value == ConstData.TYPE_CARD && 
                e.cardOwner.value == ConstData.OWNER_GAME_DESK))
            {
                t = TouchSortService.Instance.get_start_id(e.iD1.value, e.screenDir.value, e_id, card_cnt);
                // A slot at or past card_cnt ends the whole deal at once, before any owner has
                // changed.
                if (t >= card_cnt)
                {
                    return;
                }
                
                t_entity_set[t] = e;
                c_ind++;
            }
            
            
           c_ind = 0;
           int [] t_que_dir = new int[2];
           int t_que_dir_cnt = Person23Service.Instance.get_que_dir(t_que_dir);

            
            int t_zhu_screen_dir = get_zhu_screen_pos();
           
            int jump = ParamService.Instance.Get_Jump();
               
            Player_jump(t_entity_set, jump);

            // Cleared before Update_Rverse, which may set it, so Set_End_Color sees only this
            // deal's value.
            CardPosService.Instance.set_single_gang(false);

            Update_Rverse(t_entity_set, t_screen_dir, t_dir_id);
            Set_End_Color(t_entity_set, t_zhu_screen_dir, t_que_dir, t_que_dir_cnt);
            
            int [] jump_cnt = new int[2];
            
            int repeat_cnt = ParamService.Instance.Get_Hand_Recly();
            int otherCnt = ParamService.Instance.Get_Hand_Dong();
            int o_cnt = 0;
            

            // With 3 rounds of 4 cards and no seat skipped, four seats take 48 cards here, so
            // c_ind ends at 48 if no slot was empty.
            for (j=0; j < repeat_cnt; j++)
            {
                for (i=0; i < 4; i++)
                {
                    t = CardPosService.Instance.get_touch_sort(t_zhu_screen_dir)[i];
                    o_cnt = CardPosService.Instance.Get_Screen_Dir(t);
                    if (DataOperateService.Instance.check_grp_exist(t_que_dir, t_que_dir_cnt, o_cnt) == false)
                    {
                        for (m=0; m < otherCnt; m++)
                        {
                            // Get_Hand skips empty slots and reports how many in jump_cnt[0], and
                            // c_ind moves past them and the dealt card. For example, from 10 with
                            // slots 10 and 11 empty, slot 12 is dealt and c_ind becomes 13.
                            GameEntity e = Get_Hand(t_entity_set, c_ind, card_cnt, jump_cnt);
                            if (e == null)
                            {
                                return;
                            }
                            
                            e.ReplaceCardOwner(ConstData.OWNER_GAME_PLAYER_1 + t);
                            c_ind += jump_cnt[0] + 1;
                        }
                    }
                }
            }
            int one_cnt = ParamService.Instance.Get_Start_One();
            
            for (i=0; i < 4; i++)
            {
                t = CardPosService.Instance.get_touch_sort(t_zhu_screen_dir)[i];
                o_cnt = CardPosService.Instance.Get_Screen_Dir(t);
                if (DataOperateService.Instance.check_grp_exist(t_que_dir, t_que_dir_cnt, o_cnt) == false)
                {
                    for (j=0; j < one_cnt; j++)
                    {
                        // Unlike the rounds above, these cards come from consecutive slots, and
                        // any empty slot stops the deal.
                        if (t_entity_set[c_ind] == null)
                        {
                            return;
                        }
                        t_entity_set[c_ind++].ReplaceCardOwner(ConstData.OWNER_GAME_PLAYER_1 + t);
                    }
                }
            }

            // Writes the field in place instead of calling ReplaceTouchPos, leaving c_ind as the
            // next undealt slot.
            context.touchPos.cur_pos = c_ind;
            
        }
    }
}
