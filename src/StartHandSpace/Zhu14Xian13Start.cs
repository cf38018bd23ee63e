/*
 * Deals 14 cards to the seat at touch-sort position 0 from zhu's seat and 13 to each other
 * included seat. It first lays the desk cards into t_entity_set by offset from get_start, then
 * runs the base class reorder and end marking. The 14th card of that first seat gets no owner; it
 * is held back and moved to the position of the slot just before the final draw position.
 */
using System.Linq;

namespace StartHandSpace
{
    public class Zhu14Xian13Start : StartHand
    {
        public override void do_start_hand(GameEntity[] t_entity_set, int t_screen_dir, int t_dir_id)
        {
            int i, j, k;
            int index = 0;
            int t_card_cnt = ParamService.Instance.Get_Card_cnt();
            int t_start = get_start(t_screen_dir, t_dir_id);
            GameContext _context = get_context();
            _context.ReplaceTouchPos(t_start, -1);
            foreach (GameEntity e in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_DESK))
            {
                // An offset at or past the card count ends the deal before any card is given out.
                j = TouchSortService.Instance.get_start_id(e.iD1.value, e.screenDir.value, t_start, t_card_cnt);
                if (j >= t_card_cnt)
                {
                    return;
                }
                t_entity_set[j] = e;
                index++;
            }
            index = 0;
            int[] gang_info = new int[2];
            int que_dir = Person23Service.Instance.get_que_dir(gang_info);
            int t_zhu_screen_dir = get_zhu_screen_pos();
            CardPosService.Instance.set_single_gang(false);
            Update_Rverse(t_entity_set, t_screen_dir, t_dir_id);
            Set_End_Color(t_entity_set, t_zhu_screen_dir, gang_info, que_dir);
            GameEntity t_xian = null;
            int[] t_new = new int[2];
            int t_cur_dir = 0;
            for (i = 0; i < 4; ++i)
            {
                j = CardPosService.Instance.get_touch_sort(t_zhu_screen_dir)[i];
                t_cur_dir = CardPosService.Instance.Get_Screen_Dir(j);
                if (!DataOperateService.Instance.check_grp_exist(gang_info, que_dir, t_cur_dir))
                {
                    int t_pos = 0;
                    // This tests the loop position, not the first included seat, so if position 0
                    // is excluded no seat gets 14 and t_xian stays null.
                    if (i == 0)
                    {
                        t_pos = 14;
                    }
                    else
                    {
                        t_pos = 13;
                    }
                    for (k = 0; k < t_pos; ++k)
                    {
                        GameEntity this_card = Get_Hand(t_entity_set, index, t_card_cnt, t_new);
                        if (this_card == null)
                        {
                            return;
                        }
                        if (i == 0 && k == (t_pos - 1))
                        {
                            t_xian = this_card;
                        }
                        else
                        {
                            this_card.ReplaceCardOwner(ConstData.OWNER_GAME_PLAYER_1 + j);
                        }
                        index += t_new[0] + 1;
                    }
                }
            }
            if (t_xian == null)
            {
                return;
            }
            // The draw position steps back one slot, and the held card takes that slot's side and
            // iD1.
            index--;
            t_xian.ReplaceScreenDir(t_entity_set[index].screenDir.value);
            t_xian.ReplaceID1(t_entity_set[index].iD1.value);
            _context.touchPos.cur_pos = index;
        }
    }
}
