// Stand-in for the Unity engine's physics, as plainly as lets the game's scripts run: box colliders
// as world boxes, raycasts against them, and a rigidbody step with gravity, trigger and collision
// messages, and solid boxes pushed apart along the axis of least overlap (up, for a body that
// has sunk only a little below a top).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        internal virtual Bounds WorldBox() => default;

        internal Rigidbody body
        {
            get
            {
                for (var t = transform; !(t is null); t = t.parent)
                    if (t.gameObject.GetComponent<Rigidbody>() is Rigidbody rb) return rb;
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        /// <summary>
        /// A rotated box is replaced by the world-axis box around it, so a unit cube turned 45°
        /// about y spans about ±0.707 on x and z; Unity tests the turned box itself.
        /// </summary>
        internal override Bounds WorldBox() => Physics.Box(transform, center, size);
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1;
        public Vector3 velocity;
        internal Vector3 force;

        /// <summary>A force over one fixed step.</summary>
        public void AddForce(Vector3 f) => force += f;
        public void Sleep() => velocity = Vector3.zero;
    }

    public static class Physics
    {
        const float Gravity = -9.81f, StepHeight = 0.05f;
        internal static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        /// <summary>The axis-aligned world box around a local box seen through a transform.</summary>
        internal static Bounds Box(Transform t, Vector3 center, Vector3 size)
        {
            var min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            var max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
            for (int i = 0; i < 8; i++)
            {
                var corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
                var p = t.TransformPoint(center + Vector3.Scale(corner, size));
                for (int a = 0; a < 3; a++) { min[a] = Math.Min(min[a], p[a]); max[a] = Math.Max(max[a], p[a]); }
            }
            return new Bounds { min = min, max = max };
        }

        static IEnumerable<Collider> Active() => Player.objects
            .Where(o => !o.destroyed && o.activeInHierarchy)
            .SelectMany(o => o.components.OfType<Collider>());

        /// <summary>Tests the boxes of active colliders on the mask's layers; the nearest hit wins.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            float best = float.MaxValue;
            foreach (var c in Active())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                var b = c.WorldBox();
                float near = 0, far = maxDistance;
                bool miss = false;
                for (int a = 0; a < 3 && !miss; a++)
                {
                    float o = ray.origin[a], d = ray.direction[a];
                    if (Math.Abs(d) < 1e-9f) { miss = o < b.min[a] || o > b.max[a]; continue; }
                    float t1 = (b.min[a] - o) / d, t2 = (b.max[a] - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                    miss = near > far;
                }
                // A ray that starts inside a box hits it at distance 0 here; Unity does not report
                // colliders that contain the ray's origin.
                if (!miss && near < best)
                {
                    best = near;
                    // The distance is counted in lengths of ray.direction, because this Ray keeps
                    // its direction as given: a direction of length 2 gives 2 for a box 4 units
                    // away, where Unity, which normalizes the direction, gives 4.
                    hitInfo = new RaycastHit { collider = c, distance = near, point = ray.origin + ray.direction * near };
                }
            }
            return best <= maxDistance;
        }

        static float Overlap(Bounds a, Bounds b, int axis) => Math.Min(a.max[axis], b.max[axis]) - Math.Max(a.min[axis], b.min[axis]);

        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            var colliders = Active().ToList();
            var bodies = colliders.Select(c => c.body).ToList();
            foreach (var rb in bodies.Where(b => b != null).Distinct())
            {
                if (!rb.isKinematic)
                {
                    rb.velocity += (rb.force / rb.mass + (rb.useGravity ? new Vector3(0, Gravity, 0) : Vector3.zero)) * dt;
                    rb.transform.position += rb.velocity * dt;
                }
                rb.force = Vector3.zero;
            }
            var touching = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    // A kinematic body touching a collider that has no body, or another kinematic
                    // body, still gets OnCollisionEnter here; Unity sends collision messages only
                    // when a non-kinematic rigidbody takes part.
                    if ((ra == null && rb == null) || ra == rb) continue;
                    Bounds ba = a.WorldBox(), bb = b.WorldBox();
                    if (Overlap(ba, bb, 0) <= 0 || Overlap(ba, bb, 1) <= 0 || Overlap(ba, bb, 2) <= 0) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger)
                    {
                        if (ra != null && !ra.isKinematic) PushOut(ra, ba, bb);
                        else if (rb != null && !rb.isKinematic) PushOut(rb, bb, ba);
                    }
                    touching.Add((a, b));
                    if (contacts.Add((a, b))) Send(a, b, trigger ? "OnTriggerEnter" : "OnCollisionEnter");
                }
            foreach (var pair in contacts.Where(p => !touching.Contains(p)).ToList())
            {
                contacts.Remove(pair);
                if (colliders.Contains(pair.Item1) && colliders.Contains(pair.Item2))
                    Send(pair.Item1, pair.Item2, pair.Item1.isTrigger || pair.Item2.isTrigger ? "OnTriggerExit" : "OnCollisionExit");
            }
        }

        static void PushOut(Rigidbody body, Bounds mine, Bounds other)
        {
            int axis = 0;
            for (int a = 1; a < 3; a++) if (Overlap(mine, other, a) < Overlap(mine, other, axis)) axis = a;
            // A body that has sunk only a little below a top stands on it, as on a step.
            if (mine.min.y >= other.max.y - StepHeight && body.velocity.y <= 0) axis = 1;
            float sign = mine.center[axis] >= other.center[axis] ? 1 : -1;
            var move = Vector3.zero;
            move[axis] = sign * Overlap(mine, other, axis);
            body.transform.position += move;
            var v = body.velocity;
            if (v[axis] * sign < 0) { v[axis] = 0; body.velocity = v; }
        }

        static void Send(Collider a, Collider b, string message)
        {
            bool trigger = message.StartsWith("OnTrigger");
            // Disabled behaviours are skipped here; Unity also sends trigger and collision
            // messages to disabled MonoBehaviours.
            foreach (var (self, other) in new[] { (a, b), (b, a) })
                foreach (var mb in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                    if (mb.enabled && !mb.destroyed)
                        Player.Call(mb, message, trigger ? (object)other : new Collision { collider = other });
        }
    }
}
