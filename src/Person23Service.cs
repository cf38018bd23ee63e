/// <summary>
/// Singleton that tracks the player count and a list of at most two directions without a player.
/// init fills both from ParamService by player count. add_que_dir and back_que_dir take a seat out
/// or put it back and adjust the count, and check_dir_exist reports whether a direction still has a
/// player.
/// </summary>
public class Person23Service
{
	private static Person23Service _instance;
	public static Person23Service Instance {
		get {
			if (_instance == null) {
				_instance = new Person23Service();
			}
			return _instance;
		}
	}

	int[] g_que_dir = new int[2];
	int g_que_dir_cnt;
	int g_player_cnt = 4;
	public void init(){
        int cnt = ParamService.Instance.Get_Player_Cnt();
        g_player_cnt = cnt;
        if (cnt == 3) {
            g_que_dir[0] = ParamService.Instance.Get_Player3_Que();
            g_que_dir_cnt = 1;
        } else if (cnt == 2) {
            g_que_dir = ParamService.Instance.Get_Player2_Que();
            g_que_dir_cnt = 2;
        } else {
            g_que_dir_cnt = 0;
        }

	}
	/// <summary>
	/// Returns true when dir is absent from the list.
	/// </summary>
	public bool check_dir_exist(int dir) {
		if (DataOperateService.Instance.check_grp_exist (g_que_dir,g_que_dir_cnt, dir)) {
			return false;
		}
		return true;
	}
    /// <summary>
    /// que_dir must have room for at least the returned count.
    /// </summary>
    public int get_que_dir(int[] que_dir)
    {
        for (int i = 0; i < g_que_dir_cnt; i++)
        {
            que_dir[i] = g_que_dir[i];
        }
        return g_que_dir_cnt;
    }
	public int Get_Any_Zhua_Cnt(){
		return ParamService.Instance.Get_Hand_Zhang1 () * g_player_cnt;
	}
	/// <summary>
	/// For example, 13 cards per hand and 4 players give position 53.
	/// </summary>
	public int Get_Jump_After_Pos(){
		int player_cnt = Get_Player_Cnt ();
		return ParamService.Instance.Get_Hand_Zhang () * g_player_cnt + 1;
	}
	public int Get_Player_Cnt() {
		return g_player_cnt;
	}
	/// <summary>
	/// The caller must keep the list at two entries or fewer. Each call also lowers the player
	/// count by one.
	/// </summary>
	public void add_que_dir(int dir){
		g_que_dir [g_que_dir_cnt++] = dir;
		g_player_cnt--;
	}
	/// <summary>
	/// Rebuilds the list without dir and commits only when exactly one entry was removed. An absent
	/// dir, or one stored twice, therefore changes nothing, and on success the player count goes
	/// back up.
	/// </summary>
	public void back_que_dir(int dir){
		int i = 0;
		int new_cnt = 0;
		int[] new_que_dir = new int[2];
		for (i = 0; i < g_que_dir_cnt; i++) {
			if (g_que_dir [i] != dir) {
				new_que_dir[new_cnt++] = g_que_dir [i];
			}
		}
		if (new_cnt + 1 == g_que_dir_cnt) {
			for (i = 0; i < new_cnt; i++) {
				g_que_dir [i] = new_que_dir [i];
			}
			g_que_dir_cnt = new_cnt;
			g_player_cnt++;
		}
	}
}
