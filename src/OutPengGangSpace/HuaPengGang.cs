/*
 * Observer for discards with IDs 34 to 41, split into two bands, 34–37 and 38–41. A claim succeeds
 * when the hand holds exactly repeat cards from the discard's band, and those cards, not copies of
 * the discard, become the meld.
 */
using System.Linq;

namespace OutPengGangSpace {
    class HuaPengGang : AbsOutObserver, OutPengGangObserver {
        public bool check_peng_gang(
            int[] t_hand,
            int cnt,
            int t_out,
            int repeat,
            int cai_cnt
            ) {

            // Wild counts are ignored, and any discard outside 34–41 is refused. Example: discard
            // 39 with hand cards 38 and 40 passes for a peng.
            if (t_out < 34 || t_out > 41) {
                return false;
            }
            int i;
            int t_cnt = 0;
            int t_low = 34;
            int t_high = 37;
            if (t_out >= 38) {
                t_low = 38;
                t_high = 41;
            }

            for (i = 0; i < cnt; i++) {
                if (t_hand[i] >= t_low && t_hand[i] <= t_high) {
                    t_cnt++;
                }
            }
            if (t_cnt == repeat) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Fills the shared buffers directly instead of through get_hand_pg, taking the first
        /// repeat hand cards that fall in the band.
        /// </summary>
        public override void do_hand_pg(GameContext _context, int card, int repeat, int t_player_id) {
            int t_low = 34;
            int t_high = 37;
            if (card >= 38) {
                t_low = 38;
                t_high = 41;
            }
            foreach (var e in _context.GetEntities().Where(e =>
            e.hasType && e.type.value == ConstData.TYPE_CARD
            && e.cardOwner.value == ConstData.OWNER_GAME_PLAYER_1 + t_player_id
            )) {
                if (e.iD.value >= t_low && e.iD.value <= t_high && g_peng_cnt < repeat) {
                    g_peng[g_peng_cnt++] = e;
                } else {
                    g_hand[g_hand_cnt++] = e;
                }
            }

        }

        public bool do_sort(GameContext _context, GameEntity t_out, int t_player_id, int repeat) {
            // Returns false for other discards, which leaves them to later observers.
            if (t_out.iD.value >= 34 && t_out.iD.value <= 41) {
                return base.do_sort(_context, t_out, t_player_id, repeat);
            }
            return false;
        }

        public override bool cai_pg_enable() {
            return false;
        }
    }
}
