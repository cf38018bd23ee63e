/// <summary>
/// Abstract base declaring sort, membership, grouping and copy helpers over int arrays with counts;
/// here every body leaves its arguments untouched, returning false or 0 where a value is needed.
/// </summary>
public abstract class AbsDataCommon
{
    public void sort_up(int[] t_t1, int cnt){}
    public void sort_up(int[] t_t1, int cnt,int[]t_idx){}
    public void sort_down(int[] t_t1, int cnt){}
    public void sort_down(int[] t_t1, int cnt,int[]t_idx){}
   
   public bool check_grp_exist(int[] grp,int cnt,int find){return false;}

   public int get_reply_data(int[] grp,int cnt,int reply_cnt){return 0;}

   public int remove_reply_cnt(int[] grp,int cnt,int reply_card,int reply_cnt){return 0;}

   public void data_backup<T>(T[] src_data, int cnt, T[] dest_data) {}

}
