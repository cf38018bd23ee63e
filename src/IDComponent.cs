/*
 * Game-context int component; InputController sets it as a code on key and middle-click input
 * entities.
 */
using Entitas;

[Game]
public sealed class IDComponent : IComponent {
 public int value;
 
}
