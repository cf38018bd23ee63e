/*
 * Passes int message arrays through two fixed 160-slot buffers. add_data replaces the first
 * buffer's contents, and get_data drains that buffer into the caller's array. After draining,
 * get_data moves any waiting second-buffer data forward, so the next call returns it.
 */
using UnityEngine;

public class NetCardServer
{
    int[] data_buffer1 = new int[120 + 40];
    int data_buffer1_cnt;
    int[] data_buffer2 = new int[120 + 40];
    int data_buffer2_cnt;
    static NetCardServer _instance = null;
    public static NetCardServer Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new NetCardServer();
            }
            return _instance;
        }
    }

    /// <summary>
    /// cnt must not exceed 160, and any unread data already in the first buffer is overwritten.
    /// </summary>
    public void add_data(int[] data,int cnt)
    {
        
        Debug.Log("net data_buffer1_cnt = " + data_buffer1_cnt + ", data_buffer2_cnt = " + data_buffer2_cnt);
        int i;
        for (i=0;i<cnt;i++)
        {
            data_buffer1[i] = data[i];
        }
        data_buffer1_cnt = cnt;
        Debug.Log("11111net data_buffer1_cnt = " + data_buffer1_cnt + ", data_buffer2_cnt = " + data_buffer2_cnt);

    }

    /// <summary>
    /// Returns 0 and leaves data untouched when nothing is waiting; otherwise it returns the count
    /// copied.
    /// </summary>
    public int get_data(int[] data)
    {
        if (data_buffer1_cnt == 0)
        {
            return 0;
        }
        int ret;
        int i;
        for (i=0;i< data_buffer1_cnt;i++)
        {
            data[i] = data_buffer1[i];
        }
        ret = data_buffer1_cnt;
        data_buffer1_cnt = 0;
        if (data_buffer2_cnt == 0)
        {
            return ret;
        }
        for (i = 0; i < data_buffer2_cnt; i++)
        {
            data_buffer1[i] = data_buffer2[i];
        }
        data_buffer1_cnt = data_buffer2_cnt;
        data_buffer2_cnt = 0;
        return ret;
    }

    /// <summary>
    /// Pending count in the first buffer; it drops to 0 after get_data unless second-buffer data
    /// was moved forward.
    /// </summary>
    public int get_data_cnt()
    {
        return data_buffer1_cnt;
    }



}
