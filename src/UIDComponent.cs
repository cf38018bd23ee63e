/*
 * Field-less game-context flag whose changes raise events for any-entity listeners.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
[Event(EventTarget.Any)]
public sealed class UIDComponent : IComponent
{
}
