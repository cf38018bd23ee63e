// Stand-in for Entitas's entity index (the ECS library is not shipped here): own code written from
// what src/ calls. It looks up the entities of a group by a key taken from one component.
using System;
using System.Collections.Generic;

namespace Entitas {

    public interface IEntityIndex {
        string name { get; }
    }

    public class EntityIndex<TEntity, TKey> : IEntityIndex where TEntity : Entity {

        readonly string _name;
        readonly Func<TEntity, IComponent, TKey> _getKey;
        readonly Dictionary<TKey, HashSet<TEntity>> _index = new Dictionary<TKey, HashSet<TEntity>>();

        public EntityIndex(string name, IGroup<TEntity> group, Func<TEntity, IComponent, TKey> getKey) {
            _name = name;
            _getKey = getKey;
            foreach (var e in group.GetEntities()) GetEntities(getKey(e, e.GetComponent(group.matcher.indices[0]))).Add(e);
            group.OnEntityAdded += (g, e, index, component) => GetEntities(_getKey(e, component)).Add(e);
            group.OnEntityRemoved += (g, e, index, component) => GetEntities(_getKey(e, component)).Remove(e);
        }

        public string name { get { return _name; } }

        public HashSet<TEntity> GetEntities(TKey key) {
            HashSet<TEntity> entities;
            if (!_index.TryGetValue(key, out entities)) _index.Add(key, entities = new HashSet<TEntity>());
            return entities;
        }
    }
}
