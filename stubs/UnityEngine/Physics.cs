// Stand-in for UnityEngine's 3D physics (Rigidbody, Collider, BoxCollider, SphereCollider, PhysicMaterial,
// Physics, Collision, ContactPoint, Joint, SpringJoint and their enums): plain shapes and bodies that the
// stand-in's PhysicsWorld moves on the fixed step.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only Force and Impulse exist in this stub; Unity's ForceMode also has Acceleration and
    /// VelocityChange.
    /// </summary>
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1
    }

    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    /// <summary>
    /// Unity also has Extrapolate. Whatever value is set, this stub only stores it, and the fixed
    /// step moves the transform directly, while Unity smooths the rendered transform between steps
    /// when interpolation is on.
    /// </summary>
    public enum RigidbodyInterpolation
    {
        None = 0,
        Interpolate = 1
    }

    public class PhysicMaterial : Object
    {
        [SerializeField] float m_DynamicFriction = 0.6f;
        /// <summary>
        /// Static friction is only stored: the simulation is given dynamic friction alone (see
        /// SimFriction), whereas Unity also uses static friction for bodies at rest.
        /// </summary>
        [SerializeField] float m_StaticFriction = 0.6f;
        [SerializeField] float m_Bounciness;

        public PhysicMaterial()
        {
        }

        public PhysicMaterial(string name)
        {
            this.name = name;
        }

        public float dynamicFriction
        {
            get { return m_DynamicFriction; }
            set { m_DynamicFriction = value; }
        }

        public float staticFriction
        {
            get { return m_StaticFriction; }
            set { m_StaticFriction = value; }
        }

        public float bounciness
        {
            get { return m_Bounciness; }
            set { m_Bounciness = value; }
        }
    }

    public class Rigidbody : Component, ISimBody
    {
        [SerializeField] float m_Mass = 1f;
        [SerializeField] float m_Drag;
        [SerializeField] float m_AngularDrag = 0.05f;
        [SerializeField] bool m_UseGravity = true;
        [SerializeField] bool m_IsKinematic;
        [SerializeField] RigidbodyInterpolation m_Interpolate;
        [SerializeField] RigidbodyConstraints m_Constraints;
        Vector3 linearVelocity;
        Vector3 spin;
        Vector3 force;
        Vector3 impulse;
        bool detect = true;

        internal override void Attach(GameObject go)
        {
            base.Attach(go);
            PhysicsWorld.World3D.Add(this);
        }

        public float mass
        {
            get { return m_Mass; }
            set { m_Mass = Math.Max(value, 1e-7f); }
        }

        public float drag
        {
            get { return m_Drag; }
            set { m_Drag = value; }
        }

        public float angularDrag
        {
            get { return m_AngularDrag; }
            set { m_AngularDrag = value; }
        }

        public bool useGravity
        {
            get { return m_UseGravity; }
            set { m_UseGravity = value; }
        }

        public bool isKinematic
        {
            get { return m_IsKinematic; }
            set { m_IsKinematic = value; }
        }

        public RigidbodyInterpolation interpolation
        {
            get { return m_Interpolate; }
            set { m_Interpolate = value; }
        }

        public RigidbodyConstraints constraints
        {
            get { return m_Constraints; }
            set { m_Constraints = value; }
        }

        public bool detectCollisions
        {
            get { return detect; }
            set { detect = value; }
        }

        public Vector3 velocity
        {
            get { return linearVelocity; }
            set { linearVelocity = value; }
        }

        public Vector3 angularVelocity
        {
            get { return spin; }
            set { spin = value; }
        }

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        // Forces act on the next fixed step: Force over the step and by mass, Impulse at once by mass.
        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Force)
            {
                force += f;
            }
            else
            {
                impulse += f;
            }
        }

        bool ISimBody.SimDynamic
        {
            get { return !m_IsKinematic; }
        }

        bool ISimBody.SimDetect
        {
            get { return detect; }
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
            get
            {
                RigidbodyConstraints c = m_Constraints;
                return new Vector3(
                    (c & RigidbodyConstraints.FreezePositionX) != 0 ? 0f : 1f,
                    (c & RigidbodyConstraints.FreezePositionY) != 0 ? 0f : 1f,
                    (c & RigidbodyConstraints.FreezePositionZ) != 0 ? 0f : 1f);
            }
        }

        void ISimBody.SimIntegrate(float dt)
        {
            Vector3 f = force, i = impulse;
            force = impulse = Vector3.zero;
            if (m_IsKinematic)
            {
                return;
            }
            Vector3 v = linearVelocity + (f * dt + i) / m_Mass;
            if (m_UseGravity)
            {
                v += Physics.gravity * dt;
            }
            linearVelocity = Vector3.Scale(v / (1f + m_Drag * dt), ((ISimBody)this).SimFree);
            // Angular velocity is only damped here and never rotates the transform, as it would in
            // Unity; the FreezeRotation flags are not read in this file.
            spin /= 1f + m_AngularDrag * dt;
        }

        void ISimBody.SimMove(Vector3 delta)
        {
            transform.position += delta;
        }
    }

    public class Collider : Component, ISimCollider
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] bool m_IsTrigger;
        [SerializeField] PhysicMaterial m_Material;

        internal override void Attach(GameObject go)
        {
            base.Attach(go);
            PhysicsWorld.World3D.Add(this);
        }

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }

        public PhysicMaterial sharedMaterial
        {
            get { return m_Material; }
            set { m_Material = value; }
        }

        internal Rigidbody attachedRigidbody
        {
            get { return gameObject.GetComponentInParent<Rigidbody>(); }
        }

        internal virtual Shape WorldShape()
        {
            // A plain Collider is treated here as a point at the object's position; in Unity the
            // base Collider class cannot be added on its own.
            return Shape.Sphere(transform.position, 0f);
        }

        bool ISimCollider.SimActive
        {
            get { return m_Enabled && !destroyed && PhysicsWorld.InWorld(gameObject); }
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
            get { return m_Material != null ? m_Material.dynamicFriction : 0.6f; }
        }

        Shape ISimCollider.SimShape()
        {
            return WorldShape();
        }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] Vector3 m_Size = Vector3.one;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public Vector3 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        internal override Shape WorldShape()
        {
            Vector3 s = transform.lossyScale;
            Vector3 half = new Vector3(Math.Abs(m_Size.x * s.x), Math.Abs(m_Size.y * s.y), Math.Abs(m_Size.z * s.z)) * 0.5f;
            return Shape.Box(transform.TransformPoint(m_Center), half, transform.rotation);
        }
    }

    public class SphereCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] float m_Radius = 0.5f;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public float radius
        {
            get { return m_Radius; }
            set { m_Radius = value; }
        }

        internal override Shape WorldShape()
        {
            Vector3 s = transform.lossyScale;
            float scale = Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            return Shape.Sphere(transform.TransformPoint(m_Center), m_Radius * scale);
        }
    }

    public struct ContactPoint
    {
        Vector3 contactPoint;
        Vector3 contactNormal;

        internal ContactPoint(Vector3 point, Vector3 normal)
        {
            contactPoint = point;
            contactNormal = normal;
        }

        public Vector3 point
        {
            get { return contactPoint; }
        }

        public Vector3 normal
        {
            get { return contactNormal; }
        }
    }

    // What a collider met: the other collider, its body's object, the contact (its normal points towards
    // the receiver) and the speed of the impact.
    public class Collision
    {
        Collider other;
        Rigidbody otherBody;
        ContactPoint[] points;
        Vector3 relative;

        internal static object Make(ISimCollider self, ISimCollider other, Vector3 point, Vector3 normal, Vector3 relVel)
        {
            Collider c = (Collider)other;
            // Only one contact point is recorded for each collision, where Unity can report
            // several.
            return new Collision { other = c, otherBody = c.attachedRigidbody, points = new[] { new ContactPoint(point, normal) }, relative = relVel };
        }

        public Collider collider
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

        public ContactPoint[] contacts
        {
            get { return points; }
        }

        public ContactPoint GetContact(int index)
        {
            return points[index];
        }

        public Vector3 relativeVelocity
        {
            get { return relative; }
        }
    }

    public class Joint : Component
    {
        [SerializeField] Rigidbody m_ConnectedBody;

        public Rigidbody connectedBody
        {
            get { return m_ConnectedBody; }
            set { m_ConnectedBody = value; }
        }
    }

    // A plain spring of rest length zero between this object (its body, if dynamic) and the connected body,
    // or the point in the world where it started when nothing is connected.
    public class SpringJoint : Joint
    {
        [SerializeField] float m_Spring = 10f;
        [SerializeField] float m_Damper = 0.2f;
        Vector3 anchor;
        bool anchored;

        internal override void Attach(GameObject go)
        {
            base.Attach(go);
            PhysicsWorld.Springs.Add(this);
        }

        public float spring
        {
            get { return m_Spring; }
            set { m_Spring = value; }
        }

        public float damper
        {
            get { return m_Damper; }
            set { m_Damper = value; }
        }

        internal void Pull()
        {
            if (destroyed || !PhysicsWorld.InWorld(gameObject))
            {
                return;
            }
            Rigidbody own = GetComponent<Rigidbody>();
            Rigidbody other = connectedBody;
            Vector3 here = transform.position;
            if (!anchored)
            {
                anchor = here;
                anchored = true;
            }
            Vector3 there = other != null ? other.position : anchor;
            Vector3 vOwn = own != null ? own.velocity : Vector3.zero;
            Vector3 vOther = other != null ? other.velocity : Vector3.zero;
            // Rest length is zero between the two transform positions, so bodies that start apart
            // are drawn into one another. In Unity the connected anchor is placed by default where
            // the joint starts, so a spring begins at rest.
            Vector3 f = (there - here) * m_Spring + (vOther - vOwn) * m_Damper;
            if (own != null && !own.isKinematic)
            {
                own.AddForce(f);
            }
            if (other != null && !other.isKinematic && PhysicsWorld.InWorld(other.gameObject))
            {
                other.AddForce(-f);
            }
        }
    }

    public static class Physics
    {
        internal const int AllLayers = -1;
        internal const int DefaultRaycastLayers = ~(1 << 2);
        static Vector3? customGravity;
        static HashSet<long> ignoredPairs;

        public static Vector3 gravity
        {
            get { return customGravity ?? new Vector3(0f, -9.81f, 0f); }
            set { customGravity = value; }
        }

        static long Pair(Object a, Object b)
        {
            long x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? (x << 32) | (uint)y : (y << 32) | (uint)x;
        }

        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            ignoredPairs = ignoredPairs ?? new HashSet<long>();
            if (ignore)
            {
                ignoredPairs.Add(Pair(collider1, collider2));
            }
            else
            {
                ignoredPairs.Remove(Pair(collider1, collider2));
            }
        }

        internal static bool Ignores(ISimCollider a, ISimCollider b)
        {
            return ignoredPairs != null && ignoredPairs.Contains(Pair((Object)a, (Object)b));
        }

        // Triggers count, as with Unity's default queriesHitTriggers.
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            Shape probe = Shape.Sphere(position, radius);
            List<Collider> found = new List<Collider>();
            foreach (KeyValuePair<ISimCollider, Shape> c in PhysicsWorld.World3D.Query(layerMask))
            {
                Vector3 n, p;
                float depth;
                if (probe.Near(c.Value, 0f) && Shape.Contact(probe, c.Value, out n, out depth, out p) && depth >= 0f)
                {
                    found.Add((Collider)c.Key);
                }
            }
            return found.ToArray();
        }
    }
}
