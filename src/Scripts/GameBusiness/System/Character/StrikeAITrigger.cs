/*
 * Starts a player-on-AI strike check when a collider on the AIPlayer layer enters this trigger,
 * then polls every frame until a grounded AI lines up on x with the grounded player. A match sets
 * the player to Fight and that AI to BeingBeaten with its run-away AI. It then locks the check
 * until a collider on the AIPlayer layer leaves, which clears both flags.
 */
using UnityEngine;

public class StrikeAITrigger : MonoBehaviour {

    /// <summary>
    /// 是否可以判定
    /// </summary>
    private bool m_bIsJudge;

    /// <summary>
    /// 是否关闭
    /// </summary>
    private bool m_bIsLock;

	// Update is called once per frame
	void Update () {
        if (!m_bIsJudge)
        {
            return;
        }

        if (m_bIsLock)
        {
            return;
        }

        if (SEHCharacterManager.Instance.pPlayer == null)
        {
            return;
        }

        SEHCharacterLogic pPlayerLogic = SEHCharacterManager.Instance.pPlayer.pCharacterLogic;

        // A stopped player ends the check for this visit, and the lock keeps it off until the exit
        // resets it.
        if (pPlayerLogic.IsStopBehavior())
        {
            m_bIsJudge = false;
            m_bIsLock = true;
            return;
        }

        foreach (SEHCharacter pAIPlayer in SEHCharacterManager.Instance.pLstAIPlayer)
        {
            if (pPlayerLogic.pIsGround && pAIPlayer.pCharacterLogic.pIsGround)
            {
                // Within 0.05 units on x counts as aligned. For example, player x 1.02 and AI x
                // 1.00 differ by 0.02, so the strike happens.
                if (Mathf.Abs(SEHCharacterManager.Instance.pPlayer.transform.position.x - pAIPlayer.transform.position.x) < 0.05f)
                {
                    pPlayerLogic.SetBehaviorStatus(ESEHCharacterMotion.Fight);
                    pAIPlayer.pCharacterLogic.SetBehaviorStatus(ESEHCharacterMotion.BeingBeaten);
                    ((SEHAIPlayer)pAIPlayer.pCharacterLogic).SetRunAwayAI();

                    m_bIsJudge = false;
                    m_bIsLock = true;

                    SEHAiManage.Instance.SetCoerceHitAIStatue(SEHAiManage.CoerceHitAIStatue.None);

                    // Only the first aligned AI is struck, and the lock stops any later check
                    // until the exit.
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 碰撞进入
    /// </summary>
    /// <param name="other"></param>
    void OnTriggerEnter(Collider other)
    {
        // AI进入碰撞区域
        if (other.gameObject.layer == (int)ELayers.AIPlayer)
        {
            m_bIsJudge = true;
        }
    }

    /// <summary>
    /// 离开碰撞区域
    /// </summary>
    /// <param name="other"></param>
    void OnTriggerExit(Collider other)
    {
        // AI离开碰撞区域
        if (other.gameObject.layer == (int)ELayers.AIPlayer)
        {
            m_bIsJudge = false;
            m_bIsLock = false;
        }
    }
}
