// Stand-in for Unity's 2D physics: bodies move by their velocity each step (no gravity, drag or
// collision response); circle and axis-aligned box colliders give overlap queries, raycasts and
// the trigger and collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;
        internal Vector2 force;
        internal float torque, angularVelocity;

        public float rotation
        {
            get => transform.eulerAngles.z;
            set { var e = transform.eulerAngles; transform.eulerAngles = new Vector3(e.x, e.y, value); }
        }

        public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse) velocity += f / mass;
            else force += f;
        }

        public void AddTorque(float t) => torque += t;
        /// <summary>
        /// The angle is set at once here, unlike Unity, which applies MoveRotation during the next
        /// physics step.
        /// </summary>
        public void MoveRotation(float angle) => rotation = angle;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal Vector2 center => (Vector2)transform.position + offset;
        internal Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody2D>() is Rigidbody2D rb) return rb;
                return null;
            }
        }
        internal virtual Vector2 Closest(Vector2 p) => center;
        internal virtual float Reach => 0;
        internal virtual float? RayHit(Vector2 o, Vector2 d) => null;
        internal bool Overlaps(Vector2 point, float radius) => (Closest(point) - point).magnitude <= radius + Reach;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float Reach => radius;

        internal override float? RayHit(Vector2 o, Vector2 d)
        {
            Vector2 m = o - center;
            float b = m.x * d.x + m.y * d.y, c = m.sqrMagnitude - radius * radius;
            if (c <= 0) return 0;
            float disc = b * b - c;
            if (b > 0 || disc < 0) return null;
            return -b - (float)Math.Sqrt(disc);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 Closest(Vector2 p) => new Vector2(
            Mathf.Clamp(p.x, center.x - size.x / 2, center.x + size.x / 2),
            Mathf.Clamp(p.y, center.y - size.y / 2, center.y + size.y / 2));

        internal override float? RayHit(Vector2 o, Vector2 d)
        {
            float near = 0, far = float.MaxValue;
            float[] origin = { o.x, o.y }, dir = { d.x, d.y }, lo = { center.x - size.x / 2, center.y - size.y / 2 }, hi = { center.x + size.x / 2, center.y + size.y / 2 };
            for (int i = 0; i < 2; i++)
            {
                if (Math.Abs(dir[i]) < 1e-8f)
                {
                    if (origin[i] < lo[i] || origin[i] > hi[i]) return null;
                    continue;
                }
                float t1 = (lo[i] - origin[i]) / dir[i], t2 = (hi[i] - origin[i]) / dir[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : (float?)null;
        }
    }

    /// <summary>
    /// Neither joint constrains anything: Step moves bodies by their velocity alone and never reads
    /// a joint, whereas Unity's joints hold the connected bodies together.
    /// </summary>
    public class DistanceJoint2D : Behaviour
    {
        public float distance = 1f;
        Rigidbody2D connected;

        /// <summary>Connecting a body sets the distance to the gap between the two, as Unity's autoConfigureDistance does.</summary>
        public Rigidbody2D connectedBody
        {
            get => connected;
            set
            {
                connected = value;
                if (value) distance = Vector2.Distance(transform.position, value.transform.position);
            }
        }
    }

    public class HingeJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; set; }
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();

        /// <summary>The project's layer collision matrix: contacts between these layers are skipped.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) { ignored.Add((layer1, layer2)); ignored.Add((layer2, layer1)); }
            else { ignored.Remove((layer1, layer2)); ignored.Remove((layer2, layer1)); }
        }

        static List<Collider2D> Colliders(int mask) => Engine.Live
            .Where(g => (mask & (1 << g.layer)) != 0)
            .SelectMany(g => g.All.OfType<Collider2D>()).Where(c => c.enabled).ToList();

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = ~0) =>
            Colliders(layerMask).FirstOrDefault(c => c.Overlaps(point, radius));

        /// <summary>
        /// Both queries default to every layer here, unlike Unity, whose default mask leaves out
        /// the Ignore Raycast layer.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = ~0)
        {
            Vector2 d = direction.normalized;
            var best = new RaycastHit2D();
            float nearest = float.MaxValue;
            foreach (var c in Colliders(layerMask))
            {
                float? t = c.RayHit(origin, d);
                if (t.HasValue && t.Value <= distance && t.Value < nearest)
                {
                    nearest = t.Value;
                    best = new RaycastHit2D { collider = c, point = origin + d * t.Value };
                }
            }
            return best;
        }

        internal static void Reset() { touching.Clear(); ignored.Clear(); }

        internal static void Step(float dt)
        {
            foreach (var rb in Engine.Live.SelectMany(g => g.All.OfType<Rigidbody2D>()).ToList())
            {
                rb.velocity += rb.force / rb.mass * dt;
                // Torque is divided by mass here, unlike Unity, which divides it by the body's
                // rotational inertia.
                rb.angularVelocity += rb.torque / rb.mass * dt;
                rb.force = Vector2.zero;
                rb.torque = 0;
                rb.transform.position += (Vector3)(rb.velocity * dt);
                if (rb.angularVelocity != 0) rb.rotation += rb.angularVelocity * dt;
            }
            Contacts();
        }

        static bool Touch(Collider2D a, Collider2D b)
        {
            if (b.Reach > 0) return a.Overlaps(b.center, b.Reach);
            if (a.Reach > 0) return b.Overlaps(a.center, a.Reach);
            var ba = (BoxCollider2D)a; var bb = (BoxCollider2D)b;
            return Math.Abs(ba.center.x - bb.center.x) <= (ba.size.x + bb.size.x) / 2
                && Math.Abs(ba.center.y - bb.center.y) <= (ba.size.y + bb.size.y) / 2;
        }

        static void Contacts()
        {
            var all = Colliders(~0);
            var bodies = all.Select(c => c.attachedRigidbody).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    var ra = bodies[i]; var rb = bodies[j];
                    if ((ra == null && rb == null) || ReferenceEquals(ra, rb) || ignored.Contains((a.gameObject.layer, b.gameObject.layer)) || !Touch(a, b)) continue;
                    now.Add((a, b));
                }
            foreach (var (a, b) in now)
            {
                bool trigger = a.isTrigger || b.isTrigger;
                if (trigger)
                {
                    if (!touching.Contains((a, b))) { Tell(a, "OnTriggerEnter2D", b); Tell(b, "OnTriggerEnter2D", a); }
                    Tell(a, "OnTriggerStay2D", b); Tell(b, "OnTriggerStay2D", a);
                }
                else if (!touching.Contains((a, b)))
                {
                    Tell(a, "OnCollisionEnter2D", new Collision2D { collider = b });
                    Tell(b, "OnCollisionEnter2D", new Collision2D { collider = a });
                }
            }
            // Only trigger pairs get an exit message, and colliding pairs get only
            // OnCollisionEnter2D, unlike Unity, which also sends OnCollisionStay2D and
            // OnCollisionExit2D.
            foreach (var (a, b) in touching.Where(p => !now.Contains(p)).ToList())
                if ((a.isTrigger || b.isTrigger) && a && b)
                {
                    Tell(a, "OnTriggerExit2D", b); Tell(b, "OnTriggerExit2D", a);
                }
            touching = now;
        }

        static void Tell(Collider2D to, string message, object other)
        {
            foreach (var mb in to.gameObject.All.OfType<MonoBehaviour>().ToList())
                Engine.Call(mb, message, new[] { other });
        }
    }
}
