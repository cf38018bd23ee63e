/*
 * Handles claiming another player's discard for peng or gang through a list of registered
 * observers. check_out_peng and check_out_gang ask, for each other player, whether any observer
 * accepts that hand against the discard, and they return how many players qualify. do_peng and
 * do_gang then move the discard into the claimer's meld and let the observers rearrange the hand.
 * They also update the forecasts, pass the turn to the claimer and store the next state the
 * observers pick.
 */
using System.Collections.Generic;
using System.Linq;

namespace OutPengGangSpace {
    abstract class AbsOutPengGang {
        protected List<OutPengGangObserver> observers = new List<OutPengGangObserver>();

        public void add(OutPengGangObserver observer) {
            this.observers.Add(observer);
        }
        public void remove(OutPengGangObserver observer) {
            this.observers.Remove(observer);
        }

        public int check_out_gang(int[] players) {
            return check_peng_gang(3, players);
        }

        public int check_out_peng(int[] players) {
            return check_peng_gang(2, players);
        }

        /// <summary>
        /// Writes the IDs of qualifying players into players and returns their count. With four
        /// seats and the discarder skipped, players needs room for three. Players for whom
        /// Check_Dir_Hu holds are skipped as well.
        /// </summary>
        int check_peng_gang(int repeat, int[] players) {
            int max_players = 4;
            int i, j;
            int t_cnt = ParamService.Instance.Get_Hand_Zhang();
            int cur_player = EntityService.singleton.Get_Cur_Player();
            int[] left = new int[t_cnt];
            int t_out = EntityService.singleton.Get_Player_Out();
            int[] t_cai = new int[30];
            int t_cai_cnt = 0;
            int[] t_left = new int[30];
            int t_left_cnt = 0;
            bool t_cai_enble = false;
            if (ParamService.Instance.Cai_Enable()) {
                t_cai_enble = true;
            }
            int hand_cnt;
            int cnt = 0;
            for (i = 0; i < max_players; i++) {
                if (cur_player == i) {
                    continue;
                }
                if (ParamService.Instance.Check_Dir_Hu(i)) {
                    continue;
                }
                t_cai_cnt = 0;
                t_left_cnt = 0;
                hand_cnt = EntityService.singleton.Get_Player_Hand(i, left);
                // When wilds are enabled, wild cards are split off, so observers see only the
                // non-wild cards plus the wild count. Example: a hand of two 5s and one wild
                // yields t_left {5,5} and a cai count of 1.
                for (j = 0; j < hand_cnt; j++) {
                    if (t_cai_enble) {
                        if (ParamService.Instance.Check_Card_Cai(left[j])) {
                            t_cai[t_cai_cnt++] = left[j];
                        } else {
                            t_left[t_left_cnt++] = left[j];
                        }
                    } else {
                        t_left[t_left_cnt++] = left[j];
                    }
                }
                if (notifyObserver( t_left, t_left_cnt,t_out, repeat, t_cai_cnt)) {
                    players[cnt++] = i;
                }
            }
            return cnt;
        }

        abstract public bool notifyObserver(
            int[] t_hand,
            int cnt,
            int t_out,
            int repeat,
            int cai_cnt
            );

        public void do_peng(GameContext _context,GameEntity t_entity) {
            do_peng_gang(_context, t_entity, 2);

        }

        public void do_gang(GameContext _context,GameEntity t_entity) {
            do_peng_gang(_context, t_entity, 3);

        }

        /// <summary>
        /// Does nothing when no card entity has the out-message owner; otherwise the first such
        /// card is taken as the claimed discard.
        /// </summary>
        void do_peng_gang(GameContext _context,GameEntity t_entity, int repeat) {
            GameEntity t_out = null;
            bool isOk = false;
            foreach (var e in _context.GetEntities().Where(e =>
            e.hasType && e.type.value == ConstData.TYPE_CARD
            && e.cardOwner.value == ConstData.OWNER_GAME_OUT_MSG
            )) {
                t_out = e;
                isOk = true;
                break;
            }

            if (!isOk) {
                return;
            }

            int t_player_id = t_entity.iD1.value;

            // The discard leaves the out area before notifySort runs, so the observers' hand
            // queries do not pick it up again.
            t_out.ReplaceID1(CardPosService.Instance.Get_Peng_Pos(t_player_id));
            t_out.ReplaceScreenDir(0);
            t_out.ReplaceCardOwner(ConstData.OWNER_P1_PENG_OUT + t_player_id);

            notifySort(_context, t_out, t_player_id, repeat);
            // These calls still see the discarder as the current player. ReplaceCurPlayer must
            // come after them and before notifyGetNextState, whose checks read the claimer's hand
            // through curPlayer.
            if (repeat == 2) {
                ForeCastService.Instance.Update_Forecast_Pos(_context, _context.curPlayer.player_id, t_player_id, false);
            } else {
                ForeCastService.Instance.Update_Forecast_owner(_context, _context.curPlayer.player_id, t_player_id);
            }
            ForeCastService.Instance.Close_ForeCast_TingHu(_context);

            _context.ReplaceCurPlayer(t_player_id);

            int ret = notifyGetNextState(_context, t_out, t_player_id, repeat);

            // A negative result means get_state has already set the game state itself, so state1
            // and the arrow are left alone.
            if(ret < 0) {
                return;
            }
            EntityService.singleton.Clear_Arrow();
            // State
            foreach (var e in _context.GetEntities().Where(e => e.hasState1)) {
                e.state1.value = ret;
                break;
            }

            _context.ReplaceState(ConstData.GAME_STATE_PLAYER_ARROW);

        }


        abstract public void notifySort(
            GameContext _context,
            GameEntity t_out,
            int t_player_id,
            int repeat
            );

        abstract public int notifyGetNextState(
             GameContext _context,
            GameEntity t_out,
            int t_player_id,
            int repeat
            );

    }
}
