// Stand-in for the Unity engine (UnityEngine): BoxCollider, a box of a size around a centre in its object's space.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = size; }
    }
}
