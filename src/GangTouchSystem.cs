/*
 * Draws the card taken after a gang. Execute places each desk card in t_card_set at its draw-order
 * index from get_start_id, then walks the indexes in the order from Get_Gang_Touch_Id and takes
 * the first occupied slot. When gang sort is 1, a hua card taken this way moves to the player's
 * hua area and is replaced: in bu-hua mode from slots starting at touchPos.cur_pos through
 * Get_Gang_Touch, otherwise by the next occupied slot in gang order. The chosen card goes to the
 * player's touch area, forecasts are reset and updated, and the game moves to FORECAST_ARROW with
 * state1 set to CHECK_TOUCH_MSG.
 */
using System.Collections.Generic;
using Entitas;
using System.Linq;


public class GangTouchSystem : ReactiveSystem<GameEntity> {

    GameContext _context;
    Contexts _context1;
    private EntityService entityService = EntityService.singleton;
    public GangTouchSystem(Contexts contexts) : base(contexts.game) {
        _context = contexts.game;
        _context1 = contexts;
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context) {
        return context.CreateCollector(GameMatcher.State);
    }

    protected override bool Filter(GameEntity entity) {
        return  entity.state.value == ConstData.GAME_STATE_GANG_TOUCH;
    }

    protected override void Execute (List<GameEntity> entities)
    {
        // With hua enabled and hua type 1, a hua card in hand sends the game to GANG_HUA and
        // nothing is drawn.
        if (ParamService.Instance.check_hua_enable() && ParamService.Instance.get_hua_type() == 1) {
            if (HuaService.Instance.check_hand_hua(_context)) {
                _context.ReplaceState(ConstData.GAME_STATE_GANG_HUA);
                return;
            }
        }
        
        int card_cnt = ParamService.Instance.Get_Card_cnt();
        int get_cnt = 0;
        GameEntity[] t_card_set = new GameEntity[card_cnt];
        int each_id;
        int click_id = _context.touchPos.start_pos;
        int t_gang_cnt = 0;
        for(each_id = 0;each_id<card_cnt;++each_id) {
            t_card_set[each_id] = null;
        }
        // Any desk card whose index is card_cnt or more aborts the whole draw and leaves the state
        // unchanged.
        foreach (var id in _context.GetEntities().Where(e=>e.hasType
                                                       && e.type.value == ConstData.TYPE_CARD
                                                       && e.cardOwner.value == ConstData.OWNER_GAME_DESK)) {
            //获取方向
            get_cnt = get_start_id(id.iD1.value,id.screenDir.value,click_id,card_cnt);
            if (get_cnt >= card_cnt) {
                return;
            }
            t_card_set[get_cnt] = id;
            t_gang_cnt++;
        }
        if (t_gang_cnt <= 0) {
            return;
        }
        GameEntity t_result = null;
        int[] t_gang_touch_id = Get_Gang_Touch_Id(card_cnt);
        bool get_gang_id = false;
        int t_huaCnt=0;
        // If Get_Gang_Sort is not 1, the first occupied slot is kept even when it is hua. Once a
        // card is chosen, the next occupied slot in gang order gets its open display set to
        // CLOSE_DESK_END, and the loop ends.
        if(ParamService.Instance.check_hua_enable() && ParamService.Instance.get_bu_hua() == ConstData.Bu_Hua)
        {
            int[] t_hua_idx = new int[card_cnt];
            int t_hua_idx_cnt = get_hua_idx(t_hua_idx,card_cnt);
            for (each_id = 0;each_id<card_cnt;++each_id) {

            if (get_gang_id) {

            if (t_card_set[t_gang_touch_id[each_id]] == null) {
                continue;
            }
            t_card_set[t_gang_touch_id[each_id]].ReplaceOpenCardDisp(ConstData.CLOSE_DESK_END);
            break;
            }
            if (t_card_set[t_gang_touch_id[each_id]] != null) {
                t_result = t_card_set[t_gang_touch_id[each_id]];

                if(ParamService.Instance.Get_Gang_Sort() != 1)
                {
                    break;
                }

                // The hua card takes the player's hua count as its iD1, and its slot is emptied.
                // get_gang_id is set even if Get_Gang_Touch returns null.
                if(ParamService.Instance.check_is_hua(t_result.iD.value))
                {
                    t_result.ReplaceCloseCardDisp(ConstData.CLOSE_DESK_END);
                    t_huaCnt = EntityService.singleton.Get_Player_Hua_Cnt(_context.curPlayer.player_id);
                    t_card_set[t_gang_touch_id[each_id]].ReplaceID1(t_huaCnt);
                    t_card_set[t_gang_touch_id[each_id]].ReplaceCardOwner(ConstData.OWNER_GAME_HUA_1 + _context.curPlayer.player_id);
                    t_card_set[t_gang_touch_id[each_id]]=null;
                    t_result = Get_Gang_Touch(t_card_set,t_hua_idx,t_hua_idx_cnt);
                }

                get_gang_id = true;
            }
        }
        }
        else
        {
        for (each_id = 0;each_id<card_cnt;++each_id) {

            if (get_gang_id) {

            if (t_card_set[t_gang_touch_id[each_id]] == null) {
                continue;
            }
            t_card_set[t_gang_touch_id[each_id]].ReplaceOpenCardDisp(ConstData.CLOSE_DESK_END);
            break;
            }
            if (t_card_set[t_gang_touch_id[each_id]] != null) {
                t_result = t_card_set[t_gang_touch_id[each_id]];

                if(ParamService.Instance.Get_Gang_Sort() != 1)
                {
                    break;
                }

                // Without bu-hua, clearing t_result lets the loop go on, so the next occupied slot
                // in gang order is tried.
                if(ParamService.Instance.check_is_hua(t_result.iD.value))
                {
                    t_result.ReplaceCloseCardDisp(ConstData.CLOSE_DESK_END);
                    t_huaCnt = EntityService.singleton.Get_Player_Hua_Cnt(_context.curPlayer.player_id);
                    t_card_set[t_gang_touch_id[each_id]].ReplaceID1(t_huaCnt);
                    t_card_set[t_gang_touch_id[each_id]].ReplaceCardOwner(ConstData.OWNER_GAME_HUA_1 + _context.curPlayer.player_id);
                    t_result = null;
                }else
                {
                get_gang_id = true;
                }
                

            }
        }
        }
        

        // With no card chosen, the state stays as it is.
        if (t_result == null) {
            return;
        }
        t_result.ReplaceOpenCardDisp(ConstData.CLOSE_DESK_END);
        t_result.ReplaceCardOwner(ConstData.OWNER_TOUCH_PLAYER_1 + _context.curPlayer.player_id);

        // Forecast cards of all four players get iD1 -1 before Update_all_Forecast runs.
        foreach (var id in _context.GetEntities().Where(e=>e.hasType
                                            && e.type.value == ConstData.TYPE_CARD
                                            && e.cardOwner.value >= ConstData.OWNER_FORECAST_PLAYER_1
                                            && e.cardOwner.value <= ConstData.OWNER_FORECAST_PLAYER_4)) {
            id.ReplaceID1(-1);
        }
        // 可能有决听
        ForeCastService.Instance.Update_all_Forecast(_context,true);

        foreach (var gamestate in _context.GetEntities().Where(e=> e.hasState1)) {
        gamestate.state1.value = ConstData.GAME_STATE_CHECK_TOUCH_MSG;
        break;
        }
        _context.ReplaceState(ConstData.GAME_STATE_FORECAST_ARROW);
    }

