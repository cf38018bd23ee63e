/*
 * Deals a fresh table when the state becomes EXERCISE_WAIT. It first switches the state to
 * EXERCISE, then builds the tile list for the configured card count and shuffles an index
 * permutation. It creates one card entity per slot, split into east, south, west and north runs by
 * the counts from ParamService. The tile data, the permutation and each slot's direction and
 * position are handed to CardPosService for backup and layout. Last, it creates a select_zhuang
 * panel and one "zhu" marker for each direction not greyed out in three- or two-player games.
 */
using System.Collections.Generic;
using System.Linq;using System;
using Entitas;
using UnityEngine;
using Random = System.Random;

public sealed class CreateExercise : ReactiveSystem<GameEntity>
{
    readonly GameContext _context;
    readonly Contexts _context1;

    public CreateExercise(Contexts contexts) : base(contexts.game)
    {
        _context = contexts.game;
        _context1 = contexts;
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.State);
    }

    protected override bool Filter(GameEntity entity)
    {
        return entity.state.value == ConstData.GAME_STATE_EXERCISE_WAIT;
    }

    protected override void Execute(List<GameEntity> entities)
    {

        // The state changes before dealing, so this filter does not match again, and a system that
        // watches for EXERCISE, such as CreateSelectZhu, reacts to it.
        _context.ReplaceState(ConstData.GAME_STATE_EXERCISE);

        int i;
        int card_cnt = ParamService.Instance.Get_Card_cnt();
        int[] card_data = Create_card(card_cnt);

        // An unsupported card count makes Create_card return null; the state has already moved to
        // EXERCISE, but no cards are dealt.
        if (card_data == null)
        {
            return;
        }

        ParamService.Instance.Init_Every_Cai();

        // card_idx is a shuffled permutation of 0..card_cnt-1. Slot i receives tile
        // card_data[card_idx[i]], so the deal is random while card_data stays sorted.
        int[] card_idx = Create_data(card_cnt);

        CardPosService.Instance.Backup_Card(card_data, card_idx, card_cnt);

        var s_cnt = ParamService.Instance.Get_Dir_cnt();
        int e_cnt = s_cnt.EastCnt;
        int s_s_cnt = s_cnt.SouthCnt;
        int w_cnt = s_cnt.WestCnt;
        int n_cnt = s_cnt.NorthCnt;

        // The runs are contiguous. For example, counts of 34 each give s_beg 34, w_beg 68, n_beg
        // 102 and n_end 136, and slot 70 becomes west position 2.
        int s_beg = e_cnt;
        int w_beg = e_cnt + s_s_cnt;
        int n_beg = e_cnt + s_s_cnt + w_cnt;
        int n_end = e_cnt + s_s_cnt + w_cnt + n_cnt;

        int pos;

        int E_dir_id = CardPosService.Instance.Get_Dir_Screen(ConstData.DIR_EAST);
        int S_dir_id = CardPosService.Instance.Get_Dir_Screen(ConstData.DIR_SOURTH);
        int W_dir_id = CardPosService.Instance.Get_Dir_Screen(ConstData.DIR_WEST);
        int N_dir_id = CardPosService.Instance.Get_Dir_Screen(ConstData.DIR_NORTH);

        int[] dirid = new int[card_cnt];
        int[] reinum = new int[card_cnt];
        for (i = 0; i < card_cnt; i++)
        {
            GameEntity f = _context.CreateEntity();
            f.AddID(card_data[card_idx[i]]);

            // A slot at or past n_end gets no ScreenDir or ID1, and its dirid and reinum stay 0,
            // so the four direction counts must add up to card_cnt.
            if (i < e_cnt)
            {
                f.AddScreenDir(E_dir_id);
                f.AddID1(i);

                dirid[i] = E_dir_id;
                reinum[i] = i;
            }
            else if (i < w_beg)
            {
                f.AddScreenDir(S_dir_id);
                pos = i - s_beg;
                f.AddID1(pos);

                dirid[i] = S_dir_id;
                reinum[i] = pos;
            }
            else if (i < n_beg)
            {
                f.AddScreenDir(W_dir_id);
                pos = i - w_beg;
                f.AddID1(pos);
                dirid[i] = W_dir_id;
                reinum[i] = pos;
            }
            else if (i < n_end)
            {
                f.AddScreenDir(N_dir_id);
                pos = i - n_beg;
                f.AddID1(pos);
                dirid[i] = N_dir_id;
                reinum[i] = pos;
            }

            f.AddCardOwner(ConstData.OWNER_GAME_DESK);
            // ID2 holds the overall slot index i, while ID1 restarts at 0 in each direction's run.
            f.AddID2(i);

            f.AddType(ConstData.TYPE_CARD);

            f.isInteractive = true;
            f.AddAsset("Card");
        }

        CardPosService.Instance.Back_Card_Pos(dirid, reinum, card_cnt);

        int[] grayDir = new int[2];
        int grayCnt = 0;
        int scnt = ParamService.Instance.Get_Player_Cnt();
        
        // Three players grey out one direction from Get_Player3_Que and two players grey out two
        // from Get_Player2_Que. Any other player count leaves grayCnt at 0, so all four directions
        // get markers.
        if (scnt == 3)
        {
            grayDir[0] = ParamService.Instance.Get_Player3_Que();
            grayCnt = 1;
        }
        else if (scnt == 2)
        {
            int[] que_data_tmp = ParamService.Instance.Get_Player2_Que();
            grayCnt = 2;
            grayDir[0] = que_data_tmp[0];
            grayDir[1] = que_data_tmp[1];
        }
        // This first entity is the select_zhuang panel, with no ID or position; q is then reused
        // for each marker.
        GameEntity q = _context.CreateEntity();
        q.AddType(ConstData.TYPE_SELECT_ZHU);
        q.AddAsset("select_zhuang");
        for (i = 0; i < ConstData.ALL_DIR_CNT; i++)
        {
            int cur_screen = CardPosService.Instance.Get_Screen_Dir(i);
            // The screen direction of logical direction i is compared with the greyed list. The
            // marker's ID stays the logical index i, and Get_dir_pos places it.
            if (DataOperateService.Instance.check_grp_exist(grayDir, grayCnt, cur_screen) == false)
            {
                q = _context.CreateEntity();
                q.AddID(i);
                q.AddPosition(Get_dir_pos(i));
                q.isInteractive = true;
                q.AddType(ConstData.TYPE_SELECT_ZHU);
                q.AddAsset("zhu");
            }
        }
    }

    /// <summary>
    /// Returns a Fisher–Yates shuffle of 0..cnt-1: step i swaps slot i with a random slot in [i,
    /// cnt). For example, with cnt 4, if step 0 draws 2, then [0,1,2,3] becomes [2,1,0,3]. A new
    /// time-seeded Random is created on each call.
    /// </summary>
    private int[] Create_data(int cnt)
    {
        int i;
        int[] card_data = new int[cnt];

        for (i = 0; i < cnt; i++)
        {
            card_data[i] = i;
        }

        Random r0 = new Random();

        for (i = 0; i < cnt; i++)
        {
            // Next(cnt - i) returns 0..cnt-i-1, so j ranges from i to cnt-1 and never picks an
            // earlier, already fixed slot.
            int j = r0.Next(cnt - i) + i;
            int temp = card_data[j];
            card_data[j] = card_data[i];
            card_data[i] = temp;
        }
        return card_data;
    }
    

    /// <summary>
    /// Each supported count fills card_data with tile ids in ascending order, mostly four copies of
    /// each id in a fixed range; any other count returns null. Each branch must write exactly
    /// card_cnt entries. For example, 84 is ids 9–26 at four copies each (72) plus ids 31–33 at
    /// four each (12), and 126 is ids 0–30 at four each (124) plus two copies of 31.
    /// </summary>
    private int[] Create_card(int card_cnt)
    {
        int i, j;
        int[] card_data = new int[card_cnt];
        int all_cnt = 0;

        if (card_cnt == 136)
        {
            for (i = 0; i < 34; i++)
            {
                for (j = 0; j < 4; j++)
                {
                    card_data[all_cnt++] = i;
                }
            }
            return card_data;
        }

        if (card_cnt == 132)
        {
            for (i = 0; i < 33; i++)
            {
                for (j = 0; j < 4; j++)
                {
                    card_data[all_cnt++] = i;
                }
            }
            return card_data;
        }

        if (card_cnt == 108)
        {
            for (i = 0; i <= 26; i++)
            {
                for (j = 0; j < 4; j++)
                {
                    card_data[all_cnt++] = i;
                }
            }
            return card_data;
        }
        if (card_cnt == 96)
        {
            for (i = 0; i <= 23; i++)
            {
                for (j = 0; j < 4; j++)
                {
                    card_data[all_cnt++] = i;
                }
            }
            return card_data;
        }

        if (card_cnt == 72) // 万子
        {
            for (i = 9; i <= 26; i++)
            {
                for (j = 0; j < 4; j++)
                {
                    card_data[all_cnt++] = i;
                }
            }
            return card_data;
        }
        if (card_cnt == 84)  // 万字+字牌
        {
            for (i = 9; i <= 26; i++)
            {
                for (j = 0; j < 4; j++)
                {
                    card_data[all_cnt++] = i;
                }
            }
            for (i = 31; i <= 33; i++)
            {
                for (j = 0; j < 4; j++)
                {
                    card_data[all_cnt++] = i;
                }
            }
            return card_data;
        }
        if (card_cnt == 120) // 万子+条子  
        {
            for (i = 0; i <= 26; i++)
            {
                for (j = 0; j < 4; j++)
                {
                    card_data[all_cnt++] = i;
                }
            }
            for (i = 31; i <= 33; i++)
            {
                for (j = 0; j < 4; j++)
                {
                    card_data[all_cnt++] = i;
                }
            }
            return card_data;
        }
        if (card_cnt == 104)  // 万字+条子
        {
            for (i = 1; i <= 26; i++)
            {
                for (j = 0; j < 4; j++)
                {
                    card_data[all_cnt++] = i;
                }
            }
            return card_data;
        }
        if (card_cnt == 112) // 万子 条子 + 中发
        {
            for (i = 0; i <= 26; i++)
            {
                for (j = 0; j < 4; j++)
                {
                    card_data[all_cnt++] = i;
                }
            }
            for (j = 0; j < 4; j++)
            {
                card_data[all_cnt++] = 31;
            }
            return card_data;

        }
        if (card_cnt == 100)  // 条子 + 字牌
        {
            for (i = 9; i <= 33; i++)
            {
                for (j = 0; j < 4; j++)
                {
                    card_data[all_cnt++] = i;
                }
            }
            return card_data;
        }
        if (card_cnt == 128) // 万子 + 字牌
        {
            for (i = 0; i <= 30; i++)
            {
                for (j = 0; j < 4; j++)
                {
                    card_data[all_cnt++] = i;
                }
            }
            for (j = 0; j < 4; j++)
            {
                card_data[all_cnt++] = 33;
            }
            return card_data;
        }
        if (card_cnt == 116) // 万子 + 中发
        {
            for (i = 0; i < 27; i++)
            {
                for (j = 0; j < 4; j++)
                {
                    card_data[all_cnt++] = i;
                }
            }
            for (j = 0; j < 4; j++)
            {
                card_data[all_cnt++] = 31;
            }
            for (j = 0; j < 4; j++)
            {
                card_data[all_cnt++] = 33;
            }
            return card_data;
        }
        if (card_cnt == 110) // 万子 + 发财
        {
            for (i = 0; i < 27; i++)
            {
                for (j = 0; j < 4; j++)
                {
                    card_data[all_cnt++] = i;
                }
            }
            for (j = 0; j < 2; j++)
            {
                card_data[all_cnt++] = 31;
            }
            return card_data;
        }
        if (card_cnt == 124)  // 万字 + 条子 + 中
        {
            for (i = 0; i <= 30; i++)
            {
                for (j = 0; j < 4; j++)
                {
                    card_data[all_cnt++] = i;
                }
            }
            return card_data;
        }
        if (card_cnt == 126)  // 万字 + 条子 + 发财
        {
            for (i = 0; i <= 30; i++)
            {
                for (j = 0; j < 4; j++)
                {
                    card_data[all_cnt++] = i;
                }
            }
            for (j = 0; j < 2; j++)
            {
                card_data[all_cnt++] = 31;
            }
            return card_data;
        }
        if (card_cnt == 102)   // 万字 + 条子 + 南北 + 中发 ( drop 16个　风牌)
        {
            for (i = 0; i <= 24; i++)
            {
                for (j = 0; j < 4; j++)
                {
                    card_data[all_cnt++] = i;
                }
            }
            for (j = 0; j < 2; j++)
            {
                card_data[all_cnt++] = 31;
            }
            return card_data;
        }

        // Ids from 34 upward appear once each, four of them for 140 and eight for 144, on top of
        // the 136 cards of ids 0–33.
        if (card_cnt == 140)  // 万子条子+字牌+ 8个花牌
        {
            for (i = 0; i < 34;i++)
            {
                for (j = 0; j < 4; j++)
                {
                    card_data[all_cnt++] = i;
                }
            }
            for (i = 0;i < 4;i++)
            {
                card_data[all_cnt++] = 34 + i;
            }
            return card_data;
        }
        if (card_cnt == 144)  // 万子条子+字牌+ 16个花牌
        {
            for (i = 0; i < 34; i++)
            {
                for (j = 0; j < 4; j++)
                {
                    card_data[all_cnt++] = i;
                }
            }
            for (i = 0; i < 8; i++)
            {
                card_data[all_cnt++] = 34 + i;
            }
            return card_data;
        }

        return null;
    }

    /// <summary>
    /// Returns fixed scene coordinates for the markers of directions 0–3; any other value falls
    /// back to the direction-0 position.
    /// </summary>
    IntVector2 Get_dir_pos(int dir)
    {

        switch (dir)
        {
            case 0:
                return new IntVector2(0.38f, -1.34f);
            case 1:
                return new IntVector2(1.86f, -0.22f);
            case 2:
                return new IntVector2(0.38f, 0.9f);
            case 3:
                return new IntVector2(-1.1f, -0.22f);
        }
        return new IntVector2(0.38f, -1.34f);
    }
}
