// Stand-in for the Unity engine (UnityEngine): CharacterController, an upright box (radius and height around a centre)
// that Move carries axis by axis until it meets a solid collider of another object, stepping up low edges.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class CharacterController : Collider
    {
        const float StepOffset = 0.3f;
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;

        // Always upright: the box does not turn with the object; radius scales with the larger of x and z.
        internal override void WorldBox(out Vector3 min, out Vector3 max)
        {
            Vector3 s = transform.lossyScale, c = transform.TransformPoint(center);
            float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.z)), h = Mathf.Max(height * 0.5f, radius) * Mathf.Abs(s.y);
            Vector3 e = new Vector3(r, h, r);
            min = c - e; max = c + e;
        }

        public CollisionFlags Move(Vector3 motion)
        {
            if (!IsLive) { Debug.LogError("CharacterController.Move called on inactive controller"); return CollisionFlags.None; }
            List<Physics.Entry> solids = Physics.SolidsFor(this);
            WorldBox(out Vector3 min, out Vector3 max);
            Vector3 start = min;
            CollisionFlags flags = CollisionFlags.None;
            if (MoveAxis(solids, 1, motion.y, ref min, ref max, out _) != motion.y) flags |= motion.y < 0 ? CollisionFlags.Below : CollisionFlags.Above;
            foreach (int axis in new[] { 0, 2 })
            {
                float d = motion[axis], done = MoveAxis(solids, axis, d, ref min, ref max, out Physics.Entry blocker);
                if (done == d) continue;
                float rise = blocker.max.y - min.y;
                if (rise > 0 && rise <= StepOffset)
                {
                    Vector3 keepMin = min, keepMax = max;
                    if (MoveAxis(solids, 1, rise + Physics.Skin, ref min, ref max, out _) == rise + Physics.Skin)
                    {
                        float rest = d - done;
                        if (MoveAxis(solids, axis, rest, ref min, ref max, out _) == rest) continue;
                    }
                    min = keepMin; max = keepMax;
                }
                flags |= CollisionFlags.Sides;
            }
            transform.position += min - start;
            return flags;
        }

        // Moves the box by d on one axis, up to half a skin short of the nearest solid box ahead that it overlaps across the
        // other two axes (as Unity's skin width, it stays outside: a ray from its bottom still hits the ground).
        static float MoveAxis(List<Physics.Entry> solids, int axis, float d, ref Vector3 min, ref Vector3 max, out Physics.Entry blocker)
        {
            blocker = default(Physics.Entry);
            if (d == 0) return 0;
            float allowed = d;
            foreach (Physics.Entry o in solids)
            {
                if (!Physics.Overlaps(min, max, o.min, o.max, axis)) continue;
                if (d > 0 && o.min[axis] >= max[axis] - Physics.Skin && o.min[axis] - max[axis] < allowed) { allowed = Mathf.Max(0, o.min[axis] - max[axis] - Physics.Skin * 0.5f); blocker = o; }
                else if (d < 0 && o.max[axis] <= min[axis] + Physics.Skin && o.max[axis] - min[axis] > allowed) { allowed = Mathf.Min(0, o.max[axis] - min[axis] + Physics.Skin * 0.5f); blocker = o; }
            }
            min[axis] += allowed; max[axis] += allowed;
            return allowed;
        }
    }
}
