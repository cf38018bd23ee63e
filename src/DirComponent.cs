using Entitas;

/// <summary>
/// Not unique, so several entities can each hold their own direction.
/// </summary>
[Game]
 public sealed class DirComponent : IComponent
{
    public int value;    //누구의 차레 정방향
}
