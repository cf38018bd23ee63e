/*
 * Holds an IntVector2 position, indexed so entities can be looked up by position.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Event(EventTarget.Any)]
public sealed class PositionComponent : IComponent
{
  [EntityIndex]
  public IntVector2 value;
}
