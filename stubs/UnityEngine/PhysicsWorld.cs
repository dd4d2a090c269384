// Part of the stand-in engine (not a Unity type): the plain physics behind Physics and Physics2D. On each
// fixed step it moves the dynamic rigidbodies, pushes them out of the solid colliders they enter (velocity
// into the surface removed or bounced), and sends OnTrigger*/OnCollision* Enter, Stay and Exit to both
// sides. Shapes are world-space spheres/circles, boxes (axis-aligned, but turned where a sphere meets one)
// and 2D edge segments.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal enum ShapeKind
    {
        Sphere,
        Box,
        Edges
    }

    // A collider's shape in world space. 2D shapes lie at z = 0 (boxes deep in z); depth keeps their real z.
    internal sealed class Shape
    {
        public ShapeKind kind;
        public Vector3 center;
        public Vector3 extents;
        public Vector3 half;
        public Quaternion rotation = Quaternion.identity;
        public float radius;
        public Vector3[] points;
        public Vector3 min;
        public Vector3 max;
        public float depth;

        public static Shape Sphere(Vector3 center, float radius)
        {
            Shape s = new Shape { kind = ShapeKind.Sphere, center = center, radius = radius };
            s.Fit();
            return s;
        }

        // A box turned by the rotation: the axis-aligned box around it is its extent (exact for quarter
        // turns); spheres meet the turned box itself.
        public static Shape Box(Vector3 center, Vector3 halfSize, Quaternion rotation)
        {
            Vector3 r = rotation * Vector3.right, u = rotation * Vector3.up, f = rotation * Vector3.forward;
            Vector3 e = new Vector3(
                Math.Abs(r.x) * halfSize.x + Math.Abs(u.x) * halfSize.y + Math.Abs(f.x) * halfSize.z,
                Math.Abs(r.y) * halfSize.x + Math.Abs(u.y) * halfSize.y + Math.Abs(f.y) * halfSize.z,
                Math.Abs(r.z) * halfSize.x + Math.Abs(u.z) * halfSize.y + Math.Abs(f.z) * halfSize.z);
            Shape s = new Shape { kind = ShapeKind.Box, center = center, extents = e, half = halfSize, rotation = rotation };
            s.Fit();
            return s;
        }

        // A 2D box: flat in the xy plane at z = 0, so deep in z that it meets every other 2D shape there.
        public static Shape Box2D(Vector3 center, Vector2 halfSize, Quaternion rotation)
        {
            Shape s = Box(new Vector3(center.x, center.y, 0f), halfSize, rotation);
            s.extents.z = s.half.z = 1e6f;
            s.depth = center.z;
            s.Fit();
            return s;
        }

        public static Shape Edges(Vector3[] points)
        {
            Shape s = new Shape { kind = ShapeKind.Edges, points = points };
            s.Fit();
            return s;
        }

        void Fit()
        {
            if (kind == ShapeKind.Sphere)
            {
                Vector3 r = new Vector3(radius, radius, radius);
                min = center - r;
                max = center + r;
            }
            else if (kind == ShapeKind.Box)
            {
                min = center - extents;
                max = center + extents;
            }
            else
            {
                min = max = points.Length > 0 ? points[0] : Vector3.zero;
                foreach (Vector3 p in points)
                {
                    min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                    max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
                }
            }
        }

        public void Translate(Vector3 delta)
        {
            center += delta;
            if (points != null)
            {
                for (int i = 0; i < points.Length; i++)
                {
                    points[i] += delta;
                }
            }
            Fit();
        }

        public bool Near(Shape o, float margin)
        {
            return min.x <= o.max.x + margin && max.x >= o.min.x - margin && min.y <= o.max.y + margin
                && max.y >= o.min.y - margin && min.z <= o.max.z + margin && max.z >= o.min.z - margin;
        }

        public bool Contains(Vector3 p)
        {
            if (kind == ShapeKind.Sphere)
            {
                return (p - center).sqrMagnitude <= radius * radius;
            }
            // A turned box is tested by its axis-aligned bounds, which take in more than the box
            // itself for turns that are not quarter turns; Unity's physics tests the turned box.
            return kind == ShapeKind.Box && p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
        }

        public Vector3 ClosestPoint(Vector3 p)
        {
            if (Contains(p))
            {
                return p;
            }
            if (kind == ShapeKind.Sphere)
            {
                return center + (p - center).normalized * radius;
            }
            if (kind == ShapeKind.Box)
            {
                // A point outside a turned box is clamped to those bounds, so the result can lie
                // off the box, where Unity's physics gives a point on the turned box's own
                // surface.
                return Clamp(p, min, max);
            }
            Vector3 best = p;
            float bestDist = float.MaxValue;
            for (int i = 0; i + 1 < points.Length; i++)
            {
                Vector3 q = OnSegment(p, points[i], points[i + 1]);
                float d = (p - q).sqrMagnitude;
                if (d < bestDist)
                {
                    bestDist = d;
                    best = q;
                }
            }
            return best;
        }

        static Vector3 Clamp(Vector3 p, Vector3 lo, Vector3 hi)
        {
            return new Vector3(Mathf.Clamp(p.x, lo.x, hi.x), Mathf.Clamp(p.y, lo.y, hi.y), Mathf.Clamp(p.z, lo.z, hi.z));
        }

        static Vector3 OnSegment(Vector3 p, Vector3 a, Vector3 b)
        {
            Vector3 ab = b - a;
            float len = ab.sqrMagnitude;
            float t = len < 1e-12f ? 0f : Mathf.Clamp01(Vector3.Dot(p - a, ab) / len);
            return a + ab * t;
        }

        // How two shapes meet: normal points from b towards a, depth > 0 is overlap, depth < 0 a gap.
        public static bool Contact(Shape a, Shape b, out Vector3 normal, out float depth, out Vector3 point)
        {
            if (a.kind > b.kind)
            {
                bool r = Contact(b, a, out normal, out depth, out point);
                normal = -normal;
                return r;
            }
            normal = Vector3.up;
            depth = float.MinValue;
            point = a.center;
            if (a.kind == ShapeKind.Sphere && b.kind == ShapeKind.Sphere)
            {
                Vector3 d = a.center - b.center;
                float dist = d.magnitude;
                normal = dist > 1e-6f ? d / dist : Vector3.up;
                depth = a.radius + b.radius - dist;
                point = b.center + normal * b.radius;
                return true;
            }
            if (a.kind == ShapeKind.Sphere && b.kind == ShapeKind.Box)
            {
                SphereBox(a.center, a.radius, b, out normal, out depth, out point);
                return true;
            }
            if (a.kind == ShapeKind.Box && b.kind == ShapeKind.Box)
            {
                // Two boxes meet as their axis-aligned bounds, on the x, y or z axis of least
                // overlap, so turned boxes collide as the boxes around them, unlike Unity, which
                // collides the turned boxes.
                Vector3 d = a.center - b.center;
                for (int k = 0; k < 3; k++)
                {
                    float o = a.extents[k] + b.extents[k] - Math.Abs(d[k]);
                    if (k == 0 || o < depth)
                    {
                        depth = o;
                        normal = Vector3.zero;
                        normal[k] = d[k] >= 0f ? 1f : -1f;
                    }
                }
                point = (Clamp(a.min, b.min, b.max) + Clamp(a.max, b.min, b.max)) * 0.5f;
                return true;
            }
            if (b.kind != ShapeKind.Edges || a.kind == ShapeKind.Edges)
            {
                return false;
            }
            for (int i = 0; i + 1 < b.points.Length; i++)
            {
                Vector3 n, p;
                float dep = a.kind == ShapeKind.Sphere
                    ? SphereSegment(a.center, a.radius, b.points[i], b.points[i + 1], out n, out p)
                    : BoxSegment(a, b.points[i], b.points[i + 1], out n, out p);
                if (dep > depth)
                {
                    depth = dep;
                    normal = n;
                    point = p;
                }
            }
            return depth > float.MinValue;
        }

        // In the box's own frame, then turned back.
        static void SphereBox(Vector3 c, float r, Shape box, out Vector3 normal, out float depth, out Vector3 point)
        {
            Vector3 lc = Quaternion.Inverse(box.rotation) * (c - box.center);
            Vector3 cp = Clamp(lc, -box.half, box.half);
            Vector3 d = lc - cp;
            float dist = d.magnitude;
            if (dist > 1e-6f)
            {
                normal = d / dist;
                depth = r - dist;
            }
            else
            {
                // The centre is inside: out through the nearest face.
                normal = Vector3.up;
                depth = float.MaxValue;
                cp = lc;
                for (int k = 0; k < 3; k++)
                {
                    float toLo = lc[k] + box.half[k], toHi = box.half[k] - lc[k];
                    float near = Math.Min(toLo, toHi);
                    if (near < depth)
                    {
                        depth = near;
                        normal = Vector3.zero;
                        normal[k] = toHi <= toLo ? 1f : -1f;
                        cp = lc;
                        cp[k] = toHi <= toLo ? box.half[k] : -box.half[k];
                    }
                }
                depth += r;
            }
            normal = box.rotation * normal;
            point = box.center + box.rotation * cp;
        }

        static float SphereSegment(Vector3 c, float r, Vector3 p0, Vector3 p1, out Vector3 normal, out Vector3 point)
        {
            point = OnSegment(c, p0, p1);
            Vector3 d = c - point;
            float dist = d.magnitude;
            if (dist > 1e-6f)
            {
                normal = d / dist;
            }
            else
            {
                Vector3 e = p1 - p0;
                normal = new Vector3(-e.y, e.x, 0f).normalized;
            }
            return r - dist;
        }

        // Separating axes in the xy plane: x, y and the segment's normal; the smallest overlap wins.
        static float BoxSegment(Shape box, Vector3 p0, Vector3 p1, out Vector3 normal, out Vector3 point)
        {
            Vector3 e = p1 - p0;
            Vector3 m = new Vector3(-e.y, e.x, 0f).normalized;
            Vector3 mid = (p0 + p1) * 0.5f;
            normal = Vector3.up;
            float depth = float.MaxValue;
            for (int k = 0; k < 3; k++)
            {
                Vector3 u = k == 0 ? Vector3.right : k == 1 ? Vector3.up : m;
                if (u.sqrMagnitude < 0.5f)
                {
                    continue;
                }
                float bc = Vector3.Dot(box.center, u);
                // The box enters this test through its axis-aligned extents, so a turned 2D box
                // meets edges as the box around it; Unity's 2D physics uses the turned box.
                float br = box.extents.x * Math.Abs(u.x) + box.extents.y * Math.Abs(u.y);
                float s0 = Vector3.Dot(p0, u), s1 = Vector3.Dot(p1, u);
                float o = Math.Min(bc + br - Math.Min(s0, s1), Math.Max(s0, s1) - (bc - br));
                if (o < depth)
                {
                    depth = o;
                    normal = Vector3.Dot(box.center - mid, u) >= 0f ? u : -u;
                }
            }
            point = OnSegment(box.center, p0, p1);
            return depth;
        }

        // A 2D ray in the xy plane; a ray starting inside a box or circle hits at distance 0.
        public bool Ray2D(Vector2 o, Vector2 d, out float t, out Vector2 normal)
        {
            t = 0f;
            normal = -d;
            if (Contains(new Vector3(o.x, o.y, 0f)))
            {
                return true;
            }
            if (kind == ShapeKind.Sphere)
            {
                Vector2 m = o - (Vector2)center;
                float b = Vector2.Dot(m, d), c = Vector2.Dot(m, m) - radius * radius;
                float disc = b * b - c;
                if (c > 0f && b > 0f || disc < 0f)
                {
                    return false;
                }
                t = -b - (float)Math.Sqrt(disc);
                normal = (o + d * t - (Vector2)center).normalized;
                return true;
            }
            // The slab test runs against the axis-aligned bounds, so a ray can hit the empty
            // corners around a turned box, which Unity's 2D physics would miss.
            if (kind == ShapeKind.Box)
            {
                float tmin = float.MinValue, tmax = float.MaxValue;
                for (int k = 0; k < 2; k++)
                {
                    if (Math.Abs(d[k]) < 1e-9f)
                    {
                        if (o[k] < min[k] || o[k] > max[k])
                        {
                            return false;
                        }
                        continue;
                    }
                    float t1 = (min[k] - o[k]) / d[k], t2 = (max[k] - o[k]) / d[k];
                    if (Math.Min(t1, t2) > tmin)
                    {
                        tmin = Math.Min(t1, t2);
                        normal = Vector2.zero;
                        normal[k] = d[k] > 0f ? -1f : 1f;
                    }
                    tmax = Math.Min(tmax, Math.Max(t1, t2));
                }
                t = tmin;
                return tmin >= 0f && tmin <= tmax;
            }
            bool hit = false;
            t = float.MaxValue;
            for (int i = 0; i + 1 < points.Length; i++)
            {
                Vector2 p = points[i], e = (Vector2)points[i + 1] - p;
                float denom = d.x * e.y - d.y * e.x;
                if (Math.Abs(denom) < 1e-9f)
                {
                    continue;
                }
                Vector2 w = p - o;
                float ti = (w.x * e.y - w.y * e.x) / denom, si = (w.x * d.y - w.y * d.x) / denom;
                if (ti >= 0f && si >= 0f && si <= 1f && ti < t)
                {
                    t = ti;
                    hit = true;
                    normal = new Vector2(-e.y, e.x).normalized;
                    if (Vector2.Dot(normal, d) > 0f)
                    {
                        normal = -normal;
                    }
                }
            }
            return hit;
        }
    }

    // What the simulation needs from a collider (Collider, Collider2D) and a rigidbody (Rigidbody, Rigidbody2D).
    internal interface ISimCollider
    {
        GameObject gameObject { get; }
        bool SimActive { get; }
        bool SimTrigger { get; }
        ISimBody SimBody { get; }
        float SimBounce { get; }
        float SimFriction { get; }
        Shape SimShape();
    }

    internal interface ISimBody
    {
        GameObject gameObject { get; }
        bool SimDynamic { get; }
        bool SimDetect { get; }
        float SimInvMass { get; }
        Vector3 SimVelocity { get; set; }
        Vector3 SimFree { get; }
        void SimIntegrate(float dt);
        void SimMove(Vector3 delta);
    }

    internal sealed class PhysicsWorld
    {
        // Made on first use, so that they come back fresh after Host.Reset clears the statics.
        static PhysicsWorld world3D;
        static PhysicsWorld world2D;
        static List<SpringJoint> springs;

        internal static PhysicsWorld World3D
        {
            // The bounce thresholds 2 and 1 match the defaults of Physics.bounceThreshold and
            // Physics2D.bounceThreshold, but this world takes them as fixed values when it is
            // made, while Unity uses the current setting.
            get { return world3D ?? (world3D = new PhysicsWorld("", 2f, Physics.Ignores, Collision.Make)); }
        }

        internal static PhysicsWorld World2D
        {
            get { return world2D ?? (world2D = new PhysicsWorld("2D", 1f, Physics2D.Ignores, Collision2D.Make)); }
        }

        internal static List<SpringJoint> Springs
        {
            get { return springs ?? (springs = new List<SpringJoint>()); }
        }

        /// <summary>
        /// Unity's default contact offset, used here for every collider alike, while Unity's 3D
        /// colliders each carry their own contactOffset.
        /// </summary>
        const float ContactOffset = 0.01f;
        const int Iterations = 3;

        sealed class Entry
        {
            public ISimCollider col;
            public ISimBody body;
            public Shape shape;
            public bool trigger;
            public bool dynamic;
            public bool detect;
        }

        sealed class Touch
        {
            public ISimCollider a;
            public ISimCollider b;
            public bool trigger;
            public Vector3 normal;
            public Vector3 point;
            public Vector3 relVel;
        }

        readonly string suffix;
        readonly float bounceThreshold;
        readonly Func<ISimCollider, ISimCollider, bool> ignores;
        readonly Func<ISimCollider, ISimCollider, Vector3, Vector3, Vector3, object> makeCollision;
        readonly List<ISimCollider> colliders = new List<ISimCollider>();
        readonly List<ISimBody> bodies = new List<ISimBody>();
        Dictionary<long, Touch> touching = new Dictionary<long, Touch>();
        Dictionary<long, Vector3> impacts = new Dictionary<long, Vector3>();

        PhysicsWorld(string suffix, float bounceThreshold, Func<ISimCollider, ISimCollider, bool> ignores,
            Func<ISimCollider, ISimCollider, Vector3, Vector3, Vector3, object> makeCollision)
        {
            this.suffix = suffix;
            this.bounceThreshold = bounceThreshold;
            this.ignores = ignores;
            this.makeCollision = makeCollision;
        }

        static void StepAll(float dt)
        {
            foreach (SpringJoint j in Springs.ToArray())
            {
                j.Pull();
            }
            Springs.RemoveAll(j => j.destroyed);
            World3D.Step(dt);
            World2D.Step(dt);
        }

        static void Hook()
        {
            Action<float> step = StepAll;
            if (!Host.FixedSystems.Contains(step))
            {
                Host.FixedSystems.Add(step);
            }
        }

        internal void Add(ISimCollider c)
        {
            Hook();
            colliders.Add(c);
        }

        internal void Add(ISimBody b)
        {
            Hook();
            bodies.Add(b);
        }

        internal static bool InWorld(GameObject go)
        {
            return go != null && go.activeInHierarchy && go.InScene;
        }

        static long Key(object a, object b)
        {
            long x = ((Object)a).GetInstanceID(), y = ((Object)b).GetInstanceID();
            return x < y ? (x << 32) | (uint)y : (y << 32) | (uint)x;
        }

        // The live colliders in the layer mask, for queries.
        internal List<KeyValuePair<ISimCollider, Shape>> Query(int layerMask)
        {
            List<KeyValuePair<ISimCollider, Shape>> list = new List<KeyValuePair<ISimCollider, Shape>>();
            foreach (ISimCollider c in colliders.ToArray())
            {
                if (c.SimActive && (layerMask & (1 << c.gameObject.layer)) != 0)
                {
                    list.Add(new KeyValuePair<ISimCollider, Shape>(c, c.SimShape()));
                }
            }
            return list;
        }

        void Step(float dt)
        {
            colliders.RemoveAll(c => ((Object)c).destroyed);
            bodies.RemoveAll(b => ((Object)b).destroyed);
            List<ISimBody> moving = new List<ISimBody>();
            foreach (ISimBody b in bodies)
            {
                if (InWorld(b.gameObject))
                {
                    b.SimIntegrate(dt);
                    if (b.SimDynamic)
                    {
                        moving.Add(b);
                    }
                }
            }
            List<Entry> live = new List<Entry>();
            Dictionary<ISimBody, List<Entry>> byBody = new Dictionary<ISimBody, List<Entry>>();
            foreach (ISimCollider c in colliders)
            {
                if (!c.SimActive)
                {
                    continue;
                }
                ISimBody body = c.SimBody;
                Entry e = new Entry { col = c, body = body, shape = c.SimShape(), trigger = c.SimTrigger };
                e.dynamic = body != null && body.SimDynamic;
                e.detect = body == null || body.SimDetect;
                live.Add(e);
                if (e.body != null)
                {
                    List<Entry> own;
                    if (!byBody.TryGetValue(e.body, out own))
                    {
                        byBody[e.body] = own = new List<Entry>();
                    }
                    own.Add(e);
                }
            }
            impacts = new Dictionary<long, Vector3>();
            // A fast body moves in smaller steps so that it does not pass through thin things.
            int substeps = 1;
            foreach (ISimBody b in moving)
            {
                List<Entry> own;
                if (byBody.TryGetValue(b, out own))
                {
                    float travel = b.SimVelocity.magnitude * dt;
                    foreach (Entry e in own)
                    {
                        float size = e.shape.kind == ShapeKind.Sphere ? e.shape.radius : Math.Min(e.shape.extents.x, e.shape.extents.y);
                        if (size > 1e-4f)
                        {
                            substeps = Math.Max(substeps, (int)Math.Ceiling(travel / size));
                        }
                    }
                }
            }
            substeps = Math.Min(substeps, 8);
            for (int s = 0; s < substeps; s++)
            {
                foreach (ISimBody b in moving)
                {
                    Move(b, b.SimVelocity * (dt / substeps), byBody);
                }
                for (int i = 0; i < Iterations; i++)
                {
                    if (!Resolve(live, byBody))
                    {
                        break;
                    }
                }
            }
            Track(live);
        }

        void Move(ISimBody b, Vector3 delta, Dictionary<ISimBody, List<Entry>> byBody)
        {
            delta = Vector3.Scale(delta, b.SimFree);
            if (suffix.Length > 0)
            {
                delta.z = 0f;
            }
            if (delta.sqrMagnitude == 0f)
            {
                return;
            }
            b.SimMove(delta);
            List<Entry> own;
            if (byBody.TryGetValue(b, out own))
            {
                foreach (Entry e in own)
                {
                    e.shape.Translate(delta);
                }
            }
        }

        static float Mix(float a, float b)
        {
            return (a + b) * 0.5f;
        }

        // The pairs whose boxes meet along x (sorted by their left edge), each once, at least one with a body.
        static IEnumerable<KeyValuePair<Entry, Entry>> Pairs(List<Entry> live, float margin)
        {
            live.Sort((x, y) => x.shape.min.x.CompareTo(y.shape.min.x));
            for (int i = 0; i < live.Count; i++)
            {
                Entry a = live[i];
                if (!a.detect)
                {
                    continue;
                }
                for (int j = i + 1; j < live.Count; j++)
                {
                    Entry b = live[j];
                    if (b.shape.min.x > a.shape.max.x + margin)
                    {
                        break;
                    }
                    if (b.detect && (a.body != null || b.body != null) && a.body != b.body && a.shape.Near(b.shape, margin))
                    {
                        yield return new KeyValuePair<Entry, Entry>(a, b);
                    }
                }
            }
        }

        // Pushes each dynamic body out of the solid colliders it overlaps; returns whether anything moved.
        bool Resolve(List<Entry> live, Dictionary<ISimBody, List<Entry>> byBody)
        {
            bool any = false;
            foreach (KeyValuePair<Entry, Entry> pair in Pairs(live, 0f))
            {
                Entry a = pair.Key, b = pair.Value;
                if (a.trigger || b.trigger || !a.dynamic && !b.dynamic)
                {
                    continue;
                }
                if (!a.dynamic)
                {
                    a = pair.Value;
                    b = pair.Key;
                }
                Vector3 n, point;
                float depth;
                if (ignores(a.col, b.col) || !Shape.Contact(a.shape, b.shape, out n, out depth, out point) || depth <= 0f)
                {
                    continue;
                }
                any = true;
                float ia = a.body.SimInvMass, ib = b.dynamic ? b.body.SimInvMass : 0f;
                float share = ia / (ia + ib);
                Move(a.body, n * (depth * share), byBody);
                if (b.dynamic)
                {
                    Move(b.body, n * (-depth * (1f - share)), byBody);
                }
                Vector3 va = a.body.SimVelocity, vb = b.dynamic ? b.body.SimVelocity : Vector3.zero;
                Vector3 rel = va - vb;
                long key = Key(a.col, b.col);
                if (!impacts.ContainsKey(key))
                {
                    impacts[key] = ((Object)a.col).GetInstanceID() < ((Object)b.col).GetInstanceID() ? rel : -rel;
                }
                float vn = Vector3.Dot(rel, n);
                if (vn >= 0f)
                {
                    continue;
                }
                float bounce = -vn > bounceThreshold ? Mix(a.col.SimBounce, b.col.SimBounce) : 0f;
                float jn = -(1f + bounce) * vn / (ia + ib);
                Vector3 tangent = rel - n * vn;
                float vt = tangent.magnitude;
                Vector3 impulse = n * jn;
                if (vt > 1e-6f)
                {
                    float jt = Math.Min(vt / (ia + ib), Mix(a.col.SimFriction, b.col.SimFriction) * jn);
                    impulse -= tangent * (jt / vt);
                }
                a.body.SimVelocity = Vector3.Scale(va + impulse * ia, a.body.SimFree);
                if (b.dynamic)
                {
                    b.body.SimVelocity = Vector3.Scale(vb - impulse * ib, b.body.SimFree);
                }
            }
            return any;
        }

        // Finds the pairs that touch now and sends Enter, Stay and Exit against the last step's pairs. A
        // trigger pair needs a body on one side, a solid pair a dynamic one.
        void Track(List<Entry> live)
        {
            Dictionary<long, Touch> now = new Dictionary<long, Touch>();
            foreach (KeyValuePair<Entry, Entry> pair in Pairs(live, ContactOffset))
            {
                Entry a = pair.Key, b = pair.Value;
                bool trigger = a.trigger || b.trigger;
                if (!trigger && !a.dynamic && !b.dynamic)
                {
                    continue;
                }
                float margin = trigger ? 0f : ContactOffset;
                Vector3 n, point;
                float depth;
                if (ignores(a.col, b.col) || !Shape.Contact(a.shape, b.shape, out n, out depth, out point) || depth < -margin)
                {
                    continue;
                }
                long key = Key(a.col, b.col);
                Vector3 rel;
                if (impacts.TryGetValue(key, out rel))
                {
                    rel = ((Object)a.col).GetInstanceID() < ((Object)b.col).GetInstanceID() ? rel : -rel;
                }
                else
                {
                    rel = (a.dynamic ? a.body.SimVelocity : Vector3.zero) - (b.dynamic ? b.body.SimVelocity : Vector3.zero);
                }
                now[key] = new Touch { a = a.col, b = b.col, trigger = trigger, normal = n, point = point, relVel = rel };
            }
            Dictionary<long, Touch> before = touching;
            touching = now;
            foreach (KeyValuePair<long, Touch> kv in now)
            {
                Touch old;
                if (before.TryGetValue(kv.Key, out old) && old.trigger == kv.Value.trigger)
                {
                    Send(kv.Value, "Stay");
                    continue;
                }
                if (old != null)
                {
                    Send(old, "Exit");
                }
                Send(kv.Value, "Enter");
            }
            foreach (KeyValuePair<long, Touch> kv in before)
            {
                if (!now.ContainsKey(kv.Key))
                {
                    Send(kv.Value, "Exit");
                }
            }
        }

        void Send(Touch t, string phase)
        {
            string message = (t.trigger ? "OnTrigger" : "OnCollision") + phase + suffix;
            Deliver(t, t.a, t.b, message, t.normal, t.relVel);
            Deliver(t, t.b, t.a, message, -t.normal, -t.relVel);
        }

        // To the collider's object and, when the body sits on a parent, to the body's object too.
        void Deliver(Touch t, ISimCollider self, ISimCollider other, string message, Vector3 normal, Vector3 relVel)
        {
            GameObject own = self.gameObject;
            ISimBody body = ((Object)self).destroyed ? null : self.SimBody;
            GameObject bodyObject = body != null ? body.gameObject : null;
            object arg = t.trigger ? other : makeCollision(self, other, t.point, normal, relVel);
            if (InWorld(own))
            {
                own.SendMessage(message, arg);
            }
            if (bodyObject != own && InWorld(bodyObject))
            {
                bodyObject.SendMessage(message, arg);
            }
        }
    }
}
