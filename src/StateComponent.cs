/*
 * Unique game-context int state whose changes raise events on that entity.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
[Unique]
[Event(EventTarget.Self)]
public sealed class StateComponent : IComponent
{
    public int value;    //0-차레, 2-마감, 5-사전지불
}
