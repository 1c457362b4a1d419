// Stand-in for Unity (not rebuilt): plain 2D physics. Box colliders placed by their transform (no
// rotation), point and segment queries, and dynamic bodies that fall under gravity.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        internal virtual Rect2 WorldBounds { get { Vector2 p = transform.position; return new Rect2(p, p); } }
    }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField] Vector2 m_Offset;
        [SerializeField] Vector2 m_Size = Vector2.one;
        public Vector2 offset { get { return m_Offset; } set { m_Offset = value; } }
        public Vector2 size { get { return m_Size; } set { m_Size = value; } }

        /// <summary>
        /// The box is scaled and offset by the transform but never rotated, so a turned object
        /// keeps an upright box; Unity turns the collider with it.
        /// </summary>
        internal override Rect2 WorldBounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector2 center = (Vector2)transform.position + new Vector2(m_Offset.x * s.x, m_Offset.y * s.y);
                Vector2 half = new Vector2(Mathf.Abs(m_Size.x * s.x), Mathf.Abs(m_Size.y * s.y)) / 2;
                return new Rect2(center - half, center + half);
            }
        }
    }

    internal struct Rect2
    {
        public Vector2 Min, Max;
        public Rect2(Vector2 min, Vector2 max) { Min = min; Max = max; }
        public bool Contains(Vector2 p) { return p.x >= Min.x && p.x <= Max.x && p.y >= Min.y && p.y <= Max.y; }

        // The fraction of the segment a→b at which it enters the box, or -1.
        public float Enter(Vector2 a, Vector2 b)
        {
            float t0 = 0, t1 = 1;
            for (int axis = 0; axis < 2; axis++)
            {
                float start = axis == 0 ? a.x : a.y, delta = axis == 0 ? b.x - a.x : b.y - a.y;
                float min = axis == 0 ? Min.x : Min.y, max = axis == 0 ? Max.x : Max.y;
                if (delta == 0) { if (start < min || start > max) return -1; continue; }
                float u0 = (min - start) / delta, u1 = (max - start) / delta;
                if (u0 > u1) { float tmp = u0; u0 = u1; u1 = tmp; }
                t0 = Mathf.Max(t0, u0); t1 = Mathf.Min(t1, u1);
                if (t0 > t1) return -1;
            }
            return t0;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        static IEnumerable<Collider2D> Colliders()
        {
            return Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled);
        }

        public static Collider2D[] OverlapPointAll(Vector2 point)
        {
            return Colliders().Where(c => c.WorldBounds.Contains(point)).ToArray();
        }

        // Every collider the segment start→end passes through, nearest first.
        public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end)
        {
            var hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Colliders())
            {
                float t = c.WorldBounds.Enter(start, end);
                if (t < 0) continue;
                Vector2 point = start + (end - start) * t;
                hits.Add(new RaycastHit2D { collider = c, point = point, distance = Vector2.Distance(start, point) });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        /// <summary>
        /// Bodies only gain gravity and move by their velocity, with no collisions, resting or drag
        /// as in Unity. Example: a resting body with gravityScale 1 and deltaTime 0.02 gets
        /// velocity y = -0.1962 and moves down about 0.0039.
        /// </summary>
        internal static void Step(float deltaTime)
        {
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                if (body.bodyType != RigidbodyType2D.Dynamic) continue;
                body.velocity += gravity * body.gravityScale * deltaTime;
                body.transform.position += (Vector3)(body.velocity * deltaTime);
            }
        }
    }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        [SerializeField] RigidbodyType2D m_BodyType = RigidbodyType2D.Dynamic;
        [SerializeField] float m_GravityScale = 1;
        [SerializeField] float m_Mass = 1;
        public Vector2 velocity { get; set; }

        public RigidbodyType2D bodyType { get { return m_BodyType; } set { m_BodyType = value; } }
        public float gravityScale { get { return m_GravityScale; } set { m_GravityScale = value; } }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += mode == ForceMode2D.Impulse ? force / m_Mass : force / m_Mass * Engine.FrameTime;
        }
    }

    /// <summary>
    /// Holds no bodies together here.
    /// </summary>
    public class HingeJoint2D : Behaviour { }
}
