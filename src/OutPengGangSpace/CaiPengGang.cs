/*
 * Observer that lets wild cards complete a peng or gang. The match count plus the wild count must
 * equal repeat, and do_hand_pg fills up the meld with wild cards from the hand.
 */
namespace OutPengGangSpace {
    class CaiPengGang : AbsOutObserver, OutPengGangObserver {
        public bool check_peng_gang(
            int[] t_hand,
            int cnt,
            int t_out,
            int repeat,
            int cai_cnt
            ) {
            // The sum must equal repeat exactly, so for a peng a match count of 2 plus one wild
            // gives 3 and fails.
            if (DataOperateService.Instance.Get_Repeat_Cnt(t_hand, cnt, t_out) + cai_cnt == repeat) {
                return true;
            }
            return false;
        }
        public override void do_hand_pg(GameContext _context, int card, int repeat, int t_player_id) {
            int i;
            int cnt = 0;
            GameEntity[] g_ex_hand = new GameEntity[ParamService.Instance.Get_Hand_Zhang()];
            get_hand_pg(_context, card, repeat, t_player_id);
            // When fewer than repeat matches are found, wild cards move from g_hand into g_peng in
            // hand order until the meld is full, and the remaining cards are packed back into
            // g_hand. Example: a gang with one match and two wilds ends with three cards in
            // g_peng.
            if (g_peng_cnt < repeat) {
                for (i = 0; i < g_hand_cnt; i++) {
                    if (g_peng_cnt < repeat) {
                        if (ParamService.Instance.Check_Card_Cai(g_hand[i].iD.value)) {
                            g_peng[g_peng_cnt++] = g_hand[i];
                        } else {
                            g_ex_hand[cnt++] = g_hand[i];
                        }
                    } else {
                        g_ex_hand[cnt++] = g_hand[i];
                    }
                }
                for (i = 0; i < cnt; i++) {
                    g_hand[i] = g_ex_hand[i];
                }
                g_hand_cnt = cnt;
            }

        }

        public bool do_sort(GameContext _context, GameEntity t_out, int t_player_id, int repeat) {
            return base.do_sort(_context, t_out, t_player_id, repeat);
        }

        public override bool cai_pg_enable() {
            return true;
        }
    }
}
