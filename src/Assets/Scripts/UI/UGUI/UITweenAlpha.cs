/*
 * Tween that fades only the alpha of the attached Graphic's color between from and to, leaving
 * red, green and blue unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UGUI
{
    /// <summary>
    /// UI透明度动画(Graphic的color.a)
    /// </summary>
    public class UITweenAlpha : UITweenerBase
    {
        public float from = 1f;
        public float to = 1f;

        protected override void Sample(float factor)
        {
            Graphic graphic = GetComponent<Graphic>();
            // Without a Graphic, each sample does nothing, but the tween still runs to the end.
            if (graphic != null)
            {
                Color color = graphic.color;
                color.a = Mathf.Lerp(from, to, factor);
                graphic.color = color;
            }
        }
    }
}
