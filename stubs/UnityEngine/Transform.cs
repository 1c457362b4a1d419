// Stand-in for Unity (not rebuilt): a transform hierarchy as far as 2D needs it (rotation about z,
// scale without shear).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        [SerializeField] Vector3 m_LocalPosition;
        [SerializeField] Vector3 m_LocalEuler;
        [SerializeField] Vector3 m_LocalScale = Vector3.one;

        public Transform parent { get { return m_Parent; } }
        public Transform root { get { return m_Parent == null ? this : m_Parent.root; } }
        public int childCount { get { return m_Children.Count; } }
        public Transform GetChild(int index) { return m_Children[index]; }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
        /// <summary>
        /// Internal here, unlike Unity, where localEulerAngles is public.
        /// </summary>
        internal Vector3 localEulerAngles { get { return m_LocalEuler; } set { m_LocalEuler = value; } }

        float WorldZ { get { return (m_Parent == null ? 0 : m_Parent.WorldZ) + m_LocalEuler.z; } }

        public Vector3 lossyScale
        {
            get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Vector3 eulerAngles
        {
            // x and y come back as the local values, unlike Unity, which gives every axis in world
            // space.
            get { return new Vector3(m_LocalEuler.x, m_LocalEuler.y, Mathf.Repeat(WorldZ, 360)); }
            set { m_LocalEuler = new Vector3(value.x, value.y, value.z - (m_Parent == null ? 0 : m_Parent.WorldZ)); }
        }

        public Quaternion rotation
        {
            get { return Quaternion.Euler(eulerAngles); }
            set { eulerAngles = value.eulerAngles; }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            return position + Quaternion.Euler(0, 0, WorldZ) * Vector3.Scale(lossyScale, p);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Euler(0, 0, -WorldZ) * (p - position);
            Vector3 s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
        }

        // Keeps the world position, rotation and scale, as Unity's SetParent does by default.
        public void SetParent(Transform newParent)
        {
            if (newParent == m_Parent) return;
            Vector3 pos = position, euler = eulerAngles, scale = lossyScale;
            if (m_Parent != null) m_Parent.m_Children.Remove(this); else Engine.RemoveRoot(gameObject);
            m_Parent = newParent;
            if (newParent != null) newParent.m_Children.Add(this); else Engine.AddRoot(gameObject);
            Vector3 ps = m_Parent == null ? Vector3.one : m_Parent.lossyScale;
            m_LocalScale = new Vector3(ps.x == 0 ? 0 : scale.x / ps.x, ps.y == 0 ? 0 : scale.y / ps.y, ps.z == 0 ? 0 : scale.z / ps.z);
            eulerAngles = euler;
            position = pos;
            Engine.SyncTree(gameObject);
        }
    }
}
