/*
 * Game-context component carrying an int array; the array reference itself is stored.
 */
using Entitas;

[Game]
 public sealed class DataComponent : IComponent
{
    public int[] value;
}
