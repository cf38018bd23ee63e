/*
 * Moves State from EXERCISE straight on to SELECT_ZHU. CreateExercise sets EXERCISE before it
 * deals, so this step runs in a later Execute, after the cards and zhu markers already exist.
 */
using System.Collections.Generic;
using Entitas;

public sealed class CreateSelectZhu : ReactiveSystem<GameEntity>
{
    readonly GameContext _context;
    readonly Contexts _context1;

    public CreateSelectZhu(Contexts contexts) : base(contexts.game)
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
        return entity.state.value == ConstData.GAME_STATE_EXERCISE;
    }

    protected override void Execute(List<GameEntity> entities)
    {
        _context.ReplaceState(ConstData.GAME_STATE_SELECT_ZHU);

    }
}
