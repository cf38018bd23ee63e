// Stand-in for UnityEngine's Object, GameObject, Component and MonoBehaviour (the Unity
// engine is not rebuilt): a plain scene graph that PlayerLoop drives.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string m_name = "";

        public virtual string name { get { return m_name; } set { m_name = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        // A destroyed object compares equal to null and tests false, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && IsNull(this); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        // Destroy takes effect at the end of the current frame.
        public static void Destroy(Object obj) { if (!IsNull(obj)) PlayerLoop.DestroyLater(obj); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)PlayerLoop.Clone(original, parent); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool template; // on a root: a loaded prefab asset (or a copy being made), its scripts never run
        internal bool prefab;   // part of a prefab asset or instance: children and components made on first use
        internal bool prefabRoot;

        public GameObject(string name) : this(name, false) { PlayerLoop.AddRoot(this); }
        internal GameObject(string name, bool prefab)
        {
            this.name = name;
            this.prefab = prefab;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
        }

        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        internal bool live { get { return !destroyed && !transform.root.gameObject.template; } }

        public void SetActive(bool value)
        {
            active = value;
            if (value) PlayerLoop.Wake(this);
        }

        /// <summary>
        /// Compares whole names only, so a path such as "A/B" matches nothing, unlike Unity, which
        /// reads a slash as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in PlayerLoop.ActiveObjects()) if (go.name == name) return go;
            return null;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        internal Component AddComponent(Type type)
        {
            Component c = PlayerLoop.Create(type, this);
            PlayerLoop.Wake(this);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        internal Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            // When PlayerLoop.MadeOnUse agrees, a missing component is added and returned. Unity's
            // GetComponent only searches and gives null.
            return PlayerLoop.MadeOnUse(this, type) ? AddComponent(type) : null;
        }
        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components) if (c is T && !c.destroyed) list.Add((T)(object)c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            if (all.Length > 0) return all[0];
            // Likewise, this may add the component to this object when none is found, which Unity
            // never does.
            return PlayerLoop.MadeOnUse(this, typeof(T)) ? (T)(object)AddComponent(typeof(T)) : default(T);
        }
        // The active ones only.
        public T[] GetComponentsInChildren<T>()
        {
            List<T> list = new List<T>();
            Collect(this, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, List<T> list)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components) if (c is T && !c.destroyed) list.Add((T)(object)c);
            foreach (Transform child in go.transform.children.ToArray()) Collect(child.gameObject, list);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

        // What the player's `show` prints for this component (null: nothing to say).
        public virtual string Describe() { return null; }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        // Invoke runs on the player's clock (Time.time), after the frame's Updates.
        public void Invoke(string methodName, float time) { PlayerLoop.Schedule(this, methodName, time); }
        public void CancelInvoke(string methodName) { PlayerLoop.Cancel(this, methodName); }
    }
}
