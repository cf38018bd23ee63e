/*
 * Picks the game's cai value from one card of the dealt entity set when the feature is enabled and
 * stores it through ParamService. filter removes cai values from a hand. The cai type decides
 * which card is read and whether its value first goes through cai_up. Type 7 also swaps two cards
 * in the set.
 */
using UnityEngine;

/// <summary>
///  发财神  发牌
/// </summary>
public class CaiService
{
    private static CaiService _instance;
    public static CaiService Instance
    {
        get
        {
            if (_instance == null) _instance = new CaiService();
            return _instance;
        }
    }

    public void set_cai(GameEntity[] t_entity_set)
    {
        if (ParamService.Instance.Get_Cai_Enable() == 0)
        {
            ParamService.Instance.Set_Game_Cai(null, 0);
            return;
        }
        // id is the index after all dealt hands plus one: 13 cards and 4 players give 53. last_id
        // is the second-to-last card, which is 134 for 136 cards.
        int id = ParamService.Instance.Get_Hand_Zhang() * Person23Service.Instance.Get_Player_Cnt() + 1;
        int last_id = ParamService.Instance.Get_Card_cnt() - 2;
        int[] cai = new int[1];
        int cai_type = ParamService.Instance.Get_Cai_Type();
        switch (cai_type)
        {
            case 2:
            case 3:
            case 7:
                cai[0] = t_entity_set[id].iD.value;
                // Type 2 stores the value plus 1. Types 3 and 7 run it through cai_up first, so a
                // value of 8 becomes 9 for type 2 and 0 + 1 = 1 for type 3.
                if (cai_type == 2) cai[0] += 1;
                else
                {
                    cai[0] = cai_up(cai[0]);
                    cai[0] += 1;
                }
                ParamService.Instance.Set_Game_Cai(cai, 1);
                if (cai_type == 7)
                    cai_change_end3(t_entity_set, id);
                break;
            case 4:
            case 5:
                cai[0] = t_entity_set[last_id].iD.value;
                if (cai_type == 4) cai[0] += 1;
                else
                {
                    cai[0] = cai_up(cai[0]);
                    cai[0] += 1;
                }
                ParamService.Instance.Set_Game_Cai(cai, 1);
                break;
            default:
                ParamService.Instance.Set_Game_Cai(null, 0);
                break;
        }
    }
    public int filter(int[] hand, int cnt)
    {
        if (ParamService.Instance.Cai_Enable())
        {
            // Every hand value found in the cai list is dropped, and the kept values go to
            // data_backup with hand as the destination only when something was dropped. For hand
            // {3, 5, 3} and cai {3}, the value 5 is kept and 1 is returned.
            int[] cai = new int[20];
            int cai_cnt = ParamService.Instance.Get_Cai(cai);
            int[] t_hand = new int[cnt];
            int real_cnt = 0;
            for (int i = 0; i < cnt; i++)
            {
                if (!DataOperateService.Instance.check_grp_exist(cai, cai_cnt, hand[i]))
                {
                    t_hand[real_cnt++] = hand[i];
                }
            }

            if (real_cnt != cnt)
            {
                DataOperateService.Instance.data_backup<int>(t_hand, real_cnt, hand);
            }
            return real_cnt;
        }
        else
        {
            return cnt;
        }
    }

    private int cai_up(int cai)
    {
        // Steps a value forward inside its block (0-8, 9-17, 18-26 or 27-33) and wraps the last
        // value of each block to its first. 33 goes to 34 instead when the card count is at least
        // 140, and any value above 33 goes to 27.
        if (cai < 8)
        {
            return cai + 1;
        }
        else if (cai == 8)
        {
            return 0;
        }
        else if (cai < 17)
        {
            return cai + 1;
        }
        else if (cai == 17)
        {
            return 9;
        }
        else if (cai < 26)
        {
            return cai + 1;
        }
        else if (cai == 26)
        {
            return 18;
        }
        else if (cai < 33)
        {
            return cai + 1;
        }
        else if (cai == 33)
        {
            if (ParamService.Instance.Get_Card_cnt() >= 140)
                return cai + 1;
            else
                return 27;
        }
        else
        {
            return 27;
        }
    }

    private void cai_change_end3(GameEntity[] t_entity_set, int front_cai_pos)
    {
        // Swaps the screenDir and iD1 components of the two entities, then swaps their array
        // slots. Each slot therefore keeps its own screenDir and iD1, while the entities trade
        // places along with their other components.
        int last_cai_pos = ParamService.Instance.Get_Card_cnt() - 6;
        int fr_screen = t_entity_set[front_cai_pos].screenDir.value;
        int fr_id1 = t_entity_set[front_cai_pos].iD1.value;
        int la_screen = t_entity_set[last_cai_pos].screenDir.value;
        int la_id1 = t_entity_set[last_cai_pos].iD1.value;
        t_entity_set[front_cai_pos].ReplaceScreenDir(la_screen);
        t_entity_set[front_cai_pos].ReplaceID1(la_id1);
        t_entity_set[last_cai_pos].ReplaceScreenDir(fr_screen);
        t_entity_set[last_cai_pos].ReplaceID1(fr_id1);
        GameEntity t = t_entity_set[front_cai_pos];
        t_entity_set[front_cai_pos] = t_entity_set[last_cai_pos];
        t_entity_set[last_cai_pos] = t;
    }
}
