// Stand-in for Entitas's matchers (the ECS library is not shipped here): own code written from
// what src/ calls. A matcher accepts an entity that has all of, or any of, given components.
using System.Collections.Generic;
using System.Linq;

namespace Entitas {

    public interface IMatcher<TEntity> where TEntity : Entity {
        int[] indices { get; }
        bool Matches(TEntity entity);
    }

    public interface IAnyOfMatcher<TEntity> : IMatcher<TEntity> where TEntity : Entity { }

    public interface IAllOfMatcher<TEntity> : IAnyOfMatcher<TEntity> where TEntity : Entity { }

    public class Matcher<TEntity> : IAllOfMatcher<TEntity> where TEntity : Entity {

        public string[] componentNames;

        int[] _indices;
        bool _anyOf; // any of the indices will do, else all of them are needed

        public int[] indices { get { return _indices; } }

        public static IAllOfMatcher<TEntity> AllOf(params int[] indices) {
            return new Matcher<TEntity> { _indices = distinct(indices) };
        }

        public static IAllOfMatcher<TEntity> AllOf(params IMatcher<TEntity>[] matchers) { return AllOf(merge(matchers)); }

        public static IAnyOfMatcher<TEntity> AnyOf(params int[] indices) {
            return new Matcher<TEntity> { _indices = distinct(indices), _anyOf = true };
        }

        public static IAnyOfMatcher<TEntity> AnyOf(params IMatcher<TEntity>[] matchers) { return AnyOf(merge(matchers)); }

        public bool Matches(TEntity entity) {
            return _anyOf ? _indices.Any(entity.HasComponent) : _indices.All(entity.HasComponent);
        }

        static int[] distinct(IEnumerable<int> indices) { return indices.Distinct().OrderBy(i => i).ToArray(); }

        static int[] merge(IMatcher<TEntity>[] matchers) { return matchers.SelectMany(m => m.indices).ToArray(); }

        public override bool Equals(object obj) {
            var other = obj as Matcher<TEntity>;
            return other != null && other._anyOf == _anyOf && other._indices.SequenceEqual(_indices);
        }

        public override int GetHashCode() {
            int hash = 17;
            foreach (var i in indices) hash = hash * 31 + i;
            return hash;
        }

        public override string ToString() {
            return (_anyOf ? "AnyOf(" : "AllOf(") + string.Join(", ", _indices.Select(i => componentNames != null ? componentNames[i] : i.ToString()).ToArray()) + ")";
        }
    }
}
