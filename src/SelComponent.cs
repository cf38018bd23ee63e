/*
 * Field-less flag component; adding or removing it raises any-entity events.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Event(EventTarget.Any)]
public sealed class SelComponent : IComponent
{
}
