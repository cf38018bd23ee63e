/*
 * Prepares the deal for a mode where each seat's head block, the first 6 and last 6 cards of its
 * side, is split off and later laid back onto the desk after the chosen start. Seats are included
 * unless check_grp_exist excludes them. do_start_hand runs one step per call. The default branch
 * tags the head cards and renumbers the rest. HEAD2_START renumbers the desk cards through
 * update_desk_pos, then lays the head cards after the start through update_head_pos. HEAD2_WAIT
 * and do_start_hand_finish wait on card flags, and do_start_hand_finish then orders the desk into
 * the caller's array and deals. get_head2 and the deal loops visit seats in the same touch-sort
 * order (2 rounds of 6 per seat), and steps share state through marker entities in GameContext and
 * the head start kept in CardPosService.
 */
using System.Linq;

namespace StartHandSpace
{
    public class Head2Start : StartHand
    {
        /// <summary>
        /// Advances one step per call through HEAD2_START, HEAD2_WAIT and HEAD2_FINISH. Any
        /// other state splits the head blocks off the wall and enters HEAD2_POS. Each early return
        /// leaves the state unchanged, so the same step runs again on the next call.
        /// </summary>
        public override void do_start_hand(GameEntity[] t_entity_set, int t_screen_dir, int t_dir_id)
        {
            // Seat from which the touch-sort order starts, both when collecting head cards and
            // when dealing in do_start_hand_finish.
            int t_zhu_screen_dir = get_zhu_screen_pos();
            GameEntity t_select = null;
            GameContext _context = get_context();
            switch (_context.state.value)
            {
                case ConstData.GAME_STATE_HEAD2_START:
                    int head_start;
                    // In jump mode 3 the first pass only creates the EveryJump marker and hands
                    // over to HEAD2_EVERY_JUMP. The deal goes on when HEAD2_START is entered again
                    // with the marker present.
                    if (ParamService.Instance.Get_Jump() == 3)
                    {
                        foreach (GameEntity e in _context.GetEntities().Where(e => e.hasAsset && e.asset.value == "EveryJump"))
                        {
                            t_select = e;
                            break;
                        }
                        if (t_select == null)
                        {
                            t_select = _context.CreateEntity();
                            t_select.AddID(1);
                            t_select.AddAsset("EveryJump");
                            _context.ReplaceState(ConstData.GAME_STATE_HEAD2_EVERY_JUMP);
                            return;
                        }
                    }
                    // The array is sized to the full card count, which leaves room for the at most
                    // 2 x 4 x 6 = 48 head cards get_head2 writes.
                    GameEntity[] t_head = new GameEntity[ParamService.Instance.Get_Card_cnt()];
                    int t_head_len = get_head2(_context, t_zhu_screen_dir, t_head);
                    // A null slot means get_head2 found no card with that head owner and iD1, so
                    // nothing is moved and the step runs again on the next call.
                    if (t_head.Take(t_head_len).Any(h => h == null))
                    {
                        return;
                    }
                    // Only the first select_head2 marker found is destroyed; any others stay.
                    foreach (GameEntity e in _context.GetEntities().Where(e => e.hasAsset && e.asset.value == "select_head2"))
                    {
                        e.isDestroyed = true;
                        break;
                    }
                    if (ParamService.Instance.Get_Jump() == 3)
                    {
                        // In jump mode 3 the start side and id come from the first selected desk
                        // card instead of the arguments, and its selection is cleared.
                        foreach (GameEntity e in _context.GetEntities().Where(e => e.isSel && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_DESK))
                        {
                            t_screen_dir = e.screenDir.value;
                            t_dir_id = e.iD1.value;
                            e.isSel = false;
                            break;
                        }
                    }
                    // The order matters: update_head_pos gives the head cards the desk owner, so
                    // renumbering desk cards after it would also move the head cards it has just
                    // placed.
                    update_desk_pos(_context, t_screen_dir, t_dir_id);
                    head_start = update_head_pos(_context, t_zhu_screen_dir, t_screen_dir, t_dir_id);
                    // A negative value means a head card is still missing, so the state stays
                    // HEAD2_START and the step is retried.
                    if (head_start < 0)
                    {
                        return;
                    }
                    // do_start_hand_finish reads this value back through get_head2_start.
                    CardPosService.Instance.set_head2_start(head_start);
                    _context.ReplaceState(ConstData.GAME_STATE_HEAD2_WAIT);
                    break;
                case ConstData.GAME_STATE_HEAD2_WAIT:
                    // Waits while any selected card still has one of the head owners HEAD2_1 to
                    // HEAD2_4.
                    foreach (GameEntity e in _context.GetEntities().Where(e => e.isSel && e.type.value == ConstData.TYPE_CARD))
                    {
                        if (e.cardOwner.value >= ConstData.OWNER_GAME_DESK_HEAD2_1 && e.cardOwner.value <= ConstData.OWNER_GAME_DESK_HEAD2_4)
                        {
                            return;
                        }
                    }
                    _context.ReplaceState(ConstData.GAME_STATE_HEAD2_FINISH);
                    break;
                case ConstData.GAME_STATE_HEAD2_FINISH:
                    do_start_hand_finish(_context, t_entity_set, t_zhu_screen_dir);
                    break;
                default:
                    // The state changes first, and the split below runs in this same call.
                    _context.ReplaceState(ConstData.GAME_STATE_HEAD2_POS);
                    // Reused for every card: [0] receives the owner and [1] the new iD1 from
                    // get_head2_owner.
                    int[] owner = new int[2];
                    foreach (GameEntity e in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_DESK))
                    {
                        if (e.isSel)
                        {
                            e.isSel = false;
                        }
                        // Cards in the first or last 6 of their side move to a head owner; cards
                        // in the middle keep the desk owner.
                        if (get_head2_owner(e.screenDir.value, e.iD1.value, owner))
                        {
                            e.ReplaceCardOwner(owner[0]);
                        }
                        // iD1 is rewritten for every card, so middle cards shift down by 6 and
                        // head cards are numbered 0 to 11 under their head owner.
                        e.ReplaceID1(owner[1]);
                    }
                    // This marker is consumed in HEAD2_START.
                    t_select = _context.CreateEntity();
                    t_select.AddAsset("select_head2");
                    break;
            }
        }
        /// <summary>
        /// Finishes the deal once head placement has settled: it fills t_entity_set in draw order
        /// from the stored head start, reorders it, then gives each included seat 12 cards in two
        /// rounds of 6 plus Get_Start_One cards, and leaves touchPos.cur_pos on the next slot to
        /// draw.
        /// </summary>
        private void do_start_hand_finish(GameContext _context, GameEntity[] t_entity_set, int t_zhu_screen_dir)
        {
            GameEntity t_select = null;
            // Waits while any selected desk card still carries the isCardSort flag that
            // update_head_pos set.
            foreach (GameEntity e in _context.GetEntities().Where(e => e.isSel && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_DESK))
            {
                if (e.isCardSort)
                {
                    return;
                }
            }
            int t_jump = -1;
            if (ParamService.Instance.Get_Jump() == 3)
            {
                t_select = null;
                foreach (GameEntity e in _context.GetEntities().Where(e => e.hasAsset && e.asset.value == "EveryJump"))
                {
                    t_select = e;
                    break;
                }
                if (t_select == null)
                {
                    return;
                }
                // The jump value comes from the EveryJump marker's iD, which do_start_hand creates
                // with 1.
                t_jump = t_select.iD.value;
                t_select.isDestroyed = true;
            }
            if (t_jump < 0)
            {
                t_jump = ParamService.Instance.Get_Jump();
            }
            int start_id = CardPosService.Instance.get_head2_start();
            _context.ReplaceTouchPos(start_id, -1);
            int t_card_cnt = ParamService.Instance.Get_Card_cnt();
            int t_id = 0;
            int t_new = 0;
            // Each desk card goes to its offset from start_id; an offset at or past the card count
            // ends the method before anything is dealt.
            foreach (GameEntity e in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_DESK))
            {
                t_id = TouchSortService.Instance.get_start_id(e.iD1.value, e.screenDir.value, start_id, t_card_cnt);
                if (t_id >= t_card_cnt)
                {
                    return;
                }
                t_entity_set[t_id] = e;
                t_new++;
            }
            // From here t_new is the read position in t_entity_set.
            t_new = 0;
            int[] gang_info = new int[2];
            int que_dir = Person23Service.Instance.get_que_dir(gang_info);
            // With Reverse_Touch 0 Player_jump runs on the plain order and Update_Rverse returns
            // at once; with 1 Player_jump runs after the reorder.
            if (ParamService.Instance.Get_Reverse_Touch() == 0)
            {
                Player_jump(t_entity_set, t_jump);
            }
            CardPosService.Instance.set_single_gang(false);
            Update_Rverse(_context, t_entity_set, start_id);
            if (ParamService.Instance.Get_Reverse_Touch() == 1)
            {
                Player_jump(t_entity_set, t_jump);
            }
            // Runs after the reorder, so the end mark lands on the final order.
            Set_End_Color(t_entity_set);
            int[] idx = new int[2];
            int t_grp_cnt = 2;
            int t_start_cnt = 6;
            int t_move = 0;
            // Visits seats in the same order get_head2 collected them: 2 rounds, each seat in
            // touch-sort order, 6 cards per seat. With 4 included seats that is 48 Get_Hand calls.
            for (int i = 0; i < t_grp_cnt; ++i)
            {
                for (int j = 0; j < 4; j++)
                {
                    t_id = CardPosService.Instance.get_touch_sort(t_zhu_screen_dir)[j];
                    t_move = CardPosService.Instance.Get_Screen_Dir(t_id);
                    if (!DataOperateService.Instance.check_grp_exist(gang_info, que_dir, t_move))
                    {
                        for (int k = 0; k < t_start_cnt; k++)
                        {
                            Get_Hand(t_entity_set, t_new, t_card_cnt, idx).ReplaceCardOwner(ConstData.OWNER_GAME_PLAYER_1 + t_id);
                            // Get_Hand writes into idx[0], and the read position moves past that
                            // many extra slots plus the card taken; if idx[0] is 0 each time,
                            // t_new reaches 48 after the loops.
                            t_new += idx[0] + 1;
                        }
                    }
                }
            }
            int t_start_one = ParamService.Instance.Get_Start_One();
            // The last cards are taken straight from the array without Get_Hand; with t_start_one
            // 1 and 4 seats, t_new goes from 48 to 52.
            for (int j = 0; j < 4; j++)
            {
                t_id = CardPosService.Instance.get_touch_sort(t_zhu_screen_dir)[j];
                t_move = CardPosService.Instance.Get_Screen_Dir(t_id);
                if (!DataOperateService.Instance.check_grp_exist(gang_info, que_dir, t_move))
                {
                    for (int i = 0; i < t_start_one; i++)
                    {
                        t_entity_set[t_new++].ReplaceCardOwner(ConstData.OWNER_GAME_PLAYER_1 + t_id);
                    }
                }
            }
            // Leaves the draw position on the first slot not dealt.
            _context.touchPos.cur_pos = t_new;
        }

        /// <summary>
        /// Does nothing when Get_Reverse_Touch is 0. Otherwise it moves the cards read from the end
        /// of t_entity_set in pairs into the slots from the adjusted jump_after_pos to the end. It
        /// sets the touch position from the card two slots before, and it puts the head start's
        /// side and even-rounded id on the slot just before.
        /// </summary>
        private void Update_Rverse(GameContext _context, GameEntity[] t_entity_set, int head_start)
        {
            if (ParamService.Instance.Get_Reverse_Touch() == 0)
            {
                return;
            }
            int len = t_entity_set.Length;
            int len_2 = len / 2;
            int[] id = new int[len];
            int j = 0;
            int index = 0;
            // Pair order from the end: for length 8 the table is 6,7,4,5,2,3,0,1.
            for (j = 0; j < len_2; j++)
            {
                id[index++] = len - (2 * j + 2);
                id[index++] = len - (2 * j + 1);
            }
            int jump_after_pos = Person23Service.Instance.Get_Jump_After_Pos();
            jump_after_pos -= 3;
            // t_after_card counts the pair slots that move, plus the slot at jump_after_pos,
            // appended after them when it is odd. With length 8 and an adjusted jump_after_pos of
            // 3, that is slots 6,7,4,5 then 3, five in all.
            int t_after_card = len - (jump_after_pos + 1);
            if ((jump_after_pos % 2) == 1)
            {
                id[t_after_card] = jump_after_pos;
            }
            // In both parities t_after_card now equals len minus jump_after_pos, so the write loop
            // fills slots jump_after_pos to len-1 exactly. With an even value, for example 4 at
            // length 8, id[3] keeps 5 from the pair table and slots 6,7,4,5 go to 4..7.
            t_after_card++;
            GameEntity[] entity = new GameEntity[t_after_card];
            for (j = 0; j < t_after_card; j++)
            {
                index = id[j];
                entity[j] = t_entity_set[index];
            }
            // The copy loop never writes below jump_after_pos, so this card is read from the
            // unmoved part; the index is valid only when the adjusted jump_after_pos is at least
            // 2.
            int first_head_id = jump_after_pos - 2;
            int head_screen = t_entity_set[first_head_id].screenDir.value;
            int head_id = t_entity_set[first_head_id].iD1.value;
            int new_head_id = CardPosService.Instance.get_start_id_1(head_screen, head_id);
            _context.ReplaceTouchPos(new_head_id, -1);
            for (j = 0; j < t_after_card; j++)
            {
                t_entity_set[jump_after_pos + j] = entity[j];
            }
            if ((jump_after_pos % 2) == 1)
            {
                CardPosService.Instance.set_single_gang(true);
            }
            jump_after_pos--;
            // After the decrement this targets the slot just before the moved block. An odd id
            // from get_start_screen_id is rounded down, so 7 becomes 6.
            int[] new_head_pos = CardPosService.Instance.get_start_screen_id(head_start);
            if (new_head_pos[1] % 2 == 1)
            {
                new_head_pos[1]--;
            }
            t_entity_set[jump_after_pos].ReplaceScreenDir(new_head_pos[0]);
            t_entity_set[jump_after_pos].ReplaceID1(new_head_pos[1]);
        }
        /// <summary>
        /// Walks the same from-the-end pair order and gives only the first non-null card
        /// CLOSE_DESK_END; for length 8 with slot 6 empty, slot 7 is marked.
        /// </summary>
        private void Set_End_Color(GameEntity[] t_entity_set)
        {
            int len = t_entity_set.Length;
            int len_2 = len / 2;
            int[] id = new int[len];
            int j = 0;
            int index = 0;
            for (j = 0; j < len_2; j++)
            {
                id[index++] = len - (2 * j + 2);
                id[index++] = len - (2 * j + 1);
            }
            for (j = 0; j < len; j++)
            {
                index = id[j];
                if (t_entity_set[index] != null)
                {
                    t_entity_set[index].ReplaceOpenCardDisp(ConstData.CLOSE_DESK_END);
                    return;
                }
            }
        }
        /// <summary>
        /// Classifies one desk card by the side Get_Screen_Dir maps it to and that side's card
        /// count. With a count of 34, id1 3 goes to the head owner as 3, id1 20 keeps the desk
        /// owner as 14 and returns false, and id1 31 goes to the head owner as 31 - 28 + 6 = 9.
        /// Only the middle range returns false.
        /// </summary>
        private bool get_head2_owner(int screen, int id1, int[] pos)
        {
            int t_screen = CardPosService.Instance.Get_Screen_Dir(screen);
            ParamService.TDirCardCnt dir_cnt = ParamService.Instance.Get_Dir_cnt();
            int t_east = dir_cnt.EastCnt;
            int t_south = dir_cnt.SouthCnt;
            int t_west = dir_cnt.WestCnt;
            int t_north = dir_cnt.NorthCnt;
            bool ret_val = true;
            switch (t_screen)
            {
                case ConstData.DIR_EAST:
                    if (id1 < 6)
                    {
                        pos[1] = id1;
                        pos[0] = ConstData.OWNER_GAME_DESK_HEAD2_1 + screen; // gp
                    }
                    else if (id1 < (t_east - 6))
                    {
                        pos[1] = id1 - 6;
                        pos[0] = screen;
                        ret_val = false;
                    }
                    else
                    {
                        pos[1] = id1 - (t_east - 6) + 6;
                        pos[0] = ConstData.OWNER_GAME_DESK_HEAD2_1 + screen; // gp
                    }
                    break;
                case ConstData.DIR_SOURTH:
                    if (id1 < 6)
                    {
                        pos[1] = id1;
                        pos[0] = ConstData.OWNER_GAME_DESK_HEAD2_1 + screen; // gp
                    }
                    else if (id1 < (t_south - 6))
                    {
                        pos[1] = id1 - 6;
                        pos[0] = screen;
                        ret_val = false;
                    }
                    else
                    {
                        pos[1] = id1 - (t_south - 6) + 6;
                        pos[0] = ConstData.OWNER_GAME_DESK_HEAD2_1 + screen; // gp
                    }
                    break;
                case ConstData.DIR_WEST:
                    if (id1 < 6)
                    {
                        pos[1] = id1;
                        pos[0] = ConstData.OWNER_GAME_DESK_HEAD2_1 + screen; // gp
                    }
                    else if (id1 < (t_west - 6))
                    {
                        pos[1] = id1 - 6;
                        pos[0] = screen;
                        ret_val = false;
                    }
                    else
                    {
                        pos[1] = id1 - (t_west - 6) + 6;
                        pos[0] = ConstData.OWNER_GAME_DESK_HEAD2_1 + screen; // gp
                    }
                    break;
                case ConstData.DIR_NORTH:
                    if (id1 < 6)
                    {
                        pos[1] = id1;
                        pos[0] = ConstData.OWNER_GAME_DESK_HEAD2_1 + screen; // gp
                    }
                    else if (id1 < (t_north - 6))
                    {
                        pos[1] = id1 - 6;
                        pos[0] = screen;
                        ret_val = false;
                    }
                    else
                    {
                        pos[1] = id1 - (t_north - 6) + 6;
                        pos[0] = ConstData.OWNER_GAME_DESK_HEAD2_1 + screen; // gp
                    }
                    break;
            }
            return ret_val;
        }
        /// <summary>
        /// Renumbers every desk-owned card by its distance back from the start. Within that
        /// distance, cards count down from start+6 on the start side; beyond it, they count down
        /// from the top of each following side in get_dir_cnt order.
        /// </summary>
        private void update_desk_pos(GameContext _context, int t_screen_dir, int t_dir_id)
        {
            int start_id1 = t_dir_id;
            // An even start id is rounded up to odd: 4 becomes 5, and 5 stays 5.
            if ((t_dir_id % 2) == 0)
            {
                start_id1++;
            }
            int update_start_id1 = start_id1 + 6;
            int start_dir_idx = get_head2_idx(t_screen_dir, start_id1);
            int[] t_dir_cnt = new int[4];
            int[] dir_id = new int[4];
            int t_screen_cnt = get_dir_cnt(t_screen_dir, t_dir_cnt, dir_id);

            int[] pos = new int[2];
            foreach (GameEntity e in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_DESK))
            {
                get_pos(t_screen_dir, start_dir_idx, update_start_id1, e.screenDir.value, e.iD1.value, pos, t_dir_cnt, dir_id, t_screen_cnt);
                e.ReplaceScreenDir(pos[0]);
                e.ReplaceID1(pos[1]);
            }
        }
        /// <summary>
        /// Lays the head cards back on the desk after the start, walking forward across sides in
        /// get_head2_dir_cnt order. It sets isCardSort on each card and returns the draw id of the
        /// first head card, or -1 while any head card is missing.
        /// </summary>
        private int update_head_pos(GameContext _context, int t_zhu_screen_dir, int t_screen_dir, int t_dir_id)
        {
            int start_id1 = t_dir_id;
            if ((t_dir_id % 2) == 0)
            {
                start_id1++;
            }
            // Head cards begin one past start+6, the highest id update_desk_pos gives on the start
            // side; t_dir_id 4 gives 5 and then 12.
            start_id1 += 7;
            GameEntity[] head = new GameEntity[ParamService.Instance.Get_Card_cnt()];
            int head_len = get_head2(_context, t_zhu_screen_dir, head);
            for (int i = 0; i < head_len; ++i)
            {
                if (head[i] == null)
                {
                    return -1;
                }
            }
            int[] t_dir_cnt = new int[4];
            int[] dir_id = new int[4];
            get_head2_dir_cnt(t_screen_dir, t_dir_cnt, dir_id);
            int index = 0;
            int head_screen = 0;
            int head_id = 0;
            int ret_val = 0;
            // Cards are placed last to first, so the last collected card gets the lowest id. With
            // a side count of 34 and a start of 12, 22 cards fill ids 12 to 33 and the rest
            // continue from 0 on the next side.
            for (int i = head_len - 1; i >= 0; --i)
            {
                if (start_id1 < t_dir_cnt[index])
                {
                    head[i].ReplaceCardOwner(ConstData.OWNER_GAME_DESK);
                    head[i].ReplaceScreenDir(CardPosService.Instance.Get_Dir_Screen(dir_id[index]));
                    head[i].ReplaceID1(start_id1);
                    head[i].isCardSort = true;
                    start_id1++;
                }
                else
                {
                    start_id1 = 0;
                    index++;
                    head[i].ReplaceCardOwner(ConstData.OWNER_GAME_DESK);
                    head[i].ReplaceScreenDir(CardPosService.Instance.Get_Dir_Screen(dir_id[index]));
                    head[i].ReplaceID1(start_id1);
                    head[i].isCardSort = true;
                    start_id1++;
                }
                // The first head card is placed last, and its position gives the value returned
                // through get_start_id.
                if (i == 0)
                {
                    head_screen = head[i].screenDir.value;
                    head_id = head[i].iD1.value;
                    ret_val = head[i].iD.value;
                }
            }
            return CardPosService.Instance.get_start_id(head_screen, head_id);
        }
        /// <summary>
        /// Maps a side and id to one running index in which each side contributes its count minus
        /// 12, floored at 0, in east, south, west, north order. With counts of 34, south id 5 gives
        /// 5 + 22 = 27.
        /// </summary>
        private int get_head2_idx(int t_screen_dir, int start_id1)
        {
            int t_screen = CardPosService.Instance.Get_Screen_Dir(t_screen_dir);
            ParamService.TDirCardCnt dir_cnt = ParamService.Instance.Get_Dir_cnt();
            int[] cur_cnt = new int[4];
            cur_cnt[0] = dir_cnt.EastCnt - 12;
            cur_cnt[1] = dir_cnt.SouthCnt - 12;
            cur_cnt[2] = dir_cnt.WestCnt - 12;
            cur_cnt[3] = dir_cnt.NorthCnt - 12;
            for (int i = 0; i < 4; ++i)
            {
                if (cur_cnt[i] < 0)
                {
                    cur_cnt[i] = 0;
                }
            }
            int ret_val = start_id1;
            switch (t_screen)
            {
                case ConstData.DIR_EAST:
                    ret_val = start_id1;
                    break;
                case ConstData.DIR_SOURTH:
                    ret_val = start_id1 + cur_cnt[0];
                    break;
                case ConstData.DIR_WEST:
                    ret_val = start_id1 + cur_cnt[0] + cur_cnt[1];
                    break;
                case ConstData.DIR_NORTH:
                    ret_val = start_id1 + cur_cnt[0] + cur_cnt[1] + cur_cnt[2];
                    break;
            }
            return ret_val;
        }
        /// <summary>
        /// Lists the non-empty sides with their full counts, starting at the start side and
        /// stepping down through direction values with a wrap from 0 to 3, and returns how many
        /// were listed.
        /// </summary>
        private int get_dir_cnt(int t_screen_dir, int[] dir_cnt, int[] dir_id)
        {
            int t_screen = CardPosService.Instance.Get_Screen_Dir(t_screen_dir);
            ParamService.TDirCardCnt dir_cnt_val = ParamService.Instance.Get_Dir_cnt();
            int[] cur_cnt = new int[4];
            cur_cnt[0] = dir_cnt_val.EastCnt;
            cur_cnt[1] = dir_cnt_val.SouthCnt;
            cur_cnt[2] = dir_cnt_val.WestCnt;
            cur_cnt[3] = dir_cnt_val.NorthCnt;
            for (int i = 0; i < 4; ++i)
            {
                if (cur_cnt[i] < 0)
                {
                    cur_cnt[i] = 0;
                }
            }
            int index = 0;
            for (int i = 0; i < 4; ++i)
            {
                switch (t_screen)
                {
                    case ConstData.DIR_EAST:
                        if (cur_cnt[0] != 0)
                        {
                            dir_cnt[index] = cur_cnt[0];
                            dir_id[index] = ConstData.DIR_EAST;
                            index++;
                        }
                        break;
                    case ConstData.DIR_SOURTH:
                        if (cur_cnt[1] != 0)
                        {
                            dir_cnt[index] = cur_cnt[1];
                            dir_id[index] = ConstData.DIR_SOURTH;
                            index++;
                        }
                        break;
                    case ConstData.DIR_WEST:
                        if (cur_cnt[2] != 0)
                        {
                            dir_cnt[index] = cur_cnt[2];
                            dir_id[index] = ConstData.DIR_WEST;
                            index++;
                        }
                        break;
                    case ConstData.DIR_NORTH:
                        if (cur_cnt[3] != 0)
                        {
                            dir_cnt[index] = cur_cnt[3];
                            dir_id[index] = ConstData.DIR_NORTH;
                            index++;
                        }
                        break;
                }
                t_screen--;
                if (t_screen < 0)
                {
                    t_screen = 3;
                }
            }
            return index;
        }
        /// <summary>
        /// Computes how far a card lies back from the start on the running index; when it lies
        /// ahead, the distance wraps over the card count less 12 per player. With 136 cards and 4
        /// players, start 10 and card 20 give 88 - 20 + 10 = 78. Cards within update_start_id1 stay
        /// on the start side at update_start_id1 minus the distance, so 11 and 3 give 8. Larger
        /// distances are walked across the later sides in dir_cnt, counting down from each side's
        /// count.
        /// </summary>
        private void get_pos(int start_screen, int start_idx, int update_start_id1, int e_screen, int e_id1, int[] pos, int[] dir_cnt, int[] dir_id, int t_dir_cnt)
        {
            int my_idx = get_head2_idx(e_screen, e_id1);
            int update_my_idx;
            if (start_idx >= my_idx)
            {
                update_my_idx = start_idx - my_idx;
            }
            else
            {
                int t_card_cnt = ParamService.Instance.Get_Card_cnt();
                int t_head2_cnt = Person23Service.Instance.Get_Player_Cnt() * 12;
                update_my_idx = t_card_cnt - t_head2_cnt - my_idx + start_idx;
            }
            int last_idx = t_dir_cnt - 1;
            if (update_my_idx <= update_start_id1)
            {
                pos[0] = start_screen;
                pos[1] = update_start_id1 - update_my_idx;
            }
            else
            {
                update_my_idx -= update_start_id1;
                for (int i = 0; i < last_idx; ++i)
                {
                    if (update_my_idx <= dir_cnt[i + 1])
                    {
                        pos[1] = dir_cnt[i + 1] - update_my_idx;
                        pos[0] = CardPosService.Instance.Get_Dir_Screen(dir_id[i + 1]);
                        return;
                    }
                    update_my_idx -= dir_cnt[i + 1];
                }
            }
        }
        /// <summary>
        /// Same listing as get_dir_cnt but stepping up through direction values, which is the
        /// direction update_head_pos fills head cards in.
        /// </summary>
        private int get_head2_dir_cnt(int t_screen_dir, int[] dir_cnt, int[] dir_id)
        {
            int t_screen = CardPosService.Instance.Get_Screen_Dir(t_screen_dir);
            ParamService.TDirCardCnt cur_json = ParamService.Instance.Get_Dir_cnt();
            int[] cur_cnt = new int[4];
            cur_cnt[0] = cur_json.EastCnt;
            cur_cnt[1] = cur_json.SouthCnt;
            cur_cnt[2] = cur_json.WestCnt;
            cur_cnt[3] = cur_json.NorthCnt;
            for (int i = 0; i < 4; ++i)
            {
                if (cur_cnt[i] < 0)
                {
                    cur_cnt[i] = 0;
                }
            }
            int index = 0;
            for (int i = 0; i < 4; ++i)
            {
                switch (t_screen)
                {
                    case ConstData.DIR_EAST:
                        if (cur_cnt[0] != 0)
                        {
                            dir_cnt[index] = cur_cnt[0];
                            dir_id[index] = ConstData.DIR_EAST;
                            index++;
                        }
                        break;
                    case ConstData.DIR_SOURTH:
                        if (cur_cnt[1] != 0)
                        {
                            dir_cnt[index] = cur_cnt[1];
                            dir_id[index] = ConstData.DIR_SOURTH;
                            index++;
                        }
                        break;
                    case ConstData.DIR_WEST:
                        if (cur_cnt[2] != 0)
                        {
                            dir_cnt[index] = cur_cnt[2];
                            dir_id[index] = ConstData.DIR_WEST;
                            index++;
                        }
                        break;
                    case ConstData.DIR_NORTH:
                        if (cur_cnt[3] != 0)
                        {
                            dir_cnt[index] = cur_cnt[3];
                            dir_id[index] = ConstData.DIR_NORTH;
                            index++;
                        }
                        break;
                }
                t_screen++;
                if (t_screen >= 4)
                {
                    t_screen = 0;
                }
            }
            return index;
        }
        /// <summary>
        /// Collects head cards in deal order: round 0 takes iD1 0 to 5 and round 1 takes 6 to 11 of
        /// each included seat's head owner. It returns the number of slots written; missing cards
        /// leave null entries.
        /// </summary>
        private int get_head2(GameContext _context, int t_zhu_screen_dir, GameEntity[] t_head)
        {
            int[] gang_info = new int[2];
            int que_dir = Person23Service.Instance.get_que_dir(gang_info);
            int i, j, k, index, t_start_pos, t_cur_pos;
            index = 0;
            for (i = 0; i < 2; ++i)
            {
                for (j = 0; j < 4; j++)
                {
                    t_start_pos = CardPosService.Instance.get_touch_sort(t_zhu_screen_dir)[j];
                    t_cur_pos = CardPosService.Instance.Get_Screen_Dir(t_start_pos);
                    if (!DataOperateService.Instance.check_grp_exist(gang_info, que_dir, t_cur_pos))
                    {
                        for (k = 0; k < 6; k++)
                        {
                            t_head[index++] = get_head2_entity(_context, i, k, t_start_pos);
                        }
                    }
                }
            }
            return index;
        }
        /// <summary>
        /// Linear scan for the card under head owner HEAD2_1 + player whose iD1 is rely*6 + idx;
        /// returns null when none matches.
        /// </summary>
        private GameEntity get_head2_entity(GameContext _context, int rely, int idx, int player)
        {
            foreach (GameEntity e in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_DESK_HEAD2_1 + player))
            {
                if (((rely * 6) + idx) == e.iD1.value)
                {
                    return e;
                }
            }
            return null;
        }
    }
}
