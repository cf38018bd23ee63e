/// <summary>
/// Declares helpers over int arrays with an explicit element count. These are sort_up and sort_down
/// overloads, some of which take an extra index array, plus int and bool queries and a generic
/// array backup.
/// </summary>
public interface IDataCommon {
	void sort_up (int[] t_t1,int cnt);

	void sort_up (int[] t_t1, int cnt, int[] t_idx);

	void sort_down (int[] t_t1,int cnt);

	void sort_down (int[] t_t1, int cnt, int[] t_idx);

	bool check_grp_exist (int[] grp, int cnt,int find);

	int get_reply_data (int[] grp, int cnt, int reply_cnt);

	int remove_reply_cnt (int[] grp, int cnt, int reply_card,int reply_cnt);

	int Get_Single (int[] grp,int cnt);

	void data_backup<T>(T[] src_data,int cnt,T[] dest_data);

}
