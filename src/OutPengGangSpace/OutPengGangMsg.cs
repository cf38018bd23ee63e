/*
 * Concrete dispatcher that walks the observers in registration order, with a different stop rule
 * for each notification.
 */
namespace OutPengGangSpace {
    class OutPengGangMsg : AbsOutPengGang {

        override public bool notifyObserver(
            int[] t_hand,
            int cnt,
            int t_out,
            int repeat,
            int cai_cnt
            ) {
            // A hand qualifies as soon as any observer accepts it, and later observers are not
            // asked.
            foreach (OutPengGangObserver observer in this.observers) {
                if (observer.check_peng_gang(t_hand, cnt,t_out, repeat, cai_cnt)) {
                    return true;
                }
            }
            return false;
        }

        override public void notifySort(
            GameContext _context,
            GameEntity t_out,
            int t_player_id,
            int repeat
            ) {
            // Stops at the first observer whose do_sort returns true. The base do_sort always
            // returns false, so every observer that defers to it runs for one claim.
            foreach (OutPengGangObserver observer in this.observers) {
                if (observer.do_sort(_context,t_out, t_player_id, repeat)) {
                    return;
                }
            }
        }

        public override int notifyGetNextState(
            GameContext _context,
            GameEntity t_out,
            int t_player_id,
            int repeat
            ) {
            // Returns the first non-zero code, or 0 when there are no observers. get_state never
            // returns 0, so the first registered AbsOutObserver decides.
            int ret = 0;
            foreach (OutPengGangObserver observer in this.observers) {
                ret = observer.get_state(_context, repeat);
                if(ret != 0) {
                    return ret;
                }
            }
            return ret;
        }
    }
}
