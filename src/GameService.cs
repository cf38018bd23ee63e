/*
 * Offers stateless checks over hands given as an int array with a count. Do_Cai_Filter strips the
 * values listed by ParamService.Get_Cai and rewrites the rest without keeping what it removed. The
 * other public methods test a hand by counting values: per range bucket from get_type_cnt, copies
 * of 31 to 33 from get_round_cnt, distinct values, or copies of one card.
 */
using UnityEngine;

public class GameService {

    private static GameService _instance;

    public static GameService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameService();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Removes listed values, then picks one of two rewrites. If Get_Cai_Hua_Replace() is 1 and the
    /// first listed value is at most 33, each remaining value above 33 becomes that value;
    /// otherwise a non-negative Get_Cai_Replace() value is replaced by it. The result is copied
    /// back into data and its length returned. Example: data {5, 34, 7}, list {7}, first rule on: 7
    /// goes, 34 becomes 7, data starts {5, 7} and 2 is returned.
    /// </summary>
    public int Do_Cai_Filter(int[] data, int cnt)
    {
        int c;

        int[] ch_filter = new int[2];
        int filter_cnt = ParamService.Instance.Get_Cai(ch_filter);
        int[] new_filter = new int[cnt];

        int new_filter_cnt = 0;

        for (c = 0; c < cnt; c++)
        {
            if (DataOperateService.Instance.check_grp_exist(ch_filter, filter_cnt, data[c]) == false)
            {
                new_filter[new_filter_cnt++] = data[c];
            }
        }

        if (ParamService.Instance.Get_Cai_Hua_Replace() == 1 && ch_filter[0] <= 33)
        {
            for (c = 0;c < new_filter_cnt;c++)
            {
                if(new_filter[c] > 33)
                {
                    new_filter[c] = ch_filter[0];
                }
            }
        }

        else
        {
            int replace_jor = ParamService.Instance.Get_Cai_Replace();
            if (replace_jor >= 0)
            {
                int[] jor_filter = new int[5];
                // The list is read again into a five-slot buffer; only its first value is used.
                ParamService.Instance.Get_Cai(jor_filter);


                //full replace
                for (c = 0; c < new_filter_cnt; c++)
                {
                    if (new_filter[c] == replace_jor)
                    {
                        new_filter[c] = jor_filter[0];
                    }
                }
            }
        }

        DataOperateService.Instance.data_backup<int>(new_filter, new_filter_cnt, data);
        return new_filter_cnt;
    }

    /// <summary>
    /// True only for 1, 4, 7, 10, 13, 16, 19, 22 and 25, that is, one more than a multiple of 3, up
    /// to 25.
    /// </summary>
    public bool is_jang258(int card)
    {
        switch (card)
        {
            case 1:
            case 4:
            case 7:
                return true;
        }

        switch (card)
        {
            case 10:
            case 13:
            case 16:
                return true;
        }

        switch (card)
        {
            case 19:
            case 22:
            case 25:
                return true;
        }

        return false;
    }

    /// <summary>
    /// True when exactly one of buckets 0 to 2 holds cards and bucket 3 holds none; an empty hand
    /// leaves all three empty and gives false.
    /// </summary>
    public bool is_color_1(int[] card,int cnt)
    {
        int c;
        int[] type_cnt = get_type_cnt(card, cnt);

        int zero_cnt = 0;
        for(c = 0;c < 3;c++)
        {
            if (type_cnt[c] == 0)
                zero_cnt++;         
        }

        if (zero_cnt == 2 && type_cnt[3] == 0)
            return true;

        return false;
    }

    /// <summary>
    /// Same bucket test, but bucket 3 must hold at least one card. Example: {2, 5, 30} passes and
    /// {2, 5} does not.
    /// </summary>
    public bool is_mix_color_1(int[] card,int cnt)
    {
        int c;
        int[] type_cnt = get_type_cnt(card, cnt);

        int zero_cnt = 0;
        for(c = 0;c < 3;c++)
        {
            if (type_cnt[c] == 0)
                zero_cnt++;
        }

        if (zero_cnt == 2 && type_cnt[3] > 0)
            return true;

        return false;
    }