    /// <summary>
    /// Walks t_entity_set at the indexes in t_hua_idx and skips empty slots. Each hua card moves to
    /// the player's hua area and advances touchPos.cur_pos by one. Returns the first non-hua card,
    /// or null if the indexes run out first.
    /// </summary>
    GameEntity Get_Gang_Touch(GameEntity[]  t_entity_set,int[] t_hua_idx,int t_hua_cnt) {

        int each_id;
        GameEntity t_ret = null;
        int t_tmp_huaCnt=0;
        for(each_id=0;each_id<t_hua_cnt;++each_id)
        {
            t_ret = t_entity_set[t_hua_idx[each_id]];
            if(t_ret == null)
            {
                continue;
            }
            if(!ParamService.Instance.check_is_hua(t_ret.iD.value))
            {
                break;
            }
            t_tmp_huaCnt = EntityService.singleton.Get_Player_Hua_Cnt(_context.curPlayer.player_id);
            t_ret.ReplaceID1(t_tmp_huaCnt);
            t_ret.ReplaceCardOwner(ConstData.OWNER_GAME_HUA_1 + _context.curPlayer.player_id);
            t_ret = null;
            _context.touchPos.cur_pos++;
        }
        return t_ret;
    }

    /// <summary>
    /// Turns a desk card's screen direction and iD1 into a wall position with get_start_id_1, then
    /// into its distance from start in the direction set by Get_Reverse_Touch.
    /// </summary>
    int get_start_id(int t_id,int t_screen_dir,int start,int card_cnt) {
        int idx_1 = CardPosService.Instance.get_start_id_1(t_screen_dir,t_id);
        //判断方向
        if (ParamService.Instance.Get_Reverse_Touch() == ConstData.Fowrad_Touch) {
        return get_foward_id(start,idx_1,card_cnt);
        }else {

        return  get_reverse_id(start,idx_1,card_cnt);
        }

    }

