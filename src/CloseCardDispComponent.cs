/*
 * Game-context component with an int state; changes notify listeners for any entity.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
[Event(EventTarget.Any)]
public sealed class CloseCardDispComponent : IComponent
{
    public int state;
}
