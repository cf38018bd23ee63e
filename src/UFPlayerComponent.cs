/*
 * Game-context marker component with no fields; presence alone is the data.
 */
using Entitas;

[Game]
public sealed class UFPlayerComponent : IComponent
{

}
