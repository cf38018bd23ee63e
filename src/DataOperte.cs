/*
 * Lazily created singleton implementing IDataCommon with in-place helpers over the first cnt
 * entries of int arrays. The sorts are selection sorts, ascending or descending, and their
 * overloads apply every swap to a parallel index array too, so indices keep following their
 * values. get_reply_data, remove_reply_cnt and Get_Single filter a group into a temporary buffer,
 * copy the kept values back to the front of grp and return the new count; slots past that count
 * keep their old contents. check_grp_exist is the linear membership test that two of the filters
 * use to skip values already handled.
 */
using UnityEngine;

public class DataOperte :IDataCommon
{
     private static DataOperte _instance;

    /// <summary>
    /// Built on the first read and reused afterwards.
    /// </summary>
    public static DataOperte Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new DataOperte();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Ascending selection sort: for each i it finds the smallest remaining value and swaps it into
    /// i, so [3,1,2] becomes [1,3,2] then [1,2,3]; a cnt of 0 or 1 changes nothing.
    /// </summary>
    public void sort_up(int[] t_t1, int cnt){

        for (int i=0; i<cnt-1; i++) {
            //asc
            int min, j=i;
            int temp = t_t1[i];
            for (min = i+1; min < cnt; min++){
                // The strict comparison keeps the first smallest value found, so equal values
                // cause no swap.
                if (temp > t_t1[min]) {
                    temp = t_t1[min];
                    j = min;
                }
            }
            if (j != i) {
                temp = t_t1[i];
                t_t1[i] = t_t1[j];
                t_t1[j] = temp;
            }
        }
    }
    /// <summary>
    /// Same ascending sort, mirroring each swap into t_idx, which needs at least cnt entries;
    /// values [30,10] with indices [0,1] end as [10,30] and [1,0].
    /// </summary>
    public void sort_up(int[] t_t1, int cnt,int[]t_idx){

        for (int i=0; i<cnt-1; i++) {
            //asc
            int min, j=i;
            int temp = t_t1[i];
            for (min = i+1; min < cnt; min++){
                if (temp > t_t1[min]) {
                    temp = t_t1[min];
                    j = min;
                }
            }
            if (j != i) {
                temp = t_t1[i];
                t_t1[i] = t_t1[j];
                t_t1[j] = temp;

                 temp = t_idx[i];
                t_idx[i] = t_idx[j];
                t_idx[j] = temp;
            }
        }
    }
     /// <summary>
     /// Descending selection sort: each pass picks the largest remaining value, so [1,3,2] becomes
     /// [3,1,2] then [3,2,1].
     /// </summary>
     public void sort_down(int[] t_t1, int cnt){

        for (int i=0; i<cnt-1; i++) {
            int min, j=i;
            int temp = t_t1[i];
            for (min = i+1; min < cnt; min++){
                if (temp < t_t1[min]) {
                    temp = t_t1[min];
                    j = min;
                }
            }
            if (j != i) {
                temp = t_t1[i];
                t_t1[i] = t_t1[j];
                t_t1[j] = temp;
            }
        }
    }

     /// <summary>
     /// Descending sort that carries t_idx along exactly as the ascending overload does.
     /// </summary>
     public void sort_down(int[] t_t1, int cnt,int[]t_idx){

        for (int i=0; i<cnt-1; i++) {
            int min, j=i;
            int temp = t_t1[i];
            for (min = i+1; min < cnt; min++){
                if (temp < t_t1[min]) {
                    temp = t_t1[min];
                    j = min;
                }
            }
            if (j != i) {
                temp = t_t1[i];
                t_t1[i] = t_t1[j];
                t_t1[j] = temp;

                temp = t_idx[i];
                t_idx[i] = t_idx[j];
                t_idx[j] = temp;
            }
        }
    }

    /// <summary>
    /// Scans only the first cnt entries, so a cnt of 0 returns false.
    /// </summary>
    public bool check_grp_exist(int[] grp,int cnt,int find){
       int i;
        for(i=0;i<cnt;i++){
            if(grp[i]==find){
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Keeps each distinct value occurring at least reply_cnt times, once, in order of first
    /// appearance. Example: grp [5,3,5,5,3], cnt 5, reply_cnt 3: 5 reaches 3 and is kept, 3 reaches
    /// only 2, so grp starts [5] and 1 is returned. A reply_cnt of 0 or 1 keeps every distinct
    /// value.
    /// </summary>
    public int get_reply_data(int[] grp,int cnt,int reply_cnt){
        int i,j;
        int[] take_grp = new int[cnt];
        int take_cnt = 0;

        for(i=0;i<cnt;i++){
            // Values already kept are skipped so each appears once in the result.
            if(!check_grp_exist(take_grp,take_cnt,grp[i])){
                int grp_sum=0;
                for(j=0;j<cnt;j++){
                    if(grp[i]==grp[j]){
                        grp_sum++;
                    }

                     // Tested inside the counting loop so the scan stops as soon as the threshold
                     // is met.
                     if(grp_sum>=reply_cnt){

                        take_grp[take_cnt++]=grp[i];
                        break;
                    }
                }
            }
           
        }

        for(i=0;i<take_cnt;i++){
            grp[i] = take_grp[i];
        }

        return take_cnt;
    }

    /// <summary>
    /// Drops the first reply_cnt occurrences of reply_card and compacts the rest forward in order;
    /// grp [4,7,4,4] with reply_card 4 and reply_cnt 2 becomes [7,4] and returns 2.
    /// </summary>
    public int remove_reply_cnt(int[] grp,int cnt,int reply_card,int reply_cnt){


        // The buffer has 20 slots, so at most 20 values can be kept.
        int[] take_grp = new int[20];
        int take_cnt = 0;

        int rm = 0;

        int j;
        for(j=0;j<cnt;j++){

            if((grp[j]==reply_card)&&rm<reply_cnt){
                rm++;
            }else{
                take_grp[take_cnt++]=grp[j];
            }
        }

        for(j=0;j<take_cnt;j++){
            grp[j] = take_grp[j];
        }

        return take_cnt;
    }
    /// <summary>
    /// Keeps only values occurring exactly once among the first cnt entries, in order, and returns
    /// their count; [2,5,2,9] becomes [5,9] and returns 2.
    /// </summary>
    public int Get_Single(int[] grp,int cnt){
        int i,j;
        int[] single_grp = new int[cnt];
        int single_cnt = 0;

        int[] done_grp = new int[cnt];
        int done_cnt=0;

        for(i=0;i<cnt;i++){

            if(!check_grp_exist(done_grp,done_cnt,grp[i])){
            int grp_cnt = 0;
                for(j=0;j<cnt;j++){
                    if(grp[i]==grp[j]){
                        grp_cnt ++;
                    }
                    
                }

                if(grp_cnt == 1){
                    single_grp[single_cnt++]=grp[i];
                }

                // Recorded whether single or not, so later repeats of the value are not counted
                // again.
                done_grp[done_cnt++]=grp[i];
            }

        }

        for(i=0;i<single_cnt;i++){
            grp[i] = single_grp[i];
        }

        return single_cnt;
    }
    
   /// <summary>
   /// Copies the first cnt elements; both arrays need at least cnt slots, and reference-type
   /// elements are shared rather than cloned.
   /// </summary>
   public void data_backup<T>(T[] src_data, int cnt, T[] dest_data) {

        int i=0;

        for(i=0;i<cnt;i++){
            dest_data[i]=src_data[i];
        }
       
       
   }

}
