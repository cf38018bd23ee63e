/*
 * Creates a game button-set entity whenever the state becomes GAME_ENTER. The entity has ID 0, a
 * zero-filled ten-slot int array as Data, GameSet 0 and the "GameBtnSet" asset, and each entry
 * into that state adds another one.
 */
using System.Collections.Generic;
using Entitas;
public sealed class CreateGameGui : ReactiveSystem<GameEntity>
{
    readonly GameContext _context;
    readonly Contexts _context1;

    public CreateGameGui(Contexts contexts) : base(contexts.game)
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
        return entity.state.value == ConstData.GAME_STATE_GAME_ENTER;
    }

    protected override void Execute(List<GameEntity> entities)
    {
        int btn_size = 10;
        GameEntity gameEntity = _context.CreateEntity();


        int[] btnInfo = new int[btn_size];
        gameEntity.AddID(0);
        gameEntity.AddData(btnInfo);
        gameEntity.AddGameSet(0);
        gameEntity.AddAsset("GameBtnSet");
    }
}
