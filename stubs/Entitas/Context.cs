// Stand-in for Entitas's contexts (the ECS library is not shipped here): own code written from
// what src/ calls. A context creates, reuses and destroys entities and keeps groups up to date.
using System;
using System.Collections.Generic;

namespace Entitas {

    public interface IContext {
        void Reset();
    }

    public interface IContext<TEntity> : IContext where TEntity : Entity {
        TEntity CreateEntity();
        TEntity[] GetEntities();
        IGroup<TEntity> GetGroup(IMatcher<TEntity> matcher);
        ICollector<TEntity> CreateCollector(IMatcher<TEntity> matcher);
        ICollector<TEntity> CreateCollector(params TriggerOnEvent<TEntity>[] triggers);
    }

    public interface IContexts {
        IContext[] allContexts { get; }
    }

    public class ContextInfo {
        public readonly string name;
        public readonly string[] componentNames;

        /// <summary>
        /// The componentTypes argument is dropped, unlike Entitas, whose ContextInfo keeps it in a
        /// componentTypes field.
        /// </summary>
        public ContextInfo(string name, string[] componentNames, Type[] componentTypes) {
            this.name = name;
            this.componentNames = componentNames;
        }
    }

    public class Context<TEntity> : IContext<TEntity> where TEntity : Entity {

        readonly int _totalComponents;
        readonly int _startCreationIndex;
        readonly ContextInfo _contextInfo;
        readonly Func<IEntity, IAERC> _aercFactory;
        readonly Func<TEntity> _entityFactory;
        readonly Stack<IComponent>[] _componentPools;
        readonly HashSet<TEntity> _entities = new HashSet<TEntity>();
        readonly Stack<TEntity> _reusableEntities = new Stack<TEntity>();
        readonly Dictionary<IMatcher<TEntity>, Group<TEntity>> _groups = new Dictionary<IMatcher<TEntity>, Group<TEntity>>();
        readonly List<Group<TEntity>>[] _groupsForIndex;
        readonly Dictionary<string, IEntityIndex> _entityIndices = new Dictionary<string, IEntityIndex>();
        TEntity[] _entitiesCache;
        int _creationIndex;

        public Context(int totalComponents, int startCreationIndex, ContextInfo contextInfo, Func<IEntity, IAERC> aercFactory, Func<TEntity> entityFactory) {
            _totalComponents = totalComponents;
            _startCreationIndex = _creationIndex = startCreationIndex;
            _contextInfo = contextInfo;
            _aercFactory = aercFactory;
            _entityFactory = entityFactory;
            _componentPools = new Stack<IComponent>[totalComponents];
            _groupsForIndex = new List<Group<TEntity>>[totalComponents];
        }

        public TEntity CreateEntity() {
            TEntity entity;
            if (_reusableEntities.Count > 0) {
                entity = _reusableEntities.Pop();
                entity.Reactivate(_creationIndex++);
            } else {
                entity = _entityFactory();
                entity.Initialize(_creationIndex++, _totalComponents, _componentPools, _contextInfo, _aercFactory(entity));
                entity.OnComponentAdded += onComponentAddedOrRemoved;
                entity.OnComponentRemoved += onComponentAddedOrRemoved;
                entity.OnComponentReplaced += onComponentReplaced;
                entity.OnDestroyEntity += onDestroyEntity;
                // The entity goes back to the reuse stack as soon as its last owner releases it,
                // with no check that it was destroyed. Entitas throws when a released entity is
                // still enabled.
                entity.OnEntityReleased += e => _reusableEntities.Push((TEntity)e);
            }
            _entities.Add(entity);
            entity.Retain(this);
            _entitiesCache = null;
            return entity;
        }

        void onDestroyEntity(Entity entity) {
            var e = (TEntity)entity;
            _entities.Remove(e);
            _entitiesCache = null;
            e.InternalDestroy();
            e.Release(this);
        }

        /// <summary>
        /// Retained entities do not stop this reset, unlike Entitas, whose Reset throws when some
        /// remain retained after all are destroyed.
        /// </summary>
        public void Reset() {
            foreach (var e in GetEntities()) e.Destroy();
            _creationIndex = _startCreationIndex;
        }

        public TEntity[] GetEntities() {
            if (_entitiesCache == null) {
                _entitiesCache = new TEntity[_entities.Count];
                _entities.CopyTo(_entitiesCache);
            }
            return _entitiesCache;
        }

        public IGroup<TEntity> GetGroup(IMatcher<TEntity> matcher) {
            Group<TEntity> group;
            if (!_groups.TryGetValue(matcher, out group)) {
                group = new Group<TEntity>(matcher);
                foreach (var e in _entities) group.HandleEntity(e, -1, null, true);
                _groups.Add(matcher, group);
                foreach (var index in matcher.indices) {
                    (_groupsForIndex[index] ?? (_groupsForIndex[index] = new List<Group<TEntity>>())).Add(group);
                }
            }
            return group;
        }

        public ICollector<TEntity> CreateCollector(IMatcher<TEntity> matcher) {
            return CreateCollector(matcher.Added());
        }

        /// <summary>
        /// Only each trigger's matcher is used, and its group event never reaches the collector,
        /// unlike Entitas, which passes each trigger's GroupEvent to the Collector.
        /// </summary>
        public ICollector<TEntity> CreateCollector(params TriggerOnEvent<TEntity>[] triggers) {
            var groups = new IGroup<TEntity>[triggers.Length];
            for (int i = 0; i < triggers.Length; i++) groups[i] = GetGroup(triggers[i].matcher);
            return new Collector<TEntity>(groups);
        }

        public void AddEntityIndex(IEntityIndex entityIndex) {
            if (_entityIndices.ContainsKey(entityIndex.name)) throw new EntitasException(this + " has the index " + entityIndex.name + " already", "Add each index once.");
            _entityIndices.Add(entityIndex.name, entityIndex);
        }

        public IEntityIndex GetEntityIndex(string name) {
            IEntityIndex entityIndex;
            if (!_entityIndices.TryGetValue(name, out entityIndex)) throw new EntitasException(this + " has no index " + name, "Add it first.");
            return entityIndex;
        }

        void onComponentAddedOrRemoved(Entity entity, int index, IComponent component) {
            var groups = _groupsForIndex[index];
            if (groups == null) return;
            foreach (var group in groups) group.HandleEntity((TEntity)entity, index, component, false);
        }

        void onComponentReplaced(Entity entity, int index, IComponent previousComponent, IComponent newComponent) {
            var groups = _groupsForIndex[index];
            if (groups == null) return;
            foreach (var group in groups) group.UpdateEntity((TEntity)entity, index, previousComponent, newComponent);
        }

        public override string ToString() { return _contextInfo.name; }
    }
}
