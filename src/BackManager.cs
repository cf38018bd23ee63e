/*
 * Keeps a history of Memento snapshots in a dictionary keyed by step number, behind a lazily
 * created singleton. AddUpdate stores a snapshot under the current step and advances it. Back
 * steps the counter back, then removes and returns the snapshot stored there, so the two calls
 * behave like a stack. Get_Previous_Ting reads older snapshots without removing them.
 */
using System.Collections.Generic;

/// <summary>
/// 这个类用来保存对局的状态数据
/// 用来实现对局后悔,撤销操作,目前的设计，
/// 原则上保存两局，目前后悔只支持两局
/// </summary>
public class BackManager
{
    /// <summary>
    /// 被保存的数据集
    /// </summary>
    public class TBackData
    {
        /// <summary>
        /// record size= sizeof(int) + data_cnt*sizeof(int);
        /// </summary>
        public int[] data;
        public int data_cnt;
    }

    public class TDataSet
    {
        public TBackData[] back_data;
        public int data_set_cnt;
    }

    public class Memento
    {
        /// <summary>
        /// 状态包括:出牌状态和动牌状态
        /// </summary>
        public int state;
        //有可能会保存一下数据
        public TDataSet t_data_set;
        public int cur_player;
        public int cur_pos;
        public int hu_flag;
        public int ting_flag;

        public int ting_cnt;
        public int[] ting_card;
    }

    int step = 0;
    public BackManager() { }

    private static BackManager _instance;
    public static BackManager Instance
    {
        get
        {
            if (_instance == null) _instance = new BackManager();
            return _instance;
        }
    }
    private Dictionary<int, Memento> historyMap = new Dictionary<int, Memento>();

    public void AddUpdate(Memento t_memento)
    {
        // Dictionary.Add throws if the key already exists. Back removes the entry at the step it
        // moves to, so after Back that key is free again.
        historyMap.Add(step++, t_memento);
    }

    public Memento Back()
    {
        // With no steps left this returns null and leaves step at 0 instead of letting it go
        // negative.
        if (step <= 0) return null;
        step--;
        Memento t;
        if (historyMap.TryGetValue(step, out t))
        {
            historyMap.Remove(step);
            return t;
        }
        return null;
    }

    public int Get_Step_Cnt()
    {
        return historyMap.Count;
    }

    public void Clear()
    {
        historyMap.Clear();
        step = 0;
    }
    /// <summary>
    /// 获取当前操作步数
    /// </summary>
    /// <returns></returns>
    public int Get_Cur_Step()
    {
        return step;
    }

    public int Get_Previous_Ting(int t_player, int[] ting)
    {
        // Scans keys from step - 1 down to 1 and stops at the newest snapshot whose cur_player is
        // t_player. A ting_cnt of 0 or less there gives 0; otherwise ting_cnt values are copied
        // into ting, which must hold that many.
        int cur = step - 1;
        int ret = 0;
        for (int i = cur; i > 0; i--)
        {
            Memento t;
            if (historyMap.TryGetValue(i, out t))
            {
                if (t.cur_player == t_player)
                {
                    if (t.ting_cnt <= 0) break;
                    for (int k = 0; k < t.ting_cnt; k++)
                    {
                        ting[k] = t.ting_card[k];
                    }
                    ret = t.ting_cnt;
                    break;
                }
            }
        }
        return ret;
    }
}
