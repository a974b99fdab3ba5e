// Stand-in for the Unity engine (UnityEngine): Collider, the base of the colliders.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger;
    }
}
