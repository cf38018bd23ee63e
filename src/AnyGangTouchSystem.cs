/*
 * When the game state becomes GAME_STATE_ANY_TOUCH, moves the first selected desk card into the
 * current player's touch slot and hands control to arrow drawing. It removes the MSG_ANY_GANG
 * prompt, sets forecast cards' ID1 to -1, refreshes forecasts and clears arrows. It then writes
 * GAME_STATE_CHECK_TOUCH_MSG into the stored state1 and sets GAME_STATE_BACK_FORECAST_ARROW;
 * ArrowSystem reacts to that state, redraws arrows and then switches to the state1 value.
 */
using Entitas;
using System.Collections.Generic;
using System.Linq;

public class AnyGangTouchSystem : ReactiveSystem<GameEntity>
{
    private readonly GameContext _context;
    private readonly Contexts _context1;

    public AnyGangTouchSystem(Contexts contexts) : base(contexts.game)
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
        return entity.state.value == ConstData.GAME_STATE_ANY_TOUCH;
    }

    protected override void Execute(System.Collections.Generic.List<GameEntity> entities)
    {        
        // Only the first selected desk card is used, and its selection flag is cleared; with no
        // selected desk card nothing else changes.
        GameEntity t_entity = null;
        foreach (var entity in _context.GetEntities().Where(e => e.hasType && e.isSel && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_DESK))
        {
            entity.isSel = false;  
            t_entity = entity;      
            break;
        }
        
        if(t_entity == null)
            return;
        
        foreach (var entity in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_MSG && e.iD.value == ConstData.MSG_ANY_GANG))
        {
            entity.isDestroyed = true;
        }
        
        // Touch-slot owners are seat offsets from OWNER_TOUCH_PLAYER_1; ArrowSystem subtracts the
        // same base to recover the seat.
        t_entity.ReplaceCardOwner(ConstData.OWNER_TOUCH_PLAYER_1 + _context.curPlayer.player_id);

        foreach (var entity in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value >= ConstData.OWNER_FORECAST_PLAYER_1 && e.cardOwner.value <= ConstData.OWNER_FORECAST_PLAYER_4))
        {
            entity.ReplaceID1(-1);  
        }

        ForeCastService.Instance.Update_all_Forecast(_context, true);
        EntityService.singleton.Clear_Arrow();
        foreach (var entity in _context.GetEntities().Where(e => e.hasState1))
        {
            entity.state1.value = ConstData.GAME_STATE_CHECK_TOUCH_MSG;
            break;    
        }
        _context.ReplaceState(ConstData.GAME_STATE_BACK_FORECAST_ARROW);
    }
}
