/*
 * Unique game-context component holding one int value in the whole context.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game,Unique]
public class SpeciaKeyComponent : IComponent
{
    public int value;
}
