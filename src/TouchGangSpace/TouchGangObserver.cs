/*
 * Contracts for gang handling: TouchGangObserver checks for gangs from hands given as entities or
 * integers and sorts after touch or hand gangs; ITouchGangAdd1 adds card-specific variants that
 * return nothing.
 */
namespace TouchGangSpace
{
    internal interface TouchGangObserver
    {
        int get_touch_gang(GameEntity[] t_gang, int start_gang_pos);

        /// <summary>
        /// This overload also takes a touched entity alongside the hand and the peng list.
        /// </summary>
        int check_gang(GameEntity[] e_hand, int e_hand_cnt, GameEntity touch, int[] t_peng, int t_peng_cnt);

        int check_gang(GameEntity[] e_hand, int e_hand_cnt, int[] t_peng, int t_peng_cnt);
        int check_gang(int[] t_hand, int t_hand_cnt, int[] t_peng, int t_peng_cnt);

        bool do_gang_sort(GameContext _context, int t_player_id);
        bool do_gang_sort(GameContext _context, int t_player_id, int card);

        bool do_hand_gang_sort(GameContext _context, int t_player_id);
        bool do_hand_gang_sort(GameContext _context, int t_player_id, int card);
    }

    internal interface ITouchGangAdd1
    {
        void DoTouchGangSort(GameContext _context, int t_player_id, int card);
        void DoHandGangSort(GameContext _context, int t_player_id, int card);
    }
}
