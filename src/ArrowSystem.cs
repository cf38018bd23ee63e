/*
 * Builds arrow entities that mark, for a card, the other seats whose hu, gang, peng or eat checks
 * pass, for three card groups: hand cards, forecast cards and the card in a touch slot. Execute
 * runs on four arrow states and reads the enable switches from ParamService. While any card it
 * depends on still has isCardSort set, it re-sets a state so the collector fires again on a later
 * run. Otherwise the Create_*_Arrow methods run the seat checks and pass the results to
 * Create_Arrow, which turns them into left, right or top arrows, and the state saved in state1
 * becomes the new game state.
 */
using Entitas;
using System.Collections.Generic;
using System.Linq;

public class ArrowSystem : ReactiveSystem<GameEntity>
{
    private readonly GameContext _context;     
    private readonly Contexts _context1;
    /// <summary>
    /// Switches for each arrow kind; Execute refreshes the eat, gang and peng switches from
    /// ParamService on every run, while ArrowHu is never reassigned and stays true.
    /// </summary>
    private bool ArrowEat = true;
    private bool ArrowPeng = true;
    private bool ArrowGang = true;
    private bool ArrowHu = true;

    public ArrowSystem(Contexts contexts) : base(contexts.game)
    {
        _context = contexts.game; 
        _context1 = contexts;
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.State);
    }

    /// <summary>
    /// Other State changes are collected too, but only these four arrow states reach Execute.
    /// </summary>
    protected override bool Filter(GameEntity entity)
    {
        return entity.state.value == ConstData.GAME_STATE_PLAYER_ARROW || entity.state.value == ConstData.GAME_STATE_TOUCH_ARROW || entity.state.value == ConstData.GAME_STATE_FORECAST_ARROW || entity.state.value == ConstData.GAME_STATE_BACK_FORECAST_ARROW;
    }

    protected override void Execute(System.Collections.Generic.List<GameEntity> entities)
    {
        // Used as the next state when no entity carries state1.
        int per_state = ConstData.GAME_STATE_GAME_ENTER; 

        if(ParamService.Instance.Get_Eat_Enable() == 1)
            ArrowEat = true;
        else
            ArrowEat = false;
        if(ParamService.Instance.Get_Gang_Enable() == 1)
            ArrowGang = true;
        else
            ArrowGang =  false;
        if(ParamService.Instance.Get_Peng_Enable() == 1)
            ArrowPeng = true;
        else
            ArrowPeng = false;

        // BACK_FORECAST_ARROW is set by AnyGangTouchSystem and by BackSystem, and both call
        // Clear_Arrow beforehand, so this branch builds all three groups without clearing.
        if(_context.state.value == ConstData.GAME_STATE_BACK_FORECAST_ARROW)
        {
            // If any hand card still has isCardSort, the state is set to PLAYER_ARROW and the
            // method returns; the replace fires the State collector again, so arrows are built on
            // a later run in which no hand card has the flag.
            foreach (var entity in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value >= ConstData.OWNER_GAME_PLAYER_1 && e.cardOwner.value <= ConstData.OWNER_GAME_PLAYER_4))
            {
                if(entity.isCardSort) 
                {
                    _context.ReplaceState(ConstData.GAME_STATE_PLAYER_ARROW);
                    return;
                }
            }
            Create_Player_Arrow();

            Create_ForeCast_Arrow();

            Create_Touch_Arrow();

            // state1 holds the state to resume once arrows are built; only the first entity with
            // state1 is read.
            foreach (var entity in _context.GetEntities().Where(e => e.hasState1))
            {
                per_state = entity.state1.value;
                break;    
            }

            _context.ReplaceState(per_state);
        }          
        else if(_context.state.value == ConstData.GAME_STATE_FORECAST_ARROW)
        {
            // Forecast arrows are cleared first so the rebuild does not add a second set beside
            // the old one.
            EntityService.singleton.Clear_Forecast_Arrow(); 
            Create_ForeCast_Arrow();
            foreach (var entity in _context.GetEntities().Where(e => e.hasState1))
            {
                per_state = entity.state1.value;
                break;    
            }
            _context.ReplaceState(per_state);
        }
        else if(_context.state.value == ConstData.GAME_STATE_TOUCH_ARROW)
        {
            // Waits in the same way on cards in the touch slots, re-setting TOUCH_ARROW until none
            // has isCardSort.
            foreach (var entity in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value >= ConstData.OWNER_TOUCH_PLAYER_1 && e.cardOwner.value <= ConstData.OWNER_TOUCH_PLAYER_4 ))
            {
                if(entity.isCardSort) 
                {
                    _context.ReplaceState(ConstData.GAME_STATE_TOUCH_ARROW);
                    return;
                }
            }
               
            Create_Touch_Arrow();

            EntityService.singleton.Clear_Forecast_Arrow(); 
            Create_ForeCast_Arrow();     
            
            foreach (var entity in _context.GetEntities().Where(e => e.hasState1))
            {
                per_state = entity.state1.value;
                break;    
            }

            _context.ReplaceState(per_state);
        }  
        else
        {
            // The remaining accepted state, PLAYER_ARROW, builds player and forecast arrows after
            // the same wait on hand cards.
            foreach (var entity in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value >= ConstData.OWNER_GAME_PLAYER_1 && e.cardOwner.value <= ConstData.OWNER_GAME_PLAYER_4))
            {
                if(entity.isCardSort) 
                {
                    _context.ReplaceState(ConstData.GAME_STATE_PLAYER_ARROW);
                    return;
                }
            }
            Create_Player_Arrow();
            Create_ForeCast_Arrow();
            foreach (var entity in _context.GetEntities().Where(e => e.hasState1))
            {
                per_state = entity.state1.value;
                break;    
            }
            _context.ReplaceState(per_state);
        }      
    }

    /// <summary>
    /// Computes arrows for the first card found in any touch slot; nothing is made if no touch slot
    /// holds a card, or if the card is a Cai card while Cai is enabled. The seat is the owner code
    /// minus OWNER_TOUCH_PLAYER_1, so a card owned by OWNER_TOUCH_PLAYER_1 + 2 is treated as seat
    /// 2's card.
    /// </summary>
    private void Create_Touch_Arrow()
    {
        int[] player_hu_id = new int[4];
        int player_hu_cnt = 0;
        int player_gang_id = -1;
        int player_peng_id = -1;
        int player_eat_id = -1;
        int t_player;

        bool is_touch = false;
        GameEntity p_entity = null;
        bool is_cai = false;

        if(ParamService.Instance.Cai_Enable())
        {
            is_cai = true;
        }

        foreach (var entity in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value >= ConstData.OWNER_TOUCH_PLAYER_1 && e.cardOwner.value <= ConstData.OWNER_TOUCH_PLAYER_4))
        {
            p_entity = entity;
            is_touch = true;
            break;
        }

        if(!is_touch)
            return ;

        if(is_cai && ParamService.Instance.Check_Card_Cai(p_entity.iD.value)) //Cai的牌不受影响
            return ;

        t_player  = p_entity.cardOwner.value - ConstData.OWNER_TOUCH_PLAYER_1;

        if(ArrowHu)
        {
            player_hu_cnt = Get_Player_Hu(t_player,p_entity.iD.value,player_hu_id);
        }
        if(ArrowGang)
        {
            // Ids from ID_SPRING upward go through Get_Player_Hua_Repeat, which counts any card in
            // the same id range instead of exact copies; a gang needs 3 matches in another seat's
            // hand.
            if (p_entity.iD.value >= (int)CardCode.ID_SPRING) 
            {
                player_gang_id = Get_Player_Hua_Repeat(t_player,p_entity.iD.value,3);
            }
            else
            {
                player_gang_id = Get_Player_Repeat(t_player,p_entity.iD.value,3);
            }
            // A seat found for gang is also reported for peng, which skips the 2-match peng search
            // below; for example, if seat 3 holds three copies of the card, gang and peng ids are
            // both 3.
            if(ArrowPeng && player_gang_id >= 0)
                player_peng_id = player_gang_id;
        }

        if(ArrowPeng && player_peng_id < 0)
        {
             if (p_entity.iD.value >= (int)CardCode.ID_SPRING) 
            {
                player_peng_id = Get_Player_Hua_Repeat(t_player,p_entity.iD.value,2);
            }
            else
            {
                player_peng_id = Get_Player_Repeat(t_player,p_entity.iD.value,2);
            }
        }
        // Eat is tried only for ids below ID_SPRING.
        if(ArrowEat && p_entity.iD.value < (int)CardCode.ID_SPRING)
        {
            player_eat_id = Get_Player_Eat(t_player,p_entity.iD.value);
        }
        
        { 
            Create_Arrow(p_entity,t_player,player_hu_id,player_hu_cnt,player_gang_id,player_peng_id,player_eat_id);
        }               

    }

    /// <summary>
    /// Runs the same checks for every hand card of every seat, skipping Cai cards when Cai is
    /// enabled and seats for which Check_Dir_Hu is true; its arrows are not marked as forecast.
    /// </summary>
    private void Create_Player_Arrow()
    {
        int[] player_hu_id = new int[4];
        int player_hu_cnt = 0;
        int player_gang_id = -1;
        int player_peng_id = -1;
        int player_eat_id = -1;
        int t_player;

        bool is_cai = false;

        if(ParamService.Instance.Cai_Enable())
        {
            is_cai = true;
        }

        foreach (var entity in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value >= ConstData.OWNER_GAME_PLAYER_1 && e.cardOwner.value <= ConstData.OWNER_GAME_PLAYER_4))
        {
            // Results are reset for each card; player_hu_id keeps old entries, but only the first
            // player_hu_cnt of them are read, so stale values are never used.
            player_hu_cnt = 0;
            player_gang_id = -1;
            player_peng_id = -1;
            player_eat_id = -1;

            if(is_cai && ParamService.Instance.Check_Card_Cai(entity.iD.value)) //Cai的牌不受影响
                continue;

            t_player  = entity.cardOwner.value - ConstData.OWNER_GAME_PLAYER_1;

            if(ParamService.Instance.Check_Dir_Hu(t_player))
                continue ;

            if(ArrowHu)
            {
                player_hu_cnt = Get_Player_Hu(t_player,entity.iD.value,player_hu_id);
            }
            if(ArrowGang)
            {
                if (entity.iD.value >= (int)CardCode.ID_SPRING) 
                {
                    player_gang_id = Get_Player_Hua_Repeat(t_player,entity.iD.value,3);
                }
                else
                {
                    player_gang_id = Get_Player_Repeat(t_player,entity.iD.value,3);
                }
                if(ArrowPeng && player_gang_id >= 0)
                    player_peng_id = player_gang_id;
            }

            if(ArrowPeng && player_peng_id < 0)
            {
                if (entity.iD.value >= (int)CardCode.ID_SPRING) 
                {
                    player_peng_id = Get_Player_Hua_Repeat(t_player,entity.iD.value,2);
                }
                else
                {
                    player_peng_id = Get_Player_Repeat(t_player,entity.iD.value,2);
                }
            }
            if(ArrowEat && entity.iD.value < (int)CardCode.ID_SPRING)
            {
                player_eat_id = Get_Player_Eat(t_player,entity.iD.value);
            }

            {
                Create_Arrow(entity,t_player,player_hu_id,player_hu_cnt,player_gang_id,player_peng_id,player_eat_id,false);
            }

        }
    }

    /// <summary>
    /// Same checks for cards in the forecast slots, with the seat taken relative to
    /// OWNER_FORECAST_PLAYER_1; unlike the hand pass it does not skip seats for Check_Dir_Hu, and
    /// its arrows are created with isForecast true.
    /// </summary>
    private void Create_ForeCast_Arrow()
    {
        int[] player_hu_id = new int[4];
        int player_hu_cnt = 0;
        int player_gang_id = -1;
        int player_peng_id = -1;
        int player_eat_id = -1;
        int t_player;

        bool is_cai = false;

        if(ParamService.Instance.Cai_Enable())
        {
            is_cai = true;
        }

        foreach (var entity in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value >= ConstData.OWNER_FORECAST_PLAYER_1 && e.cardOwner.value <= ConstData.OWNER_FORECAST_PLAYER_4))
        {
            player_hu_cnt = 0;
            player_gang_id = -1;
            player_peng_id = -1;
            player_eat_id = -1;

            if(is_cai && ParamService.Instance.Check_Card_Cai(entity.iD.value)) //Cai的牌不受影响
                continue;

            t_player  = entity.cardOwner.value - ConstData.OWNER_FORECAST_PLAYER_1;

            if(ArrowHu)
            {
                player_hu_cnt = Get_Player_Hu(t_player,entity.iD.value,player_hu_id);
            }
            if(ArrowGang)
            {
                if (entity.iD.value >= (int)CardCode.ID_SPRING) 
                {
                    player_gang_id = Get_Player_Hua_Repeat(t_player,entity.iD.value,3);
                }
                else
                {
                    player_gang_id = Get_Player_Repeat(t_player,entity.iD.value,3);
                }
                if(ArrowPeng && player_gang_id >= 0)
                    player_peng_id = player_gang_id;
            }

            if(ArrowPeng && player_peng_id < 0)
            {
                if (entity.iD.value >= (int)CardCode.ID_SPRING) 
                {
                    player_peng_id = Get_Player_Hua_Repeat(t_player,entity.iD.value,2);
                }
                else
                {
                    player_peng_id = Get_Player_Repeat(t_player,entity.iD.value,2);
                }
            }
            if(ArrowEat && entity.iD.value < (int)CardCode.ID_SPRING)
            {
                player_eat_id = Get_Player_Eat(t_player,entity.iD.value);
            }

            {
                Create_Arrow(entity,t_player,player_hu_id,player_hu_cnt,player_gang_id,player_peng_id,player_eat_id,true);
            }

        }
    }

    /// <summary>
    /// Delegates to MsgService.Check_Hu, which fills player_hu_id; callers treat the return value
    /// as the number of valid entries in that four-slot array.
    /// </summary>
    private int Get_Player_Hu(int t_player_id, int card, int[] player_hu_id)
    {
        int hu_id = MsgService.Instance.Check_Hu(t_player_id,card,player_hu_id);

        return hu_id;
    }

    /// <summary>
    /// Scans seats 0 to DIR_NORTH in order, skipping the asking seat and seats for which
    /// Check_Dir_Hu is true, and returns the first seat whose hand holds at least repeat_cnt copies
    /// of card, or -1. When Cai cards may be used for eat, peng and gang, Cai cards in that hand
    /// are counted apart, and each adds one match: with repeat_cnt 3, two copies plus one Cai card
    /// give 2 + 1 = 3, and the seat is returned.
    /// </summary>
    private int Get_Player_Repeat(int t_player_id, int card, int repeat_cnt)
    {
        int i,j;
        int iMaxPlayerID = ConstData.DIR_NORTH + 1;
        int cnt = 0;
        // The buffers hold one hand of up to 30 cards and are reused for each seat by resetting
        // the counters.
        int[] hand_other_cmp_id = new int[30]; //彩牌
        int other_pig_card_cnt = 0;
        int[] hand_other_id = new int[30];  
        int other_card_cnt = 0;  
        bool is_cai_eat = false;

        if(ParamService.Instance.Cai_Enable() && ParamService.Instance.Get_CaiEatPengGang_Enable() == 1)
        {
            is_cai_eat = true;
        }

        for(i=0;i<iMaxPlayerID;i++)
        {
            
            if(i == t_player_id || ParamService.Instance.Check_Dir_Hu(i))
                continue;
            
            cnt = 0; 
            other_card_cnt = 0; 
            other_pig_card_cnt = 0;

            foreach (var entity in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_PLAYER_1 + i))
            {
                if (is_cai_eat) 
                {
                    if(ParamService.Instance.Check_Card_Cai(entity.iD.value))
                        hand_other_cmp_id[other_pig_card_cnt++] = entity.iD.value;
                    else
                        hand_other_id[other_card_cnt++] = entity.iD.value;
                }
                else
                {
             
                    hand_other_id[other_card_cnt++] = entity.iD.value;
                }
            }
            for(j=0;j<other_card_cnt;j++)
            {
                if(card == hand_other_id[j])
                {
                    cnt++;
                }
            }

            if(cnt >= repeat_cnt)
                return i;

            // Without the Cai rule, other_pig_card_cnt stays 0, so this test repeats the one
            // above.
            if(cnt + other_pig_card_cnt >= repeat_cnt)
            {
                return i;
            }
               
        }

        return -1;
    }

    /// <summary>
    /// Returns -1 at once unless check_hua_peng or Get_Cai_Hua_Replace is non-zero. Otherwise, for
    /// each other seat not skipped by Check_Dir_Hu, it counts the hand cards with ids in
    /// ID_SPRING..ID_WINTER, or in ID_MEI..ID_JU when card is ID_MEI or higher, and returns the
    /// first seat that reaches repeat_cnt. A seat holding two different ids from the card's range
    /// therefore meets repeat_cnt 2.
    /// </summary>
    private int Get_Player_Hua_Repeat(int t_player_id, int card, int repeat_cnt)
    {
        int i,j;
        int iMaxPlayerID = ConstData.DIR_NORTH + 1;
        int cnt = 0;
        int[] hand_other_cmp_id = new int[30]; //彩牌
        int other_pig_card_cnt = 0;

        if(ParamService.Instance.check_hua_peng() == 0 && ParamService.Instance.Get_Cai_Hua_Replace() == 0)
            return -1;

        int ll_hua = (int)CardCode.ID_SPRING;
        int rr_hua = (int)CardCode.ID_WINTER;

        if(card >= (int)CardCode.ID_MEI)
        {
            ll_hua = (int)CardCode.ID_MEI;
            rr_hua = (int)CardCode.ID_JU;
        }

        for(i=0;i<iMaxPlayerID;i++)
        {
            
            if(i == t_player_id || ParamService.Instance.Check_Dir_Hu(i))
                continue;
            
            cnt = 0; 
            other_pig_card_cnt = 0;

            foreach (var entity in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_PLAYER_1 + i))
            {
                hand_other_cmp_id[other_pig_card_cnt++] = entity.iD.value;
            }

            for(j=0;j<other_pig_card_cnt;j++)
            {
                if(hand_other_cmp_id[j] >= ll_hua && hand_other_cmp_id[j] <= rr_hua)
                {
                    cnt++;
                }
            }

            if(cnt >= repeat_cnt)
                return i;

        }

        return -1;
    }

    /// <summary>
    /// Only the seat returned by Get_Next_Player is checked for eat; that seat is returned when
    /// MsgService.Check_Eat accepts the card for it, otherwise -1.
    /// </summary>
    private int Get_Player_Eat(int t_player_id, int card)
    {
        int next_player_id = EntityService.singleton.Get_Next_Player(t_player_id);

        if(MsgService.Instance.Check_Eat(card,next_player_id))
            return next_player_id;

        return -1;

    }


    /// <summary>
    /// Turns the seat results into arrow entities. rr is the next seat and ll the previous one,
    /// wrapping between DIR_EAST and DIR_NORTH, and cast_id is one seat past rr; for example,
    /// t_player DIR_NORTH gives rr DIR_EAST and ll DIR_NORTH - 1. Results for rr become right
    /// arrows, results for ll left arrows and results for cast_id top arrows; a result naming any
    /// other seat draws nothing.
    /// </summary>
    private void Create_Arrow(GameEntity t_entity, int t_player, int[] player_hu_id, int player_hu_cnt, int player_gang_id, int player_peng_id, int player_eat_id,bool isForecast = false)
    {
        int i;
        int iMaxPlayerID = ConstData.DIR_NORTH + 1;

        if(player_hu_cnt <= 0 && player_gang_id < 0 && player_peng_id < 0 && player_eat_id < 0)
                    return ;

        int rr = t_player + 1;
        if(rr >= iMaxPlayerID)
            rr = ConstData.DIR_EAST;

        int ll = t_player - 1;
        if(ll < ConstData.DIR_EAST)
            ll = ConstData.DIR_NORTH;

        int cast_id = rr + 1;
        if(cast_id >= iMaxPlayerID)
            cast_id = ConstData.DIR_EAST;

        // right_cnt numbers each left or right arrow on this card in creation order (hu, gang,
        // peng, eat) and goes into its ID1 as the slot; every top arrow reuses the final count.
        int right_cnt = 0;

        for(i=0;i<player_hu_cnt;i++)
        {
            if(player_hu_id[i] == rr)
            {
                Create_Arrow(t_entity,ConstData.ARROW_RIGHT,ConstData.ARROW_TYPE_HU,t_player,right_cnt++,isForecast); 
            }
            else if(player_hu_id[i] == ll)
            {
                Create_Arrow(t_entity,ConstData.ARROW_LEFT,ConstData.ARROW_TYPE_HU,t_player,right_cnt++,isForecast);

            }
        }

        if(player_gang_id >= 0)
        {
            if(player_gang_id == rr)
            {
                Create_Arrow(t_entity,ConstData.ARROW_RIGHT,ConstData.ARROW_TYPE_GANG,t_player,right_cnt++,isForecast); 
            }
            else if(player_gang_id == ll)
            {
                Create_Arrow(t_entity,ConstData.ARROW_LEFT,ConstData.ARROW_TYPE_GANG,t_player,right_cnt++,isForecast); 
            }
        }

        if(player_peng_id >= 0)
        {
             if(player_peng_id == rr)
            {
                Create_Arrow(t_entity,ConstData.ARROW_RIGHT,ConstData.ARROW_TYPE_PENG,t_player,right_cnt++,isForecast); 
            }
            else if(player_peng_id == ll)
            {
                Create_Arrow(t_entity,ConstData.ARROW_LEFT,ConstData.ARROW_TYPE_PENG,t_player,right_cnt++,isForecast); 
            }
        }

        if(player_eat_id >= 0)
        {
            if(player_eat_id == rr)
            {
                Create_Arrow(t_entity,ConstData.ARROW_RIGHT,ConstData.ARROW_TYPE_EAT,t_player,right_cnt++,isForecast); 
            }
            else if(player_eat_id == ll)
            {
                Create_Arrow(t_entity,ConstData.ARROW_LEFT,ConstData.ARROW_TYPE_EAT,t_player,right_cnt++,isForecast); 
            }
        }

        int[] t_msg_type = new int[10];  
        int t_msg_cnt = 0;

        // Top-arrow kinds are gathered first so each top arrow can carry its index and the total;
        // hu adds at most one entry, so at most four kinds go into the ten-slot buffer.
        for(i=0;i<player_hu_cnt;i++)
        {
            if(player_hu_id[i] == cast_id)
            {
                t_msg_type[t_msg_cnt++] = ConstData.ARROW_TYPE_HU;
                break;
            }
        }

        if(player_gang_id >= 0 && player_gang_id == cast_id)
        {
            t_msg_type[t_msg_cnt++] = ConstData.ARROW_TYPE_GANG; 
        }
        if(player_peng_id >= 0 && player_peng_id == cast_id)
        {
            t_msg_type[t_msg_cnt++] = ConstData.ARROW_TYPE_PENG; 
        }
        if(player_eat_id >= 0 && player_eat_id == cast_id)
        {
            t_msg_type[t_msg_cnt++] = ConstData.ARROW_TYPE_EAT; 
        }

        if(t_msg_cnt > 0)
        {
             for(i=0;i<t_msg_cnt;i++)
             {
                Create_Arrow(t_entity,ConstData.ARROW_TOP,t_msg_type[i],t_player,right_cnt,i,t_msg_cnt,isForecast);
            }
        }
    }

    /// <summary>
    /// Makes one left or right arrow at the card's position, and returns without effect if the card
    /// is null or has no position. ID holds the direction constant, and ID1 packs seat, slot and
    /// kind as seat (plus ARROW_FORECAST_START for forecast arrows) + slot * ARROW_ID1_SLOT +
    /// (arrow_type + 1) * ARROW_ID1_TYPE. For example, seat 2, slot 1 and kind k give 2 +
    /// ARROW_ID1_SLOT + (k + 1) * ARROW_ID1_TYPE, and the + 1 keeps the kind term non-zero for a
    /// kind of 0.
    /// </summary>
    private void Create_Arrow(GameEntity t_card, int Arrow_ID, int arrow_type, int player_id ,int Arrow_id1, bool isForecast)
    {
        if(t_card != null)
        {
            if(!t_card.hasPosition)
                return ;
        }
        else
            return ;

        GameEntity newEntity = _context.CreateEntity();
        newEntity.AddID(Arrow_ID);

        if(isForecast)
            player_id += ConstData.ARROW_FORECAST_START;

        int t_id1 = player_id + Arrow_id1 * ConstData.ARROW_ID1_SLOT + (arrow_type+1)*ConstData.ARROW_ID1_TYPE;  
        newEntity.AddID1(t_id1);

        newEntity.AddPosition(new IntVector2(t_card.position.value.x,t_card.position.value.y));
        newEntity.AddType(ConstData.TYPE_ARROW);
        newEntity.AddAsset("Arrow");
    } 

    /// <summary>
    /// Top-arrow variant with the same checks and packing, plus up_id * ARROW_ID1_UP_ID + up_cnt *
    /// ARROW_ID1_UP_CNT, so ID1 also records this arrow's index among the top arrows and their
    /// total; the second of three top arrows adds ARROW_ID1_UP_ID + 3 * ARROW_ID1_UP_CNT.
    /// </summary>
    private void Create_Arrow(GameEntity t_card, int Arrow_ID, int arrow_type, int player_id, int right_cnt, int up_id, int up_cnt, bool isForecast)
    {
        if(t_card != null)
        {
            if(!t_card.hasPosition)
                return ;
        }
        else
            return ;

        GameEntity newEntity = _context.CreateEntity();
        newEntity.AddID(Arrow_ID);
        if(isForecast)
            player_id += ConstData.ARROW_FORECAST_START;

        int t_id1 = player_id + right_cnt * ConstData.ARROW_ID1_SLOT + (arrow_type+1)*ConstData.ARROW_ID1_TYPE + up_id * ConstData.ARROW_ID1_UP_ID + up_cnt * ConstData.ARROW_ID1_UP_CNT;
        newEntity.AddID1(t_id1);

        newEntity.AddPosition(new IntVector2(t_card.position.value.x,t_card.position.value.y));
        newEntity.AddType(ConstData.TYPE_ARROW);
        newEntity.AddAsset("Arrow");
    } 
}
