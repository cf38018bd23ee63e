/*
 * Handles hua cards in two passes driven by the State component. In a touch, gang or peng-out hua
 * state, Execute moves each hua card in the current player's hand to that player's hua area. For
 * each one, repair_flow moves a desk card into the hand, and then Execute switches to the matching
 * _SORT state. That _SORT state brings Execute back, and this time it re-sorts the hand, sets the
 * arrow speed on State1 and hands over to the player-arrow state. Desk positions come from the
 * context's TouchPos, which repair_flow reads and, when get_bu_hua returns 0, advances.
 */
using Entitas;
using System.Linq;
using System.Collections.Generic;
public class HuaSystem : ReactiveSystem<GameEntity>
{
    readonly GameContext _context;
    readonly Contexts _context1;
    public HuaSystem(Contexts contexts) : base(contexts.game)
    {
        _context = contexts.game;
        _context1 = contexts;
    }   
    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {   
        return context.CreateCollector(GameMatcher.State);
    }   

    /// <summary>
    /// Accepts the three hua states and their _SORT counterparts; any other state leaves the system
    /// idle.
    /// </summary>
    protected override bool Filter(GameEntity entity)
    {     
        if(entity.state.value == ConstData.GAME_STATE_TOUCH_HUA || 
            entity.state.value == ConstData.GAME_STATE_TOUCH_HUA_SORT )
        {
            return true;
        }
        else if(entity.state.value == ConstData.GAME_STATE_GANG_HUA || 
            entity.state.value == ConstData.GAME_STATE_GANG_HUA_SORT )
        {
            return true;
        }
        else if(entity.state.value == ConstData.GAME_STATE_PENG_OUT_HUA || 
            entity.state.value == ConstData.GAME_STATE_PENG_OUT_HUA_SORT )
        {
            return true;
        }
        
        return false; 
    }   
    protected override void Execute(List<GameEntity> entities)
    {
        // Second pass: the hua cards were moved on the first pass, so only the hand order and the
        // arrow remain before leaving the hua cycle.
        if(_context.state.value == ConstData.GAME_STATE_TOUCH_HUA_SORT ||
            _context.state.value == ConstData.GAME_STATE_GANG_HUA_SORT ||
            _context.state.value == ConstData.GAME_STATE_PENG_OUT_HUA_SORT)
        {
            hand_sort();

            // Arrow speed written to State1: 10 after a touch, 20 after a gang, 18 after a
            // peng-out.
            int speed = 10;
            if (_context.state.value == ConstData.GAME_STATE_GANG_HUA_SORT)
            {
                speed = 20;
            }
            else if (_context.state.value == ConstData.GAME_STATE_PENG_OUT_HUA_SORT)
            {
                speed = 18;
            }
            EntityService.singleton.Clear_Arrow();
            // Only the first entity holding State1 is updated, assigned in place rather than
            // through Replace.
            foreach (var amp2 in _context.GetEntities().Where(e => (e.hasState1)))
            {
                amp2.state1.value = speed;
                break;
            }

            _context.ReplaceState(ConstData.GAME_STATE_PLAYER_ARROW);
            return;
        }

        // First pass: the buffer holds at most 20 hua cards from the current player's hand.
        var tmp_spread_set = new GameEntity[20];
        int hua_cnt = 0;
        int hand_hua_id = 0;
        int cur_player = _context.curPlayer.player_id;
        
        foreach (var entity in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_PLAYER_1 + cur_player))
        {
            int t_id = entity.iD.value;
            if (ParamService.Instance.check_is_hua(t_id))
            {
                tmp_spread_set[hua_cnt++] = entity;
            }            
        }
        // With no hua card the state is replaced by its own value, which lets State collectors see
        // it again, and the _SORT transition is skipped.
        if (hua_cnt == 0)
        {
            _context.ReplaceState(_context.state.value);
            return;
        }
        // Each card's ID1 is the count Get_Player_Hua_Cnt returns before its owner changes; the
        // card is shown closed and moved to the hua area. Each card gets its own repair_flow call,
        // so three hua cards bring three desk cards into the hand.
        for (int k = 0; k < hua_cnt; k++)
        {
            hand_hua_id = EntityService.singleton.Get_Player_Hua_Cnt(cur_player); ;
            tmp_spread_set[k].ReplaceID1(hand_hua_id);
            tmp_spread_set[k].ReplaceCloseCardDisp(3);
            tmp_spread_set[k].ReplaceCardOwner(ConstData.OWNER_GAME_HUA_1 + cur_player);
            repair_flow(cur_player);
        }
        // When get_bu_hua is 0, forecast cards are reset to ID1 -1 and Update_all_Forecast is
        // called with true, since the hand has changed.
        if (ParamService.Instance.get_bu_hua() == 0)
        {
            foreach (var amp in _context.GetEntities().Where(e => (e.hasType && e.type.value == ConstData.TYPE_CARD) && e.cardOwner.value >= ConstData.OWNER_FORECAST_PLAYER_1 && e.cardOwner.value <= ConstData.OWNER_FORECAST_PLAYER_4))
            {
                amp.ReplaceID1(-1);
            }
            ForeCastService.Instance.Update_all_Forecast(_context, true);
        }
        // The else branch stands for GANG_HUA, because the _SORT states already returned above.
        if (_context.state.value == ConstData.GAME_STATE_TOUCH_HUA)
        {
            _context.ReplaceState(ConstData.GAME_STATE_TOUCH_HUA_SORT);
        }
        else if (_context.state.value == ConstData.GAME_STATE_PENG_OUT_HUA)
        {
            _context.ReplaceState(ConstData.GAME_STATE_PENG_OUT_HUA_SORT);
        }
        else
        {
            _context.ReplaceState(ConstData.GAME_STATE_GANG_HUA_SORT);
        }
    }

    /// <summary>
    /// Maps desk cards into slots by their distance from touchPos.start_pos, then gives the current
    /// player one card. Nothing changes if no desk card exists or if any card maps at or past
    /// card_cnt. A later card mapped to an occupied slot overwrites the earlier one.
    /// </summary>
    private void repair_flow(int cur_player)
    {
        int card_cnt = ParamService.Instance.Get_Card_cnt();
        int pre_valid_pos = 0;
        GameEntity[] tmp_play_set = new GameEntity[card_cnt];
        for (int i = 0; i < card_cnt; i++)
        {
            tmp_play_set[i] = null;
        }
        int start = _context.touchPos.start_pos;
        int pre_valid_cnt = 0;
        GameEntity t_entity = null;
        foreach (var entity in _context.GetEntities().Where(e => (e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_DESK)))
        {
            pre_valid_pos = get_start_id(entity.iD1.value, entity.screenDir.value, start, card_cnt);
            if (pre_valid_pos >= card_cnt)
            {
                return;
            }
            tmp_play_set[pre_valid_pos] = entity;
            pre_valid_cnt++;
        }
        if (pre_valid_cnt <= 0)
        {
            return;
        }
        // When get_bu_hua is 0 the draw continues from touchPos.cur_pos through the overload;
        // otherwise it follows the tail order from Get_Gang_Touch_Id.
        if (ParamService.Instance.get_bu_hua() == 0)
        {
            repair_flow(tmp_play_set, card_cnt, cur_player);
            return;
        }

        int[] gang_touch_id = Get_Gang_Touch_Id(card_cnt);

        bool card_valid = false;
        int hand_hua_id = 0;

        // Hua cards met before the first ordinary card go closed to the hua area. The first
        // ordinary card is shown open and kept. The next occupied slot after it is only shown
        // open, and then the walk stops.
        for (int i = 0; i < card_cnt; i++)
        {
            if (card_valid)
            {
                if (tmp_play_set[gang_touch_id[i]] != null)
                {
                    tmp_play_set[gang_touch_id[i]].ReplaceOpenCardDisp(3);
                    break;
                }
                continue;
            }
            if (tmp_play_set[gang_touch_id[i]] != null)
            {
                if (ParamService.Instance.check_is_hua(tmp_play_set[gang_touch_id[i]].iD.value))
                {
                    hand_hua_id = EntityService.singleton.Get_Player_Hua_Cnt(cur_player); ;
                    tmp_play_set[gang_touch_id[i]].ReplaceCloseCardDisp(3);
                    tmp_play_set[gang_touch_id[i]].ReplaceID1(hand_hua_id);
                    tmp_play_set[gang_touch_id[i]].ReplaceCardOwner(ConstData.OWNER_GAME_HUA_1 + cur_player);
                    continue;
                }
                tmp_play_set[gang_touch_id[i]].ReplaceOpenCardDisp(3);
                t_entity = tmp_play_set[gang_touch_id[i]];
                card_valid = true;
            }

        }
        // The kept card, if any, joins the current player's hand; this path leaves touchPos
        // unchanged.
        if (t_entity != null)
        {
            t_entity.ReplaceCardOwner(ConstData.OWNER_GAME_PLAYER_1 + cur_player);
        }
    }
    /// <summary>
    /// Walks forward from touchPos.cur_pos, which must lie in 0..card_cnt: it skips empty slots,
    /// moves hua cards to the hua area, and stops at the first ordinary card with cur_pos already
    /// past it. Example: cur_pos 5 with slot 5 hua, slot 6 empty and slot 7 ordinary sends 5 to the
    /// hua area and 7 to the hand, leaving cur_pos 8.
    /// </summary>
    private void repair_flow(GameEntity[] t_entity_set, int card_cnt, int cur_player)
    {
        int item_cnt = card_cnt - _context.touchPos.cur_pos;
        int real_cnt = 0;
        int pre_start = _context.touchPos.start_pos;
        int cur_pos = _context.touchPos.cur_pos;
        GameEntity t_entity = null;
        for (int i = 0; i < item_cnt; i++)
        {
            t_entity = t_entity_set[cur_pos++]; ;
            if (t_entity != null)
            {
                if (!ParamService.Instance.check_is_hua(t_entity.iD.value))
                {
                    break;
                }
                real_cnt = EntityService.singleton.Get_Player_Hua_Cnt(cur_player);
                t_entity.ReplaceID1(real_cnt);
                t_entity.ReplaceCardOwner(ConstData.OWNER_GAME_HUA_1 + cur_player);
                // Cleared so that only a card that stopped the walk reaches the hand.
                t_entity = null;
            }
        }
        // The advanced cur_pos is stored even when no ordinary card was found.
        _context.ReplaceTouchPos(pre_start, cur_pos);
        if (t_entity != null)
        {
            t_entity.ReplaceCardOwner(ConstData.OWNER_GAME_PLAYER_1 + cur_player);
        }
    }
    /// <summary>
    /// CardPosService turns ID1 and screen direction into a layout index, which is then turned into
    /// a draw distance from start, forward or reversed by Get_Reverse_Touch.
    /// </summary>
    private int get_start_id(int t_id, int t_screen_dir , int start , int card_cnt)
    {
        int t_need_index = CardPosService.Instance.get_start_id_1(t_screen_dir, t_id);
        if (ParamService.Instance.Get_Reverse_Touch() == 0)
        {
            return get_foward_id(start, t_need_index, card_cnt);
        }
        else
        {
            return get_reverse_id(start, t_need_index, card_cnt);
        }
    }
    /// <summary>
    /// Counts back from start with wraparound, so the result equals (start - id) mod card_cnt for
    /// id below card_cnt. With card_cnt 136 and start 10, id 4 gives 6 and id 20 gives 126.
    /// </summary>
    private int get_foward_id(int start , int id , int card_cnt)
    {
        if(id <= start)
        {
            return start - id;
        }
        else
        {
            return card_cnt - id + start;
        }
    }
    /// <summary>
    /// With single gang, odd ids sit two further back and a negative result wraps once: with
    /// card_cnt 136 and start 10, id 7 gives -5 and then 131. Otherwise each even/odd pair is
    /// swapped so the odd id comes first: ids 11, 10, 13, 12 give 1, 2, 3, 4, and id 9 gives 135.
    /// </summary>
    private int get_reverse_id(int start, int id, int card_cnt)
    {
        if (CardPosService.Instance.get_single_gang())
        {
            int real_t_index = id;
            if (((id % 2) == 1))
            {
                real_t_index = id - start - 2;
            }
            else
            {
                real_t_index = id - start;
            }
            if (real_t_index < 0)
            {
                real_t_index += card_cnt;
            }
            return real_t_index;
        }

        if (id >= start - 1)
        {
            if ((id % 2) == 1)
            {
                return id >= start ? id - start : card_cnt - start + id;
            }
            else
            {
                return id - start + 2;
            }
        }
        else
        {
            if((id % 2) == 1)
            {
                return card_cnt - start + id;
            }
            else
            {
                return card_cnt - start + id + 2;
            }
        }
        
    }
    /// <summary>
    /// Lists slots tail first, two per stack with the lower index first: card_cnt 8 gives
    /// 6,7,4,5,2,3,0,1. With single gang the last slot stands alone at the front and slot 0 goes at
    /// the end: 7,5,6,3,4,1,2,0.
    /// </summary>
    private int [] Get_Gang_Touch_Id(int card_cnt)
    {
        int [] touch_id_set = new int[card_cnt];

        int hal_cnt = card_cnt / 2;
        int temp_pos = 0;

        if (CardPosService.Instance.get_single_gang())
        {
            hal_cnt -= 1;
            touch_id_set[temp_pos++] = card_cnt - 1;
            for (int i = 0; i < hal_cnt; i++)
            {
                touch_id_set[temp_pos++] = card_cnt - (2 * i + 3);
                touch_id_set[temp_pos++] = card_cnt - (2 * i + 2);
            }
            touch_id_set[temp_pos++] = 0;
        }
        else
        {
            for (int i = 0; i < hal_cnt; i++)
            {
                touch_id_set[temp_pos++] = card_cnt - (2 * i + 2);
                touch_id_set[temp_pos++] = card_cnt - (2 * i + 1);
            }
        }
        return touch_id_set;
    }
    /// <summary>
    /// Reads the current player's hand ids into a 20-slot buffer and reports whether any of them is
    /// hua.
    /// </summary>
    private bool check_hand_hua()
    {
        int cur_player = _context.curPlayer.player_id;
        int[] hand_set = new int[20];
        int cur_hand_cnt = EntityService.singleton.Get_Player_Hand(cur_player, hand_set);

        for (int i = 0; i < cur_hand_cnt; i++)
        {
            if (ParamService.Instance.check_is_hua(hand_set[i]))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Collects up to Get_Hand_Zhang cards with owner code 3 plus the player id. It takes their
    /// sorted ID1 values from Get_Card_Sort in the same order and writes each one back, setting
    /// isCardSort.
    /// </summary>
    private void hand_sort()
    {
        int ind = 0;
        int zhang = ParamService.Instance.Get_Hand_Zhang();
        int[] tmp_card_set = new int[zhang];
        GameEntity[] tmp_entity_set = new GameEntity[zhang];
        int cur_player = _context.curPlayer.player_id;
        int t_id = 3 + cur_player;
            foreach (var amp in _context.GetEntities().Where(e => (e.hasType && e.type.value == ConstData.TYPE_CARD) && e.cardOwner.value == t_id))
            {
                tmp_entity_set[ind++] = amp;
            }
        tmp_card_set = EntityService.singleton.Get_Card_Sort(tmp_entity_set, ind, cur_player);
        for (int i = 0; i < ind; i++)
        {
            tmp_entity_set[i].isCardSort = true;
            tmp_entity_set[i].ReplaceID1(tmp_card_set[i]);
        }
    }
}
