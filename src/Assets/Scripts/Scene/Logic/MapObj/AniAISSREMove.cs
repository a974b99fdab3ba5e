/*
 * Adds straight-line travel to the base behaviour. After SetDestination, each update moves toward
 * the point by Speed times deltaTime until it is exactly there, then stops moving.
 */
using UnityEngine;

// AI掉落的金币: 飞向目标点, 其余同 AniSelfSuckRotEffect
public class AniAISSREMove : AniSelfSuckRotEffect {

    private Vector3 mDestination;
    private bool m_bIsMove;

    public void SetDestination(Vector3 _pos)
    {
        mDestination = _pos;
        m_bIsMove = true;
    }

    public override void UpdateBehaviour(float deltaTime, Vector3 pos, int state, int section, Vector3 camPos)
    {
        base.UpdateBehaviour(deltaTime, pos, state, section, camPos);
        if (m_bIsMove)
        {
            transform.position = Vector3.MoveTowards(transform.position, mDestination, Speed * deltaTime);
            // MoveTowards never overshoots, so exact equality is reached; e.g. distance 1 with
            // step 0.4 arrives on the third update.
            m_bIsMove = transform.position != mDestination;
        }
    }
}
