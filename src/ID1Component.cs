/*
 * Game-context int component whose changes are broadcast to any-entity listeners.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
[Event(EventTarget.Any)]
public sealed class ID1Component : IComponent
{
    public int value;
}
