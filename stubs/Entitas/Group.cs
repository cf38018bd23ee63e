// Stand-in for Entitas's groups (the ECS library is not shipped here): own code written from what
// src/ calls. A group holds, live, the entities of its context that its matcher accepts.
using System.Collections.Generic;

namespace Entitas {

    public delegate void GroupChanged<TEntity>(IGroup<TEntity> group, TEntity entity, int index, IComponent component) where TEntity : Entity;

    public interface IGroup<TEntity> where TEntity : Entity {
        IMatcher<TEntity> matcher { get; }
        event GroupChanged<TEntity> OnEntityAdded;
        event GroupChanged<TEntity> OnEntityRemoved;
        TEntity[] GetEntities();
        List<TEntity> GetEntities(List<TEntity> buffer);
        TEntity GetSingleEntity();
    }

    public class Group<TEntity> : IGroup<TEntity> where TEntity : Entity {

        public event GroupChanged<TEntity> OnEntityAdded;
        public event GroupChanged<TEntity> OnEntityRemoved;

        readonly IMatcher<TEntity> _matcher;
        readonly HashSet<TEntity> _entities = new HashSet<TEntity>();
        TEntity[] _entitiesCache;

        public Group(IMatcher<TEntity> matcher) { _matcher = matcher; }

        public IMatcher<TEntity> matcher { get { return _matcher; } }

        // Adds or removes the entity after one of its components was added or removed.
        internal void HandleEntity(TEntity entity, int index, IComponent component, bool silently) {
            if (_matcher.Matches(entity)) {
                if (!_entities.Add(entity)) return;
                _entitiesCache = null;
                if (!silently && OnEntityAdded != null) OnEntityAdded(this, entity, index, component);
            } else if (_entities.Remove(entity)) {
                _entitiesCache = null;
                if (!silently && OnEntityRemoved != null) OnEntityRemoved(this, entity, index, component);
            }
        }

        // A replaced component of a member counts as removed (old value) and added again (new value).
        internal void UpdateEntity(TEntity entity, int index, IComponent previousComponent, IComponent newComponent) {
            if (!_entities.Contains(entity)) return;
            if (OnEntityRemoved != null) OnEntityRemoved(this, entity, index, previousComponent);
            if (OnEntityAdded != null) OnEntityAdded(this, entity, index, newComponent);
        }

        public TEntity[] GetEntities() {
            if (_entitiesCache == null) {
                _entitiesCache = new TEntity[_entities.Count];
                _entities.CopyTo(_entitiesCache);
            }
            return _entitiesCache;
        }

        public List<TEntity> GetEntities(List<TEntity> buffer) {
            buffer.Clear();
            buffer.AddRange(_entities);
            return buffer;
        }

        public TEntity GetSingleEntity() {
            if (_entities.Count > 1) throw new EntitasException(this + " holds " + _entities.Count + " entities", "GetSingleEntity needs at most one.");
            foreach (var e in _entities) return e;
            return null;
        }

        public override string ToString() { return "Group(" + _matcher + ")"; }
    }
}
