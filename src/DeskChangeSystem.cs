/*
 * Waits for desk cards to finish sorting after a desk change, then moves on to the forecast arrow.
 * While any desk card still has isCardSort set, Execute sets DESK_CHANGE_FINISH again so the
 * collector picks the state up and the check repeats on a later run. Once no card is flagged, all
 * forecasts are updated and the state becomes FORECAST_ARROW.
 */
using System.Collections.Generic;
using System.Linq;
using Entitas;


public class DeskChangeSystem : ReactiveSystem<GameEntity> {

    GameContext _context;
    Contexts _context1;

    public DeskChangeSystem(Contexts contexts) : base(contexts.game) {
        _context = contexts.game;
        _context1 = contexts;
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context) {
        return context.CreateCollector(GameMatcher.State);
    }

    protected override bool Filter(GameEntity entity)
    {
        return entity.state.value == ConstData.GAME_STATE_DESK_CHANGE_FINISH;
    }

    protected override void Execute (List<GameEntity> entities)
    {
        foreach (var card in _context.GetEntities().Where(e=>e.hasType
                && e.type.value == ConstData.TYPE_CARD
                && e.cardOwner.value == ConstData.OWNER_GAME_DESK))
            {
                if (card.isCardSort)
                {
                    _context.ReplaceState(ConstData.GAME_STATE_DESK_CHANGE_FINISH);
                    return;
                }
            }
        ForeCastService.Instance.Update_all_Forecast(_context,true);
        _context.ReplaceState(ConstData.GAME_STATE_FORECAST_ARROW);
    }
}
