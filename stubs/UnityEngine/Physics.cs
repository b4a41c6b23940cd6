// Stand-in of Unity's 3D physics (raycasts, colliders, rigidbodies, trigger and collision messages, mouse messages),
// for running this project without Unity.
// Colliders are boxes and spheres; overlaps are tested on their world-space axis-aligned bounds, raycasts on their
// exact (rotated, scaled) shapes. Bodies move on the fixed step; a dynamic body is pushed out of the solid colliders
// it runs into and loses its speed into them (no bounce, no friction).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public static class Physics
    {
        static readonly Vector3 defaultGravity = new Vector3(0f, -9.81f, 0f);
        /// <summary>Every layer but Ignore Raycast (2), as Unity's raycasts and mouse messages use by default.</summary>
        internal const int DefaultRaycastLayers = ~(1 << 2);

        public static Vector3 gravity { get; set; } = defaultGravity;

        /// <summary>The nearest collider (triggers too) that the ray enters; one the ray starts inside is not hit.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) =>
            Cast(ray.origin, ray.direction, Mathf.Infinity, DefaultRaycastLayers, out hitInfo);

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) =>
            Cast(origin, direction.normalized, maxDistance, layerMask, out _);

        internal static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, out RaycastHit hitInfo)
        {
            hitInfo = default;
            bool found = false;
            foreach (var c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.Intersect(origin, direction, maxDistance, out var hit) && (!found || hit.distance < hitInfo.distance))
                {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }

        static IEnumerable<Collider> Colliders() => World.Find<Collider>(false);

        // ---- the fixed step: bodies, contacts and their messages ----

        static readonly Dictionary<(Collider, Collider), bool> contacts = new Dictionary<(Collider, Collider), bool>();
        static GameObject pressed;

        internal static void Clear()
        {
            gravity = defaultGravity;
            contacts.Clear();
            pressed = null;
        }

        /// <summary>Runs after the scripts' FixedUpdate: moves the bodies, resolves their contacts, then sends
        /// OnTriggerEnter/Exit and OnCollisionEnter/Exit for the pairs that began or stopped touching.</summary>
        internal static void FixedStep(float dt)
        {
            var bodies = World.Find<Rigidbody>(false).ToList();
            foreach (var b in bodies) b.Integrate(dt);
            var colliders = Colliders().ToList();
            foreach (var b in bodies.Where(b => !b.isKinematic)) Resolve(b, colliders);

            var now = new Dictionary<(Collider, Collider), bool>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], c = colliders[j];
                    Rigidbody ra = a.attachedRigidbody, rc = c.attachedRigidbody;
                    if (ra == null && rc == null || ra != null && ra == rc) continue;
                    bool trigger = a.isTrigger || c.isTrigger;
                    // Solid contacts need a dynamic body on one side; triggers any body.
                    if (!trigger && (ra == null || ra.isKinematic) && (rc == null || rc.isKinematic)) continue;
                    if (!a.WorldBounds().Touches(c.WorldBounds(), 1e-4f)) continue;
                    now[Key(a, c)] = trigger;
                }
            var ended = contacts.Where(p => !now.ContainsKey(p.Key)).ToList();
            var began = now.Where(p => !contacts.ContainsKey(p.Key)).ToList();
            contacts.Clear();
            foreach (var p in now) contacts[p.Key] = p.Value;
            foreach (var p in ended) Notify(p.Key.Item1, p.Key.Item2, p.Value ? "OnTriggerExit" : "OnCollisionExit");
            foreach (var p in began) Notify(p.Key.Item1, p.Key.Item2, p.Value ? "OnTriggerEnter" : "OnCollisionEnter");
        }

        static (Collider, Collider) Key(Collider a, Collider b) => a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);

        static void Notify(Collider a, Collider b, string message)
        {
            if (a == null || b == null || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) return;
            bool trigger = message.StartsWith("OnTrigger");
            Send(a, trigger ? b : (object)new Collision(), message);
            Send(b, trigger ? a : (object)new Collision(), message);
        }

        /// <summary>Sends the message to the collider's object and, if another, its body's object; scripts that are
        /// disabled get it too, as in Unity, and one written as a coroutine runs as one.</summary>
        static void Send(Collider to, object argument, string message)
        {
            Message(to.gameObject, message, argument);
            var body = to.attachedRigidbody;
            if (body != null && body.gameObject != to.gameObject) Message(body.gameObject, message, argument);
        }

        internal static void Message(GameObject go, string message, object argument)
        {
            foreach (var mb in go.GetComponents<MonoBehaviour>())
            {
                if (mb == null) continue;
                var result = World.Call(mb, message, argument == null ? null : new[] { argument }, optional: true);
                if (result is IEnumerator routine && mb.gameObject.activeInHierarchy) mb.StartCoroutine(routine);
            }
        }

        /// <summary>Pushes a dynamic body's solid colliders out of the solid colliders of other objects, along the axis
        /// of least overlap, and stops its motion into them (against another dynamic body, both share one speed).</summary>
        static void Resolve(Rigidbody body, List<Collider> colliders)
        {
            foreach (var own in colliders.Where(c => !c.isTrigger && c.attachedRigidbody == body).ToList())
                foreach (var other in colliders)
                {
                    if (other.isTrigger) continue;
                    var otherBody = other.attachedRigidbody;
                    if (otherBody == body) continue;
                    Bounds a = own.WorldBounds(), b = other.WorldBounds();
                    if (!a.Penetration(b, out var normal, out var depth)) continue;
                    bool shared = otherBody != null && !otherBody.isKinematic;
                    body.transform.position += normal * (shared ? depth * 0.5f : depth);
                    if (shared)
                    {
                        otherBody.transform.position -= normal * (depth * 0.5f);
                        float va = Vector3.Dot(body.linearVelocity, normal), vb = Vector3.Dot(otherBody.linearVelocity, normal);
                        if (va - vb < 0f)
                        {
                            float common = (va * body.Mass + vb * otherBody.Mass) / (body.Mass + otherBody.Mass);
                            body.linearVelocity += normal * (common - va);
                            otherBody.linearVelocity += normal * (common - vb);
                        }
                    }
                    else
                    {
                        float into = Vector3.Dot(body.linearVelocity, normal);
                        if (into < 0f) body.linearVelocity -= normal * into;
                    }
                }
        }

        // ---- mouse messages ----

        /// <summary>Runs at the start of each frame, once the input has taken effect: the collider under the pointer gets
        /// OnMouseDown when the left button goes down; that object gets OnMouseDrag each frame the button stays down and
        /// OnMouseUp when it comes up.</summary>
        internal static void SendMouseEvents()
        {
            if (Input.GetMouseButtonDown(0))
            {
                pressed = null;
                var cam = Camera.main;
                var ray = cam != null ? cam.ScreenPointToRay(Input.mousePosition) : default;
                if (cam != null && Cast(ray.origin, ray.direction, Mathf.Infinity, DefaultRaycastLayers, out var hit))
                {
                    pressed = hit.collider.gameObject;
                    Message(pressed, "OnMouseDown", null);
                }
            }
            else if (Input.GetMouseButton(0) && pressed != null) Message(pressed, "OnMouseDrag", null);
            if (Input.GetMouseButtonUp(0) && pressed != null)
            {
                var go = pressed;
                pressed = null;
                Message(go, "OnMouseUp", null);
            }
        }
    }

    public struct RaycastHit
    {
        internal Collider hitCollider;
        internal Vector3 hitPoint;
        internal float distance;

        public Collider collider => hitCollider;
        public Vector3 point => hitPoint;
        /// <summary>The hit collider's body, if it has one.</summary>
        public Rigidbody rigidbody => hitCollider == null ? null : hitCollider.attachedRigidbody;
        /// <summary>The transform of the hit collider's body, or of the collider if it has none.</summary>
        public Transform transform => rigidbody != null ? rigidbody.transform : hitCollider?.transform;
    }

    [Serializable]
    public struct LayerMask
    {
        int m_Mask;
        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };
    }

    public abstract class Collider : Component
    {
        /// <summary>A trigger is passed through; it reports OnTriggerEnter/Exit instead of colliding.</summary>
        public bool isTrigger { get; set; }

        /// <summary>This collider only, whatever its layer.</summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Intersect(ray.origin, ray.direction, maxDistance, out hitInfo);

        /// <summary>The body on this object or the nearest parent.</summary>
        internal Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>(true);
        internal abstract Bounds WorldBounds();
        /// <summary>Where the ray (direction normalized) enters this collider within maxDistance; not when it starts inside.</summary>
        internal abstract bool Intersect(Vector3 origin, Vector3 direction, float maxDistance, out RaycastHit hit);
        /// <summary>The body's inertia in its own axes for the given mass, taken from this shape.</summary>
        internal abstract Vector3 Inertia(float mass);
        internal abstract Vector3 WorldCenter { get; }

        protected RaycastHit Hit(Vector3 origin, Vector3 direction, float distance) =>
            new RaycastHit { hitCollider = this, hitPoint = origin + direction * distance, distance = distance };
    }

    /// <summary>A box of the given size about center, in the object's own axes and scale.</summary>
    public sealed class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override Vector3 WorldCenter => transform.TransformPoint(center);

        internal override Bounds WorldBounds()
        {
            Vector3 h = size * 0.5f, min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
            for (int i = 0; i < 8; i++)
            {
                var p = transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z));
                min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
            }
            return new Bounds(min, max);
        }

        internal override bool Intersect(Vector3 origin, Vector3 direction, float maxDistance, out RaycastHit hit)
        {
            hit = default;
            if (direction.sqrMagnitude == 0f) return false;
            // In the box's own space the ray is lo + ld * t, with t still the world distance.
            Vector3 lo = transform.InverseTransformPoint(origin), ld = transform.InverseTransformPoint(origin + direction) - lo;
            Vector3 h = size * 0.5f;
            float[] o = { lo.x - center.x, lo.y - center.y, lo.z - center.z }, d = { ld.x, ld.y, ld.z }, e = { Math.Abs(h.x), Math.Abs(h.y), Math.Abs(h.z) };
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-12f)
                {
                    if (o[i] < -e[i] || o[i] > e[i]) return false;
                    continue;
                }
                float t1 = (-e[i] - o[i]) / d[i], t2 = (e[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (near > far || near < 0f || near > maxDistance) return false;
            hit = Hit(origin, direction, near);
            return true;
        }

        internal override Vector3 Inertia(float mass)
        {
            var s = Vector3.Scale(size, transform.lossyScale);
            float x = s.x * s.x, y = s.y * s.y, z = s.z * s.z;
            return new Vector3(y + z, x + z, x + y) * (mass / 12f);
        }
    }

    /// <summary>A sphere of the given radius about center; the object's largest scale scales the radius.</summary>
    public sealed class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override Vector3 WorldCenter => transform.TransformPoint(center);
        float WorldRadius
        {
            get
            {
                var s = transform.lossyScale;
                return Math.Abs(radius) * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        internal override Bounds WorldBounds()
        {
            Vector3 c = WorldCenter, r = Vector3.one * WorldRadius;
            return new Bounds(c - r, c + r);
        }

        internal override bool Intersect(Vector3 origin, Vector3 direction, float maxDistance, out RaycastHit hit)
        {
            hit = default;
            if (direction.sqrMagnitude == 0f) return false;
            Vector3 oc = origin - WorldCenter;
            float r = WorldRadius, b = Vector3.Dot(oc, direction), c = oc.sqrMagnitude - r * r;
            if (c <= 0f) return false;
            float disc = b * b - c;
            if (disc < 0f) return false;
            float t = -b - (float)Math.Sqrt(disc);
            if (t < 0f || t > maxDistance) return false;
            hit = Hit(origin, direction, t);
            return true;
        }

        internal override Vector3 Inertia(float mass)
        {
            float r = WorldRadius;
            return Vector3.one * (0.4f * mass * r * r);
        }
    }

    /// <summary>What a body touched; the code takes the message and reads nothing from it.</summary>
    public sealed class Collision
    {
        internal Collision() { }
    }

    public enum ForceMode { Impulse = 1, VelocityChange = 2 }
    public enum RigidbodyInterpolation { None = 0, Interpolate = 1, Extrapolate = 2 }
    public enum CollisionDetectionMode { Discrete = 0, Continuous = 1, ContinuousDynamic = 2, ContinuousSpeculative = 3 }

    /// <summary>A body moved by the physics on the fixed step: gravity, its velocity, impulses, MovePosition. A kinematic
    /// body is moved only by MovePosition and by scripts.</summary>
    public sealed class Rigidbody : Component
    {
        /// <summary>Unity's default mass, angular damping and top angular speed (rad/s).</summary>
        internal float Mass => 1f;
        const float AngularDamping = 0.05f, MaxAngularVelocity = 50f;

        Vector3 velocity, angularVelocity, pendingVelocity, pendingAngular;
        Vector3? moveTo;
        bool kinematic;

        public bool isKinematic
        {
            get => kinematic;
            set
            {
                kinematic = value;
                if (value) velocity = angularVelocity = pendingVelocity = pendingAngular = Vector3.zero;
            }
        }
        public bool useGravity { get; set; } = true;
        public Vector3 linearVelocity { get => velocity; set => velocity = value; }
        public RigidbodyInterpolation interpolation { get; set; }
        public CollisionDetectionMode collisionDetectionMode { get; set; }

        /// <summary>Takes effect on the next fixed step; a kinematic body ignores it.</summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (!kinematic) pendingVelocity += Impulse(force, mode) / Mass;
        }

        /// <summary>As AddForce, and off the centre of mass it also spins the body.</summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
        {
            if (kinematic) return;
            var impulse = Impulse(force, mode);
            pendingVelocity += impulse / Mass;
            var turn = Vector3.Cross(position - CenterOfMass, impulse);
            var rot = transform.rotation;
            var local = Quaternion.Inverse(rot) * turn;
            var inertia = Inertia;
            pendingAngular += rot * new Vector3(local.x / inertia.x, local.y / inertia.y, local.z / inertia.z);
        }

        /// <summary>Moves the body there on the next fixed step.</summary>
        public void MovePosition(Vector3 position) => moveTo = position;

        Vector3 Impulse(Vector3 force, ForceMode mode) => mode == ForceMode.VelocityChange ? force * Mass : force;

        Collider Shape => GetComponents<Collider>().FirstOrDefault();
        Vector3 CenterOfMass => Shape != null ? Shape.WorldCenter : transform.position;
        Vector3 Inertia
        {
            get
            {
                var i = Shape != null ? Shape.Inertia(Mass) : Vector3.one * (Mass / 6f);
                return new Vector3(Math.Max(i.x, 1e-6f), Math.Max(i.y, 1e-6f), Math.Max(i.z, 1e-6f));
            }
        }

        /// <summary>One fixed step: the queued move, then (dynamic bodies) impulses, gravity and the velocities.</summary>
        internal void Integrate(float dt)
        {
            if (moveTo.HasValue)
            {
                transform.position = moveTo.Value;
                moveTo = null;
            }
            if (kinematic) return;
            velocity += pendingVelocity;
            angularVelocity += pendingAngular;
            pendingVelocity = pendingAngular = Vector3.zero;
            if (useGravity) velocity += Physics.gravity * dt;
            angularVelocity *= 1f / (1f + dt * AngularDamping);
            if (angularVelocity.magnitude > MaxAngularVelocity) angularVelocity = angularVelocity.normalized * MaxAngularVelocity;

            float angle = angularVelocity.magnitude * dt * Mathf.Rad2Deg;
            if (angle > 0f)
            {
                var com = CenterOfMass;
                var turn = Quaternion.AngleAxis(angle, angularVelocity);
                transform.position = com + turn * (transform.position - com);
                transform.rotation = turn * transform.rotation;
            }
            transform.position += velocity * dt;
        }
    }
}
