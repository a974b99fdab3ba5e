/*
 * Tween that rewrites a Text with a whole number counting from 'from' to 'to'. Begin sets it up
 * starting from the number currently shown.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UGUI
{
    /// <summary>
    /// 数字滚动: 文本从当前数字计到目标数字
    /// </summary>
    public class UITweenNumberCounter : UITweenerBase
    {
        public uint from;
        public uint to;

        public static UITweenNumberCounter Begin(GameObject go, float duration, uint to)
        {
            UITweenNumberCounter counter = go.GetComponent<UITweenNumberCounter>();
            if (counter == null)
            {
                counter = go.AddComponent<UITweenNumberCounter>();
            }
            // If the current text is not an unsigned integer, TryParse leaves from at 0.
            uint.TryParse(go.GetComponent<Text>().text, out counter.from);
            counter.to = to;
            counter.duration = duration;
            counter.ResetToBeginning();
            counter.enabled = true;
            return counter;
        }

        protected override void Sample(float factor)
        {
            // The math is done in double so a falling count does not wrap around; for example,
            // from 100 to 40 at factor 0.5 gives 100 + (-60) * 0.5 = 70.
            GetComponent<Text>().text = ((uint)System.Math.Round(from + ((double)to - from) * factor)).ToString();
        }
    }
}
