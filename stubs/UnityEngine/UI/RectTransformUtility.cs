// Stand-in for the Unity engine (UnityEngine): RectTransformUtility. With a camera, the screen point's ray (the
// camera's plain perspective model) meets the rect's plane; without one the canvas is the screen itself (its centre at
// the screen's centre, one unit a pixel), as a screen-space overlay canvas.

namespace UnityEngine
{
    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Vector3 world;
            if (cam != null)
            {
                Ray ray = cam.ScreenPointToRay(screenPoint);
                Vector3 normal = rect.rotation * Vector3.forward;
                float denom = Vector3.Dot(ray.direction, normal);
                if (Mathf.Abs(denom) < 1e-6f) return false;
                float t = Vector3.Dot(rect.position - ray.origin, normal) / denom;
                if (t < 0) return false;
                world = ray.GetPoint(t);
            }
            else
            {
                Transform canvas = rect.root;
                for (Transform t = rect; t != null; t = t.parent) if (t.GetComponent<Canvas>() != null) canvas = t;
                Vector3 offset = new Vector3(screenPoint.x - Screen.width * 0.5f, screenPoint.y - Screen.height * 0.5f, 0);
                world = canvas.TransformPoint(offset);
            }
            Vector3 local = rect.InverseTransformPoint(world);
            localPoint = new Vector2(local.x, local.y);
            return true;
        }
    }
}
