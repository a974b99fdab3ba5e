/*
 * Tween that moves a RectTransform's anchoredPosition between from and to; the z of both vectors
 * is dropped when the value is assigned to the 2D anchoredPosition.
 */
using UnityEngine;

namespace UGUI
{
    /// <summary>
    /// UI位置动画(RectTransform.anchoredPosition)
    /// </summary>
    public class UITweenPosition : UITweenerBase
    {
        public Vector3 from;
        public Vector3 to;

        protected override void Sample(float factor)
        {
            ((RectTransform)transform).anchoredPosition = Vector3.Lerp(from, to, factor);
        }
    }
}
