/*
 * Game-context flag component with no fields; its presence on an entity is the data.
 */
using Entitas;

[Game]
public sealed class CardSortComponent : IComponent{
}
