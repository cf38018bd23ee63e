/*
 * Entitas component holding one string value; changes raise events on that entity.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Event(EventTarget.Self)]
public sealed class AssetComponent : IComponent {
	public string value;
}
