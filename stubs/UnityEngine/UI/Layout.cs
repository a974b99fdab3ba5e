// Stand-in for the Unity engine (UnityEngine.UI): layout components keep their settings; children are not arranged.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class RectOffset
    {
        public int top;
        public RectOffset() { }
    }
}

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding = new RectOffset();
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing;
    }

    public class LayoutElement : UIBehaviour
    {
        public float preferredHeight = -1;
    }

    public class RectMask2D : UIBehaviour { }
}
