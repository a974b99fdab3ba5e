/*
 * Spins the whole object about its local Y axis by SelfRotation degrees on each update, a fixed
 * step per call that ignores deltaTime.
 */
using UnityEngine;

public class AniSelfRot : AniBase {

    public float SelfRotation = 10;

    public override void Init()
    {
        base.Init();
        
    }

    public override void UpdateBehaviour(float deltaTime, Vector3 pos,int state,int section,Vector3 camPos)
    {
        base.UpdateBehaviour(deltaTime, pos, state,section, camPos);
        transform.Rotate(new Vector3(0, SelfRotation, 0));
    }
}
