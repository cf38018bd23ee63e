/*
 * Unique game-context int component whose changes raise events on its own entity.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
[Unique]
[Event(EventTarget.Self)]
public sealed class NetStateComponent : IComponent
{
 public int value;
}
