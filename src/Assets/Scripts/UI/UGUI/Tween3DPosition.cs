/*
 * Tween that moves the transform's localPosition in a straight line from 'from' to 'to' as the
 * base class advances the factor from 0 to 1.
 */
using UnityEngine;

namespace UGUI
{
    /// <summary>
    /// 3D位置动画(localPosition)
    /// </summary>
    public class Tween3DPosition : UITweenerBase
    {
        public Vector3 from;
        public Vector3 to;

        protected override void Sample(float factor)
        {
            transform.localPosition = Vector3.Lerp(from, to, factor);
        }
    }
}
