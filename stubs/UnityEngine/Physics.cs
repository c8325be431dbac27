// Stand-in for the Unity engine: plain physics with no gravity. Bodies move by their velocities
// each fixed step; spheres and circles that begin touching send trigger and collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public enum ForceMode2D { Force, Impulse }
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezeRotation = 112 }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity;
        // Radians per second.
        public Vector3 angularVelocity;
        // Kept, not applied.
        public RigidbodyConstraints constraints;

        static Vector3 Change(Vector3 v, ForceMode mode, float mass) =>
            mode == ForceMode.Force ? v * Physics.fixedStep / mass
            : mode == ForceMode.Acceleration ? v * Physics.fixedStep
            : mode == ForceMode.Impulse ? v / mass : v;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { velocity += Change(force, mode, mass); }
        /// <summary>
        /// Torque is divided by mass here; Unity divides it by the body's inertia tensor instead.
        /// </summary>
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { angularVelocity += Change(torque, mode, mass); }
    }

    public class Rigidbody2D : Component
    {
        public float mass = 1;
        public Vector2 velocity;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += mode == ForceMode2D.Force ? force * (Physics.fixedStep / mass) : force / mass;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;

        // The Rigidbody on this object or its nearest parent.
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal Vector3 WorldCenter => transform.TransformPoint(center);
        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    public class Collider2D : Component
    {
        public bool isTrigger;

        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
    }

    public class CircleCollider2D : Collider2D
    {
        public Vector2 offset;
        public float radius = 0.5f;
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public struct RaycastHit
    {
        public float distance;
        public Vector3 point;
        public Vector3 normal;
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        public const float fixedStep = 0.02f;
        const int defaultRaycastLayers = ~(1 << 2);

        // Pairs touching after the last step, by their ids.
        internal static readonly HashSet<(int, int)> contacts = new HashSet<(int, int)>();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
            int layerMask = defaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            bool found = false;
            // Only sphere colliders are tested here, so a ray passes through every other collider,
            // which Unity would hit.
            foreach (SphereCollider s in Object.FindObjectsOfType<SphereCollider>())
            {
                if ((layerMask & (1 << s.gameObject.layer)) == 0 || (s.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore))
                    continue;
                Vector3 c = s.WorldCenter;
                float r = s.WorldRadius;
                Vector3 oc = origin - c;
                float b = Vector3.Dot(oc, d);
                float inside = oc.sqrMagnitude - r * r;
                float disc = b * b - inside;
                // A ray that starts inside a collider does not hit it.
                if (inside <= 0 || disc < 0)
                    continue;
                float t = -b - (float)Math.Sqrt(disc);
                if (t < 0 || t > maxDistance || (found && t >= hitInfo.distance))
                    continue;
                found = true;
                Vector3 point = origin + d * t;
                hitInfo = new RaycastHit { distance = t, point = point, normal = (point - c).normalized, collider = s };
            }
            return found;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray.origin, ray.direction, out hitInfo);

        internal static void Simulate()
        {
            Component[] active = Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToArray();
            foreach (Rigidbody body in active.OfType<Rigidbody>())
            {
                body.transform.position += body.velocity * fixedStep;
                float w = body.angularVelocity.magnitude;
                if (w > 0)
                    body.transform.rotation = Quaternion.AngleAxis(w * fixedStep * Mathf.Rad2Deg, body.angularVelocity) * body.transform.rotation;
            }
            foreach (Rigidbody2D body in active.OfType<Rigidbody2D>())
                body.transform.position += (Vector3)(body.velocity * fixedStep);

            var spheres = active.OfType<SphereCollider>()
                .Select(s => (collider: (Component)s, s.isTrigger, body: (Component)s.attachedRigidbody, center: s.WorldCenter, radius: s.WorldRadius)).ToArray();
            var circles = active.OfType<CircleCollider2D>()
                .Select(s => (collider: (Component)s, s.isTrigger, body: (Component)s.attachedRigidbody,
                    center: Flat(s.transform.TransformPoint(s.offset)), radius: s.radius * Math.Max(Math.Abs(s.transform.lossyScale.x), Math.Abs(s.transform.lossyScale.y)))).ToArray();

            // Touching pairs only get messages here: nothing stops or separates them, unlike
            // Unity, which keeps solid colliders from passing through each other.
            var touching = new HashSet<(int, int)>();
            Touch(spheres, touching, false);
            Touch(circles, touching, true);
            // 2D triggers report the pairs that parted.
            foreach (var pair in contacts.Where(p => !touching.Contains(p)))
            {
                var a = circles.FirstOrDefault(c => c.collider.id == pair.Item1);
                var b = circles.FirstOrDefault(c => c.collider.id == pair.Item2);
                if (a.collider == null || b.collider == null)
                    continue;
                Tell(a.collider, a.body, "OnTriggerExit2D", b.collider);
                Tell(b.collider, b.body, "OnTriggerExit2D", a.collider);
            }
            contacts.Clear();
            contacts.UnionWith(touching);
        }

        static Vector3 Flat(Vector3 v) => new Vector3(v.x, v.y, 0);

        static void Touch((Component collider, bool isTrigger, Component body, Vector3 center, float radius)[] all, HashSet<(int, int)> touching, bool flat)
        {
            for (int i = 0; i < all.Length; i++)
            {
                for (int j = i + 1; j < all.Length; j++)
                {
                    var a = all[i];
                    var b = all[j];
                    // Two 2D solids are skipped, so this stub sends no OnCollisionEnter2D where
                    // Unity would.
                    if ((a.body == null && b.body == null) || (a.body != null && a.body == b.body) || (flat && !a.isTrigger && !b.isTrigger))
                        continue;
                    float reach = a.radius + b.radius;
                    if ((a.center - b.center).sqrMagnitude > reach * reach)
                        continue;
                    var key = a.collider.id < b.collider.id ? (a.collider.id, b.collider.id) : (b.collider.id, a.collider.id);
                    touching.Add(key);
                    if (contacts.Contains(key))
                        continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    string message = flat ? "OnTriggerEnter2D" : trigger ? "OnTriggerEnter" : "OnCollisionEnter";
                    Tell(a.collider, a.body, message, trigger ? b.collider : new Collision { gameObject = b.collider.gameObject });
                    Tell(b.collider, b.body, message, trigger ? a.collider : new Collision { gameObject = a.collider.gameObject });
                }
            }
        }

        // To the collider's object, and to its rigidbody's object where that is another one.
        static void Tell(Component collider, Component body, string message, object argument)
        {
            Send(collider.gameObject, message, argument);
            if (body && body.gameObject != collider.gameObject)
                Send(body.gameObject, message, argument);
        }

        static void Send(GameObject g, string message, object argument)
        {
            foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToArray())
            {
                if (m.awoken)
                    Engine.Send(m, message, argument);
            }
        }
    }
}
