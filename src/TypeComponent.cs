/*
 * Game-context component storing a single int value with no events.
 */
using Entitas;

[Game]
public sealed class TypeComponent : IComponent
{
    public int value;
}
