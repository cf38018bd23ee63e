/*
 * Undoes one step of play from a BackManager memento, then drives arrow redrawing. On
 * GAME_STATE_BACK_WAIT it removes prompts tied to the state saved in state1, pops a memento, and
 * restores the current player, touch position, hu and ting markers, each card's screen direction,
 * owner, ID1 and display, along with the saved message entities. It then stores the memento's
 * state in state1 and sets GAME_STATE_BACK. On GAME_STATE_BACK it waits until no restored card has
 * isCardSort, clears arrows and sets GAME_STATE_BACK_FORECAST_ARROW, which ArrowSystem handles
 * before it resumes the state1 value.
 */
using Entitas;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BackSystem : ReactiveSystem<GameEntity>
{
    private readonly GameContext _context;
    private readonly Contexts _context1;
    EntityService entityService = EntityService.singleton;

    public BackSystem(Contexts contexts) : base(contexts.game)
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
        return entity.state.value == ConstData.GAME_STATE_BACK_WAIT || entity.state.value == ConstData.GAME_STATE_BACK;
    }

    protected override void Execute(System.Collections.Generic.List<GameEntity> entities)
    { 
        // Saved state to resume when nothing is undone; only the first state1 entity is read.
        int per_state = ConstData.GAME_STATE_GAME_ENTER;  
        
        foreach (var entity in _context.GetEntities().Where(e => e.hasState1))
        {
            per_state = entity.state1.value;
            break;    
        } 

        // Second phase: while any card with ID2 still has isCardSort, GAME_STATE_BACK is set again
        // so the State collector re-runs this system later; only then are arrows cleared and the
        // arrow pass started.
        if(_context.state.value == ConstData.GAME_STATE_BACK)
        {
            foreach (var entity in _context.GetEntities().Where(e => e.hasType))
            {
                if(entity.type.value == ConstData.TYPE_CARD && entity.hasID2 && (entity.isCardSort))
                {
                    _context.ReplaceState(ConstData.GAME_STATE_BACK);
                    return ;
                }
            }
            EntityService.singleton.Clear_Arrow();
            _context.ReplaceState(ConstData.GAME_STATE_BACK_FORECAST_ARROW); 

            return ;

        }

        if (BackManager.Instance.Get_Cur_Step() <= 0)
        {
            _context.ReplaceState(per_state);
            return ;
        }

        // The cleanup below depends on the state being left, not the one restored; prompts and
        // eat-selection cards made for it are removed before the memento is applied.
        if(per_state == ConstData.GAME_STATE_ANY_TOUCH_WAIT) //摸牌回退补提示
        {
            foreach (var entity in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_MSG && e.iD.value == ConstData.MSG_ANY_GANG))
            {
                entity.isDestroyed = true;
            }

        }
        if(per_state == ConstData.GAME_STATE_TOUCH_MSG || per_state == ConstData.GAME_STATE_OUT_MSG || per_state == ConstData.GAME_STATE_PENG_AFTER_GANG_WAIT) //回退到提示状态需要做按钮检查
        {
             // Only messages for which Check_Hu_Msg returns false are destroyed.
             foreach (var entity in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_MSG))
            {
                if(!EntityService.singleton.Check_Hu_Msg(entity.iD.value,entity.iD1.value))
                {
                    entity.isDestroyed = true;
                }
            }
        }

        if(per_state == ConstData.GAME_STATE_EAT_SEL_WAIT)
        {
            // Eat-selection cards use the four owner codes OWNER_P1_EAT_SEL to OWNER_P1_EAT_SEL +
            // 3.
            foreach (var entity in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value >= ConstData.OWNER_P1_EAT_SEL && e.cardOwner.value <= ConstData.OWNER_P1_EAT_SEL + 3))
            {
                entity.isDestroyed = true;
            }
        }
 
        // With no memento, only the cleanup above has taken effect, and the saved state resumes.
        BackManager.Memento t_back = BackManager.Instance.Back();  
        if(t_back == null)
        {
            _context.ReplaceState(per_state); 
            return ;
        }
        
        // Going back to ANY_TOUCH_WAIT recreates the MSG_ANY_GANG prompt that AnyGangTouchSystem
        // destroys when it takes a desk card.
        if(t_back.state == ConstData.GAME_STATE_ANY_TOUCH_WAIT)
        {
            GameEntity newEntity = _context.CreateEntity();
            newEntity.AddID(ConstData.MSG_ANY_GANG);
            newEntity.AddID1(0);
            newEntity.isInteractive = true;
            newEntity.AddType(ConstData.TYPE_MSG);
            newEntity.AddAsset("msg"); 
        }

        _context.ReplaceCurPlayer(t_back.cur_player);
        _context.touchPos.cur_pos = t_back.cur_pos; 
        
        // Undoing a hu removes the hu message for the seat given by Get_Hu_Dir and calls Back_Hu;
        // with blood hu on, it also calls back_que_dir for that seat's screen direction.
        if(t_back.hu_flag == 1)
        {
            int t_dir = ParamService.Instance.Get_Hu_Dir();
            foreach (var entity in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_MSG && e.iD.value == ConstData.MSG_HU && e.iD1.value == t_dir))
            {
                entity.isDestroyed = true;
            }
            ParamService.Instance.Back_Hu();
            if(ParamService.Instance.Get_Blood_Hu() == 1)
                Person23Service.Instance.back_que_dir(CardPosService.Instance.Get_Screen_Dir(t_dir));
        }

        // Card records are indexed by each card's ID2: data[1] is screen direction, data[2] owner,
        // data[3] ID1 and data[5] the display to restore. The isCardSort flag set here is what
        // makes the GAME_STATE_BACK phase, and ArrowSystem, wait.
        foreach (var entity in _context.GetEntities().Where(e => e.hasType))
        {
            if(entity.type.value == ConstData.TYPE_CARD && entity.hasID2)
            {
                int i = entity.iD2.value;
                entity.isCardSort = true;
                entity.ReplaceScreenDir(t_back.t_data_set.back_data[i].data[1]);
                entity.ReplaceCardOwner(t_back.t_data_set.back_data[i].data[2]);
                entity.ReplaceID1(t_back.t_data_set.back_data[i].data[3]);
                // An open display of one of the three tracked kinds moves into the closed display
                // and the open slot becomes GAME_KEY_NULL, so the saved kind can be reapplied
                // below.
                if(entity.hasOpenCardDisp)
                {
                    if(entity.openCardDisp.state == ConstData.CLOSE_DISP_PENG_RECT)
                    {
                        entity.ReplaceCloseCardDisp(ConstData.CLOSE_DISP_PENG_RECT);
                        entity.ReplaceOpenCardDisp(ConstData.GAME_KEY_NULL);
                    }
                    else if(entity.openCardDisp.state == ConstData.CLOSE_DESK_END)
                    {
                        entity.ReplaceCloseCardDisp(ConstData.CLOSE_DESK_END);
                        entity.ReplaceOpenCardDisp(ConstData.GAME_KEY_NULL);    
                    }
                    else if(entity.openCardDisp.state == ConstData.CLOSE_DISP_GANG_SEL)
                    {
                        entity.ReplaceCloseCardDisp(ConstData.CLOSE_DISP_GANG_SEL);
                        entity.ReplaceOpenCardDisp(ConstData.GAME_KEY_NULL);
                    }
                }
                
                // The saved display is reapplied only where the restored owner fits it: peng rect
                // and gang selection on hand or touch-slot cards, desk end on desk cards.
                if(t_back.t_data_set.back_data[i].data[5] == ConstData.CLOSE_DISP_PENG_RECT)
                {
                 
                    if((entity.cardOwner.value >= ConstData.OWNER_GAME_PLAYER_1 && entity.cardOwner.value <= ConstData.OWNER_GAME_PLAYER_4) || (entity.cardOwner.value >= ConstData.OWNER_TOUCH_PLAYER_1 && entity.cardOwner.value <= ConstData.OWNER_TOUCH_PLAYER_4))
                    {
                        entity.ReplaceOpenCardDisp(ConstData.CLOSE_DISP_PENG_RECT);
                    }
                }
                else if(t_back.t_data_set.back_data[i].data[5] == ConstData.CLOSE_DESK_END)
                {
                    if(entity.cardOwner.value == ConstData.OWNER_GAME_DESK)
                        entity.ReplaceOpenCardDisp(ConstData.CLOSE_DESK_END);
                }
                else if(t_back.t_data_set.back_data[i].data[5] == ConstData.CLOSE_DISP_GANG_SEL)
                {
                    if((entity.cardOwner.value >= ConstData.OWNER_GAME_PLAYER_1 && entity.cardOwner.value <= ConstData.OWNER_GAME_PLAYER_4) || (entity.cardOwner.value >= ConstData.OWNER_TOUCH_PLAYER_1 && entity.cardOwner.value <= ConstData.OWNER_TOUCH_PLAYER_4))
                    {
                        entity.ReplaceOpenCardDisp(ConstData.CLOSE_DISP_GANG_SEL);
                    }
                }
            } 
            else if (entity.type.value == ConstData.TYPE_CARD && entity.cardOwner.value >= ConstData.OWNER_FORECAST_PLAYER_1 && entity.cardOwner.value <= ConstData.OWNER_FORECAST_PLAYER_4)
            {
                entity.ReplaceID1(-1);
            }
        }     
    
        // For these states, message records follow the card records from index Get_Card_cnt(),
        // with data[0] as type, data[1] as ID and data[2] as ID1; the loop stops at the first
        // non-message record, and i then marks where eat-selection records begin.
        if(t_back.state == ConstData.GAME_STATE_TOUCH_MSG || t_back.state == ConstData.GAME_STATE_EAT_SEL_WAIT || t_back.state == ConstData.GAME_STATE_OUT_MSG || t_back.state == ConstData.GAME_STATE_TOUCH_GANG_SEL)
        {
            int i;
            int del_sta;
            del_sta = i = ParamService.Instance.Get_Card_cnt();
            for (; i < t_back.t_data_set.data_set_cnt; i++)
            {
                if(t_back.t_data_set.back_data[i].data[0] != ConstData.TYPE_MSG)
                {
                    del_sta = i;
                    break;
                }

                int t_id = t_back.t_data_set.back_data[i].data[2];
                int arrow_id = t_back.t_data_set.back_data[i].data[1];
                
                GameEntity newEntity = _context.CreateEntity();
                newEntity.AddID(arrow_id);
                newEntity.AddID1(t_id);
                // MSG_CAI_HUA keeps its own ID but is placed at the MSG_CHI position, because
                // arrow_id changes only after AddID.
                if (arrow_id == ConstData.MSG_CAI_HUA) 
                {
                    arrow_id = ConstData.MSG_CHI;
                }
                newEntity.AddPosition(CardPosService.Instance.Get_Msg_Pos(arrow_id,t_id));
                newEntity.AddType(t_back.t_data_set.back_data[i].data[0]);
                newEntity.AddAsset("msg");
            }


            del_sta = i;
            // For EAT_SEL_WAIT the remaining records rebuild eat-selection cards from data[4] ID,
            // data[3] ID1, data[2] owner and data[0] type.
            if(t_back.state == ConstData.GAME_STATE_EAT_SEL_WAIT) //回退添加出牌按钮
            {
                i = del_sta;
                for (; i < t_back.t_data_set.data_set_cnt; i++)
                {
                    GameEntity newEntity = _context.CreateEntity();
                    newEntity.AddID(t_back.t_data_set.back_data[i].data[4]);
                    newEntity.AddID1(t_back.t_data_set.back_data[i].data[3]);
                    newEntity.AddCardOwner(t_back.t_data_set.back_data[i].data[2]);
                    newEntity.AddType(t_back.t_data_set.back_data[i].data[0]);
                    newEntity.AddAsset("Eat");
                }
            } 
        }  
        
        // The restored player's previous ting cards are read into a 50-slot buffer. A ting_flag
        // above 0 removes that player's ting marker and ting cards, and a flag above 1 with a
        // non-empty list recreates the marker plus one ting card per id, numbered through ID1.
        int[] t_cut_card_id = new int[50];
        int t_cut_card_cnt = BackManager.Instance.Get_Previous_Ting(t_back.cur_player,t_cut_card_id);
        if(t_back.ting_flag > 0)
        {
            foreach (var entity in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_TING && e.iD1.value == t_back.cur_player))
            {
                entity.isDestroyed = true;
            }
            foreach (var entity in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_TING_CARD && e.screenDir.value == t_back.cur_player))
            {
                entity.isDestroyed = true;
            }
            if(t_back.ting_flag > 1 && t_cut_card_cnt > 0)
            {
                GameEntity newEntity0 = _context.CreateEntity();
                newEntity0.AddID(ConstData.MSG_TING);
                newEntity0.AddID1(t_back.cur_player);
                newEntity0.AddType(ConstData.TYPE_TING);
                newEntity0.AddAsset("msg");

                int t;
                for (t = 0; t < t_cut_card_cnt; t++)
                {
                    GameEntity newEntity = _context.CreateEntity();
                    newEntity.AddID(t_cut_card_id[t]);
                    newEntity.AddID1(t);
                    newEntity.AddScreenDir(t_back.cur_player);
                    newEntity.AddType(ConstData.TYPE_TING_CARD);
                    newEntity.AddAsset("Ting");
                }
            }   
        }
        // state1 gets the memento's state, so ArrowSystem switches to it after the BACK and
        // BACK_FORECAST_ARROW phases; setting GAME_STATE_BACK last starts the second phase of this
        // system.
        foreach (var entity in _context.GetEntities().Where(e => e.hasState1))
        {
            entity.state1.value = t_back.state; 
            break;    
        } 
        ForeCastService.Instance.Update_all_Forecast(_context, true);
        _context.ReplaceState(ConstData.GAME_STATE_BACK);
    }
}
