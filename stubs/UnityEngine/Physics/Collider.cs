// Stand-in for the Unity engine (UnityEngine): Collider, the base of the colliders. Every collider is taken as a box in
// world space, axis-aligned (a rotated box counts as the box around it).
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger;

        static Collider() { Physics.Hook(); }

        // The box in the collider's own space (the base has none).
        internal virtual void LocalBox(out Vector3 center, out Vector3 size) { center = Vector3.zero; size = Vector3.zero; }

        // The world box: the corners of the local box through the transform, and the box around them.
        internal virtual void WorldBox(out Vector3 min, out Vector3 max)
        {
            LocalBox(out Vector3 c, out Vector3 s);
            Transform t = transform;
            Vector3 pos = t.position, scale = t.lossyScale;
            Quaternion rot = t.rotation;
            min = Vector3.positiveInfinity; max = Vector3.negativeInfinity;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = c + new Vector3((i & 1) == 0 ? -s.x : s.x, (i & 2) == 0 ? -s.y : s.y, (i & 4) == 0 ? -s.z : s.z) * 0.5f;
                Vector3 w = pos + rot * Vector3.Scale(scale, corner);
                min = Vector3.Min(min, w); max = Vector3.Max(max, w);
            }
        }

        // The Rigidbody or CharacterController that moves this collider: on its object or a parent.
        internal Component Body()
        {
            for (Transform t = transform; t != null; t = t.m_Parent)
                foreach (Component c in t.gameObject.m_Components)
                    if ((c is Rigidbody || c is CharacterController) && !c.m_Destroyed) return c;
            return null;
        }

        internal bool IsLive { get { return enabled && !m_Destroyed && m_GameObject != null && m_GameObject.m_InScene && m_GameObject.activeInHierarchy; } }
    }
}
