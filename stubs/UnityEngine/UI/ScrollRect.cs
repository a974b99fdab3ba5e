// Stand-in for the Unity engine (UnityEngine.UI): ScrollRect. Setting the vertical position moves the content (its top
// at the view's top for 1, its bottom at the view's bottom for 0) and reports the change; there is no dragging.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        public RectTransform content;
        [System.NonSerialized] public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        float m_Vertical = 1f;

        public float verticalNormalizedPosition
        {
            get { return m_Vertical; }
            set
            {
                value = Mathf.Clamp01(value);
                if (content != null)
                {
                    float hidden = Mathf.Max(0, content.sizeDelta.y - ((RectTransform)transform).sizeDelta.y);
                    content.anchoredPosition = new Vector2(content.anchoredPosition.x, (1 - value) * hidden);
                }
                if (value == m_Vertical) return;
                m_Vertical = value;
                onValueChanged.Invoke(new Vector2(0, value));
            }
        }
    }
}
