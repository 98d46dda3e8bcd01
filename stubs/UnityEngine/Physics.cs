// Stand-in for the Unity engine: 2D colliders and their trigger and collision messages, the
// Rigidbody2D spin, and the 3D box raycast.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    /// <summary>
    /// This stub only turns the body; it has no velocity or gravity, unlike Unity's Rigidbody2D,
    /// which moves a dynamic body under gravity.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public float angularVelocity;
        public float angularDrag = 0.05f;
        public float inertia = 1;

        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force) =>
            angularVelocity += torque / inertia * Mathf.Rad2Deg * (mode == ForceMode2D.Impulse ? 1 : Time.fixedDeltaTime);
    }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject => collider.gameObject;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody2D>() is Rigidbody2D body) return body;
                return null;
            }
        }

        internal Vector3 Center => transform.position + transform.rotation * Vector3.Scale(offset, transform.lossyScale);
        internal float Scale => Math.Max(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y));
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    /// <summary>Axis aligned.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        /// <summary>
        /// The half size ignores rotation, unlike Unity, whose box colliders turn with their
        /// transform.
        /// </summary>
        internal Vector2 Half => new Vector2(Math.Abs(size.x * transform.lossyScale.x) / 2, Math.Abs(size.y * transform.lossyScale.y) / 2);
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a is BoxCollider2D && b is CircleCollider2D) (a, b) = (b, a);
            Vector3 ca = a.Center, cb = b.Center;
            if (a is CircleCollider2D circle)
            {
                var r = circle.radius * circle.Scale;
                if (b is CircleCollider2D other) return Vector3.Distance(ca, cb) < r + other.radius * other.Scale;
                var h = ((BoxCollider2D)b).Half;
                var dx = ca.x - Mathf.Clamp(ca.x, cb.x - h.x, cb.x + h.x);
                var dy = ca.y - Mathf.Clamp(ca.y, cb.y - h.y, cb.y + h.y);
                return dx * dx + dy * dy < r * r;
            }
            Vector2 ha = ((BoxCollider2D)a).Half, hb = ((BoxCollider2D)b).Half;
            return Math.Abs(ca.x - cb.x) < ha.x + hb.x && Math.Abs(ca.y - cb.y) < ha.y + hb.y;
        }

        /// <summary>One physics step: spins, then Enter, Stay and Exit messages for the pairs that
        /// touch, sent to each collider's object and to its rigidbody's object.</summary>
        internal static void Step()
        {
            var active = Host.objects.Where(g => g.activeInHierarchy).ToList();
            foreach (var body in active.SelectMany(g => g.components.OfType<Rigidbody2D>()))
            {
                body.transform.Rotate(Vector3.forward, body.angularVelocity * Time.fixedDeltaTime);
                body.angularVelocity /= 1 + Time.fixedDeltaTime * body.angularDrag;
            }
            var colliders = active.SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
            var bodies = colliders.ToDictionary(c => c, c => c.attachedRigidbody);
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (var i = 0; i < colliders.Count; i++)
                for (var j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if ((bodies[a] == null && bodies[b] == null) || bodies[a] == bodies[b] || !Overlap(a, b)) continue;
                    now.Add(touching.Contains((b, a)) ? (b, a) : (a, b));
                }
            foreach (var pair in now)
                Send(pair, touching.Contains(pair) ? "Stay2D" : "Enter2D");
            foreach (var pair in touching.Where(p => !now.Contains(p) && p.Item1 && p.Item2).ToList())
                Send(pair, "Exit2D");
            touching = now;
        }

        static void Send((Collider2D a, Collider2D b) pair, string suffix)
        {
            var trigger = pair.a.isTrigger || pair.b.isTrigger;
            // Touching colliders that are not triggers get no Stay message in this stub, unlike
            // Unity, which sends OnCollisionStay2D while they stay in contact.
            if (!trigger && suffix == "Stay2D") return;
            var message = (trigger ? "OnTrigger" : "OnCollision") + suffix;
            Deliver(pair.a, message, trigger ? pair.b : (object)new Collision2D { collider = pair.b });
            Deliver(pair.b, message, trigger ? pair.a : (object)new Collision2D { collider = pair.a });
        }

        static void Deliver(Collider2D self, string message, object other)
        {
            Host.SendToObject(self.gameObject, message, other);
            var body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) Host.SendToObject(body.gameObject, message, other);
        }
    }

    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        /// <summary>The nearest BoxCollider on an active object along the ray (slab test).</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            var best = float.MaxValue;
            foreach (var box in Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<BoxCollider>()))
            {
                var c = box.transform.position + Vector3.Scale(box.center, box.transform.lossyScale);
                var h = Vector3.Scale(box.size, box.transform.lossyScale) * 0.5f;
                // Here a ray that starts inside a box hits it at distance 0, unlike Unity, whose
                // raycasts do not detect colliders that contain their origin; distances are also
                // in lengths of the given direction, while Unity normalizes it.
                float near = 0, far = maxDistance;
                var hit = true;
                for (var k = 0; k < 3 && hit; k++)
                {
                    float o = k == 0 ? origin.x : k == 1 ? origin.y : origin.z, d = k == 0 ? direction.x : k == 1 ? direction.y : direction.z;
                    float lo = (k == 0 ? c.x : k == 1 ? c.y : c.z) - Math.Abs(k == 0 ? h.x : k == 1 ? h.y : h.z);
                    float hi = lo + 2 * Math.Abs(k == 0 ? h.x : k == 1 ? h.y : h.z);
                    if (Math.Abs(d) < 1e-9f) { hit = o >= lo && o <= hi; continue; }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                    hit = near <= far;
                }
                if (hit && near < best) { best = near; hitInfo = new RaycastHit { collider = box, distance = near }; }
            }
            return hitInfo.collider != null;
        }
    }
}
