// Stand-in for Entitas's systems (the ECS library is not shipped here): own code written from what
// src/ calls. Systems runs its children in Add order; a reactive system executes what its
// collector gathered.
using System.Collections.Generic;

namespace Entitas {

    public interface ISystem { }
    public interface IInitializeSystem : ISystem { void Initialize(); }
    public interface IExecuteSystem : ISystem { void Execute(); }
    public interface ICleanupSystem : ISystem { void Cleanup(); }

    public class Systems : IInitializeSystem, IExecuteSystem, ICleanupSystem {

        readonly List<IInitializeSystem> _initializeSystems = new List<IInitializeSystem>();
        readonly List<IExecuteSystem> _executeSystems = new List<IExecuteSystem>();
        readonly List<ICleanupSystem> _cleanupSystems = new List<ICleanupSystem>();

        public Systems Add(ISystem system) {
            if (system is IInitializeSystem) _initializeSystems.Add((IInitializeSystem)system);
            if (system is IExecuteSystem) _executeSystems.Add((IExecuteSystem)system);
            if (system is ICleanupSystem) _cleanupSystems.Add((ICleanupSystem)system);
            return this;
        }

        public void Initialize() { foreach (var s in _initializeSystems) s.Initialize(); }
        public void Execute() { foreach (var s in _executeSystems) s.Execute(); }
        public void Cleanup() { foreach (var s in _cleanupSystems) s.Cleanup(); }
        // No system in src/ has a tear-down step.
        public void TearDown() { }
    }

    public abstract class ReactiveSystem<TEntity> : IExecuteSystem where TEntity : Entity {

        readonly ICollector<TEntity> _collector;
        readonly List<TEntity> _buffer = new List<TEntity>();

        protected ReactiveSystem(IContext<TEntity> context) { _collector = GetTrigger(context); }

        protected abstract ICollector<TEntity> GetTrigger(IContext<TEntity> context);
        protected abstract bool Filter(TEntity entity);
        protected abstract void Execute(List<TEntity> entities);

        // Takes what was collected (so changes made while executing are collected for the next
        // Execute), keeps what passes Filter, and executes those once.
        public void Execute() {
            foreach (var e in _collector.collectedEntities) {
                if (Filter(e)) {
                    e.Retain(this);
                    _buffer.Add(e);
                }
            }
            _collector.ClearCollectedEntities();
            if (_buffer.Count == 0) return;
            try {
                Execute(_buffer);
            } finally {
                foreach (var e in _buffer) e.Release(this);
                _buffer.Clear();
            }
        }
    }
}
