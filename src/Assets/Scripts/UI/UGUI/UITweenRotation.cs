/*
 * Tween that lerps localEulerAngles component by component, so 350 to 10 turns the long way
 * through 180 degrees.
 */
using UnityEngine;

namespace UGUI
{
    /// <summary>
    /// UI旋转动画(欧拉角)
    /// </summary>
    public class UITweenRotation : UITweenerBase
    {
        public Vector3 from;
        public Vector3 to;

        protected override void Sample(float factor)
        {
            transform.localEulerAngles = Vector3.Lerp(from, to, factor);
        }
    }
}
