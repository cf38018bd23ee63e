// Stand-in for Entitas's matchers (the ECS library is not shipped here): own code written from
// what src/ calls. A matcher accepts an entity that has all of, any of and none of given components.
using System.Collections.Generic;
using System.Linq;

namespace Entitas {

    public interface IMatcher<TEntity> where TEntity : Entity {
        int[] indices { get; }
        bool Matches(TEntity entity);
    }

    public interface INoneOfMatcher<TEntity> : IMatcher<TEntity> where TEntity : Entity { }

    public interface IAnyOfMatcher<TEntity> : INoneOfMatcher<TEntity> where TEntity : Entity {
        INoneOfMatcher<TEntity> NoneOf(params int[] indices);
        INoneOfMatcher<TEntity> NoneOf(params IMatcher<TEntity>[] matchers);
    }

    public interface IAllOfMatcher<TEntity> : IAnyOfMatcher<TEntity> where TEntity : Entity {
        IAnyOfMatcher<TEntity> AnyOf(params int[] indices);
        IAnyOfMatcher<TEntity> AnyOf(params IMatcher<TEntity>[] matchers);
    }

    public class Matcher<TEntity> : IAllOfMatcher<TEntity> where TEntity : Entity {

        public string[] componentNames;

        int[] _allOfIndices;
        int[] _anyOfIndices;
        int[] _noneOfIndices;
        int[] _indices;

        public int[] indices {
            get {
                return _indices ?? (_indices = (_allOfIndices ?? new int[0]).Concat(_anyOfIndices ?? new int[0])
                    .Concat(_noneOfIndices ?? new int[0]).Distinct().OrderBy(i => i).ToArray());
            }
        }

        public static IAllOfMatcher<TEntity> AllOf(params int[] indices) {
            return new Matcher<TEntity> { _allOfIndices = distinct(indices) };
        }

        public static IAllOfMatcher<TEntity> AllOf(params IMatcher<TEntity>[] matchers) {
            var matcher = (Matcher<TEntity>)AllOf(merge(matchers));
            matcher.componentNames = names(matchers);
            return matcher;
        }

        public static IAnyOfMatcher<TEntity> AnyOf(params int[] indices) {
            return new Matcher<TEntity> { _anyOfIndices = distinct(indices) };
        }

        public static IAnyOfMatcher<TEntity> AnyOf(params IMatcher<TEntity>[] matchers) {
            var matcher = (Matcher<TEntity>)AnyOf(merge(matchers));
            matcher.componentNames = names(matchers);
            return matcher;
        }

        IAnyOfMatcher<TEntity> IAllOfMatcher<TEntity>.AnyOf(params int[] indices) {
            _anyOfIndices = distinct(indices);
            _indices = null;
            return this;
        }

        IAnyOfMatcher<TEntity> IAllOfMatcher<TEntity>.AnyOf(params IMatcher<TEntity>[] matchers) {
            return ((IAllOfMatcher<TEntity>)this).AnyOf(merge(matchers));
        }

        public INoneOfMatcher<TEntity> NoneOf(params int[] indices) {
            _noneOfIndices = distinct(indices);
            _indices = null;
            return this;
        }

        public INoneOfMatcher<TEntity> NoneOf(params IMatcher<TEntity>[] matchers) {
            return NoneOf(merge(matchers));
        }

        public bool Matches(TEntity entity) {
            return (_allOfIndices == null || _allOfIndices.All(entity.HasComponent))
                && (_anyOfIndices == null || _anyOfIndices.Any(entity.HasComponent))
                && (_noneOfIndices == null || !_noneOfIndices.Any(entity.HasComponent));
        }

        static int[] distinct(IEnumerable<int> indices) { return indices.Distinct().OrderBy(i => i).ToArray(); }

        static int[] merge(IMatcher<TEntity>[] matchers) { return matchers.SelectMany(m => m.indices).ToArray(); }

        static string[] names(IMatcher<TEntity>[] matchers) {
            var matcher = matchers.OfType<Matcher<TEntity>>().FirstOrDefault(m => m.componentNames != null);
            return matcher != null ? matcher.componentNames : null;
        }

        public override bool Equals(object obj) {
            var other = obj as Matcher<TEntity>;
            return other != null && same(_allOfIndices, other._allOfIndices)
                && same(_anyOfIndices, other._anyOfIndices) && same(_noneOfIndices, other._noneOfIndices);
        }

        static bool same(int[] a, int[] b) { return a == null ? b == null : b != null && a.SequenceEqual(b); }

        public override int GetHashCode() {
            int hash = 17;
            foreach (var i in indices) hash = hash * 31 + i;
            return hash;
        }

        public override string ToString() {
            var parts = new List<string>();
            if (_allOfIndices != null) parts.Add(part("AllOf", _allOfIndices));
            if (_anyOfIndices != null) parts.Add(part("AnyOf", _anyOfIndices));
            if (_noneOfIndices != null) parts.Add(part("NoneOf", _noneOfIndices));
            return string.Join(".", parts.ToArray());
        }

        string part(string name, int[] indices) {
            return name + "(" + string.Join(", ", indices.Select(i => componentNames != null ? componentNames[i] : i.ToString()).ToArray()) + ")";
        }
    }
}
