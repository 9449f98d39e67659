// Stand-in for the game engine's 2D physics: box and circle colliders scaled by their object,
// OverlapPoint, trigger enter messages between overlapping colliders when one side has a body, and
// Rigidbody2D.MovePosition. Rotation is left out of the shapes. A plain stand-in, not a physics engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset;

        internal Vector2 center
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
            }
        }

        internal bool live => enabled && gameObject.activeInHierarchy && !destroyed;

        /// <summary>
        /// False for a disabled collider or an inactive object.
        /// </summary>
        public bool OverlapPoint(Vector2 point) => live && distance(point) <= 0;

        /// <summary>
        /// How far the point lies outside the shape; zero or less inside.
        /// </summary>
        internal abstract float distance(Vector2 point);
        internal abstract Vector2 halfExtents { get; }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2 halfExtents
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2);
            }
        }

        internal override float distance(Vector2 point)
        {
            Vector2 c = center, h = halfExtents;
            float dx = Math.Abs(point.x - c.x) - h.x, dy = Math.Abs(point.y - c.y) - h.y;
            return dx <= 0 && dy <= 0 ? Math.Max(dx, dy) : (float)Math.Sqrt(Math.Max(dx, 0) * Math.Max(dx, 0) + Math.Max(dy, 0) * Math.Max(dy, 0));
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float worldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            }
        }

        internal override Vector2 halfExtents => new Vector2(worldRadius, worldRadius);
        internal override float distance(Vector2 point) => Vector2.Distance(point, center) - worldRadius;
    }

    public sealed class Rigidbody2D : Component
    {
        public void MovePosition(Vector2 position) => transform.position = new Vector3(position.x, position.y, transform.position.z);
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>
        /// Each pair that begins to overlap sends OnTriggerEnter2D(other) to every behaviour on each
        /// side; a pair that stops overlapping, or whose collider is off, may enter again later.
        /// </summary>
        internal static void step()
        {
            List<Collider2D> colliders = new List<Collider2D>();
            foreach (GameObject o in Engine.objects)
            {
                if (!o.destroyed && o.activeInHierarchy) colliders.AddRange(o.components.FindAll(c => c is Collider2D col && col.enabled).ConvertAll(c => (Collider2D)c));
            }
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            List<(Collider2D, Collider2D)> entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || (a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null) || !overlap(a, b)) continue;
                    now.Add((a, b));
                    if (!contacts.Contains((a, b))) entered.Add((a, b));
                }
            }
            contacts.Clear();
            contacts.UnionWith(now);
            foreach ((Collider2D a, Collider2D b) in entered)
            {
                if (!a.live || !b.live) continue;
                a.gameObject.SendMessage("OnTriggerEnter2D", b);
                b.gameObject.SendMessage("OnTriggerEnter2D", a);
            }
        }

        private static bool overlap(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D ca && b is CircleCollider2D cb) return Vector2.Distance(ca.center, cb.center) <= ca.worldRadius + cb.worldRadius;
            if (a is CircleCollider2D c1) return b.distance(c1.center) <= c1.worldRadius;
            if (b is CircleCollider2D c2) return a.distance(c2.center) <= c2.worldRadius;
            Vector2 d = a.center - b.center, h = a.halfExtents + b.halfExtents;
            return Math.Abs(d.x) <= h.x && Math.Abs(d.y) <= h.y;
        }
    }
}
