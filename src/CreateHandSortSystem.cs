/*
 * Sorts the dealt hands when the state becomes START_SORT. It gathers every player hand card with
 * ID1 of -1 and groups the cards by active player. Once every hand holds exactly Get_Hand_Zhang
 * cards, it asks EntityService for a sort order and writes it into ID1 with CardSort set. It then
 * sets the first State1 found to START_TOUCH and moves State to PLAYER_ARROW. If any hand is
 * incomplete, it replaces State with START_SORT again, which triggers another try on a later pass.
 */
using System.Collections.Generic;
using System.Linq;
using Entitas;
using UnityEngine;

public sealed class CreateHandSortSystem : ReactiveSystem<GameEntity>
{
    readonly GameContext _context;
    readonly Contexts _context1;

    private EntityService entityService = EntityService.singleton;

    public CreateHandSortSystem(Contexts contexts) : base(contexts.game)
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
        return entity.state.value == ConstData.GAME_STATE_START_SORT;
    }

    protected override void Execute(List<GameEntity> entities)
    {
        int i, j;
        int player_cnt = Person23Service.Instance.Get_Player_Cnt();
        int card_cnt = ParamService.Instance.Get_Hand_Zhang();
        int[] hand_cnt = new int[player_cnt];
        int[] data_spot = new int[card_cnt];
        int player_idx;

        GameEntity[][] e_hand_d = new GameEntity[player_cnt][];
        for (i = 0; i < player_cnt; i++)
        {
            e_hand_d[i] = new GameEntity[card_cnt];
            hand_cnt[i] = 0;
        }

        foreach (var e in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD &&
          e.cardOwner.value >= ConstData.OWNER_GAME_PLAYER_1 && e.cardOwner.value <= ConstData.OWNER_GAME_PLAYER_4))
        {
            // An ID1 of -1 marks a card not yet given a hand position, so cards already placed are
            // left out of the count.
            if (e.iD1.value == -1)
            {
                player_idx = Get_Player_IDX(e.cardOwner.value - ConstData.OWNER_GAME_PLAYER_1);
                if (player_idx < 0)
                {

                    // A card whose seat maps to a greyed direction stops the run and leaves the
                    // state unchanged.
                    return;
                }
                e_hand_d[player_idx][hand_cnt[player_idx]++] = e;
            }
        }
        for (i = 0; i < player_cnt; i++)
        {
            // Sorting waits until every active hand has its full count; the replace fires the
            // collector again even though the value is the same.
            if (hand_cnt[i] != card_cnt)
            {
                _context.ReplaceState(ConstData.GAME_STATE_START_SORT);
                return;
            }
        }
         
        for (i = 0; i < player_cnt; i++)
        {
            // data_spot[j] becomes the new ID1 of the j-th collected card; the player index i is
            // passed along with the cards.
            data_spot = entityService.Get_Card_Sort(e_hand_d[i], hand_cnt[i],i);
            
            for (j = 0; j < hand_cnt[i]; j++)
            {
                e_hand_d[i][j].isCardSort = true;
                e_hand_d[i][j].ReplaceID1(data_spot[j]);
            }
        }
        foreach (var e in _context.GetEntities().Where(e => e.hasState1))
        {
            // The field is assigned directly instead of through Replace, so no State1 change event
            // fires.
            e.state1.value = ConstData.GAME_STATE_START_TOUCH;
            break;
        }
        _context.ReplaceState(ConstData.GAME_STATE_PLAYER_ARROW);
    }

    /// <summary>
    /// Turns seat number 0–3 into an index among active seats by counting the non-greyed seats
    /// before it, and returns -1 for a greyed seat. For example, with seat 1 greyed, seat 2 maps to
    /// 1 and seat 1 maps to -1.
    /// </summary>
    private int Get_Player_IDX(int player_id)
    {
        int i;
        int[] grp_dir = new int[2];

        int grp_cnt = Person23Service.Instance.get_que_dir(grp_dir);
        int idx = 0;
        int active_dir;

        bool find = false;
        for (i = 0; i < ConstData.ALL_DIR_CNT; i++)
        {
            active_dir = CardPosService.Instance.Get_Screen_Dir(i);
            if (DataOperateService.Instance.check_grp_exist(grp_dir, grp_cnt, active_dir) == false)
            {
                if (player_id == i)
                {
                    find = true;
                    break;
                }
                idx++;
            }
        }
        if (find)
        {
            return idx;
        }
        return -1;
    }
}
