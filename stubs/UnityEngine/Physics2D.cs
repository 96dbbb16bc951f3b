// Stand-in for the Unity engine's 2D physics, plain: bodies move by their velocity with no
// gravity, colliders are axis-aligned boxes that never rotate, a body that runs into a solid
// collider is pushed out along the shallower axis with that axis of its velocity reversed, and
// the collision and trigger messages are sent once for each meeting.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Rigidbody2D : Component
    {
        /// <summary>
        /// No gravity is applied to this velocity here, unlike Unity, whose bodies fall by default
        /// with gravityScale 1.
        /// </summary>
        public Vector2 velocity;
        public float angularVelocity;
        public void Sleep() => velocity = Vector2.zero;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        internal virtual (Vector2 min, Vector2 max) Bounds => (transform.position, transform.position);

        public Vector2 ClosestPoint(Vector2 point)
        {
            var (min, max) = Bounds;
            return new Vector2(Mathf.Clamp(point.x, min.x, max.x), Mathf.Clamp(point.y, min.y, max.y));
        }

        internal bool Active => this && enabled && gameObject.activeInHierarchy;
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        /// <summary>
        /// The box keeps its axes whatever the transform's rotation, unlike Unity, whose box turns
        /// with the object.
        /// </summary>
        internal override (Vector2 min, Vector2 max) Bounds
        {
            get
            {
                var s = transform.lossyScale;
                Vector2 half = new Vector2(Mathf.Abs(size.x * s.x) / 2, Mathf.Abs(size.y * s.y) / 2);
                Vector2 centre = (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
                return (centre - half, centre + half);
            }
        }
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public sealed class Collision2D
    {
        readonly ContactPoint2D contact;
        internal Collision2D(Collider2D other, Vector2 point) { collider = other; contact = new ContactPoint2D { point = point }; }
        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        /// <summary>
        /// Every index gives the one contact here, where Unity has a contact count and throws on an
        /// index past it.
        /// </summary>
        public ContactPoint2D GetContact(int index) => contact;
    }

    public struct RaycastHit2D
    {
        public Vector2 point;
        public float distance;
        public Collider2D collider;
        public static implicit operator bool(RaycastHit2D hit) => !(hit.collider is null);
    }

    public static class Physics2D
    {
        const float Slop = 0.01f, MaxMove = 0.1f;
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly HashSet<(Collider2D, Collider2D)> overlapping = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) { ignored.Add((layer1, layer2)); ignored.Add((layer2, layer1)); }
            else { ignored.Remove((layer1, layer2)); ignored.Remove((layer2, layer1)); }
        }

        internal static void Reset() { ignored.Clear(); touching.Clear(); overlapping.Clear(); }

        static List<Collider2D> Colliders() => Engine.live.Where(g => !g.destroyed && g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.Active).ToList();

        static bool Meet(Collider2D a, Collider2D b) =>
            a.transform.root != b.transform.root && !ignored.Contains((a.gameObject.layer, b.gameObject.layer));

        internal static void Step(float dt)
        {
            var bodies = Engine.live.Where(g => !g.destroyed && g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<Rigidbody2D>()).Where(b => b).ToList();
            float longest = bodies.Select(b => b.velocity.magnitude * dt).DefaultIfEmpty(0).Max();
            int steps = Mathf.FloorToInt(longest / MaxMove) + 1;
            var all = Colliders();
            for (int i = 0; i < steps; i++)
                foreach (var body in bodies.Where(b => b && b.gameObject.activeInHierarchy))
                {
                    body.transform.position += (Vector3)(body.velocity * (dt / steps));
                    Collide(body, all);
                }
            Triggers();
        }

        static void Collide(Rigidbody2D body, List<Collider2D> all)
        {
            foreach (var mine in all.Where(c => !c.isTrigger && c.attachedRigidbody == body).ToList())
                foreach (var other in all.Where(c => !c.isTrigger && Meet(mine, c)))
                {
                    if (!mine.Active || !other.Active) continue;
                    var (a0, a1) = mine.Bounds;
                    var (b0, b1) = other.Bounds;
                    float dx = Mathf.Min(a1.x - b0.x, b1.x - a0.x), dy = Mathf.Min(a1.y - b0.y, b1.y - a0.y);
                    if (dx <= 0 || dy <= 0) continue;
                    Vector2 centre = (a0 + a1) / 2, otherCentre = (b0 + b1) / 2;
                    Vector2 push, point;
                    if (dx < dy)
                    {
                        float side = centre.x < otherCentre.x ? -1 : 1;
                        push = new Vector2(side * dx, 0);
                        // The body bounces off here, whereas Unity stops the velocity into a
                        // collider unless a physics material gives it bounciness.
                        if (body.velocity.x * side < 0) body.velocity.x = -body.velocity.x;
                        point = new Vector2(side < 0 ? b0.x : b1.x, Mathf.Clamp(centre.y, b0.y, b1.y));
                    }
                    else
                    {
                        float side = centre.y < otherCentre.y ? -1 : 1;
                        push = new Vector2(0, side * dy);
                        if (body.velocity.y * side < 0) body.velocity.y = -body.velocity.y;
                        point = new Vector2(Mathf.Clamp(centre.x, b0.x, b1.x), side < 0 ? b0.y : b1.y);
                    }
                    body.transform.position += (Vector3)push;
                    if (touching.Add((mine, other)))
                    {
                        Engine.SendAll(mine.gameObject, "OnCollisionEnter2D", new Collision2D(other, point));
                        Engine.SendAll(other.gameObject, "OnCollisionEnter2D", new Collision2D(mine, point));
                    }
                }
            // Only OnCollisionEnter2D is sent in this stub; Unity also sends OnCollisionStay2D and
            // OnCollisionExit2D.
            touching.RemoveWhere(p => !p.Item1.Active || !p.Item2.Active || !Near(p.Item1, p.Item2, Slop));
        }

        static bool Near(Collider2D a, Collider2D b, float margin)
        {
            var (a0, a1) = a.Bounds;
            var (b0, b1) = b.Bounds;
            return a1.x + margin > b0.x && b1.x + margin > a0.x && a1.y + margin > b0.y && b1.y + margin > a0.y;
        }

        static void Triggers()
        {
            var all = Colliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (var trigger in all.Where(c => c.isTrigger && !(c.attachedRigidbody is null)))
                foreach (var other in all.Where(c => Meet(trigger, c) && Near(trigger, c, 0)))
                    now.Add((trigger, other));
            foreach (var pair in now.Where(p => !overlapping.Contains(p)).ToList())
                Engine.SendAll(pair.Item1.gameObject, "OnTriggerEnter2D", pair.Item2);
            foreach (var pair in overlapping.Where(p => !now.Contains(p) && p.Item1.Active && p.Item2.Active).ToList())
                Engine.SendAll(pair.Item1.gameObject, "OnTriggerExit2D", pair.Item2);
            overlapping.Clear();
            overlapping.UnionWith(now.Where(p => p.Item1.Active && p.Item2.Active));
        }

        /// <summary>The nearest enabled solid collider along the ray; false when nothing is hit.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            var d = direction.normalized;
            var best = new RaycastHit2D { distance = float.MaxValue };
            // Triggers are never hit here, whereas Unity's raycasts hit them unless
            // queriesHitTriggers is turned off.
            foreach (var c in Colliders().Where(c => !c.isTrigger))
            {
                var (min, max) = c.Bounds;
                float near = 0, far = float.MaxValue;
                if (!Slab(origin.x, d.x, min.x, max.x, ref near, ref far) || !Slab(origin.y, d.y, min.y, max.y, ref near, ref far)) continue;
                if (near < best.distance) best = new RaycastHit2D { distance = near, point = origin + d * near, collider = c };
            }
            return best.collider is null ? default : best;
        }

        static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
        {
            if (Mathf.Abs(d) < 1e-7f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            near = Mathf.Max(near, Mathf.Min(t1, t2));
            far = Mathf.Min(far, Mathf.Max(t1, t2));
            return near <= far;
        }
    }
}
