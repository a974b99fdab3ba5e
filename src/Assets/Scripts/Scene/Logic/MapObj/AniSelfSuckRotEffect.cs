/*
 * Combines the suck behaviour with a first child spinning about Y and, when UseSpeed is set, a
 * forward drift along targetQuaternion. CalOffset adds up every drift step, so the drift can be
 * capped by TheMoveDis.
 */
using UnityEngine;

public class AniSelfSuckRotEffect : AniSelfSuck {

    private const string colliderPath = "Collider";

    public float SelfRotation = 10;

    public float Speed = 20;
    private Transform NodeTf;
    public bool UseSpeed;
    float calutimer = 0;
    private Vector3 CalOffset = Vector3.zero;
    public float TheMoveDis = 500;
    bool UnOpposite = false;

    public override void Init()
    {
        base.Init();
        NodeTf = transform.GetChild(0);
        CalOffset = Vector3.zero;

        // Only an object placed with a local Y angle of exactly 0 gets the TheMoveDis cap on its Z
        // travel.
        if (transform.localEulerAngles.y == 0)
        {
            UnOpposite = true;
        }

    }

    /// <summary>
    /// Replaces Speed outright; the base ResetBaseData is not called here.
    /// </summary>
    public override void ResetBaseData(int speed = 0)
    {
        Speed = speed;
    }

    public override void StartAni()
    {
        base.StartAni();

    }

    public override void UpdateBehaviour(float deltaTime,Vector3 pos, int state,int section, Vector3 camPos)
    {
        base.UpdateBehaviour(deltaTime, pos, state,section, camPos);
        NodeTf.Rotate(new Vector3(0, SelfRotation, 0));

        if (UseSpeed)
        {
            if (UnOpposite)
            {
                if (CalOffset.z > TheMoveDis)
                {
                    return;
                }
            }

            // Bit 8 of state pauses the drift for that call; for example, state 256 skips it.
            if (((state >> 8) & 1) == 1)
            {
                return;
            }

            if (UseSpeedCoefficient)
            {
                targetOffV3 = targetQuaternion * Vector3.forward * Speed * SEHCharacterManager.Instance.pPlayer.pCharacterLogic.GetSpeedCoefficient();
            }
            else
            {
                targetOffV3 = targetQuaternion * Vector3.forward * Speed;
            }

            // A Lerp from zero with t = FIXDEATTIME is targetOffV3 scaled by that step, clamped to
            // at most the full vector. That step is added to both CalOffset and the position.
            Vector3 addV3 = Vector3.Lerp(Vector3.zero, targetOffV3, FIXDEATTIME);
            CalOffset += addV3;
            transform.position += addV3;
        }
    }
}
