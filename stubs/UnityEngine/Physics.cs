// Stand-in for the Unity engine's physics: sphere colliders on a flat ground at y = 0, raycasts, triggers, rigidbodies.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;

        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        internal virtual Vector3 LocalCenter => Vector3.zero;
        internal virtual float LocalRadius => 0f;

        internal Vector3 WorldCenter => transform.TransformPoint(LocalCenter);

        /// <summary>
        /// Every collider is a sphere here. Its radius grows with the largest absolute axis of the
        /// lossy scale, as Unity's SphereCollider does, but no other collider shape exists.
        /// </summary>
        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return LocalRadius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }

        internal bool Overlaps(Collider other)
        {
            float reach = WorldRadius + other.WorldRadius;
            return (WorldCenter - other.WorldCenter).sqrMagnitude <= reach * reach;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override Vector3 LocalCenter => center;
        internal override float LocalRadius => radius;
    }

    public class CharacterController : Collider
    {
        public float radius = 0.5f;

        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }

        internal override float LocalRadius => radius;

        /// <summary>
        /// Unlike Unity's, this Move neither stops at colliders nor returns collision flags. The
        /// full motion is applied, clamped only at the ground y = 0, and a hit message goes to this
        /// object for each overlapping non-trigger collider.
        /// </summary>
        public void Move(Vector3 motion)
        {
            Vector3 start = transform.position;
            Vector3 end = start + motion;
            isGrounded = end.y <= 0f;
            if (isGrounded)
            {
                end.y = 0f;
            }
            transform.position = end;
            velocity = Time.deltaTime > 0f ? (end - start) / Time.deltaTime : Vector3.zero;

            foreach (Collider other in Object.FindObjectsOfType<Collider>())
            {
                if (other.isTrigger || !other.enabled || IsOwn(other))
                {
                    continue;
                }
                if (enabled && gameObject.activeInHierarchy && Overlaps(other))
                {
                    var hit = new ControllerColliderHit(this, other);
                    gameObject.SendMessage("OnControllerColliderHit", hit, SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        // Colliders on this object or below it move with it and are not hit.
        bool IsOwn(Collider other)
        {
            for (Transform t = other.transform; t != null; t = t.parent)
            {
                if (t == transform)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public class ControllerColliderHit
    {
        internal ControllerColliderHit(CharacterController controller, Collider collider)
        {
            this.controller = controller;
            this.collider = collider;
        }

        public CharacterController controller { get; }
        public Collider collider { get; }
    }

    public enum ForceMode
    {
        Force = 0,
        Impulse = 1
    }

    [System.Flags]
    public enum RigidbodyConstraints
    {
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool isKinematic;
        public bool useGravity = true;
        public RigidbodyConstraints constraints;

        /// <summary>
        /// Force mode changes velocity at once by force / mass × fixedDeltaTime, whereas Unity adds
        /// forces at the next physics step; Unity also has Acceleration and VelocityChange modes,
        /// which this stub lacks.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic)
            {
                return;
            }
            switch (mode)
            {
                case ForceMode.Force:
                    velocity += force / mass * Time.fixedDeltaTime;
                    break;
                case ForceMode.Impulse:
                    velocity += force / mass;
                    break;
            }
        }

        // No rotation is simulated, so the point of application only matters as in AddForce.
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) => AddForce(force, mode);

        internal void Step(float step)
        {
            if (useGravity)
            {
                velocity += Physics.Gravity * step;
            }
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0)
            {
                velocity.x = 0f;
            }
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0)
            {
                velocity.y = 0f;
            }
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0)
            {
                velocity.z = 0f;
            }
            Vector3 p = transform.position + velocity * step;
            if (p.y < 0f)
            {
                p.y = 0f;
                if (velocity.y < 0f)
                {
                    velocity.y = 0f;
                }
            }
            transform.position = p;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }

        // As in Unity: the transform of the hit collider's rigidbody when it has one.
        public Transform transform
        {
            get
            {
                if (collider == null)
                {
                    return null;
                }
                Rigidbody body = collider.attachedRigidbody;
                return body != null ? body.transform : collider.transform;
            }
        }
    }

    public static class LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };
        static int nextLayer = 8;

        // Layer names are project settings, so they are kept across EngineHost.Reset.
        public static int NameToLayer(string layerName)
        {
            // An unknown name gets the next free layer from 8 up here, unlike Unity, which returns
            // -1.
            if (!layers.TryGetValue(layerName, out int layer))
            {
                layer = nextLayer++;
                layers[layerName] = layer;
            }
            return layer;
        }
    }

    public static class Physics
    {
        const int DefaultRaycastLayers = ~(1 << 2);
        internal static readonly Vector3 Gravity = new Vector3(0f, -9.81f, 0f);

        static List<ColliderPair> touching = new List<ColliderPair>();

        static Physics()
        {
            EngineHost.Resetting += () => touching = new List<ColliderPair>();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            if (direction.sqrMagnitude == 0f)
            {
                return false;
            }
            Vector3 dir = direction.normalized;
            bool found = false;
            float best = maxDistance;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                // Triggers are never hit here, whereas Unity's raycasts hit triggers by default
                // unless Physics.queriesHitTriggers is turned off.
                if (!c.enabled || c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                Vector3 centre = c.WorldCenter;
                float radius = c.WorldRadius;
                Vector3 toCentre = centre - origin;
                float c2 = toCentre.sqrMagnitude - radius * radius;
                if (c2 <= 0f)
                {
                    // Like Unity, a ray starting inside a collider does not hit it.
                    continue;
                }
                float b = Vector3.Dot(toCentre, dir);
                float disc = b * b - c2;
                if (b <= 0f || disc < 0f)
                {
                    continue;
                }
                float t = b - Mathf.Sqrt(disc);
                if (t <= best)
                {
                    best = t;
                    found = true;
                    Vector3 point = origin + dir * t;
                    hitInfo = new RaycastHit { point = point, distance = t, collider = c, normal = (point - centre).normalized };
                }
            }
            return found;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        /// <summary>
        /// One physics step: non-kinematic rigidbodies move, then trigger messages go to both objects of
        /// each overlapping pair with a trigger. As in Unity, no exit is sent for a collider that is
        /// disabled, deactivated or destroyed.
        /// </summary>
        public static void Simulate(float step)
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                if (!body.isKinematic)
                {
                    body.Step(step);
                }
            }

            var colliders = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (c.enabled)
                {
                    colliders.Add(c);
                }
            }
            var present = new HashSet<Collider>(colliders, ReferenceEqualityComparer.Instance);

            var now = new List<ColliderPair>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // Any overlapping pair that has a trigger counts here, even when neither
                    // object has a Rigidbody or CharacterController, which Unity requires. Pairs
                    // of solid colliders get no collision messages.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && a.Overlaps(b))
                    {
                        now.Add(new ColliderPair(a, b));
                    }
                }
            }

            var before = new HashSet<ColliderPair>(touching);
            var after = new HashSet<ColliderPair>(now);
            List<ColliderPair> previous = touching;
            touching = now;

            foreach (ColliderPair pair in now)
            {
                Send(pair, before.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            }
            foreach (ColliderPair pair in previous)
            {
                if (!after.Contains(pair) && present.Contains(pair.a) && present.Contains(pair.b))
                {
                    Send(pair, "OnTriggerExit");
                }
            }
        }

        static void Send(ColliderPair pair, string message)
        {
            if (Reachable(pair.a))
            {
                pair.a.gameObject.SendMessage(message, pair.b, SendMessageOptions.DontRequireReceiver);
            }
            if (Reachable(pair.b))
            {
                pair.b.gameObject.SendMessage(message, pair.a, SendMessageOptions.DontRequireReceiver);
            }
        }

        // An earlier message of the same step may have deactivated the object.
        static bool Reachable(Collider c) => c != null && c.gameObject.activeInHierarchy;

        readonly struct ColliderPair : System.IEquatable<ColliderPair>
        {
            internal readonly Collider a, b;

            internal ColliderPair(Collider a, Collider b)
            {
                this.a = a;
                this.b = b;
            }

            public bool Equals(ColliderPair o) =>
                (ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b)) || (ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a));

            public override bool Equals(object o) => o is ColliderPair p && Equals(p);
            public override int GetHashCode() => RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b);
        }
    }
}
