/*
 * When a collider on the Ignore layer enters this trigger while a player exists and is not dead,
 * the player gets CallRMove and Faint. pSideImpact then rises by one and a HitObstacle collision
 * is reported.
 */
using UnityEngine;

public class LeftSideTrigger : MonoBehaviour {
    void OnTriggerEnter(Collider other) {
        if(SEHCharacterManager.Instance.pPlayer == null) {
            return;
        }

        if(other.gameObject.layer == (int) ELayers.Ignore && !SEHCharacterManager.Instance.pPlayer.pCharacterLogic.IsPlayerDie()) {
            SEHCharacterManager.Instance.pPlayer.pCharacterLogic.CallRMove();
            SEHCharacterManager.Instance.pPlayer.pCharacterLogic.Faint();

            ++SceneSectionManager.Instance.pSideImpact;
            TaskCalManager.Instance.Collision(TaskCalType.HitObstacle);
        }
    }
}
