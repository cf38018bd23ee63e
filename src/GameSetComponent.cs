/*
 * Game-context int component whose changes raise events for any-entity listeners.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
 [Event(EventTarget.Any)]
public sealed class GameSetComponent : IComponent
{
    public int value;

}
