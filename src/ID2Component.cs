/*
 * Game-context component storing one int value, without generated events.
 */
using Entitas;

[Game]
 public sealed class ID2Component : IComponent
{

    public int value;
}
