/*
 * Hides the SelfAnimation child under the first child during Init and shows it only when StartAni
 * runs.
 */
using UnityEngine;

public class AniSelfAnimation : AniBase {

    Transform AniTf;

    static string AniTfName = "SelfAnimation";

    public override void Init()
    {
        base.Init();
        AniTf = transform.GetChild(0).Find(AniTfName);
        AniTf.gameObject.SetActive(false);
    }

    public override void StartAni()
    {
        base.StartAni();
        AniTf.gameObject.SetActive(true);
    }
}
