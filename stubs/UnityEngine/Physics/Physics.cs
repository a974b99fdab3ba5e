// Stand-in for the Unity engine (UnityEngine): Physics queries (rays, spheres) against the colliders' world boxes, the
// layer collision matrix, and the step run after each fixed step: bodies move and bounce, triggers report
// OnTriggerEnter/Stay/Exit and bodies that hit a solid collider OnCollisionEnter.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        // The body's transform when the collider belongs to a Rigidbody, else the collider's own (as Unity).
        public Transform transform { get { Rigidbody rb = collider == null ? null : collider.Body() as Rigidbody; return rb != null ? rb.transform : collider?.transform; } }
    }

    /// <summary>
    /// Holds only the other collider. Unity's Collision also gives contact points, impulse and
    /// relative velocity.
    /// </summary>
    public class Collision
    {
        public Collider collider { get; internal set; }
        public Transform transform { get { Rigidbody rb = collider.Body() as Rigidbody; return rb != null ? rb.transform : collider.transform; } }
        public GameObject gameObject { get { return transform.gameObject; } }
    }

    public static class Physics
    {
        internal const float Skin = 1e-4f;
        const int DefaultRaycastLayers = ~(1 << 2);
        /// <summary>
        /// Gravity is fixed at Unity's default value. Unity lets Physics.gravity be changed, and
        /// this stub offers no way to do that.
        /// </summary>
        static readonly Vector3 s_Gravity = new Vector3(0, -9.81f, 0);
        static readonly bool[,] s_Ignore = new bool[32, 32];
        static bool s_Hooked;
        static Dictionary<long, KeyValuePair<Collider, Collider>> s_Triggers = new Dictionary<long, KeyValuePair<Collider, Collider>>();
        static HashSet<long> s_Contacts = new HashSet<long>();

        internal struct Entry { public Collider c; public Component body; public Vector3 min, max; }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) { s_Ignore[layer1, layer2] = s_Ignore[layer2, layer1] = ignore; }
        internal static void ResetLayers() { System.Array.Clear(s_Ignore, 0, s_Ignore.Length); }
        internal static bool LayersCollide(int a, int b) { return !s_Ignore[a & 31, b & 31]; }

        // ---- queries (triggers are hit too, as Unity's default) ----
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            bool found = false;
            foreach (Entry e in Gather())
                if ((layerMask & (1 << e.c.gameObject.layer)) != 0 && Cast(ray, e, maxDistance, out RaycastHit h) && (!found || h.distance < hitInfo.distance)) { hitInfo = h; found = true; }
            return found;
        }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
        {
            var ray = new Ray(origin, direction);
            var hits = new List<RaycastHit>();
            foreach (Entry e in Gather())
                if ((DefaultRaycastLayers & (1 << e.c.gameObject.layer)) != 0 && Cast(ray, e, maxDistance, out RaycastHit h)) hits.Add(h);
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }
        /// <summary>
        /// The sphere is tested against each collider's axis-aligned world box, so it can catch
        /// colliders whose real shape lies outside the sphere. Unity tests the actual shape.
        /// </summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            var l = new List<Collider>();
            foreach (Entry e in Gather())
            {
                if ((layerMask & (1 << e.c.gameObject.layer)) == 0) continue;
                Vector3 closest = Vector3.Min(Vector3.Max(position, e.min), e.max);
                if ((closest - position).sqrMagnitude <= radius * radius) l.Add(e.c);
            }
            return l.ToArray();
        }

        // A ray against a box (slabs); a ray that starts inside the box does not hit it, as in Unity.
        static bool Cast(Ray ray, Entry e, float maxDistance, out RaycastHit hit)
        {
            // The hit is taken on the world box, so the normal always points along one box axis.
            // Unity hits the collider's real shape and reports its surface normal.
            hit = default(RaycastHit);
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i];
                if (Mathf.Abs(d) < 1e-9f) { if (o < e.min[i] || o > e.max[i]) return false; continue; }
                float t1 = (e.min[i] - o) / d, t2 = (e.max[i] - o) / d;
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                if (t1 > near) { near = t1; axis = i; }
                far = Mathf.Min(far, t2);
            }
            if (axis < 0 || near > far || near < 0 || near > maxDistance) return false;
            Vector3 n = Vector3.zero;
            n[axis] = ray.direction[axis] > 0 ? -1 : 1;
            hit = new RaycastHit { collider = e.c, point = ray.GetPoint(near), normal = n, distance = near };
            return true;
        }

        // ---- the colliders of the scene ----
        static List<Entry> Gather() { return Gather(null); }
        static List<Entry> Gather(List<Rigidbody> bodies)
        {
            var l = new List<Entry>();
            foreach (GameObject go in EngineLoop.SceneObjects())
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components)
                {
                    if (c is Collider col && col.enabled && !col.m_Destroyed) l.Add(Make(col));
                    else if (bodies != null && c is Rigidbody rb && !rb.m_Destroyed) bodies.Add(rb);
                }
            }
            return l;
        }
        static Entry Make(Collider c)
        {
            var e = new Entry { c = c, body = c.Body() };
            c.WorldBox(out e.min, out e.max);
            return e;
        }

        // Solid colliders a controller can stand on or run into: not its own, not triggers, in layers that collide with it.
        internal static List<Entry> SolidsFor(CharacterController cc)
        {
            var l = new List<Entry>();
            foreach (Entry e in Gather())
                if (!e.c.isTrigger && e.body != cc && !e.c.transform.IsChildOf(cc.transform) && LayersCollide(cc.gameObject.layer, e.c.gameObject.layer)) l.Add(e);
            return l;
        }

        // Whether two boxes overlap (by more than the skin) on every axis but skipAxis (-1: on all three).
        internal static bool Overlaps(Vector3 aMin, Vector3 aMax, Vector3 bMin, Vector3 bMax, int skipAxis = -1)
        {
            for (int i = 0; i < 3; i++)
                if (i != skipAxis && (aMin[i] >= bMax[i] - Skin || bMin[i] >= aMax[i] - Skin)) return false;
            return true;
        }

        // ---- the step after each fixed step ----
        internal static void Hook()
        {
            if (s_Hooked) return;
            s_Hooked = true;
            EngineLoop.FixedStepDone += Step;
        }

        static void Step()
        {
            var bodies = new List<Rigidbody>();
            List<Entry> entries = Gather(bodies);
            if (bodies.Count > 0)
            {
                MoveBodies(bodies);
                entries = Gather();
            }
            else s_Contacts.Clear();
            Triggers(entries);
        }

        static void MoveBodies(List<Rigidbody> bodies)
        {
            float dt = Time.fixedDeltaTime;
            var moving = new List<Rigidbody>();
            foreach (Rigidbody rb in bodies)
            {
                if (rb.isKinematic) continue;
                // Bodies gain only gravity and move by their velocity. Mass, drag and rotation
                // play no part, unlike with Unity's Rigidbody.
                if (rb.useGravity) rb.velocity += s_Gravity * dt;
                rb.transform.position += rb.velocity * dt;
                moving.Add(rb);
            }
            if (moving.Count == 0) { s_Contacts.Clear(); return; }
            List<Entry> entries = Gather();
            var contacts = new HashSet<long>();
            var hits = new List<KeyValuePair<Collision, Collision>>();
            foreach (Rigidbody rb in moving)
            {
                foreach (Entry mine in entries)
                {
                    if (mine.body != rb || mine.c.isTrigger) continue;
                    foreach (Entry other in entries)
                    {
                        if (other.body == rb || other.c.isTrigger || !LayersCollide(mine.c.gameObject.layer, other.c.gameObject.layer)) continue;
                        Rigidbody otherRb = other.body as Rigidbody;
                        bool otherMoves = otherRb != null && moving.Contains(otherRb);
                        long key = Key(mine.c, other.c);
                        if (otherMoves && contacts.Contains(key)) continue;
                        mine.c.WorldBox(out Vector3 aMin, out Vector3 aMax);
                        other.c.WorldBox(out Vector3 bMin, out Vector3 bMax);
                        if (!Overlaps(aMin, aMax, bMin, bMax)) continue;
                        contacts.Add(key);
                        PushApart(rb, otherMoves ? otherRb : null, aMin, aMax, bMin, bMax);
                        // OnCollisionEnter is the only collision message ever sent, and only for a
                        // pair that was not touching the step before. Unity also sends
                        // OnCollisionStay and OnCollisionExit.
                        if (!s_Contacts.Contains(key))
                            hits.Add(new KeyValuePair<Collision, Collision>(new Collision { collider = other.c }, new Collision { collider = mine.c }));
                    }
                }
            }
            s_Contacts = contacts;
            foreach (var h in hits)
            {
                Send(h.Value.collider, "OnCollisionEnter", h.Key);
                Send(h.Key.collider, "OnCollisionEnter", h.Value);
            }
        }

        // Pushes a body out along the axis of least penetration and reflects its velocity on that axis; two moving
        // bodies share the push and exchange their velocities on that axis.
        static void PushApart(Rigidbody a, Rigidbody b, Vector3 aMin, Vector3 aMax, Vector3 bMin, Vector3 bMax)
        {
            int axis = 0;
            float depth = float.MaxValue, sign = 1;
            for (int i = 0; i < 3; i++)
            {
                float up = bMax[i] - aMin[i], down = aMax[i] - bMin[i];
                if (up < depth) { depth = up; axis = i; sign = 1; }
                if (down < depth) { depth = down; axis = i; sign = -1; }
            }
            Vector3 push = Vector3.zero;
            push[axis] = sign * depth;
            Vector3 va = a.velocity;
            if (b == null)
            {
                a.transform.position += push;
                // The velocity on that axis is reversed in full, a perfectly elastic bounce. In
                // Unity, the default material's zero bounciness would stop the body on that axis
                // instead.
                if (va[axis] * sign < 0) { va[axis] = -va[axis]; a.velocity = va; }
                return;
            }
            a.transform.position += push * 0.5f;
            b.transform.position -= push * 0.5f;
            Vector3 vb = b.velocity;
            if ((va[axis] - vb[axis]) * sign < 0)
            {
                float t = va[axis]; va[axis] = vb[axis]; vb[axis] = t;
                a.velocity = va; b.velocity = vb;
            }
        }

        // Pairs of a trigger and another collider, one of them moved by a body, in layers that collide.
        static void Triggers(List<Entry> entries)
        {
            var now = new Dictionary<long, KeyValuePair<Collider, Collider>>();
            foreach (Entry m in entries)
            {
                if (m.body == null) continue;
                foreach (Entry o in entries)
                {
                    if (o.c == m.c || !(m.c.isTrigger || o.c.isTrigger) || (o.body != null && o.body == m.body)) continue;
                    long key = Key(m.c, o.c);
                    if (now.ContainsKey(key) || !LayersCollide(m.c.gameObject.layer, o.c.gameObject.layer) || !Overlaps(m.min, m.max, o.min, o.max)) continue;
                    now[key] = new KeyValuePair<Collider, Collider>(m.c, o.c);
                }
            }
            Dictionary<long, KeyValuePair<Collider, Collider>> before = s_Triggers;
            s_Triggers = now;
            foreach (var p in now)
            {
                string message = before.ContainsKey(p.Key) ? "OnTriggerStay" : "OnTriggerEnter";
                Send(p.Value.Key, message, p.Value.Value);
                Send(p.Value.Value, message, p.Value.Key);
            }
            foreach (var p in before)
            {
                if (now.ContainsKey(p.Key)) continue;
                Send(p.Value.Key, "OnTriggerExit", p.Value.Value);
                Send(p.Value.Value, "OnTriggerExit", p.Value.Key);
            }
        }

        static long Key(Collider a, Collider b)
        {
            int x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? ((long)x << 32) | (uint)y : ((long)y << 32) | (uint)x;
        }

        // To the scripts on the collider's object and on its Rigidbody's object (disabled ones too, as in Unity).
        static void Send(Collider to, string message, object arg)
        {
            if (Object.IsNull(to)) return;
            GameObject go = to.gameObject;
            Rigidbody rb = to.Body() as Rigidbody;
            foreach (GameObject target in rb != null && rb.gameObject != go ? new[] { go, rb.gameObject } : new[] { go })
            {
                if (target.m_Destroyed || !target.activeInHierarchy) continue;
                foreach (Component c in target.m_Components.ToArray())
                    if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed) mb.SendMessageInternal(message, arg);
            }
        }
    }
}
