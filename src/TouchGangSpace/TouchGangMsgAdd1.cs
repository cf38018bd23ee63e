/*
 * Adds card-specific sorting to an existing AbsTouchGang by walking that object's observer list
 * directly, so observers registered later are included too. Each pass stops at the first observer
 * that returns true, and a null wrapped object makes both methods do nothing.
 */
namespace TouchGangSpace
{
    class TouchGangMsgAdd1 :ITouchGangAdd1
    {
        AbsTouchGang g_gang;
        public TouchGangMsgAdd1(AbsTouchGang t_gang)
        {
            g_gang = t_gang;
        }


        public void DoTouchGangSort(
             GameContext _context,
            int t_player_id,
            int card
            )
        {
            if (g_gang != null)
            {
                foreach (TouchGangObserver observer in g_gang.observers)
                {
                    if (observer.do_gang_sort(_context, t_player_id, card))
                    {
                        return;
                    }
                }
            }
        }
        public void DoHandGangSort(
             GameContext _context,
            int t_player_id,
            int card)
        {
            if (g_gang != null)
            {
                foreach (TouchGangObserver observer in g_gang.observers)
                {
                    if (observer.do_hand_gang_sort(_context, t_player_id, card))
                    {
                        return;
                    }
                }
            }
        }
    }
}
