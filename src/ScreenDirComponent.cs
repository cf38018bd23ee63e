/*
 * Game-context component holding a single int value, with no events.
 */
using Entitas;

[Game]
public sealed class ScreenDirComponent : IComponent
{
    public int value;
}
