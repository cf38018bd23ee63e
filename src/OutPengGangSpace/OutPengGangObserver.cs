/*
 * Declares a check for peng or gang on an out card, plus sorting and state queries per repeat.
 */
namespace OutPengGangSpace
{
    internal interface OutPengGangObserver
    {
        /// <summary>
        /// 检查碰杠
        /// </summary>
        bool check_peng_gang(int[] t_hand, int cnt, int t_out, int repeat, int cai_cnt);

        bool do_sort(GameContext _context, GameEntity t_out, int t_player_id, int repeat);

        int get_state(GameContext _context, int repeat);
    }
}