    /// <summary>
    /// Counts backwards from start with wrap-around: with card_cnt 8 and start 3, positions 3, 1
    /// and 5 give 0, 2 and 6.
    /// </summary>
    int get_foward_id(int start,int id,int card_cnt) {
        if (id <= start) {
            return start - id;
        }else {
            return card_cnt - id + start;
        }
    }

    /// <summary>
    /// Without single gang, card_cnt 8 and start 3 map positions 3, 2, 5, 4, 7, 6, 1, 0 to 0
    /// through 7, so each odd position comes before the even one below it. With single gang, odd
    /// positions shift by two more than even ones and negatives wrap by card_cnt: with start 4,
    /// positions 4, 7 and 6 give 0, 1 and 2.
    /// </summary>
    int get_reverse_id(int start,int id,int card_cnt) {
        if(CardPosService.Instance.get_single_gang())
        {
            int t_id = id;
            if(id%2==1)
            {
                t_id = id - start - 2;
            }else
            {
                t_id = id - start ;
            }
            if (t_id < 0) {
                t_id = t_id + card_cnt;
            }
            return t_id;
        }
        
        if (id >= start -1 ) {
            if(id%2==1)
            {
                return id >= start ? id - start : card_cnt - start + id;
            }else
            {
                return id - start + 2;
            }
        }else {
            if(id%2==1)
            {
                return card_cnt - start + id;
            }else
            {
                return card_cnt - start + id + 2;
            }
        }
    }

    /// <summary>
    /// Lists indexes from the far end in pairs. Without single gang, card_cnt 8 gives 6, 7, 4, 5,
    /// 2, 3, 0, 1. With single gang, the last index comes first, the pairs shift by one and 0 ends
    /// the list, giving 7, 5, 6, 3, 4, 1, 2, 0.
    /// </summary>
    int[] Get_Gang_Touch_Id(int card_cnt) {

        int each_id = 0;
        int[] result = new int[card_cnt];
        int t_res_cnt = card_cnt/2;
        int res_id = 0;

        if(CardPosService.Instance.get_single_gang())
        {
            t_res_cnt -=1;
            result[res_id++] = card_cnt-1;
            for (each_id = 0;each_id < t_res_cnt;++each_id ) {
            result[res_id++] = card_cnt - (2*each_id+3);
            result[res_id++] = card_cnt - (2*each_id+2);
            }
            result[res_id++] = 0;
        }else
        {
            for (each_id = 0;each_id < t_res_cnt;++each_id ) {
            result[res_id++] = card_cnt - (2*each_id+2);
            result[res_id++] = card_cnt - (2*each_id+1);
            }
        }

        return result;
    }

    /// <summary>
    /// Fills t_hua_idx with every index from touchPos.cur_pos to card_cnt - 1 and returns how many
    /// there are: cur_pos 3 with card_cnt 8 gives 3 to 7 and a count of 5. cur_pos itself is left
    /// unchanged.
    /// </summary>
    int get_hua_idx(int[] t_hua_idx,int card_cnt)
    {
        int each_id = 0;
        int t_huaidx_cnt = 0;

        int t_hua_touidx = _context.touchPos.cur_pos;

        t_huaidx_cnt = card_cnt-t_hua_touidx;
        for(each_id=0;each_id<t_huaidx_cnt;each_id++)
        {
            t_hua_idx[each_id] = t_hua_touidx++;
        }
        return t_huaidx_cnt;
    }


}
