// Stand-in for Entitas's collectors (the ECS library is not shipped here): own code written from
// what src/ calls. A collector gathers the entities that entered its groups until cleared.
using System.Collections.Generic;

namespace Entitas {

    // The entities that enter the matcher's group (the only trigger src/ uses).
    public struct TriggerOnEvent<TEntity> where TEntity : Entity {
        public readonly IMatcher<TEntity> matcher;

        public TriggerOnEvent(IMatcher<TEntity> matcher) { this.matcher = matcher; }
    }

    public static class TriggerOnEventMatcherExtension {
        public static TriggerOnEvent<TEntity> Added<TEntity>(this IMatcher<TEntity> matcher) where TEntity : Entity {
            return new TriggerOnEvent<TEntity>(matcher);
        }
    }

    public interface ICollector<TEntity> where TEntity : Entity {
        HashSet<TEntity> collectedEntities { get; }
        void ClearCollectedEntities();
    }

    public class Collector<TEntity> : ICollector<TEntity> where TEntity : Entity {

        readonly HashSet<TEntity> _collectedEntities = new HashSet<TEntity>();

        // A new collector collects from the moment it is made.
        public Collector(IGroup<TEntity>[] groups) {
            foreach (var group in groups) group.OnEntityAdded += addEntity;
        }

        public HashSet<TEntity> collectedEntities { get { return _collectedEntities; } }

        public void ClearCollectedEntities() {
            foreach (var e in _collectedEntities) e.Release(this);
            _collectedEntities.Clear();
        }

        void addEntity(IGroup<TEntity> group, TEntity entity, int index, IComponent component) {
            if (_collectedEntities.Add(entity)) entity.Retain(this);
        }
    }
}
