/*
 * An aim line made from the first child, so Init must run before the other calls. The child is
 * scaled on z to the strength and moved forward by half of it, placed at pos and turned by the yaw
 * angle.
 */
using UnityEngine;

//瞄准线: 从冰球伸向发射方向, 长度即力度
public class AniLineRenderCustom : MonoBehaviour {

    private Transform LineTf;

    public void Init()
    {
        LineTf = transform.GetChild(0);
        SetLineStrengthInit();
    }

    public void SetLineStrengthInit()
    {
        LineTf.localPosition = Vector3.zero;
        // Zero z scale collapses the line to nothing at rest.
        LineTf.localScale = new Vector3(1, 1, 0);
    }

    public void SetAngleShapeStrength(float angle, float strength, Vector3 pos)
    {
        transform.position = pos;
        transform.eulerAngles = new Vector3(0, angle, 0);
        // E.g. strength 4 centres the child at z 2 with z scale 4.
        LineTf.localPosition = new Vector3(0, 0, strength / 2);
        LineTf.localScale = new Vector3(1, 1, strength);
    }
}
