// Stand-in for UnityEngine's 2D physics (Rigidbody2D, Collider2D, BoxCollider2D, CircleCollider2D,
// EdgeCollider2D, PhysicsMaterial2D, Physics2D, Collision2D, ContactPoint2D, RaycastHit2D, the 2D joints
// and enums): plain shapes in the xy plane and bodies that the stand-in's PhysicsWorld moves on the fixed step.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1
    }

    /// <summary>
    /// Unity also has Extrapolate. The value is only stored here and does not smooth the transform
    /// as Unity's setting does.
    /// </summary>
    public enum RigidbodyInterpolation2D
    {
        None = 0,
        Interpolate = 1
    }

    public class PhysicsMaterial2D : Object
    {
        [SerializeField] float m_Friction = 0.4f;
        [SerializeField] float m_Bounciness;

        public PhysicsMaterial2D()
        {
        }

        public PhysicsMaterial2D(string name)
        {
            this.name = name;
        }

        public float friction
        {
            get { return m_Friction; }
            set { m_Friction = value; }
        }

        public float bounciness
        {
            get { return m_Bounciness; }
            set { m_Bounciness = value; }
        }
    }

    public class Rigidbody2D : Component, ISimBody
    {
        [SerializeField] float m_Mass = 1f;
        [SerializeField] float m_LinearDrag;
        [SerializeField] float m_AngularDrag = 0.05f;
        [SerializeField] float m_GravityScale = 1f;
        [SerializeField] bool m_IsKinematic;
        [SerializeField] RigidbodyInterpolation2D m_Interpolate;
        Vector2 linearVelocity;
        float spin;
        Vector2 force;
        Vector2 impulse;
        float torque;

        internal override void Attach(GameObject go)
        {
            base.Attach(go);
            PhysicsWorld.World2D.Add(this);
        }

        public float mass
        {
            get { return m_Mass; }
            set { m_Mass = Math.Max(value, 1e-4f); }
        }

        public float gravityScale
        {
            get { return m_GravityScale; }
            set { m_GravityScale = value; }
        }

        public float drag
        {
            get { return m_LinearDrag; }
            set { m_LinearDrag = value; }
        }

        public float angularDrag
        {
            get { return m_AngularDrag; }
            set { m_AngularDrag = value; }
        }

        public bool isKinematic
        {
            get { return m_IsKinematic; }
            set { m_IsKinematic = value; }
        }

        public RigidbodyInterpolation2D interpolation
        {
            get { return m_Interpolate; }
            set { m_Interpolate = value; }
        }

        public Vector2 velocity
        {
            get { return linearVelocity; }
            set { linearVelocity = value; }
        }

        // Forces act on the next fixed step: Force over the step and by mass, Impulse at once by mass.
        public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Force)
            {
                force += f;
            }
            else
            {
                impulse += f;
            }
        }

        // Spin is only kept (degrees per second), not turned into rotation.
        public void AddTorque(float t, ForceMode2D mode = ForceMode2D.Force)
        {
            torque += mode == ForceMode2D.Force ? t * Time.fixedDeltaTime : t;
        }

        bool ISimBody.SimDynamic
        {
            get { return !m_IsKinematic; }
        }

        bool ISimBody.SimDetect
        {
            get { return true; }
        }

        float ISimBody.SimInvMass
        {
            get { return 1f / m_Mass; }
        }

        Vector3 ISimBody.SimVelocity
        {
            get { return linearVelocity; }
            set { linearVelocity = value; }
        }

        Vector3 ISimBody.SimFree
        {
            get { return new Vector3(1f, 1f, 0f); }
        }

        void ISimBody.SimIntegrate(float dt)
        {
            Vector2 f = force, i = impulse;
            float t = torque;
            force = impulse = Vector2.zero;
            torque = 0f;
            if (m_IsKinematic)
            {
                return;
            }
            Vector2 v = linearVelocity + (f * dt + i) / m_Mass + Physics2D.gravity * (m_GravityScale * dt);
            linearVelocity = v / (1f + m_LinearDrag * dt);
            // Torque is scaled by mass here, where Unity divides it by the body's rotational
            // inertia.
            spin = (spin + t / m_Mass * Mathf.Rad2Deg) / (1f + m_AngularDrag * dt);
        }

        void ISimBody.SimMove(Vector3 delta)
        {
            transform.position += new Vector3(delta.x, delta.y, 0f);
        }
    }

    public class Collider2D : Behaviour, ISimCollider
    {
        [SerializeField] bool m_IsTrigger;
        [SerializeField] Vector2 m_Offset;
        [SerializeField] PhysicsMaterial2D m_Material;

        internal override void Attach(GameObject go)
        {
            base.Attach(go);
            PhysicsWorld.World2D.Add(this);
        }

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }

        public Vector2 offset
        {
            get { return m_Offset; }
            set { m_Offset = value; }
        }

        public PhysicsMaterial2D sharedMaterial
        {
            get { return m_Material; }
            set { m_Material = value; }
        }

        // The world box around the shape, at the object's depth.
        public Bounds bounds
        {
            get
            {
                Shape s = WorldShape();
                Vector3 lo = s.min, hi = s.max;
                return new Bounds(new Vector3((lo.x + hi.x) * 0.5f, (lo.y + hi.y) * 0.5f, s.depth), new Vector3(hi.x - lo.x, hi.y - lo.y, 0f));
            }
        }

        public Vector2 ClosestPoint(Vector2 position)
        {
            return WorldShape().ClosestPoint(new Vector3(position.x, position.y, 0f));
        }

        internal Rigidbody2D attachedRigidbody
        {
            get { return gameObject.GetComponentInParent<Rigidbody2D>(); }
        }

        internal Vector3 Center()
        {
            return transform.TransformPoint(m_Offset);
        }

        internal float Scale()
        {
            Vector3 s = transform.lossyScale;
            return Math.Max(Math.Abs(s.x), Math.Abs(s.y));
        }

        internal virtual Shape WorldShape()
        {
            Vector3 c = Center();
            // A plain Collider2D is a zero-sized box at its offset; Unity's base Collider2D class
            // cannot be added on its own.
            return Shape.Box2D(c, Vector2.zero, Quaternion.identity);
        }

        bool ISimCollider.SimActive
        {
            get { return enabled && !destroyed && PhysicsWorld.InWorld(gameObject); }
        }

        bool ISimCollider.SimTrigger
        {
            get { return m_IsTrigger; }
        }

        ISimBody ISimCollider.SimBody
        {
            get { return attachedRigidbody; }
        }

        float ISimCollider.SimBounce
        {
            get { return m_Material != null ? m_Material.bounciness : 0f; }
        }

        float ISimCollider.SimFriction
        {
            get { return m_Material != null ? m_Material.friction : 0.4f; }
        }

        Shape ISimCollider.SimShape()
        {
            return WorldShape();
        }
    }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField] Vector2 m_Size = Vector2.one;

        public Vector2 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        internal override Shape WorldShape()
        {
            Vector3 s = transform.lossyScale;
            Vector2 half = new Vector2(Math.Abs(m_Size.x * s.x), Math.Abs(m_Size.y * s.y)) * 0.5f;
            return Shape.Box2D(Center(), half, transform.rotation);
        }
    }

    public class CircleCollider2D : Collider2D
    {
        [SerializeField] float m_Radius = 0.5f;

        public float radius
        {
            get { return m_Radius; }
            set { m_Radius = value; }
        }

        internal override Shape WorldShape()
        {
            Vector3 c = Center();
            Shape s = Shape.Sphere(new Vector3(c.x, c.y, 0f), m_Radius * Scale());
            s.depth = c.z;
            return s;
        }
    }

    public class EdgeCollider2D : Collider2D
    {
        [SerializeField] Vector2[] m_Points = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };

        public Vector2[] points
        {
            get { return (Vector2[])m_Points.Clone(); }
            set { m_Points = value != null && value.Length >= 2 ? (Vector2[])value.Clone() : new[] { Vector2.zero, Vector2.zero }; }
        }

        internal override Shape WorldShape()
        {
            Vector3[] world = new Vector3[m_Points.Length];
            for (int i = 0; i < world.Length; i++)
            {
                Vector3 p = transform.TransformPoint(m_Points[i] + offset);
                world[i] = new Vector3(p.x, p.y, 0f);
            }
            Shape s = Shape.Edges(world);
            s.depth = transform.position.z;
            return s;
        }
    }

    public struct ContactPoint2D
    {
        Vector2 contactPoint;
        Vector2 contactNormal;

        internal ContactPoint2D(Vector2 point, Vector2 normal)
        {
            contactPoint = point;
            contactNormal = normal;
        }

        public Vector2 point
        {
            get { return contactPoint; }
        }

        public Vector2 normal
        {
            get { return contactNormal; }
        }
    }

    // What a 2D collider met: the other collider, its body's object, the contact (its normal points towards
    // the receiver) and the speed of the impact.
    public class Collision2D
    {
        Collider2D other;
        Rigidbody2D otherBody;
        ContactPoint2D[] points;
        Vector2 relative;

        internal static object Make(ISimCollider self, ISimCollider other, Vector3 point, Vector3 normal, Vector3 relVel)
        {
            Collider2D c = (Collider2D)other;
            // Only one contact point is recorded for each collision, where Unity can report
            // several.
            return new Collision2D { other = c, otherBody = c.attachedRigidbody, points = new[] { new ContactPoint2D(point, normal) }, relative = relVel };
        }

        public Collider2D collider
        {
            get { return other; }
        }

        public GameObject gameObject
        {
            get { return otherBody != null ? otherBody.gameObject : other.gameObject; }
        }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public ContactPoint2D[] contacts
        {
            get { return points; }
        }

        public ContactPoint2D GetContact(int index)
        {
            return points[index];
        }

        public Vector2 relativeVelocity
        {
            get { return relative; }
        }
    }

    /// <summary>
    /// Unity's RaycastHit2D converts to bool, true when something was hit; this stub has no such
    /// conversion, so a miss shows only as a null collider.
    /// </summary>
    public struct RaycastHit2D
    {
        Collider2D hitCollider;
        Vector2 hitPoint;
        Vector2 hitNormal;
        float hitDistance;

        internal RaycastHit2D(Collider2D collider, Vector2 point, Vector2 normal, float distance)
        {
            hitCollider = collider;
            hitPoint = point;
            hitNormal = normal;
            hitDistance = distance;
        }

        public Collider2D collider
        {
            get { return hitCollider; }
        }

        public Vector2 point
        {
            get { return hitPoint; }
        }

        public Vector2 normal
        {
            get { return hitNormal; }
        }

        public float distance
        {
            get { return hitDistance; }
        }
    }

    public class AnchoredJoint2D : Behaviour
    {
        [SerializeField] Rigidbody2D m_ConnectedBody;

        public Rigidbody2D connectedBody
        {
            get { return m_ConnectedBody; }
            set { m_ConnectedBody = value; }
        }
    }

    // Kept as a link only: it does not pull.
    public class SpringJoint2D : AnchoredJoint2D
    {
    }

    // Queries see enabled colliders on active objects, triggers too; lists come nearest the camera (lowest z) first.
    public static class Physics2D
    {
        static Vector2? customGravity;
        static bool[] ignoredLayers;

        public static Vector2 gravity
        {
            get { return customGravity ?? new Vector2(0f, -9.81f); }
            set { customGravity = value; }
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            ignoredLayers = ignoredLayers ?? new bool[32 * 32];
            // The layers are not checked to lie in 0 to 31, as Unity checks them. Here an
            // out-of-range layer reaches the wrong cell, or throws IndexOutOfRangeException once
            // its index passes 1023.
            ignoredLayers[layer1 * 32 + layer2] = ignore;
            ignoredLayers[layer2 * 32 + layer1] = ignore;
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2)
        {
            return ignoredLayers != null && ignoredLayers[layer1 * 32 + layer2];
        }

        internal static bool Ignores(ISimCollider a, ISimCollider b)
        {
            return ignoredLayers != null && ignoredLayers[a.gameObject.layer * 32 + b.gameObject.layer];
        }

        static IEnumerable<KeyValuePair<ISimCollider, Shape>> Live(int layerMask)
        {
            return PhysicsWorld.World2D.Query(layerMask).OrderBy(c => c.Value.depth);
        }

        static Collider2D[] Overlapping(Shape probe, int layerMask)
        {
            List<Collider2D> found = new List<Collider2D>();
            foreach (KeyValuePair<ISimCollider, Shape> c in Live(layerMask))
            {
                Vector3 n, p;
                float depth;
                if (probe.Near(c.Value, 0f) && Shape.Contact(probe, c.Value, out n, out depth, out p) && depth >= 0f)
                {
                    found.Add((Collider2D)c.Key);
                }
            }
            return found.ToArray();
        }

        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = Physics.DefaultRaycastLayers)
        {
            Vector3 p = new Vector3(point.x, point.y, 0f);
            return Live(layerMask).Where(c => c.Value.Contains(p)).Select(c => (Collider2D)c.Key).ToArray();
        }

        public static Collider2D OverlapPoint(Vector2 point, int layerMask = Physics.DefaultRaycastLayers)
        {
            return OverlapPointAll(point, layerMask).FirstOrDefault();
        }

        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = Physics.DefaultRaycastLayers)
        {
            Vector2 half = new Vector2(Math.Abs(size.x), Math.Abs(size.y)) * 0.5f;
            return Overlapping(Shape.Box2D(point, half, Quaternion.Euler(0f, 0f, angle)), layerMask);
        }

        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask = Physics.DefaultRaycastLayers)
        {
            return OverlapBoxAll(point, size, angle, layerMask).FirstOrDefault();
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = Physics.DefaultRaycastLayers)
        {
            return Overlapping(Shape.Sphere(point, radius), layerMask).FirstOrDefault();
        }

        // A zero direction finds the colliders at the origin; a ray that starts inside a collider hits it at 0.
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = Physics.DefaultRaycastLayers)
        {
            Vector2 d = direction.normalized;
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (KeyValuePair<ISimCollider, Shape> c in Live(layerMask))
            {
                float t;
                Vector2 n;
                if (d == Vector2.zero)
                {
                    if (c.Value.Contains(origin))
                    {
                        hits.Add(new RaycastHit2D((Collider2D)c.Key, origin, Vector2.zero, 0f));
                    }
                }
                else if (c.Value.Ray2D(origin, d, out t, out n) && t <= distance)
                {
                    hits.Add(new RaycastHit2D((Collider2D)c.Key, origin + d * t, n, t));
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = Physics.DefaultRaycastLayers)
        {
            RaycastHit2D[] hits = RaycastAll(origin, direction, distance, layerMask);
            return hits.Length > 0 ? hits[0] : default(RaycastHit2D);
        }

        // A 3D ray (from a camera) meets each 2D collider in the plane of its depth; the nearest hit wins.
        public static RaycastHit2D GetRayIntersection(Ray ray, float distance = float.PositiveInfinity, int layerMask = Physics.DefaultRaycastLayers)
        {
            RaycastHit2D best = default(RaycastHit2D);
            float bestT = float.MaxValue;
            foreach (KeyValuePair<ISimCollider, Shape> c in Live(layerMask))
            {
                if (Math.Abs(ray.direction.z) < 1e-6f)
                {
                    continue;
                }
                float t = (c.Value.depth - ray.origin.z) / ray.direction.z;
                Vector3 p = ray.GetPoint(t);
                if (t >= 0f && t <= distance && t < bestT && c.Value.Contains(new Vector3(p.x, p.y, 0f)))
                {
                    bestT = t;
                    best = new RaycastHit2D((Collider2D)c.Key, p, -(Vector2)ray.direction, t);
                }
            }
            return best;
        }
    }
}
