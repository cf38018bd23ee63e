using Entitas;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Runs when the state becomes Any_Gang_Touch: moves the selected discard into the current player's
/// Cast slot and redraws the forecast.
/// </summary>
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
        return entity.state.value == (int)GameState.Any_Gang_Touch;
    }

    protected override void Execute(System.Collections.Generic.List<GameEntity> entities)
    {        
        GameEntity t_entity = null;
        // Only the first selected Drop card is taken. With none, the method returns and the state
        // stays Any_Gang_Touch.
        foreach (var entity in _context.GetEntities().Where(e => e.hasType && e.isSel && e.type.value == (int)E_Entity_Type.Card && e.cardOwner.value == (int)E_Down_Card_Owner.Drop))
        {
            entity.isSel = false;  
            t_entity = entity;      
            break;
        }
        
        if(t_entity == null)
            return;
        
        foreach (var entity in _context.GetEntities().Where(e => e.hasType && e.type.value == (int)E_Entity_Type.Msg && e.iD.value == (int)E_Msg_Type.Touch_Gang_BG))
        {
            entity.isDestroyed = true;
        }
        
        t_entity.ReplaceCardOwner((int)E_Down_Card_Owner.Cast + _context.curPlayer.player_id);

        // Forecast cards get ID1 -1 before Update_all_Forecast rebuilds them.
        foreach (var entity in _context.GetEntities().Where(e => e.hasType && e.type.value == (int)E_Entity_Type.Card && e.cardOwner.value >= (int)E_Down_Card_Owner.Force_Cast && e.cardOwner.value <= (int)E_Down_Card_Owner.Force_Cast_Right))
        {
            entity.ReplaceID1(-1);  
        }

        ForeCastService.Instance.Update_all_Forecast(_context, true);
        EntityService.singleton.Clear_Arrow();
        // state1 must be Gang_Draw before Random_Card is raised: ArrowSystem's Random_Card branch
        // finishes by switching to the state1 value.
        foreach (var entity in _context.GetEntities().Where(e => e.hasState1))
        {
            entity.state1.value = (int)GameState.Gang_Draw;
            break;    
        }
        _context.ReplaceState((int)GameState.Random_Card);
    }
}
