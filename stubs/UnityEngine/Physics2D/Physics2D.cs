// Stand-in for Unity (UnityEngine): Physics2D queries, Collider2D shapes, Rigidbody2D — plain geometry over the scene's colliders; bodies fall, nothing collides.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    /// <summary>Axis-aligned shapes placed by the transform's position and scale (rotation is not applied).</summary>
    public abstract class Collider2D : Behaviour
    {
        /// <summary>The colliders made so far; destroyed ones leave when the pointer's collider is looked for.</summary>
        static readonly List<Collider2D> all = new List<Collider2D>();

        protected Collider2D() => all.Add(this);

        public Vector2 offset { get; set; }

        /// <summary>The first enabled collider on a raycast layer that holds the point.</summary>
        internal static Collider2D At(Vector2 point)
        {
            all.RemoveAll(c => c.destroyed);
            foreach (var c in all)
                if (c.isActiveAndEnabled && (Physics2D.DefaultRaycastLayers & (1 << c.gameObject.layer)) != 0 && c.Cast(point, Vector2.zero, 0f, 0f, out _) != null)
                    return c;
            return null;
        }
        internal Vector2 WorldCenter => (Vector2)transform.position + Vector2.Scale(offset, transform.lossyScale);

        /// <summary>Distance along the unit direction at which a circle of the radius first touches, or null; 0 when it starts inside.</summary>
        internal abstract float? Cast(Vector2 origin, Vector2 dir, float maxDistance, float radius, out Vector2 normal);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        Vector2 Half => Vector2.Scale(size / 2f, new Vector2(MathF.Abs(transform.lossyScale.x), MathF.Abs(transform.lossyScale.y)));

        internal override float? Cast(Vector2 o, Vector2 dir, float maxDistance, float radius, out Vector2 normal)
        {
            Vector2 c = WorldCenter, h = Half + new Vector2(radius, radius);
            float tMin = 0f, tMax = maxDistance;
            normal = -dir;
            for (int i = 0; i < 2; i++)
            {
                float lo = c[i] - h[i], hi = c[i] + h[i];
                if (MathF.Abs(dir[i]) < 1e-8f)
                {
                    if (o[i] < lo || o[i] > hi) return null;
                    continue;
                }
                float t1 = (lo - o[i]) / dir[i], t2 = (hi - o[i]) / dir[i];
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > tMin) { tMin = t1; normal = i == 0 ? new Vector2(-MathF.Sign(dir.x), 0) : new Vector2(0, -MathF.Sign(dir.y)); }
                tMax = MathF.Min(tMax, t2);
                if (tMin > tMax) return null;
            }
            return tMin;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        float WorldRadius => radius * MathF.Max(MathF.Abs(transform.lossyScale.x), MathF.Abs(transform.lossyScale.y));

        internal override float? Cast(Vector2 o, Vector2 dir, float maxDistance, float radius, out Vector2 normal)
        {
            Vector2 m = o - WorldCenter;
            float r = WorldRadius + radius, c = m.sqrMagnitude - r * r;
            normal = -dir;
            if (c <= 0f) return 0f;
            float b = Vector2.Dot(m, dir), disc = b * b - c;
            if (b > 0f || disc < 0f) return null;
            float t = -b - MathF.Sqrt(disc);
            if (t > maxDistance) return null;
            normal = (m + dir * t).normalized;
            return t;
        }
    }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public sealed class Rigidbody2D : Component
    {
        /// <summary>The bodies made so far; destroyed ones leave at the next physics step.</summary>
        internal static readonly List<Rigidbody2D> all = new List<Rigidbody2D>();

        public Rigidbody2D() => all.Add(this);

        public RigidbodyType2D bodyType { get; set; }
        public bool isKinematic { get => bodyType == RigidbodyType2D.Kinematic; set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        public float gravityScale { get; set; } = 1f;
        public Vector2 velocity { get; set; }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static bool autoSimulation { get; set; } = true;

        /// <summary>One fixed step of the simulation: dynamic bodies in the scene gain Unity's gravity (9.81 down, times
        /// their gravityScale) and move their transform by their velocity.</summary>
        internal static void Step(float deltaTime)
        {
            Rigidbody2D.all.RemoveAll(b => b.destroyed);
            foreach (var b in Rigidbody2D.all)
                if (b.bodyType == RigidbodyType2D.Dynamic && b.gameObject.Running)
                {
                    b.velocity += new Vector2(0f, -9.81f * b.gravityScale * deltaTime);
                    b.transform.position += (Vector3)(b.velocity * deltaTime);
                }
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D[] hits = Cast(origin, direction, distance, 0f, layerMask);
            return hits.Length > 0 ? hits[0] : default;
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
            => Cast(origin, direction, distance, 0f, layerMask);

        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D[] hits = Cast(origin, direction, distance, radius, layerMask);
            return hits.Length > 0 ? hits[0] : default;
        }

        /// <summary>Hits of the enabled colliders on the mask's layers, nearest first; a zero direction tests the origin only.</summary>
        static RaycastHit2D[] Cast(Vector2 origin, Vector2 direction, float distance, float radius, int layerMask)
        {
            Vector2 dir = direction.normalized;
            if (dir == Vector2.zero) distance = 0f;
            var hits = new List<RaycastHit2D>();
            foreach (Collider2D col in Object.FindObjectsOfType<Collider2D>())
            {
                if (!col.isActiveAndEnabled || (layerMask & (1 << col.gameObject.layer)) == 0) continue;
                float? t = col.Cast(origin, dir, distance, radius, out Vector2 normal);
                if (t == null) continue;
                hits.Add(new RaycastHit2D { collider = col, distance = t.Value, normal = normal, point = origin + dir * t.Value - normal * radius });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }
    }
}
