/*
 * Rewinds the position and alpha tweens on this object each time it is enabled, so a reused object
 * replays them from their start values.
 */
using UnityEngine;
public class ResetTweenScript : MonoBehaviour
{
    private UGUI.Tween3DPosition tweenPos;
    private UGUI.Tween3DScale tweenScale;
    private UGUI.UITweenAlpha tweenAlpha;
    private void OnEnable()
    {
        if (tweenPos == null)
        {
           tweenPos = gameObject.GetComponent<UGUI.Tween3DPosition>();
        }
        if (tweenPos != null)
        {
            tweenPos.enabled = true;
            tweenPos.tweenFactor = 0;
            transform.localPosition = tweenPos.from;
        }       
        if (tweenAlpha == null)
        {
            tweenAlpha = gameObject.GetComponent<UGUI.UITweenAlpha>();
        }
        if (tweenAlpha != null)
        {
            tweenAlpha.enabled = true;
            tweenAlpha.tweenFactor = 0;
            // An Image is needed on the same object whenever an alpha tween is present. Its colour
            // becomes white at the tween's starting alpha.
            transform.GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, tweenAlpha.from);
        }        
    }
}
