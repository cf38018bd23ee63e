/*
 * Creates a settings entity with Gear 0 and the "Set" asset whenever the state becomes PARAM. The
 * state itself is not changed, so each new entry into PARAM adds another entity.
 */
using System.Collections.Generic;
using Entitas;

public sealed class CreateSetSystem : ReactiveSystem<GameEntity>
{
    readonly GameContext _context;
    readonly Contexts _context1;

    public CreateSetSystem(Contexts contexts) : base(contexts.game)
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
        return entity.state.value == ConstData.GAME_STATE_PARAM;
    }

    protected override void Execute(List<GameEntity> entities)
    {
        GameEntity entity = _context.CreateEntity();
        entity.AddGear(0);
        entity.AddAsset("Set");
        
    }
}
