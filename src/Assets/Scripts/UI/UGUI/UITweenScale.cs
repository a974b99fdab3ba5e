/*
 * Tween that lerps localScale between from and to. Both default to one, so an unconfigured tween
 * leaves the scale unchanged.
 */
using UnityEngine;

namespace UGUI
{
    /// <summary>
    /// UI缩放动画
    /// </summary>
    public class UITweenScale : UITweenerBase
    {
        public Vector3 from = Vector3.one;
        public Vector3 to = Vector3.one;

        protected override void Sample(float factor)
        {
            transform.localScale = Vector3.Lerp(from, to, factor);
        }
    }
}
