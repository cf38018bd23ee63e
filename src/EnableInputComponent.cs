/*
 * Unique game-context component holding a single int input-enable flag.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
[Unique]
public sealed class EnableInputComponent : IComponent
{
    public int value;   //0-비활성화, 1-활성화
}
