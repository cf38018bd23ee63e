/*
 * Drives a start of hand that proceeds through touched desk tiles. A call in an unhandled state
 * zeroes the deal counters and enters GAME_STATE_ANY_ZHUA. In states 68 and 69 each touched desk
 * pair is either dealt whole by do_any_zhua or, once the state is GAME_STATE_ANY_ZHUA_FINISH, used
 * by do_any_jump_1 as the anchor from which the remaining desk tiles are renumbered, reordered by
 * the jump and marked, with one flagged tile going to each player. In state 83 player cards are
 * re-owned and sorting starts, but only once no card has isCardSort set.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace StartHandSpace
{
    public class AnyStart : StartHand
    {    
        /// <summary>
        /// Moves the tile in slot first to slot last and the tiles after it down by one. Each
        /// position stays with its slot, so every moved tile takes the position of the slot it
        /// lands in.
        /// </summary>
        private void Rotate_Slots(GameEntity[] t_entity_set, int first, int last)
        {
            // The tile in slot first and its position are held aside while later tiles shift down
            // into the freed slots.
            GameEntity tmp_entity = t_entity_set[first];
            int tmp_screen = tmp_entity.screenDir.value;
            int tmp_id = tmp_entity.iD1.value;
            // Example with first 1, last 3, and tiles A, B, C at positions p1, p2, p3: B moves to
            // slot 1 with p1, C moves to slot 2 with p2, and A ends in slot 3 with p3. When first
            // equals last, the loop is skipped and the tile keeps its own position.
            for (int i = first; i < last; i++)
            {
                // The next slot's position is read before it is overwritten, so it can be handed
                // to the following tile or, after the last step, to the held tile.
                int next_screen = t_entity_set[i + 1].screenDir.value;
                int next_id = t_entity_set[i + 1].iD1.value;
                t_entity_set[i + 1].ReplaceScreenDir(tmp_screen);
                t_entity_set[i + 1].ReplaceID1(tmp_id);
                tmp_screen = next_screen;
                tmp_id = next_id;
                t_entity_set[i] = t_entity_set[i + 1];
            }

            tmp_entity.ReplaceScreenDir(tmp_screen);
            tmp_entity.ReplaceID1(tmp_id);
            t_entity_set[last] = tmp_entity;
        }

        /// <summary>
        /// Reorders the start tiles in t_entity_set by the jump value while each slot keeps its
        /// position, so only which tile sits in which slot changes. Jump values other than 0, 1 and
        /// 2, or a player count that no branch matches, leave the set as it is.
        /// </summary>
        public void Player_jump(GameEntity[] t_entity_set, int jump)
        {
            int i;
            int player_cnt = Person23Service.Instance.Get_Player_Cnt();
            // With two or fewer players, jump 1 matches no branch and nothing moves.
            if ((jump == 1) && (player_cnt > 2))
            {
                // Jump 1 takes slot 2 out of the order and shifts slots 3 to player_cnt down by
                // one. The removed tile is put back at player_cnt, and each tile takes the
                // position of the slot it lands in.
                Rotate_Slots(t_entity_set, 2, player_cnt);
                return;
            }

            if (jump == 2)
            {
                // Jump 2 rotates slots 1 to player_cnt, so the slot-1 tile ends at player_cnt.
                // With two players this amounts to a swap of slots 1 and 2, with positions kept.
                Rotate_Slots(t_entity_set, 1, player_cnt);
                return;
            }

            if (jump == 0)
            {
                // Jump 0 touches slots 2 to 4, so t_entity_set needs at least five entries. The
                // five-entry buffers leave room beyond the three tiles used.
                GameEntity[] start_entity = new GameEntity[5];
                int start_cnt = 0;
                int[] screen_dir = new int[5];
                int[] id_set = new int[5];
                if (player_cnt == 2)
                {
                    // With two players, the slot-4 tile is taken first. Slots 2, 3 and 4 holding
                    // A, B, C end up holding C, A, B, and each tile takes the position its new
                    // slot had.
                    start_entity[start_cnt++] = t_entity_set[4];
                    for (i = 0; i < player_cnt; i++)
                    {
                        start_entity[start_cnt++] = t_entity_set[2 + i];
                    }

                    // Positions are read by slot before any Replace call. start_entity refers to
                    // the same tiles as t_entity_set, so writing first would overwrite positions
                    // still needed.
                    for (i = 0; i < start_cnt; i++)
                    {
                        screen_dir[i] = t_entity_set[2 + i].screenDir.value;
                        id_set[i] = t_entity_set[2 + i].iD1.value;
                    }

                    for (i = 0; i < start_cnt; i++)
                    {
                        start_entity[i].ReplaceScreenDir(screen_dir[i]);
                        start_entity[i].ReplaceID1(id_set[i]);
                    }

                    for (i = 0; i < start_cnt; i++)
                    {
                        t_entity_set[2 + i] = start_entity[i];
                    }
                }
                else
                {
                    // With three players, only slots 3 and 4 trade tiles, and positions stay with
                    // their slots. Any other player count leaves jump 0 with no effect.
                    if (player_cnt == 3)
                    {
                        start_entity[start_cnt++] = t_entity_set[4];
                        start_entity[start_cnt++] = t_entity_set[3];
                        for (i = 0; i < start_cnt; i++)
                        {
                            screen_dir[i] = t_entity_set[3 + i].screenDir.value;
                            id_set[i] = t_entity_set[3 + i].iD1.value;
                        }

                        for (i = 0; i < start_cnt; i++)
                        {
                            start_entity[i].ReplaceScreenDir(screen_dir[i]);
                            start_entity[i].ReplaceID1(id_set[i]);
                        }

                        for (i = 0; i < start_cnt; i++)
                        {
                            t_entity_set[3 + i] = start_entity[i];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gives one tile near the end of the set OpenCardDisp 3. The search walks backwards pair
        /// by pair, so null slots are passed over.
        /// </summary>
        public void Set_End_Color(GameEntity[] t_entity_set)
        {
            int card_cnt = t_entity_set.Length;
            int player_cnt = card_cnt / 2;
            int[] pos_set = new int[card_cnt];
            int i;
            int cnt = 0;
            // Candidates run from the end in pairs, lower slot first: for 6 tiles the order is 4,
            // 5, 2, 3, 0, 1. For an odd length such as 7, the unfilled last entry stays 0, so slot
            // 0 is still tried last.
            for (i = 0; i < player_cnt; i++)
            {
                pos_set[cnt++] = card_cnt - (2 * i + 2);
                pos_set[cnt++] = card_cnt - (2 * i + 1);
            }

            int pos;
            // Only the first non-null slot in that order is marked. If every slot is null, nothing
            // is marked.
            for (i = 0; i < card_cnt; i++)
            {
                pos = pos_set[i];
                if (t_entity_set[pos] != null)
                {
                    t_entity_set[pos].ReplaceOpenCardDisp(3);
                    return;
                }
            }
        }

        /// <summary>
        /// Dispatches on the context state. 68 and 69 handle a touched desk pair, 83 starts hand
        /// sorting, and any other state resets the any-zhua counters.
        /// </summary>
        public override void do_start_hand(GameEntity[] t_entity_set, int t_screen_dir, int t_dir_id)
        {
            GameContext _context = get_context();
            int state = _context.state.value;
            if ((state == 69) || (state == 68))
            {
                int zhu_side = get_zhu_screen_pos();
                GameEntity[] start_entity = new GameEntity[2];
                bool double_single = false;
                int[] dir_set = new int[2];
                dir_set[0] = t_dir_id;

                // Desk ids pair up as 2k and 2k+1. Touching 5 gives dir_set {5, 4}, double_single
                // true and t_dir_id 4. Touching 4 gives {4, 5}, double_single false and t_dir_id
                // 5.
                if (t_dir_id % 2 == 1)
                {
                    double_single = true;
                    t_dir_id--;
                }
                else
                {
                    t_dir_id++;
                }

                dir_set[1] = t_dir_id;
                int start_cnt = 0;
                // Only desk-owned cards on t_screen_dir with one of the pair's ids count, and the
                // scan stops once two are found.
                IEnumerable<GameEntity> entities = _context.GetEntities().Where(e => e.hasType && (e.type.value == ConstData.TYPE_CARD) && (e.cardOwner.value == ConstData.OWNER_GAME_DESK));
                foreach (GameEntity entity in entities)
                {
                    if (t_screen_dir == entity.screenDir.value)
                    {
                        if ((entity.iD1.value == dir_set[0]) || (entity.iD1.value == dir_set[1]))
                        {
                            if (entity.iD1.value == dir_set[0])
                            {
                                start_entity[0] = entity;
                            }
                            else
                            {
                                start_entity[1] = entity;
                            }

                            start_cnt++;
                            if (start_cnt >= 2)
                            {
                                break;
                            }
                        }
                    }
                }

                // If both tiles of the pair are not still desk-owned, for example after
                // do_any_zhua gave them to a player, the touch is ignored.
                if (start_cnt != 2)
                {
                    return;
                }

                // t_dir_id now holds the partner id, and do_any_jump_1 relies on that to find the
                // odd tile of the pair.
                if (_context.state.value == ConstData.GAME_STATE_ANY_ZHUA_FINISH)
                {
                    do_any_jump_1(_context, t_entity_set, start_entity, zhu_side, double_single, t_screen_dir, t_dir_id);
                }
                else
                {
                    do_any_zhua(start_entity, zhu_side);
                }

                return;
            }
            else if (state == 83)
            {   //手牌
                IEnumerable<GameEntity> caries = _context.GetEntities().Where(e => e.hasType && (e.type.value == ConstData.TYPE_CARD) && (e.cardOwner.value >= ConstData.OWNER_GAME_PLAYER_1) && (e.cardOwner.value <= ConstData.OWNER_GAME_PLAYER_4));
                // Sorting is held off while any player card has isCardSort set, such as the start
                // tiles do_any_jump_1 hands out.
                foreach (GameEntity card in caries)
                {
                    if (card.isCardSort)
                    {
                        return;
                    }
                }

                // caries is a deferred query, so this loop runs the filter again. Each owner is
                // replaced with its current value, so ownership stays as it was before the switch
                // to GAME_STATE_START_SORT.
                foreach (GameEntity card in caries)
                {
                    card.ReplaceCardOwner(card.cardOwner.value);
                }

                _context.ReplaceState(ConstData.GAME_STATE_START_SORT);
                return;
            }

            // Any other state begins the any-zhua phase by zeroing the three counters that
            // do_any_zhua reads.
            int[] pos_set = new int[3];
            for (int i = 0; i < 3; i++)
            {
                pos_set[i] = 0;
            }

            CardPosService.Instance.Set_Any_Zhua_Pos(pos_set);
            // Entries 0 to 3 of the returned array are zeroed in place, so it must hold at least
            // four entries.
            int[] player_pos = CardPosService.Instance.Get_Player_Any_Zhua_Pos();
            for (int i = 0; i < 4; i++)
            {
                player_pos[i] = 0;
            }

            CardPosService.Instance.clear_jump();
            _context.ReplaceState(ConstData.GAME_STATE_ANY_ZHUA);
        }

        /// <summary>
        /// Deals a touched pair during the any-zhua phase. The three counters are tiles dealt so
        /// far, the current touch-order index, and tiles given to that player. Both tiles of the
        /// pair go to that player.
        /// </summary>
        private void do_any_zhua(GameEntity[] t_entity, int t_zhu_screen_dir)
        {
            int any_zhua_cnt = Person23Service.Instance.Get_Any_Zhua_Cnt();
            int start_cnt = ParamService.Instance.Get_Hand_Dong();
            int[] any_pos = CardPosService.Instance.Get_Any_Zhua_Pos();
            // Once Get_Any_Zhua_Cnt tiles have been dealt, further pairs stay on the desk.
            if (any_pos[0] < any_zhua_cnt)
            {
                // A player keeps receiving pairs until their count reaches Get_Hand_Dong. With 4,
                // the first two pairs go to the current player (count 0, then 2, then 4), and the
                // third pair moves to the next player. With an odd 3, the player still gets 4
                // tiles, since counts rise by two.
                if (any_pos[2] >= start_cnt)
                {
                    any_pos[1] = get_next_player(t_zhu_screen_dir, any_pos[1]);
                    any_pos[2] = 0;
                }


                int player = CardPosService.Instance.get_touch_sort(t_zhu_screen_dir)[any_pos[1]];
                int i;
                for (i = 0; i < 2; i++)
                {
                    t_entity[i].ReplaceCardOwner(ConstData.OWNER_GAME_PLAYER_1 + player);
                }

                any_pos[2] += 2;
                any_pos[0] += 2;
            }
        }

        /// <summary>
        /// Runs when a pair is touched after the any-zhua deal. It renumbers all remaining desk
        /// tiles from the pair's odd tile and reorders and marks them. It then copies them into
        /// t_entity_set after the dealt slots and gives each player one start tile. do_start_hand
        /// ignores the returned draw position.
        /// </summary>
        private int do_any_jump_1(GameContext _context, GameEntity[] t_entity_set, GameEntity[] t_entity, int t_zhu_screen_dir, bool is_single, int t_screen_dir, int t_dir_id)
        {
            int i;
            int jump = ParamService.Instance.Get_Jump();
            bool is_reverse = false;
            int player_cnt = Person23Service.Instance.Get_Player_Cnt();
            GameEntity start_entity = t_entity[0];
            // Both branches end with the pair's odd id and its tile. Touching 4 passes partner 5
            // and uses t_entity[1]. Touching 5 passes 4, which is raised back to 5, and uses
            // t_entity[0].
            if (is_single)
            {
                t_dir_id++;
            }
            else
            {
                start_entity = t_entity[1];
            }

            int[] test_dir = new int[2];
            // For jump 0, the position after the pair's even tile is probed, always walking
            // forward. If no tile is there, jump falls back to 1. Anchor 5 probes id 3; anchor 1
            // probes the last id of the next screen that holds tiles.
            if (jump == 0)
            {
                test_dir[0] = t_screen_dir;
                test_dir[1] = t_dir_id - 1;
                add_pos(test_dir, is_reverse);
                GameEntity final_card = EntityService.singleton.get_entity(test_dir[0], test_dir[1]);
                if (final_card == null)
                {
                    jump = 1;
                }
            }

            GameEntity[] start_entities = update_desk_pos(_context, start_entity, t_screen_dir, t_dir_id);
            Player_jump(start_entities, jump);
            Set_End_Color(start_entities);
            // Both arrays are sized from Get_Card_cnt minus the any-zhua count, so every
            // renumbered tile fits after the dealt slots. With 136 cards and 52 any-zhua tiles,
            // slots 52 to 135 are filled.
            int any_cnt = Person23Service.Instance.Get_Any_Zhua_Cnt();
            int desk_cnt = ParamService.Instance.Get_Card_cnt() - any_cnt;
            for (i = 0; i < desk_cnt; i++)
            {
                t_entity_set[any_cnt + i] = start_entities[i];
            }

            // Touch-order index 0 gets start_entities[0], and each further start tile goes to the
            // index get_next_player returns, so skipped seats get none. The isCardSort flag set
            // here holds off the state 83 branch.
            int player = CardPosService.Instance.get_touch_sort(t_zhu_screen_dir)[0];
            start_entities[0].ReplaceCardOwner(ConstData.OWNER_GAME_PLAYER_1 + player);
            start_entities[0].isCardSort = true;
            int start_player = 0;
            int jump_cnt = player_cnt - 1;
            for (i = 0; i < jump_cnt; i++)
            {
                start_player = get_next_player(t_zhu_screen_dir, start_player);
                player = CardPosService.Instance.get_touch_sort(t_zhu_screen_dir)[start_player];
                start_entities[i + 1].ReplaceCardOwner(ConstData.OWNER_GAME_PLAYER_1 + player);
                start_entities[i + 1].isCardSort = true;
            }

            // Drawing continues after the any-zhua tiles and the player_cnt start tiles: 52 + 4 =
            // 56 in the example above.
            _context.touchPos.cur_pos = Person23Service.Instance.Get_Any_Zhua_Cnt() + player_cnt;
            return _context.touchPos.cur_pos;
        }

        /// <summary>
        /// Returns the touch-order index of the next player to deal to. It steps in the direction
        /// Get_Reverse_Zhua selects and passes over indices whose screen check_grp_exist reports
        /// for que_men.
        /// </summary>
        private int get_next_player(int t_zhu_screen_dir, int cur)
        {
            int i, id, screen;
            int[] desk_info = new int[2];
            int que_men = Person23Service.Instance.get_que_dir(desk_info);
            bool is_reverse = false;
            if (ParamService.Instance.Get_Reverse_Zhua() == 1)
            {
                is_reverse = true;
            }

            int next_player = player_add_1(cur, is_reverse);
            // At most three candidates are tested, and if all are passed over, the fourth is
            // returned unchecked. Going forward from 0 with index 1 passed over: 1 is rejected,
            // and 2 is returned.
            for (i = 0; i < 3; i++)
            {
                id = CardPosService.Instance.get_touch_sort(t_zhu_screen_dir)[next_player];
                screen = CardPosService.Instance.Get_Screen_Dir(id);
                if (!DataOperateService.Instance.check_grp_exist(desk_info, que_men, screen))
                {
                    return next_player;
                }

                next_player = player_add_1(next_player, is_reverse);
            }

            return next_player;
        }

        /// <summary>
        /// Steps a player index around 0 to 3. Forward wraps 3 to 0, and reverse wraps 0 to 3.
        /// </summary>
        private int player_add_1(int cur, bool is_reverse)
        {
            int next_player = cur;
            if (is_reverse)
            {
                next_player--;
                if (next_player < 0)
                {
                    next_player = 3;
                }
            }
            else
            {
                next_player++;
                if (next_player >= 4)
                {
                    next_player = 0;
                }
            }

            return next_player;
        }

        /// <summary>
        /// Advances pos, a screen and id pair, to the next desk position in place. An odd id always
        /// steps to the even id below it, the other tile of its pair.
        /// </summary>
        private void add_pos(int[] pos, bool is_reverse)
        {
            if (pos[1] % 2 == 1)
            {
                pos[1] -= 1;
                return;
            }

            // Forward walks ids downward (3, 2, 1, 0) and then continues at the last id of the
            // screen get_next_screen picks.
            if (is_reverse == false)
            {
                if (pos[1] == 0)
                {
                    pos[0] = get_next_screen(pos[0], false);
                    pos[1] = CardPosService.Instance.Get_Screen_Cnt(pos[0]) - 1;
                }
                else
                {
                    pos[1] -= 1;
                }
            }
            else
            {
                // Reverse goes from an even id to the odd id of the next pair up, so from 2 the
                // walk is 5, 4, 7, 6. When id + 3 reaches the screen count, the walk goes on at id
                // 1 of the next screen, then 0.
                int next_dir = pos[1] + 3;
                if (next_dir < CardPosService.Instance.Get_Screen_Cnt(pos[0]))
                {
                    pos[1] = next_dir;
                    return;
                }

                pos[0] = get_next_screen(pos[0], true);
                pos[1] = 1;
                return;
            }
        }

        /// <summary>
        /// Returns the next screen holding tiles, testing up to three others. If none holds tiles,
        /// the fourth step returns the starting screen, since four single steps around 0 to 3 come
        /// back to it.
        /// </summary>
        private int get_next_screen(int screen, bool is_reverse)
        {
            int i;
            int next_screen = screen_add_1(screen, is_reverse);
            for (i = 0; i < 3; i++)
            {
                if (CardPosService.Instance.Get_Screen_Cnt(next_screen) > 0)
                {
                    return next_screen;
                }

                next_screen = screen_add_1(next_screen, is_reverse);
            }

            return next_screen;
        }

        /// <summary>
        /// Screens step opposite to players. Forward decrements with 0 wrapping to 3, and reverse
        /// increments with 3 wrapping to 0.
        /// </summary>
        private int screen_add_1(int cur, bool is_reverse)
        {
            int next_screen = cur;
            if (is_reverse == false)
            {
                next_screen--;
                if (next_screen < 0)
                {
                    next_screen = 3;
                }
            }
            else
            {
                next_screen++;
                if (next_screen >= 4)
                {
                    next_screen = 0;
                }
            }

            return next_screen;
        }

        /// <summary>
        /// Renumbers desk tiles onto consecutive positions from the anchor, in the
        /// Get_Reverse_Touch direction. zhu_dir walks the target positions and test_dir walks the
        /// current ones. Each found tile moves onto the next target, so gaps left by dealt tiles
        /// close up. Returns the anchor followed by the moved tiles.
        /// </summary>
        private GameEntity[] update_desk_pos(GameContext _context, GameEntity start_entity, int t_screen_dir, int t_dir_id)
        {
            bool is_reverse = false;
            if (ParamService.Instance.Get_Reverse_Touch() == 1)
            {
                is_reverse = true;
            }

            int[] zhu_dir = new int[2];
            int[] test_dir = new int[2];
            zhu_dir[0] = t_screen_dir;
            zhu_dir[1] = t_dir_id;
            // test_dir is filled from zhu_dir by data_backup, so both walks start at the anchor.
            DataOperte.Instance.data_backup<int>(zhu_dir, 2, test_dir);
            // One less than the desk tile count, because the anchor already sits in desk_cards[0].
            int card_cnt = ParamService.Instance.Get_Card_cnt() - Person23Service.Instance.Get_Any_Zhua_Cnt() - 1;
            int i, j;
            GameEntity entity;
            GameEntity[] desk_cards = new GameEntity[card_cnt + 1];
            desk_cards[0] = start_entity;
            // test_dir resumes where the last tile was found, so no position is scanned twice. If
            // nothing is found within card_cnt steps, that entry stays null. Example from anchor 5
            // with ids 3 and 2 dealt: target 4 takes the tile at 4, and target 3 takes the tile
            // found at 1.
            for (i = 0; i < card_cnt; i++)
            {
                add_pos(zhu_dir, is_reverse);
                for (j = 0; j < card_cnt; j++)
                {
                    add_pos(test_dir, is_reverse);
                    entity = EntityService.singleton.get_entity(test_dir[0], test_dir[1]);
                    if (entity != null)
                    {
                        entity.ReplaceScreenDir(zhu_dir[0]);
                        entity.ReplaceID1(zhu_dir[1]);
                        desk_cards[i + 1] = entity;
                        break;
                    }
                }
            }

            // One more step gives the position after the last renumbered tile. Its get_start_id
            // becomes the touch position.
            add_pos(zhu_dir, is_reverse);
            int start_pos = CardPosService.Instance.get_start_id(zhu_dir[0], zhu_dir[1]);
            _context.ReplaceTouchPos(start_pos, -1);
            return desk_cards;
        }
    }
}
