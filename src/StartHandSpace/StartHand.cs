/*
 * Base class for dealing start hands. Subclasses implement do_start_hand, and the helpers here
 * rearrange an array of desk cards indexed by draw slot, where null marks an empty slot.
 * set_context must run first, because get_zhu_screen_pos and Update_Rverse read the stored
 * context. Update_Rverse sets CardPosService's single-gang flag and Set_End_Color reads it, so
 * Update_Rverse must run before Set_End_Color.
 */
namespace StartHandSpace
{
    public abstract class StartHand
    {
        /// <summary>
        /// Set by set_context; null until then.
        /// </summary>
        private GameContext _context;
        public abstract void do_start_hand(GameEntity[] t_entity_set, int t_screen_dir, int t_dir_id);

        public GameContext get_context()
        {
            return _context;
        }

        public void set_context(GameContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Acts only on 13-card hands, on slots starting at off_set, which is players × 12.
        /// Entities change slots while each slot keeps its own screenDir and iD1, which the entity
        /// moved in receives. Jump values or player counts not handled below leave the array
        /// unchanged.
        /// </summary>
        public void Player_jump(GameEntity[] t_entity_set, int jump)
        {

            if (ParamService.Instance.Get_Hand_Zhang() != 13)
            {
                return;
            }
            

            GameEntity[] t_jump_entity = new GameEntity[5]; 
            int t_jump_ind = 0;

            int [] tscreen = new int[5];
            int [] tid1 = new int[5];

            int t_pl_cnt = Person23Service.Instance.Get_Player_Cnt();
            int off_set = t_pl_cnt * 12;

            // Rotates slots off_set+2 through off_set+players left by one. With 4 players (off_set
            // 48), slots 50, 51 and 52 receive the entities from 51, 52 and 50.
            if (jump == 1 && t_pl_cnt > 2)
            {
                 for(int i = 2; i < t_pl_cnt; i++)
                 {
                    t_jump_entity[t_jump_ind++] = t_entity_set[off_set + i + 1];
                 }
                 t_jump_entity[t_jump_ind++] = t_entity_set[off_set + 2];

                 // Every value is read before any entity is changed, so each slot's old screenDir
                 // and iD1 go to the entity that takes its place.
                 for(int n = 0; n < t_jump_ind; n++)
                 {
                     tscreen[n] = t_entity_set[off_set + n + 2].screenDir.value;
                     tid1[n] = t_entity_set[off_set + n + 2].iD1.value;
                 }

                 for(int n = 0; n < t_jump_ind; n++)
                 {
                     t_jump_entity[n].ReplaceScreenDir(tscreen[n]);
                     t_jump_entity[n].ReplaceID1(tid1[n]);
                 }

                
                 for(int n = 0; n < t_jump_ind; n++)
                 {
                    t_entity_set[off_set + 2 + n] = t_jump_entity[n];
                 }

                return;
            }
            // Rotates from one slot earlier. With 4 players, slots 49 to 52 receive the entities
            // from 50, 51, 52 and 49.
            if (jump == 2)
            {
                 for(int i = 1; i < t_pl_cnt; i++)
                 {
                    t_jump_entity[t_jump_ind++] = t_entity_set[off_set + i + 1];    
                }
                 t_jump_entity[t_jump_ind++] = t_entity_set[off_set + 1];    

                 for(int n = 0; n < t_jump_ind; n++)
                 {
                     tscreen[n] = t_entity_set[off_set + n + 1].screenDir.value;
                     tid1[n] = t_entity_set[off_set + n + 1].iD1.value;
                 }

                 for(int n = 0; n < t_jump_ind; n++)
                 {
                     t_jump_entity[n].ReplaceScreenDir(tscreen[n]);
                     t_jump_entity[n].ReplaceID1(tid1[n]);
                 }

                
                 for(int n = 0; n < t_jump_ind; n++)
                 {
                    t_entity_set[off_set + 1 + n] = t_jump_entity[n];
                 }
                 return;
            }
            
         
             if (jump == 0)
             {
                 // With two players (off_set 24), slots 26, 27 and 28 receive the entities from
                 // 28, 26 and 27, a right rotation.
                 if (t_pl_cnt == 2)
                 {
                    t_jump_entity[t_jump_ind++] = t_entity_set[off_set + 4];
                    for(int i = 0; i < t_pl_cnt; i++)
                    {
                        t_jump_entity[t_jump_ind++] = t_entity_set[off_set + 2 + i];    
                    }
                     for(int n = 0; n < t_jump_ind; n++)
                     {
                         tscreen[n] = t_entity_set[off_set + 2 + n].screenDir.value;
                         tid1[n] = t_entity_set[off_set + 2 + n].iD1.value;
                     }

                     for(int n = 0; n < t_jump_ind; n++)
                     {
                        t_jump_entity[n].ReplaceScreenDir(tscreen[n]);
                        t_jump_entity[n].ReplaceID1(tid1[n]);
                     }
                   
                     for(int n = 0; n < t_jump_ind; n++)
                     {
                        t_entity_set[off_set + 2 + n] = t_jump_entity[n];
                     }
                 }
                 else if (t_pl_cnt == 3)
                 {
                    // With three players (off_set 36), slots 39 and 40 swap entities.
                    t_jump_entity[t_jump_ind++] = t_entity_set[off_set + 4];
                    t_jump_entity[t_jump_ind++] = t_entity_set[off_set + 3];

                     for(int n = 0; n < t_jump_ind; n++)
                     {
                         tscreen[n] = t_entity_set[off_set + 3 + n].screenDir.value;
                         tid1[n] = t_entity_set[off_set + 3 + n].iD1.value;
                     }

                     for(int n = 0; n < t_jump_ind; n++)
                     {
                         t_jump_entity[n].ReplaceScreenDir(tscreen[n]);
                         t_jump_entity[n].ReplaceID1(tid1[n]);
                     }

                     for(int n = 0; n < t_jump_ind; n++)
                     {
                        t_entity_set[off_set + 3 + n] = t_jump_entity[n];
                     }
                 }

             }
        }

         /// <summary>
         /// Acts only when exactly one of Reverse_Zhua and Reverse_Touch is 1 and the other is 0.
         /// It refills slots from after_len to the end in back-to-front pair order, recomputes the
         /// touch start from slot after_len - 2, and writes the caller's screen and an even id1
         /// into slot after_len - 1. after_len must be at least 2 for these indices to stay in
         /// range.
         /// </summary>
         public void Update_Rverse(GameEntity[] t_entity_set, int screen, int id1)
         {
             
             if ((ParamService.Instance.Get_Reverse_Zhua() == 1 && 
                     ParamService.Instance.Get_Reverse_Touch() == 0) ||
                (ParamService.Instance.Get_Reverse_Zhua() == 0 && 
                     ParamService.Instance.Get_Reverse_Touch() == 1))
             {
                 int ll = t_entity_set.Length;
                 int t_pl_area_len = ll / 2;

                 int[] t_pos_set = new int[ll];
                
                 int i = 0; 
                 int ind = 0;
                
                 // Pairs are taken from the back, each in ascending order: 8 slots give 6, 7, 4,
                 // 5, 2, 3, 0, 1.
                 for (i=0; i < t_pl_area_len; i++)
                 {
                    t_pos_set[ind++] = ll - (2 * i + 2);
                    t_pos_set[ind++] = ll - (2 * i + 1);
                 }
                
                 int after_len = Person23Service.Instance.Get_Jump_After_Pos();
                 int after_len_index =  ll - after_len - 1;
                 // Cuts the list to ll - after_len entries, the last one being after_len itself
                 // when it is odd. E.g. with 8 slots and after_len 3, slots 3..7 receive the
                 // entities from 6,7,4,5,3.
                 if (after_len % 2 == 1)
                 {
                     t_pos_set[after_len_index] = after_len;
                 }
                 after_len_index++;
                
                 // With an even after_len no entry is replaced: 8 slots and after_len 2 copy the
                 // entities from 6, 7, 4, 5, 2, 3 into slots 2 to 7. Copying into a temporary
                 // array first matters because source and target slots overlap.
                 GameEntity[] temp_Entity_set = new GameEntity[after_len_index];

                 for (i=0; i < after_len_index; i++)
                 {
                     ind = t_pos_set[i];
                     temp_Entity_set[i] = t_entity_set[ind];
                 }

                 // The new touch start overrides the TouchPos the caller set.
                 int the_index = after_len - 2; 
                 int tmp_screen_dir = t_entity_set[the_index].screenDir.value;
                 int tmp_id_1 = t_entity_set[the_index].iD1.value;
                 
                 int id =  CardPosService.Instance.get_start_id_1(tmp_screen_dir, tmp_id_1);
                 _context.ReplaceTouchPos(id, -1); 

                 for (i=0; i < after_len_index; i++)
                 {   
                    t_entity_set[after_len + i] = temp_Entity_set[i];
                 }

                 // An odd after_len sets the flag that switches Set_End_Color to its shifted
                 // order.
                 if (after_len % 2 == 1)
                 {
                     CardPosService.Instance.set_single_gang(true);
                 }
                 
                 after_len--;
                 // Rounds id1 down to even, e.g. 5 becomes 4.
                 if (id1 % 2 == 1)
                 {
                     id1 = id1 - 1;
                 } 
                 t_entity_set[after_len].ReplaceScreenDir(screen);
                 t_entity_set[after_len].ReplaceID1(id1);
             }
         }
         
         /// <summary>
         /// Marks the first non-null slot, in an order that walks slot pairs from the back, with
         /// OpenCardDisp(3); if every slot is null, nothing is marked. Unless the single-gang flag
         /// is set, that order goes to FlowService.repair_flow, with a changed front when hua is
         /// enabled and bu_hua is 0.
         /// </summary>
         public void Set_End_Color(GameEntity[] t_entity_set, int t_zhu_screen_dir, int[] t_que_dir, int t_que_dir_cnt)
         {
             int e_len = t_entity_set.Length;
             int t_pl_area_len = e_len / 2;

             int[] t_color_tmp = new int[e_len];

             int ind = 0;
             // With the flag set, the pairs shift by one: for 8 slots the order is 7, 5, 6, 3, 4,
             // 1, 2, 0, and repair_flow is not called.
             if (CardPosService.Instance.get_single_gang())
             {
                t_pl_area_len--;
                t_color_tmp[ind++] = e_len - 1;
                for (int i=0; i < t_pl_area_len; i++)
                {
                    t_color_tmp[ind++] = e_len - (2 * i + 3);
                    t_color_tmp[ind++] = e_len - (2 * i + 2);
                }
                 t_color_tmp[ind++] = 0;

                 for (int c_ind = 0; c_ind < e_len; c_ind++)
                 {
                     ind = t_color_tmp[c_ind];
                     if (t_entity_set[ind] != null)
                     {
                        t_entity_set[ind].ReplaceOpenCardDisp(3);
                         break;
                     }
                 }
                 return;
                }
            
            
             // Same order as in Update_Rverse: 8 slots give 6, 7, 4, 5, 2, 3, 0, 1.
             for (int i=0; i < t_pl_area_len; i++)
             {
                 t_color_tmp[ind++] = e_len - (2 * i + 2);
                 t_color_tmp[ind++] = e_len - (2 * i + 1);
             }
             
             
             if (ParamService.Instance.check_hua_enable() && ParamService.Instance.get_bu_hua() == 0)
             {
                 for (int c_ind = 0; c_ind < e_len; c_ind++)
                 {
                     ind = t_color_tmp[c_ind];
                     if (t_entity_set[ind] != null)
                     {
                        t_entity_set[ind].ReplaceOpenCardDisp(3);
                         break;
                     }
                 }
                 // The front entries are replaced by the slots after the dealt hands, counting up
                 // from hand size × players + 1. For example, 13 cards, 4 players and 60 slots put
                 // 53 to 59 into entries 0 to 6.
                 int l_index = ParamService.Instance.Get_Hand_Zhang() *
                               Person23Service.Instance.Get_Player_Cnt();
                 l_index++;

                 int l_pos_ind = e_len - l_index;

                 for (int c_ind = 0; c_ind < l_pos_ind; c_ind++)
                 {
                     t_color_tmp[c_ind] = l_index++;
                 }

                 
                 FlowService.Instance.repair_flow(t_entity_set, t_color_tmp, e_len, 
                     t_zhu_screen_dir, t_que_dir, t_que_dir_cnt);
                 return;
             }
            
             // Here the mark is made after repair_flow, so it reads t_entity_set as repair_flow
             // leaves it.
             FlowService.Instance.repair_flow(t_entity_set, t_color_tmp, e_len, t_zhu_screen_dir, t_que_dir, t_que_dir_cnt);
             for (int c_ind = 0; c_ind < e_len; c_ind++)
             {
                 ind = t_color_tmp[c_ind];
                 if (t_entity_set[ind] != null)
                 {
                     t_entity_set[ind].ReplaceOpenCardDisp(3);
                     break;
                 }
             }
}
         
        /// <summary>
        /// Returns the iD of the first selected SELECT_ZHU entity that also has Position and ID, or
        /// 0 if none does.
        /// </summary>
        public int get_zhu_screen_pos()
        {
            int ret = 0;
            var t_e = _context.GetEntities();
            foreach (var e in System.Linq.Enumerable.Where(t_e, e => e.isSel && e.hasType && e.type.value == ConstData.TYPE_SELECT_ZHU))
            {
                if (e.hasPosition && e.hasID)
                {
                    ret = e.iD.value;
                     break;
                }
            }

            return ret;
        }

         
         /// <summary>
         /// Returns the first non-null slot from id up to card_cnt - 1 and stores the count of
         /// empty slots skipped in jump_cnt[0]. If all are empty it returns null with every slot
         /// counted, e.g. 3 for id 7 and card_cnt 10.
         /// </summary>
         public GameEntity Get_Hand(GameEntity[] t_entity_set, int id, int card_cnt, int[] jump_cnt)
         {
             int i;
             GameEntity t_ret = null;
             jump_cnt[0] = 0;
             for (i = id; i < card_cnt; i++)
             {
                 if (t_entity_set[i] != null)
                 {
                     t_ret = t_entity_set[i];
                     break;
                 }
                 jump_cnt[0]++;
             }

             return t_ret;
         }
         
        
        public int get_start(int t_screen_dir, int t_dir_id)
        {
            return CardPosService.Instance.get_start_id(t_screen_dir, t_dir_id);
        }


    }

}
