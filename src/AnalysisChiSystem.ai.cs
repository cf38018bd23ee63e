/*
 * A reactive system on the game context whose Filter accepts any entity and whose Execute does
 * nothing, so running it leaves the game unchanged.
 */
using Entitas;
using System.Collections.Generic;
using UnityEngine;

public class AnalysisChiSystem : ReactiveSystem<GameEntity> {

    private readonly GameContext _context;
    private readonly Contexts _context1;

    public AnalysisChiSystem(Contexts contexts) : base(contexts.game) {
        _context=contexts.game;
        _context1=contexts;
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context) {
        return null;
    }

    protected override bool Filter(GameEntity entity) {
        return true;
    }

    protected override void Execute(List<GameEntity> entities) {
    }
}
