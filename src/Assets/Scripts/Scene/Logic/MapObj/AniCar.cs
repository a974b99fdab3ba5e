/*
 * Drives along the heading that Init saved, at Speed, stepping a fixed 0.02 s per update whatever
 * the deltaTime.
 */
using UnityEngine;

// 车辆: 沿自身朝向行驶
public class AniCar : AniBase
{
    public float Speed = 20;

    public override void UpdateBehaviour(float deltaTime, Vector3 pos, int state, int section, Vector3 camPos)
    {
        base.UpdateBehaviour(deltaTime, pos, state, section, camPos);

        // If bit 8 of state is set the car holds still, e.g. state 256.
        if (((state >> 8) & 1) == 1)
        {
            return;
        }

        targetOffV3 = targetQuaternion * Vector3.forward * Speed;
        transform.position += targetOffV3 * FIXDEATTIME;
    }
}
