/*
 * Creates an asset-only entity for the cai setup view whenever the game state is replaced with the
 * set-cai state.
 */
using System.Collections.Generic;
using Entitas;
using DG.Tweening;
using UnityEngine;

public class SetCaiSystem : ReactiveSystem<GameEntity>
{
    private readonly GameContext _context;

    public SetCaiSystem(Contexts contexts) : base(contexts.game)
    {
        _context = contexts.game;
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.State);
    }

    protected override bool Filter(GameEntity entity)
    {
        return entity.state.value == ConstData.GAME_STATE_SET_CAI;
    }

    protected override void Execute(List<GameEntity> entities)
    {
        // The entity carries only an asset, so ViewSystem's asset listener instantiates its prefab
        // unless the current state is one it skips.
        var state1_card = _context.CreateEntity();
        state1_card.AddAsset("CaiSet");
    }
}
