// Stand-in for the Unity engine: plain physics — bodies move by velocity, solid overlaps push them apart, overlapping colliders get trigger and collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity { get; set; }
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        internal virtual Bounds WorldBounds => Renderer.BoundsOf(transform);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
        internal override Bounds WorldBounds { get { float r = WorldRadius; return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Bounds WorldBounds
        {
            get
            {
                Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1))));
                return b;
            }
        }
    }

    public class MeshCollider : Collider { }

    public class Collision
    {
        public Collider collider;
        public Rigidbody rigidbody;
        public GameObject gameObject;
        public Transform transform;
    }

    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        // the layer collision matrix: pairs of layers whose colliders pass through each other
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) { ignored.Add((layer1, layer2)); ignored.Add((layer2, layer1)); }
            else { ignored.Remove((layer1, layer2)); ignored.Remove((layer2, layer1)); }
        }

        static bool Live(Collider c) => !c.destroyed && c.enabled && c.gameObject.activeInHierarchy && !c.gameObject.asset;
        static bool Dynamic(Rigidbody r) => !(r is null) && !r.isKinematic;

        static bool Overlap(Collider a, Collider b)
        {
            if (a is SphereCollider sa && b is SphereCollider sb)
                return (sa.transform.TransformPoint(sa.center) - sb.transform.TransformPoint(sb.center)).magnitude < sa.WorldRadius + sb.WorldRadius;
            if (b is SphereCollider) return Overlap(b, a);
            Bounds bb = b.WorldBounds;
            if (a is SphereCollider s)
            {
                Vector3 p = s.transform.TransformPoint(s.center);
                return (Vector3.Max(bb.min, Vector3.Min(bb.max, p)) - p).magnitude < s.WorldRadius;
            }
            Bounds ab = a.WorldBounds;
            Vector3 d = ab.center - bb.center, e = ab.extents + bb.extents;
            return Math.Abs(d.x) < e.x && Math.Abs(d.y) < e.y && Math.Abs(d.z) < e.z;
        }

        internal static void Step(float dt)
        {
            foreach (Rigidbody r in Engine.comps.OfType<Rigidbody>().ToArray())
                if (!r.destroyed && !r.isKinematic && r.gameObject.activeInHierarchy && !r.gameObject.asset) r.position += r.velocity * dt;

            Collider[] all = Engine.comps.OfType<Collider>().Where(Live).ToArray();
            Rigidbody[] bodies = all.Select(c => c.attachedRigidbody).ToArray();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            // a box round each collider turns most pairs away at once; a message that moves anything renews the boxes
            Bounds[] boxes = new Bounds[all.Length];
            int boxesAt = Transform.moves - 1;
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    if (boxesAt != Transform.moves)
                    {
                        boxesAt = Transform.moves;
                        for (int k = 0; k < all.Length; k++) boxes[k] = all[k] is SphereCollider || all[k] is BoxCollider ? all[k].WorldBounds : Everywhere;
                    }
                    if (Apart(boxes[i], boxes[j])) continue;
                    Collider a = all[i], b = all[j];
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    bool trigger = a.isTrigger || b.isTrigger;
                    if ((ra is null && rb is null) || ReferenceEquals(ra, rb) || (!trigger && !Dynamic(ra) && !Dynamic(rb)) || ignored.Contains((a.gameObject.layer, b.gameObject.layer)) || !Overlap(a, b)) continue;
                    now.Add((a, b));
                    if (trigger)
                    {
                        if (!contacts.Contains((a, b))) { Send(a, ra, "OnTriggerEnter", b); Send(b, rb, "OnTriggerEnter", a); }
                        continue;
                    }
                    // moving bodies are pushed out of a solid contact, by halves when both move
                    Vector3 n = Normal(a, b, out float depth);
                    float share = Dynamic(ra) && Dynamic(rb) ? 0.5f : 1f;
                    if (Dynamic(ra)) ra.position += n * depth * share;
                    if (Dynamic(rb)) rb.position -= n * depth * share;
                    if (share < 1f) Exchange(ra, rb, n);
                    else { Bounce(ra, n); Bounce(rb, -n); }
                    string msg = contacts.Contains((a, b)) ? "OnCollisionStay" : "OnCollisionEnter";
                    Send(a, ra, msg, Hit(b, rb));
                    Send(b, rb, msg, Hit(a, ra));
                }
            foreach ((Collider a, Collider b) in contacts)
                if (!now.Contains((a, b)) && Live(a) && Live(b))
                {
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (a.isTrigger || b.isTrigger) { Send(a, ra, "OnTriggerExit", b); Send(b, rb, "OnTriggerExit", a); }
                    else { Send(a, ra, "OnCollisionExit", Hit(b, rb)); Send(b, rb, "OnCollisionExit", Hit(a, ra)); }
                }
            contacts.Clear();
            contacts.UnionWith(now);
        }

        // a mesh may change under its collider without a move, so its box takes in everything
        static readonly Bounds Everywhere = new Bounds(Vector3.zero, new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity));

        // with room for rounding, so a pair whose boxes are apart can not overlap
        static bool Apart(Bounds a, Bounds b)
        {
            Vector3 d = a.center - b.center, e = a.extents + b.extents;
            return Math.Abs(d.x) > e.x + 0.01f || Math.Abs(d.y) > e.y + 0.01f || Math.Abs(d.z) > e.z + 0.01f;
        }

        // the way out of the other for the first collider, and how far it overlaps: from the other's closest point,
        // or, for a box or a centre inside the other, along the axis of least overlap
        static Vector3 Normal(Collider self, Collider other, out float depth)
        {
            Bounds s = self.WorldBounds, o = other.WorldBounds;
            if (self is SphereCollider sphere)
            {
                Vector3 c = s.center, p = other is SphereCollider ? o.center : Vector3.Max(o.min, Vector3.Min(o.max, c));
                float far = (c - p).magnitude;
                if (far > 0f)
                {
                    depth = sphere.WorldRadius + (other is SphereCollider os ? os.WorldRadius : 0f) - far;
                    return (c - p) / far;
                }
            }
            Vector3 d = s.center - o.center, e = s.extents + o.extents;
            int axis = 0;
            for (int i = 1; i < 3; i++)
                if (e[i] - Math.Abs(d[i]) < e[axis] - Math.Abs(d[axis])) axis = i;
            depth = e[axis] - Math.Abs(d[axis]);
            Vector3 n = Vector3.zero;
            n[axis] = d[axis] < 0f ? -1f : 1f;
            return n;
        }

        // a moving body heading into a static or kinematic one is reflected about the normal
        static void Bounce(Rigidbody r, Vector3 n)
        {
            if (!Dynamic(r)) return;
            float d = Vector3.Dot(r.velocity, n);
            if (d < 0f) r.velocity -= 2f * d * n;
        }

        // two moving bodies of equal mass heading into each other swap the parts of their velocities along the normal
        static void Exchange(Rigidbody ra, Rigidbody rb, Vector3 n)
        {
            float da = Vector3.Dot(ra.velocity, n), db = Vector3.Dot(rb.velocity, n);
            if (da >= db) return;
            ra.velocity += (db - da) * n;
            rb.velocity += (da - db) * n;
        }

        static Collision Hit(Collider c, Rigidbody r)
        {
            GameObject g = r is null ? c.gameObject : r.gameObject;
            return new Collision { collider = c, rigidbody = r, gameObject = g, transform = g.transform };
        }

        static void Send(Collider c, Rigidbody r, string message, object arg)
        {
            c.gameObject.SendMessage(message, arg);
            if (!(r is null) && r.gameObject != c.gameObject) r.gameObject.SendMessage(message, arg);
        }
    }
}
