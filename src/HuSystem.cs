/*
 * Runs each time the game State component is replaced, and acts only on the hu state. It ignores
 * the collected entities and works on the context directly. It sets ID1 to -1 on cards in the
 * forecast owner range and clears the arrow. Under the blood-hu rule it also refreshes forecasts
 * and moves the game to the back-forecast-arrow state.
 */
using Entitas;
using System.Linq;
using System.Collections.Generic;

public class HuSystem : ReactiveSystem<GameEntity>
{
    readonly GameContext _context;
    readonly Contexts _context1;
    public HuSystem(Contexts contexts) : base(contexts.game)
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
        return entity.state.value == ConstData.GAME_STATE_HU;
    }
    protected override void Execute(List<GameEntity> entities)
    {
        foreach (var amp in _context.GetEntities().Where(e => (e.hasType && e.type.value == ConstData.TYPE_CARD) && e.cardOwner.value >= ConstData.OWNER_FORECAST_PLAYER_1 && e.cardOwner.value <= ConstData.OWNER_FORECAST_PLAYER_4))
        {
            amp.ReplaceID1(-1);
        }
        EntityService.singleton.Clear_Arrow();
        if (ParamService.Instance.Get_Blood_Hu() == 1)
        {
            ForeCastService.Instance.Update_all_Forecast(_context, false);
            foreach (var amp2 in _context.GetEntities().Where(e => (e.hasState1)))
            {
                // Only the first entity holding State1 is changed, and the value is assigned in
                // place rather than through Replace.
                amp2.state1.value = ConstData.GAME_STATE_TOUCH_WAIT;
                break;
            }
            _context.ReplaceState(ConstData.GAME_STATE_BACK_FORECAST_ARROW);
        }
    }
}
