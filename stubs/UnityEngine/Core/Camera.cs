// Stand-in for the Unity engine (UnityEngine): Camera keeps its settings and maps screen and world points with a plain
// perspective (or orthographic) model of its transform; it draws nothing.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public RenderTexture targetTexture;

        // Half the view's height at distance 1 (perspective) or in world units (orthographic).
        float HalfHeight(float z) { return orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }
        Vector3 ToLocal(Vector3 screen, float z)
        {
            float h = Screen.height * 0.5f, half = HalfHeight(z);
            return new Vector3((screen.x - Screen.width * 0.5f) / h * half, (screen.y - h) / h * half, z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = orthographic ? ScreenToWorldPoint(new Vector3(position.x, position.y, 0)) : transform.position;
            Vector3 dir = orthographic ? transform.forward : transform.rotation * ToLocal(position, 1f);
            return new Ray(origin, dir);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return transform.position + transform.rotation * ToLocal(position, position.z); }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = Screen.height * 0.5f, half = HalfHeight(local.z);
            if (half == 0) return new Vector3(Screen.width * 0.5f, h, local.z);
            return new Vector3(Screen.width * 0.5f + local.x / half * h, h + local.y / half * h, local.z);
        }
    }
}
