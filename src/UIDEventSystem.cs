/*
 * Notifies listeners when the UID flag is added to a game entity that has UID listeners, calling
 * OnUID on each one with that entity.
 */
using System.Collections.Generic;
using Entitas;

public sealed class UIDEventSystem : ReactiveSystem<GameEntity> {
	readonly List<IUIDListener> _listenerBuffer;

	public UIDEventSystem(Contexts contexts) : base(contexts.game) {
		_listenerBuffer = new List<IUIDListener>();
	}

	protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context) {
		return context.CreateCollector(GameMatcher.UID.Added());
	}

	/// <summary>
	/// Entities are collected when the flag is added but may lose it or their listeners before
	/// execution, so both are checked again here.
	/// </summary>
	protected override bool Filter(GameEntity entity) {
		return entity.isUID && entity.hasUIDListener;
	}

	protected override void Execute(List<GameEntity> entities) {
		foreach (var e in entities) {
			// Each entity's listeners are copied into a reused buffer, so a listener that changes
			// the entity's listener collection during OnUID does not alter this pass.
			_listenerBuffer.Clear();
			_listenerBuffer.AddRange(e.uIDListener.value);
			foreach (var listener in _listenerBuffer) {
				listener.OnUID(e);
			}
		}
	}
}
