// Stand-in for Entitas's entities (the ECS library is not shipped here): own code written from
// what src/ calls. An entity holds components by index and raises added/removed/replaced events.
using System;
using System.Collections.Generic;

namespace Entitas {

    public interface IComponent { }

    public interface IEntity {
        void Retain(object owner);
        void Release(object owner);
        void Destroy();
    }

    internal delegate void EntityComponentChanged(Entity entity, int index, IComponent component);
    internal delegate void EntityComponentReplaced(Entity entity, int index, IComponent previousComponent, IComponent newComponent);

    public class Entity : IEntity {

        internal event EntityComponentChanged OnComponentAdded;
        internal event EntityComponentChanged OnComponentRemoved;
        internal event EntityComponentReplaced OnComponentReplaced;
        internal event Action<Entity> OnDestroyEntity;
        internal event Action<Entity> OnEntityReleased;

        IComponent[] _components;
        Stack<IComponent>[] _componentPools;
        ContextInfo _contextInfo;
        IAERC _aerc;

        public int creationIndex { get; private set; }
        public bool isEnabled { get; private set; }

        internal void Initialize(int creationIndex, int totalComponents, Stack<IComponent>[] componentPools, ContextInfo contextInfo, IAERC aerc) {
            _components = new IComponent[totalComponents];
            _componentPools = componentPools;
            _contextInfo = contextInfo;
            _aerc = aerc;
            Reactivate(creationIndex);
        }

        internal void Reactivate(int creationIndex) {
            this.creationIndex = creationIndex;
            isEnabled = true;
        }

        public void AddComponent(int index, IComponent component) {
            if (!isEnabled) throw new EntitasException(this + " is destroyed", "Add " + name(index) + " to a live entity.");
            if (HasComponent(index)) throw new EntitasException(this + " has " + name(index) + " already", "Replace it instead.");
            _components[index] = component;
            if (OnComponentAdded != null) OnComponentAdded(this, index, component);
        }

        public void RemoveComponent(int index) {
            if (!isEnabled) throw new EntitasException(this + " is destroyed", "Remove " + name(index) + " from a live entity.");
            if (!HasComponent(index)) throw new EntitasException(this + " has no " + name(index), "Remove only what it has.");
            replace(index, null);
        }

        public void ReplaceComponent(int index, IComponent component) {
            if (!isEnabled) throw new EntitasException(this + " is destroyed", "Replace " + name(index) + " on a live entity.");
            if (HasComponent(index)) replace(index, component);
            else if (component != null) AddComponent(index, component);
        }

        void replace(int index, IComponent replacement) {
            var previous = _components[index];
            _components[index] = replacement;
            if (replacement != null) {
                if (OnComponentReplaced != null) OnComponentReplaced(this, index, previous, replacement);
            } else if (OnComponentRemoved != null) {
                OnComponentRemoved(this, index, previous);
            }
            if (previous != replacement) GetComponentPool(index).Push(previous);
        }

        public IComponent GetComponent(int index) { return _components[index]; }

        public bool HasComponent(int index) { return _components[index] != null; }

        public Stack<IComponent> GetComponentPool(int index) {
            return _componentPools[index] ?? (_componentPools[index] = new Stack<IComponent>());
        }

        public IComponent CreateComponent(int index, Type type) {
            var pool = GetComponentPool(index);
            return pool.Count > 0 ? pool.Pop() : (IComponent)Activator.CreateInstance(type);
        }

        public void Retain(object owner) { _aerc.Retain(owner); }

        public void Release(object owner) {
            _aerc.Release(owner);
            if (_aerc.retainCount == 0 && OnEntityReleased != null) OnEntityReleased(this);
        }

        public void Destroy() {
            if (!isEnabled) throw new EntitasException(this + " is destroyed already", "Destroy it once.");
            // No handler is checked for, so an entity that no context created throws
            // NullReferenceException here. Entitas tests the event for null first.
            OnDestroyEntity(this);
        }

        // Called by the context: removes every component (raising removed events) and disables the entity.
        internal void InternalDestroy() {
            // Components are removed while isEnabled is still true, and every handler stays
            // attached. Entitas disables the entity first and then clears its component and
            // destroy handlers.
            for (int i = 0; i < _components.Length; i++) {
                if (_components[i] != null) replace(i, null);
            }
            isEnabled = false;
        }

        string name(int index) { return _contextInfo.componentNames[index]; }

        /// <summary>
        /// Only the context name and creation index, without the list of components that Entitas's
        /// ToString appends.
        /// </summary>
        public override string ToString() { return _contextInfo.name + "Entity_" + creationIndex; }
    }

    // Automatic entity reference counting: who holds an entity keeps it from being reused.
    public interface IAERC {
        int retainCount { get; }
        void Retain(object owner);
        void Release(object owner);
    }

    // Counts owners by identity and refuses a double retain or a release by a non-owner.
    public sealed class SafeAERC : IAERC {
        readonly IEntity _entity;
        readonly HashSet<object> _owners = new HashSet<object>();

        public SafeAERC(IEntity entity) { _entity = entity; }

        public int retainCount { get { return _owners.Count; } }

        public void Retain(object owner) {
            if (!_owners.Add(owner)) throw new EntitasException("Entity " + _entity + " is already retained by " + owner + "!", "An owner can retain an entity only once.");
        }

        public void Release(object owner) {
            if (!_owners.Remove(owner)) throw new EntitasException("Entity " + _entity + " is not retained by " + owner + "!", "An owner can release only an entity it retains.");
        }
    }

    public class EntitasException : Exception {
        /// <summary>
        /// Every failure in this stub is this one type, where Entitas throws a class per case, such
        /// as EntityAlreadyHasComponentException, each derived from EntitasException.
        /// </summary>
        public EntitasException(string message, string hint) : base(message + "\n" + hint) { }
    }

    public static class CollectionExtension {
        public static TEntity SingleEntity<TEntity>(this ICollection<TEntity> collection) where TEntity : IEntity {
            if (collection.Count != 1) throw new EntitasException("SingleEntity: " + collection.Count + " entities", "The collection must hold exactly one.");
            foreach (var e in collection) return e;
            return default(TEntity);
        }
    }
}
