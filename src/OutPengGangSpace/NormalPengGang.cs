/*
 * Observer for plain claims: a hand qualifies when Get_Repeat_Cnt for the discard equals repeat
 * exactly, with no wilds. get_hand_pg then builds the meld from cards with the discard's ID.
 */
namespace OutPengGangSpace
{
    class NormalPengGang : AbsOutObserver,OutPengGangObserver
    {
        public bool check_peng_gang(
            int[] t_hand,
            int cnt,
            int t_out,
            int repeat,
            int cai_cnt
            )
        {
            if(DataOperateService.Instance.Get_Repeat_Cnt(t_hand, cnt, t_out) == repeat)
            {
                return true;
            }
            return false;
        }
        public override void do_hand_pg(GameContext _context, int card, int repeat, int t_player_id)
        {
            get_hand_pg(_context, card, repeat, t_player_id);
        }

        public bool do_sort(GameContext _context, GameEntity t_out, int t_player_id, int repeat)
        {
            return base.do_sort(_context,t_out, t_player_id, repeat);
        }

        /// <summary>
        /// Reports that its melds never use wilds.
        /// </summary>
        public override bool cai_pg_enable()
        {
            return false;
        }
    }
}
