/*
 * Unique game-context component holding two int positions, start and current.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game,Unique]
 public sealed class TouchPosComponent : IComponent
{
 public int start_pos;
 public int cur_pos;

}
