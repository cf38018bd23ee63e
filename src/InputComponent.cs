/*
 * Game-context float x and y; InputController fills them with clicked collider positions or zeros.
 */
using Entitas;

[Game]
 public sealed class InputComponent : IComponent
{
    
    public float x;
    public float y;
   

}
