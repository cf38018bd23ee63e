/*
 * Field-less marker component; only its presence on an entity carries meaning.
 */
using Entitas;

public sealed class InteractiveComponent : IComponent
{
}
