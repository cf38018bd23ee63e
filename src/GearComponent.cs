/*
 * Unique game-context component holding one int gear, with global change events.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
[Unique]
[Event(EventTarget.Any)]
public sealed class GearComponent : IComponent
{
public int gear; 
}
