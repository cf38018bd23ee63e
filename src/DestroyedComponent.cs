/*
 * Field-less flag component whose changes are raised to listeners for any entity.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Event(EventTarget.Any)]
public sealed class DestroyedComponent : IComponent {}
