/*
 * Reactive Entitas system tied to the game context that keeps the game context and the full
 * Contexts set in read-only fields; Filter returns true for any entity passed in.
 */
using Entitas;
using System.Collections.Generic;

public class AnalysisPonSystem : ReactiveSystem<GameEntity>
{
    private readonly GameContext _context;
    private readonly Contexts _context1;

    public AnalysisPonSystem(Contexts contexts) : base(contexts.game)
    {
        _context = contexts.game;
        _context1 = contexts;
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return null;
    }

    protected override bool Filter(GameEntity entity)
    {
        return true;
    }

    protected override void Execute(System.Collections.Generic.List<GameEntity> entities)
    {
    }
}
