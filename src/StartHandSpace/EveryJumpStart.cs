/*
 * Deals a hand over two calls. Outside GAME_STATE_EVERY_JUMP_FINISH, a call creates an entity
 * tagged EveryJump and enters GAME_STATE_EVERY_JUMP. A later call in the finish state reads that
 * entity's ID as the jump and destroys it. It then lays the desk tiles into t_entity_set in draw
 * order, reorders and marks them through the base-class helpers, and deals rounds to each seat not
 * passed over.
 */
using System.Linq;

namespace StartHandSpace
{
    public class EveryJumpStart : StartHand
    {    
        public override void do_start_hand(GameEntity[] t_entity_set, int t_screen_dir, int t_dir_id)
        {
            GameContext _context = get_context();
            if (_context.state.value == ConstData.GAME_STATE_EVERY_JUMP_FINISH)
            {
                do_every_hand(_context, t_entity_set, t_screen_dir, t_dir_id);
            }
            else
            {
                // do_every_hand reads this ID back as the jump, so the jump is 1 unless the ID is
                // replaced in between.
                GameEntity asset_entity = _context.CreateEntity();
                asset_entity.AddID(1);
                asset_entity.AddAsset("EveryJump");
                _context.ReplaceState(ConstData.GAME_STATE_EVERY_JUMP);
            }
        }

        private void do_every_hand(GameContext _context, GameEntity[] t_entity_set, int t_screen_dir, int t_dir_id)
        {
            GameEntity asset_entity = null;
            foreach (GameEntity _entity in _context.GetEntities().Where(e => e.hasAsset && e.asset.value == "EveryJump"))
            {
                asset_entity = _entity;
                break;
            }

            // Without an EveryJump entity, nothing is dealt.
            if (asset_entity == null)
            {
                return;
            }

            int jump = asset_entity.iD.value;
            asset_entity.isDestroyed = true;
            int zhu_screen_dir = get_zhu_screen_pos();
            int card_cnt = ParamService.Instance.Get_Card_cnt();
            int start_pos = get_start(t_screen_dir, t_dir_id);
            _context.ReplaceTouchPos(start_pos, -1);
            int pos = 0;
            int start_cnt = 0;
            // Each desk tile is stored at its draw index from get_start_id. One index at or past
            // card_cnt stops the whole method before any dealing.
            foreach (GameEntity _entity in _context.GetEntities().Where(e => e.hasType && (e.type.value == ConstData.TYPE_CARD) && (e.cardOwner.value == ConstData.OWNER_GAME_DESK)))
            {
                pos = TouchSortService.Instance.get_start_id(_entity.iD1.value, _entity.screenDir.value, start_pos, card_cnt);
                if (pos >= card_cnt)
                {
                    return;
                }

                t_entity_set[pos] = _entity;
                start_cnt++;
            }

            // From here on, start_cnt is the next t_entity_set slot to draw, not a count of mapped
            // tiles.
            start_cnt = 0;
            //    // 找到缺门信息
            int[] desk_info = new int[2];
            int que_men = Person23Service.Instance.get_que_dir(desk_info);
            Player_jump(t_entity_set, jump);
            CardPosService.Instance.set_single_gang(false);
            Update_Rverse(t_entity_set, t_screen_dir, t_dir_id);
            Set_End_Color(t_entity_set, zhu_screen_dir, desk_info, que_men);
            int[] screen_iD = new int[2];
            int hand_cnt = ParamService.Instance.Get_Hand_Recly();
            int start_dong = ParamService.Instance.Get_Hand_Dong();
            int touch_screen = 0;
            int i, j;
            int touch_id;
            GameEntity card_entity;
            // Each of the hand_cnt rounds gives start_dong tiles to every seat in touch order that
            // check_grp_exist does not report. With 3 rounds of 4 to four seats and Get_Start_One
            // of 1, 52 tiles go out, 13 per seat, when Get_Hand uses one slot per draw.
            for (i = 0; i < hand_cnt; i++)
            {
                for (j = 0; j < 4; j++)
                {
                    touch_id = CardPosService.Instance.get_touch_sort(zhu_screen_dir)[j];
                    touch_screen = CardPosService.Instance.Get_Screen_Dir(touch_id);
                    if (!DataOperateService.Instance.check_grp_exist(desk_info, que_men, touch_screen))
                    {
                        for (int k = 0; k < start_dong; k++)
                        {
                            card_entity = Get_Hand(t_entity_set, start_cnt, card_cnt, screen_iD);
                            if (card_entity == null)
                            {
                                return;
                            }

                            card_entity.ReplaceCardOwner(ConstData.OWNER_GAME_PLAYER_1 + touch_id);
                            // Get_Hand fills screen_iD, and its first entry plus one is the number
                            // of slots that draw used.
                            start_cnt += screen_iD[0] + 1;
                        }
                    }
                }
            }

            // The closing tiles come straight from consecutive slots without Get_Hand, and a null
            // slot ends the dealing.
            int start_cnt1 = ParamService.Instance.Get_Start_One();
            for (i = 0; i < 4; i++)
            {
                touch_id = CardPosService.Instance.get_touch_sort(zhu_screen_dir)[i];
                touch_screen = CardPosService.Instance.Get_Screen_Dir(touch_id);
                if (!DataOperateService.Instance.check_grp_exist(desk_info, que_men, touch_screen))
                {
                    for (j = 0; j < start_cnt1; j++)
                    {
                        if (t_entity_set[start_cnt] == null)
                        {
                            return;
                        }

                        t_entity_set[start_cnt++].ReplaceCardOwner(ConstData.OWNER_GAME_PLAYER_1 + touch_id);
                    }
                }
            }

            // cur_pos is set to the first undealt slot, where drawing continues.
            _context.touchPos.cur_pos = start_cnt;
        }
    }
}
