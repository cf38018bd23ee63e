/*
 * Concrete gang dispatcher. The checks ask every registered observer and add up their counts,
 * while the sorting passes stop at the first observer that reports it handled the sort.
 */
namespace TouchGangSpace {
    class TouchGangMsg : AbsTouchGang {
        override public bool notifyObserver(
            GameEntity[] e_hand,
            int e_hand_cnt,
            GameEntity touch,
            int[] t_peng,
            int t_peng_cnt
            ) {
            int cnt = 0;
            // Every observer is asked, with no early exit, and the result is true when the summed
            // count is positive; for example, 0 + 2 gives true.
            foreach (TouchGangObserver observer in this.observers) {
                cnt += observer.check_gang(e_hand, e_hand_cnt, touch, t_peng, t_peng_cnt);
            }
            if(cnt > 0) {
                return true;
            }
            return false;
        }

        // 通知所有观察者通知有更新
        override public bool notifyObserver(
            int[] t_hand,
            int t_hand_cnt,
            int[] t_peng,
            int t_peng_cnt
            ) {
            int cnt = 0;
            foreach (TouchGangObserver observer in this.observers) {
                cnt += observer.check_gang(t_hand, t_hand_cnt, t_peng, t_peng_cnt);
            }
            if (cnt > 0) {
                return true;
            }
            return false;
        }

        override public int notifyObserverGangCnt(
             GameEntity[] e_hand,
             int e_hand_cnt,
             GameEntity touch,
             int[] t_peng,
             int t_peng_cnt,
             GameEntity[] e_gang,
             int[] e_gang_cnt
             ) {
            int cnt = 0;
            // The single element of e_gang_cnt serves as an output counter and is reset so that
            // filling e_gang starts at index 0.
            e_gang_cnt[0] = 0;
            foreach (TouchGangObserver observer in this.observers) {
                cnt += observer.check_gang(e_hand, e_hand_cnt, touch, t_peng, t_peng_cnt);
                // Each observer's gang entities are appended right after its own check, so e_gang
                // lists them in observer order. Example: if the first observer holds 1 entity and
                // the second holds 2, the counter goes from 0 to 1 to 3.
                e_gang_cnt[0] = observer.get_touch_gang(e_gang, e_gang_cnt[0]);
            }
            return cnt;
        }

        override public int notifyObserverGangCnt(
             GameEntity[] e_hand,
             int e_hand_cnt,
            int[] t_peng,
            int t_peng_cnt,
            GameEntity[] e_gang,
            int[] e_gang_cnt
            ) {
            int cnt = 0;
            e_gang_cnt[0] = 0;
            foreach (TouchGangObserver observer in this.observers) {
                cnt += observer.check_gang(e_hand, e_hand_cnt, t_peng, t_peng_cnt);
                e_gang_cnt[0] = observer.get_touch_gang(e_gang, e_gang_cnt[0]);
            }
            // Returns the total of the check counts, not the entity count held in e_gang_cnt.
            return cnt;
        }

        override public void DoTouchGangSort(
             GameContext _context,
            int t_player_id
            ) {
            foreach (TouchGangObserver observer in this.observers) {
                // Observers are tried in order until one returns true; if none does, nothing more
                // happens.
                if (observer.do_gang_sort(_context, t_player_id)) {
                    return;
                }
            }
        }

        override public void DoHandGangSort(
             GameContext _context,
            int t_player_id
            ) {
            foreach (TouchGangObserver observer in this.observers) {
                if (observer.do_hand_gang_sort(_context, t_player_id)) {
                    return;
                }
            }
        }
    }
}
