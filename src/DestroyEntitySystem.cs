/*
 * In the cleanup phase, destroys every game entity flagged Destroyed. The group is first copied
 * into the reused _buffer, because destroying entities removes them from the group during the
 * loop.
 */
using System.Collections.Generic;
using Entitas;

public sealed class DestroyEntitySystem : ICleanupSystem {

    readonly List<GameEntity> _buffer = new List<GameEntity>();
    readonly IGroup<GameEntity> _group;

    public DestroyEntitySystem(Contexts contexts) {
        _group = contexts.game.GetGroup(GameMatcher.Destroyed);
    }

    public void Cleanup() {
        foreach (var e in _group.GetEntities(_buffer)) {
            e.Destroy();
        }
    }
}
