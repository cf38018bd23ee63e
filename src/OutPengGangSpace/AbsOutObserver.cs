/*
 * Base for observers that build the claimer's meld after a discard is claimed for peng (repeat 2)
 * or gang (repeat 3). do_sort drives the work: the subclass's do_hand_pg fills the shared g_peng
 * and g_hand buffers, then do_sort repositions the meld and resorts the hand. get_state picks the
 * follow-up code, with the help of check_hand_gang.
 */
using System.Linq;

namespace OutPengGangSpace {
    abstract class AbsOutObserver {
        /// <summary>
        /// Scratch buffers that are overwritten on each claim; each one holds at most 20 entities.
        /// </summary>
        public GameEntity[] g_hand = new GameEntity[20];
        public GameEntity[] g_peng = new GameEntity[20];
        public int g_hand_cnt = 0;
        public int g_peng_cnt = 0;


        /// <summary>
        /// Resets both counts, then sends the first repeat hand cards equal to card to g_peng and
        /// every other card to g_hand. With three copies and repeat 2, the third copy stays in
        /// g_hand.
        /// </summary>
        public void get_hand_pg(GameContext _context, int card, int repeat, int t_player_id) {
            g_hand_cnt = 0;
            g_peng_cnt = 0;
            foreach (var e in _context.GetEntities().Where(e =>
            e.hasType && e.type.value == ConstData.TYPE_CARD
            && e.cardOwner.value == ConstData.OWNER_GAME_PLAYER_1 + t_player_id
            )) {
                if (e.iD.value == card && g_peng_cnt < repeat) {
                    g_peng[g_peng_cnt++] = e;
                } else {
                    g_hand[g_hand_cnt++] = e;
                }
            }

        }

        public abstract void do_hand_pg(GameContext _context, int card, int repeat, int t_player_id);

        public bool do_sort(
             GameContext _context,
            GameEntity t_out,
            int t_player_id,
            int repeat
            ) {
            int i, j;
            int[] t_ids = new int[ParamService.Instance.Get_Hand_Zhang()];


            if (repeat != 2 && repeat != 3) {
                return false;
            }

            if (t_out == null) {
                return false;
            }
            int t_card = t_out.iD.value;

            do_hand_pg(_context, t_card, repeat, t_player_id);

            // Up to two meld cards take consecutive positions starting at Get_Peng_Pos. A third
            // card, present only for a gang, goes one slot before them and becomes a gang card.
            // Example: peng_pos 10 gives positions 10, 11 and 9.
            if (g_peng_cnt > 0) {
                int peng_pos = CardPosService.Instance.Get_Peng_Pos(t_player_id);
                int peng_scroll_pos = peng_pos - 1;
                int hu_cnt = g_peng_cnt;
                if (hu_cnt > 2) {
                    hu_cnt = 2;
                }
                for (int k = 0; k < hu_cnt; k++) {
                    g_peng[k].ReplaceID1(peng_pos++);
                    g_peng[k].ReplaceCardOwner(ConstData.OWNER_P1_PENG + t_player_id);
                }
                if (g_peng_cnt > 2) {
                    g_peng[2].ReplaceID1(peng_scroll_pos);
                    g_peng[2].ReplaceCardOwner(ConstData.OWNER_P1_GANG + t_player_id);
                }
            }
            t_ids = EntityService.singleton.Get_Card_Sort(g_hand, g_hand_cnt, t_player_id);

            for (i = 0; i < g_hand_cnt; i++) {
                g_hand[i].isCardSort = true;
                g_hand[i].ReplaceID1(t_ids[i]);
            }

            // Returns false on every path, so notifySort goes on to later observers.
            return false;
        }

        /// <summary>
        /// Reads curPlayer, which do_peng_gang has already set to the claimer. It then checks the
        /// filtered hand, together with the player's peng card IDs, for a gang.
        /// </summary>
        public bool check_hand_gang(GameContext _context) {
            int curPlayer = _context.curPlayer.player_id;
            int[] t_player_hand = new int[20];
            int cnt = EntityService.singleton.Get_Player_Hand(curPlayer, t_player_hand);
            int cai_cnt = CaiService.Instance.filter(t_player_hand, cnt);
            cnt = cai_cnt;
            int[] p_peng = new int[30];
            int p_cnt = 0;
            foreach (var e in _context.GetEntities().Where(e =>
            e.hasType && e.type.value == ConstData.TYPE_CARD
            && e.cardOwner.value == ConstData.OWNER_P1_PENG + curPlayer
            )) {
                p_peng[p_cnt++] = e.iD.value;
            }


            return PengGangService.Instance.check_hand_gang(
                 t_player_hand,
                 cnt,
                 p_peng,
                 p_cnt
                 );
        }

        /// <summary>
        /// A gang returns 10, 20 or 51, depending on Get_Gang_Sort. Otherwise, when
        /// HuaService.check_bu_hua holds, the state is set here and -1 is returned; if not, the
        /// result is 18, or 76 when check_hand_gang holds. No path returns 0.
        /// </summary>
        public int get_state(GameContext _context, int repeat) {
            if (repeat == 3) {
                int gang_state = 20;
                if (ParamService.Instance.Get_Gang_Sort() == 0) {
                    gang_state = 10;
                } else if (ParamService.Instance.Get_Gang_Sort() == 2) {
                    gang_state = 51;
                }
                return gang_state;
            }
            if (HuaService.Instance.check_bu_hua(_context)) {
                _context.ReplaceState(ConstData.GAME_STATE_PENG_OUT_HUA);
                return -1;
            }
            int ret = 18;
            if (check_hand_gang(_context)) {
                ret = 76;
            }

            return ret;
        }

        public abstract bool cai_pg_enable();
    }
}
