/*
 * After the base car update, spins the EffectAnimation child found under the first child about its
 * local X axis by SelfRotation degrees.
 */
using UnityEngine;

public class AniScroll : AniCar
{

    protected const string EffectAnimation = "EffectAnimation";

    public float SelfRotation = 0;

    private Transform EffectAnimationTf;


    public override void Init()
    {
        base.Init();
        EffectAnimationTf = transform.GetChild(0).Find(EffectAnimation);
    }

    public override void UpdateBehaviour(float deltaTime, Vector3 pos,int state,int section,Vector3 camPos)
    {
        base.UpdateBehaviour(deltaTime, pos, state,section, camPos);
        // The turn is a fixed step per update call and is not scaled by deltaTime, so the spin
        // rate follows the update rate.
        EffectAnimationTf.Rotate(new Vector3(SelfRotation, 0, 0));
    }
}
