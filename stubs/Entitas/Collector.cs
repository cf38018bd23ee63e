// Stand-in for Entitas's collectors (the ECS library is not shipped here): own code written from
// what src/ calls. A collector gathers the entities that entered (or left) its groups until cleared.
using System.Collections.Generic;

namespace Entitas {

    public enum GroupEvent { Added, Removed, AddedOrRemoved }

    public struct TriggerOnEvent<TEntity> where TEntity : Entity {
        public readonly IMatcher<TEntity> matcher;
        public readonly GroupEvent groupEvent;

        public TriggerOnEvent(IMatcher<TEntity> matcher, GroupEvent groupEvent) {
            this.matcher = matcher;
            this.groupEvent = groupEvent;
        }
    }

    public static class TriggerOnEventMatcherExtension {
        public static TriggerOnEvent<TEntity> Added<TEntity>(this IMatcher<TEntity> matcher) where TEntity : Entity {
            return new TriggerOnEvent<TEntity>(matcher, GroupEvent.Added);
        }
    }

    public interface ICollector<TEntity> where TEntity : Entity {
        int count { get; }
        HashSet<TEntity> collectedEntities { get; }
        void Activate();
        void ClearCollectedEntities();
    }

    public class Collector<TEntity> : ICollector<TEntity> where TEntity : Entity {

        readonly HashSet<TEntity> _collectedEntities = new HashSet<TEntity>();
        readonly IGroup<TEntity>[] _groups;
        readonly GroupEvent[] _groupEvents;

        // A new collector is active: it collects from the moment it is made.
        public Collector(IGroup<TEntity>[] groups, GroupEvent[] groupEvents) {
            _groups = groups;
            _groupEvents = groupEvents;
            Activate();
        }

        public int count { get { return _collectedEntities.Count; } }
        public HashSet<TEntity> collectedEntities { get { return _collectedEntities; } }

        public void Activate() {
            for (int i = 0; i < _groups.Length; i++) {
                var group = _groups[i];
                group.OnEntityAdded -= addEntity;
                group.OnEntityRemoved -= addEntity;
                if (_groupEvents[i] != GroupEvent.Removed) group.OnEntityAdded += addEntity;
                if (_groupEvents[i] != GroupEvent.Added) group.OnEntityRemoved += addEntity;
            }
        }

        public void ClearCollectedEntities() {
            foreach (var e in _collectedEntities) e.Release(this);
            _collectedEntities.Clear();
        }

        void addEntity(IGroup<TEntity> group, TEntity entity, int index, IComponent component) {
            if (_collectedEntities.Add(entity)) entity.Retain(this);
        }
    }
}
