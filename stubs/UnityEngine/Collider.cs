// Stand-in for Unity's colliders: 3D Collider/BoxCollider (on/off gate only) and 2D Box/Circle colliders placed by their transforms.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider { }

    public class Collider2D : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger;
        public Vector2 offset;

        // The nearest Rigidbody2D on this object or up its parents.
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D rb = t.gameObject.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        internal Vector2 Center { get { Vector3 c = transform.TransformPoint(new Vector3(offset.x, offset.y, 0f)); return new Vector2(c.x, c.y); } }

        // World half-size of the axis-aligned box around the collider.
        internal virtual Vector2 HalfExtents { get { return Vector2.zero; } }

        internal virtual float Radius { get { return -1f; } }

        public Bounds bounds
        {
            get
            {
                Vector2 c = Center, h = HalfExtents;
                return new Bounds(new Vector3(c.x, c.y, transform.position.z), new Vector3(h.x * 2f, h.y * 2f, 0f));
            }
        }

        internal Shape2D Shape { get { return new Shape2D(Center, HalfExtents, Radius); } }
    }

    // A collider's world placement: a circle (radius >= 0) or an axis-aligned box.
    internal struct Shape2D
    {
        public Vector2 center, half;
        public float radius;

        public Shape2D(Vector2 center, Vector2 half, float radius) { this.center = center; this.half = half; this.radius = radius; }

        /// <summary>
        /// Boxes take part here as their axis-aligned wrap from HalfExtents, so a rotated box also
        /// reaches into the space at its corners; Unity's 2D physics tests the box's real turned
        /// outline.
        /// </summary>
        public bool Overlaps(Shape2D o)
        {
            if (radius >= 0f && o.radius >= 0f)
            {
                float r = radius + o.radius;
                return (center - o.center).sqrMagnitude < r * r;
            }
            if (radius >= 0f) return o.BoxOverlapsCircle(center, radius);
            if (o.radius >= 0f) return BoxOverlapsCircle(o.center, o.radius);
            return Math.Abs(center.x - o.center.x) < half.x + o.half.x && Math.Abs(center.y - o.center.y) < half.y + o.half.y;
        }

        public bool BoxOverlapsCircle(Vector2 point, float r)
        {
            float dx = Math.Max(Math.Abs(point.x - center.x) - half.x, 0f);
            float dy = Math.Max(Math.Abs(point.y - center.y) - half.y, 0f);
            return dx * dx + dy * dy < r * r;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        // Box turned with its transform, then wrapped in an axis-aligned box.
        internal override Vector2 HalfExtents
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float hx = Math.Abs(size.x * s.x) * 0.5f, hy = Math.Abs(size.y * s.y) * 0.5f;
                Quaternion q = transform.rotation;
                Vector3 r = q * Vector3.right, u = q * Vector3.up;
                return new Vector2(Math.Abs(r.x) * hx + Math.Abs(u.x) * hy, Math.Abs(r.y) * hx + Math.Abs(u.y) * hy);
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override float Radius
        {
            get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); }
        }

        internal override Vector2 HalfExtents { get { float r = Radius; return new Vector2(r, r); } }
    }
}
