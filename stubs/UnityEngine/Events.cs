// Stand-in for UnityEngine.Events (the Unity engine is not rebuilt): the listener lists that the UI
// controls fire, with only the members the project calls.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // A listener set on the prefab: a method of a component of the prefab.
    class PersistentCall
    {
        public Component target;
        public string method;
    }

    // The prefab's listeners run first; RemoveAllListeners removes only those added in code.
    public class UnityEvent
    {
        List<PersistentCall> persistent = new List<PersistentCall>();
        List<UnityAction> calls = new List<UnityAction>();
        internal void AddPersistentListener(Component target, string method) { persistent.Add(new PersistentCall { target = target, method = method }); }
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke()
        {
            foreach (PersistentCall p in persistent) if (p.target) PlayerLoop.Send(p.target, p.method, true);
            foreach (UnityAction call in calls.ToArray()) call();
        }
    }

    public class UnityEvent<T0>
    {
        List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in calls.ToArray()) call(arg0); }
    }
}
