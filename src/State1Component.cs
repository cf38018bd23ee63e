/*
 * Game-context component holding one int value, separate from the unique state.
 */
using Entitas;

[Game]
public sealed class State1Component : IComponent
{
    public int value;
}
