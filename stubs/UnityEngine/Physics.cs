// Stands in for the Unity engine: a plain 2D physics step over box colliders, and the queries the
// game's scripts make. Queries pass over triggers and colliders that hold the cast's start.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public float mass = 1;
    }

    /// <summary>
    /// A box of the given size about the object's position; rotation is ignored.
    /// </summary>
    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;

        internal bool Overlaps(Vector3 at, Collider2D other)
        {
            Vector3 there = other.transform.position;
            return Math.Abs(at.x - there.x) < (size.x + other.size.x) / 2 - 1e-4f
                && Math.Abs(at.y - there.y) < (size.y + other.size.y) / 2 - 1e-4f;
        }
    }

    public class Collision2D
    {
        internal Collision2D(GameObject other)
        {
            gameObject = other;
        }

        public GameObject gameObject { get; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }

    public struct LayerMask
    {
        /// <summary>
        /// The project's layers by number, as the start sets them.
        /// </summary>
        public static readonly List<string> names = new List<string>();
        int mask;

        public static implicit operator int(LayerMask layerMask) { return layerMask.mask; }
        public static implicit operator LayerMask(int mask) { return new LayerMask { mask = mask }; }

        public static int NameToLayer(string layerName)
        {
            return names.IndexOf(layerName);
        }
    }

    public static class Physics2D
    {
        const float gravity = -9.81f;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset()
        {
            touching.Clear();
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            return Hittable(layerMask).Where(c =>
            {
                Vector3 at = c.transform.position;
                float dx = Math.Max(Math.Abs(point.x - at.x) - c.size.x / 2, 0);
                float dy = Math.Max(Math.Abs(point.y - at.y) - c.size.y / 2, 0);
                return dx * dx + dy * dy <= radius * radius;
            }).ToArray();
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            return Cast(start, end - start, 1, layerMask);
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            // Uses every layer, while Unity's two-argument Raycast uses the default raycast
            // layers, which leave out the Ignore Raycast layer.
            return Cast(origin, direction, float.PositiveInfinity, ~0);
        }

        static IEnumerable<Collider2D> Hittable(int layerMask)
        {
            return Host.Live<Collider2D>().Where(c => !c.isTrigger && (layerMask & (1 << c.gameObject.layer)) != 0);
        }

        static RaycastHit2D Cast(Vector2 origin, Vector2 ray, float reach, int layerMask)
        {
            RaycastHit2D hit = new RaycastHit2D();
            foreach (Collider2D c in Hittable(layerMask))
            {
                Vector3 at = c.transform.position;
                float near = 0;
                float far = reach;
                bool inside = true;
                for (int axis = 0; axis < 2; axis++)
                {
                    float o = axis == 0 ? origin.x : origin.y;
                    float d = axis == 0 ? ray.x : ray.y;
                    float low = (axis == 0 ? at.x - c.size.x / 2 : at.y - c.size.y / 2) - o;
                    float high = (axis == 0 ? at.x + c.size.x / 2 : at.y + c.size.y / 2) - o;
                    inside &= low < 0 && high > 0;
                    if (d == 0)
                    {
                        far = low <= 0 && high >= 0 ? far : -1;
                        continue;
                    }
                    near = Math.Max(near, Math.Min(low / d, high / d));
                    far = Math.Min(far, Math.Max(low / d, high / d));
                }
                if (!inside && near <= far)
                {
                    reach = near;
                    hit.collider = c;
                    hit.point = origin + ray * near;
                }
            }
            return hit;
        }

        /// <summary>
        /// Moves each body by gravity and velocity, stopped by solid colliders without a body, then
        /// tells both sides of each pair of colliders that began to overlap.
        /// </summary>
        internal static void Step(float dt)
        {
            List<Collider2D> colliders = Host.Live<Collider2D>().ToList();
            // Only colliders without a body block movement, so two bodies pass through each other
            // here, unlike Unity, where two dynamic bodies collide.
            List<Collider2D> solids = colliders.Where(c => !c.isTrigger && c.GetComponent<Rigidbody2D>() == null).ToList();
            foreach (Rigidbody2D body in Host.Live<Rigidbody2D>().ToList())
            {
                body.velocity.y += gravity * body.gravityScale * dt;
                Collider2D box = body.GetComponent<Collider2D>();
                bool solid = box != null && box.enabled && !box.isTrigger;
                Vector3 p = body.transform.position;
                p.x += body.velocity.x * dt;
                Collider2D wall = solid && body.velocity.x != 0 ? solids.FirstOrDefault(s => box.Overlaps(p, s)) : null;
                if (wall != null)
                {
                    p.x = wall.transform.position.x + (wall.size.x + box.size.x) / 2 * (body.velocity.x > 0 ? -1 : 1);
                    body.velocity.x = 0;
                }
                p.y += body.velocity.y * dt;
                wall = solid && body.velocity.y != 0 ? solids.FirstOrDefault(s => box.Overlaps(p, s)) : null;
                if (wall != null)
                {
                    p.y = wall.transform.position.y + (wall.size.y + box.size.y) / 2 * (body.velocity.y > 0 ? -1 : 1);
                    body.velocity.y = 0;
                }
                body.transform.position = p;
            }

            // Only enter messages are sent: a pair that stops overlapping just drops out of
            // touching, while Unity also sends exit and stay messages.
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i];
                    Collider2D b = colliders[j];
                    if ((a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null)
                        || !a.Overlaps(a.transform.position, b))
                    {
                        continue;
                    }
                    now.Add((a, b));
                    if (touching.Contains((a, b)))
                    {
                        continue;
                    }
                    if (a.isTrigger || b.isTrigger)
                    {
                        Host.SendAll(a.gameObject, "OnTriggerEnter2D", b);
                        Host.SendAll(b.gameObject, "OnTriggerEnter2D", a);
                    }
                    else
                    {
                        Host.SendAll(a.gameObject, "OnCollisionEnter2D", new Collision2D(b.gameObject));
                        Host.SendAll(b.gameObject, "OnCollisionEnter2D", new Collision2D(a.gameObject));
                    }
                }
            }
            touching = now;
        }
    }
}
