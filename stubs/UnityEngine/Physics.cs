// Stand-in for the Unity engine: rigid bodies, colliders and raycasts in 2D; bodies move by their velocity, with no gravity or collisions (the host delivers trigger messages).
using System;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    /// <summary>Keeps velocity; its position is the transform's. Each physics step moves it by its velocity (no gravity, no collisions).</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public float mass = 1f;

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }
        /// <summary>
        /// The body moves at once here, whereas Unity applies MovePosition during the next physics
        /// step.
        /// </summary>
        public void MovePosition(Vector2 p) { position = p; }
        public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            // Velocity changes at once here, whereas Unity accumulates a Force-mode force and
            // applies it during the next physics step.
            velocity += force / mass * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        /// <summary>The world box: the sprite's, if the object has a SpriteRenderer, else a point.</summary>
        public virtual Bounds bounds
        {
            get
            {
                var sr = GetComponent<SpriteRenderer>();
                if (sr != null) { Bounds b = sr.bounds; b.center += (Vector3)offset; return b; }
                return new Bounds(transform.position + (Vector3)offset, Vector3.zero);
            }
        }

        internal static Vector2 SpriteSize(GameObject go)
        {
            var sr = go.GetComponent<SpriteRenderer>();
            return sr != null ? SpriteRenderer.SizeOf(sr.sprite) : Vector2.zero;
        }

        /// <summary>Where a ray from origin along the unit direction first enters this collider; negative if it misses.</summary>
        internal virtual float Enter(Vector2 origin, Vector2 dir)
        {
            Bounds b = bounds;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int axis = 0; axis < 2; axis++)
            {
                float o = axis == 0 ? origin.x : origin.y, d = axis == 0 ? dir.x : dir.y;
                float min = axis == 0 ? b.min.x : b.min.y, max = axis == 0 ? b.max.x : b.max.y;
                if (Math.Abs(d) < 1e-9f) { if (o < min || o > max) return -1; continue; }
                float t1 = (min - o) / d, t2 = (max - o) / d;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (near > far || far < 0) return -1;
            return Math.Max(near, 0);
        }
    }

    /// <summary>A new one fits itself to the object's sprite, as Unity's does.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override void Attach(GameObject go)
        {
            base.Attach(go);
            Vector2 s = SpriteSize(go);
            if (s != Vector2.zero) size = s;
        }
        public override Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return new Bounds(transform.position + (Vector3)offset, new Vector3(size.x * Math.Abs(scale.x), size.y * Math.Abs(scale.y), 0));
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override void Attach(GameObject go)
        {
            base.Attach(go);
            Vector2 s = SpriteSize(go);
            if (s != Vector2.zero) radius = Math.Max(s.x, s.y) / 2;
        }
        float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
        public override Bounds bounds
        {
            get { float r = WorldRadius; return new Bounds(transform.position + (Vector3)offset, new Vector3(2 * r, 2 * r, 0)); }
        }
        internal override float Enter(Vector2 origin, Vector2 dir)
        {
            Vector2 c = (Vector2)(transform.position + (Vector3)offset);
            float r = WorldRadius;
            Vector2 m = origin - c;
            float b = m.x * dir.x + m.y * dir.y, k = m.x * m.x + m.y * m.y - r * r;
            if (k <= 0) return 0;
            float disc = b * b - k;
            if (b > 0 || disc < 0) return -1;
            return -b - (float)Math.Sqrt(disc);
        }
    }

    /// <summary>Its shape is the sprite's box.</summary>
    public class PolygonCollider2D : Collider2D { }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point, normal;
        public float distance, fraction;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Rigidbody2D rigidbody { get { return collider != null ? collider.GetComponentInParent<Rigidbody2D>() : null; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    /// <summary>Raycasts against the enabled 2D colliders (triggers too) of active objects, by their boxes (circles as circles).</summary>
    public static class Physics2D
    {
        public const int DefaultRaycastLayers = -5;

        /// <summary>The physics step after FixedUpdate: each body of an active object moves by its velocity.</summary>
        internal static void Simulate(float dt)
        {
            foreach (var body in Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody2D>()).ToList())
            {
                body.position += body.velocity * dt;
            }
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return Raycast(origin, direction, distance, DefaultRaycastLayers); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hit = new RaycastHit2D();
            if (direction == Vector2.zero) return hit;
            Vector2 dir = direction.normalized;
            float best = float.PositiveInfinity;
            foreach (var c in Engine.objects.Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
                .SelectMany(g => g.GetComponents<Collider2D>()).ToList())
            {
                if (!c.enabled) continue;
                float t = c.Enter(origin, dir);
                if (t < 0 || t > distance || t >= best) continue;
                best = t;
                hit.collider = c;
                hit.distance = t;
                hit.point = origin + dir * t;
                // The normal always points back along the ray in this stub, whereas Unity gives
                // the normal of the surface that was hit.
                hit.normal = -dir;
                hit.fraction = float.IsInfinity(distance) ? 0 : t / distance;
            }
            return hit;
        }
    }
}
