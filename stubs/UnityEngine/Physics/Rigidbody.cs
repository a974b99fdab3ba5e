// Stand-in for the Unity engine (UnityEngine): Rigidbody. After each fixed step a body that is not kinematic falls
// with gravity (if it uses it), moves by its velocity and bounces off solid colliders (see Physics).
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;

        static Rigidbody() { Physics.Hook(); }
    }
}
