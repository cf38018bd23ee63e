// Stand-in for UnityEngine's Transform (the Unity engine is not rebuilt): parent, children, paths,
// local position/rotation/scale and the world position they give.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform m_parent;

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal Transform() { }

        public Transform parent { get { return m_parent; } }
        internal Transform root { get { return m_parent == null ? this : m_parent.root; } }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        // Hangs a new object (made by the stand-in, never a scene root) under p, keeping its local values.
        internal void SetParent(Transform p)
        {
            m_parent = p;
            p.children.Add(this);
            PlayerLoop.Wake(gameObject);
        }

        // A new child made on first use: part of the parent's prefab, if any.
        internal Transform AddChild(string name)
        {
            Transform child = new GameObject(name, gameObject.prefab).transform;
            child.SetParent(this);
            return child;
        }

        internal Quaternion rotation { get { return m_parent == null ? localRotation : m_parent.rotation * localRotation; } }
        Vector3 lossyScale { get { return m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); } }
        public Vector3 position
        {
            get { return m_parent == null ? localPosition : m_parent.position + m_parent.rotation * Vector3.Scale(m_parent.lossyScale, localPosition); }
        }

        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }

        // Path of direct children's names ("a/b"), inactive ones too. On a prefab instance a
        // missing child is the prefab's own: it is made on first use.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children) if (c.gameObject.name == part && !c.gameObject.destroyed) { next = c; break; }
                if (next == null && t.gameObject.prefab && !t.gameObject.destroyed) next = t.AddChild(part);
                if (next == null) return null;
                t = next;
            }
            return t;
        }
    }
}