    /// <summary>
    /// Counts distinct values, using new_filter as the list of values already seen, and is true
    /// only for exactly five. Example: {1,1,1,4,4,4,7,7,9,9,9,12,12,12} has five.
    /// </summary>
    public bool is_peng_hu(int[] card,int cnt)
    {
        int c;

        int[] new_filter = new int[cnt];
        int new_cnt = 0;

        for (c = 0; c < cnt; c++)
        {
            if (DataOperateService.Instance.check_grp_exist(new_filter, new_cnt, card[c]) == false)
            {
                new_filter[new_cnt++] = card[c];
            }
        }

        if (new_cnt == 5)
            return true;

        return false;
    }

    /// <summary>
    /// True when 31, 32 and 33 each appear exactly three times, whatever the other values are.
    /// </summary>
    public bool is_round3_big(int[] card, int cnt)
    {
        int c;
        int[] round_cnt = get_round_cnt(card, cnt);

        for(c = 0;c < 3;c++)
        {
            if (round_cnt[c] != 3)
                return false;
        }

        return true;
    }

    /// <summary>
    /// True when one of 31, 32 and 33 appears exactly twice and the other two exactly three times
    /// each.
    /// </summary>
    public bool is_round3_little(int[] card, int cnt)
    {
        int[] round_cnt = get_round_cnt(card, cnt);

        if(round_cnt[0] == 2 && round_cnt[1] == 3 && round_cnt[2] == 3)
        {
            return true;
        }

        if(round_cnt[0] == 3 && round_cnt[1] == 2 && round_cnt[2] == 3)
        {
            return true;
        }

        if(round_cnt[0] == 3 && round_cnt[1] == 3 && round_cnt[2] == 2)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// True only when hu_card appears exactly three times in hand; four copies give false.
    /// </summary>
    public bool is_an_gui4(int[] hand, int hand_cnt, int hu_card)
    {
        int c;

        int same_cnt = 0;
        for(c = 0;c < hand_cnt;c++)
        {
            if (hand[c] == hu_card)
                same_cnt++;
        }

        if (same_cnt == 3)
            return true;

        return false;
    }

    /// <summary>
    /// Same count test as is_an_gui4, applied to the peng list.
    /// </summary>
    public bool is_ming_gui4(int[] peng,int peng_cnt,int hu_card)
    {
        int c;

        int same_cnt = 0;
        for (c = 0; c < peng_cnt; c++)
        {
            if (peng[c] == hu_card)
                same_cnt++;
        }

        if (same_cnt == 3)
            return true;

        return false;
    }

    /// <summary>
    /// True when DataOperateService.get_reply_data, given 4, returns a positive count for the peng
    /// list.
    /// </summary>
    public bool is_gang_hu(int[] peng,int peng_cnt)
    {
        if (DataOperateService.Instance.get_reply_data(peng, peng_cnt, 4) > 0)
            return true;

        return false;
    }

    /// <summary>
    /// Counts 31, 32 and 33 into indices 0, 1 and 2; other values are ignored.
    /// </summary>
    private int[] get_round_cnt(int[] card,int cnt)
    {
        int c;
        int[] res_cnt = new int[3];

        for (c = 0; c < 3; c++)
            res_cnt[c] = 0;

        int id = 0;
        for (c = 0; c < cnt; c++)
        {
            if (card[c] >= 31 &&
                card[c] <= 33)
            {
                id = card[c] - 31;
                res_cnt[id]++;
            }
        }
        return res_cnt;
    }

    private int[] get_type_cnt(int[] card,int cnt)
    {
        int c;

        int[] res_cnt = new int[4];

        for (c = 0; c < 4; c++)
            res_cnt[c] = 0;

        int id = 0;
        for (c = 0;c < cnt;c++)
        {
            id = get_type_id(card[c]);
            res_cnt[id]++;
        }

        return res_cnt;
    }

    /// <summary>
    /// Bucket 0 is anything up to 8, negatives included; bucket 1 is 9..17, bucket 2 is 18..26 and
    /// bucket 3 is 27 and above.
    /// </summary>
    private int get_type_id(int card)
    {
        if (card <= 8)
            return 0;
        if (card <= 17)
            return 1;
        if (card <= 26)
            return 2;

        return 3;
    }
}
