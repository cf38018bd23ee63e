/*
 * Unique game-context component holding one player_id, so the context has at most one.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
[Unique]
public sealed class CurPlayerComponent : IComponent
{
    public int player_id;

}
