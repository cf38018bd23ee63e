/*
 * Game-context component storing one int owner value, with per-entity change events.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
[Event(EventTarget.Self)]
public sealed class CardOwnerComponent : IComponent {
	public int value;
}
