/*
 * Game-context component with an int state, raising events for any-entity listeners.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
[Event(EventTarget.Any)]
public sealed class OpenCardDispComponent : IComponent
{
    public int state;
}
