/*
 * Handles the character that carries this trigger touching Water or Magma. If the parent object is
 * on the AIPlayer layer, DestoryAIPlayer runs; otherwise the player dies with the matching
 * EDieType.
 */
using UnityEngine;

public class WaterTrigger : MonoBehaviour {
    void OnTriggerEnter(Collider other) {
        if (SEHCharacterManager.Instance.pPlayer == null)
        {
            return;
        }

        // Both checks are skipped while the player has stopped behavior, even when the parent is
        // an AI.
        if (SEHCharacterManager.Instance.pPlayer.pCharacterLogic.IsStopBehavior())
        {
            return;
        }

        if (other.gameObject.layer == (int)ELayers.Water)
        {
            if (this.transform.parent.gameObject.layer == (int)ELayers.AIPlayer)
            {
                SEHCharacterManager.Instance.DestoryAIPlayer();
            }
            else
            {
                SEHCharacterManager.Instance.pPlayer.pCharacterLogic.Die(null,EDieType.Water, 1f);
            }
        }

        if (other.gameObject.layer == (int)ELayers.Magma)
        {
            if (this.transform.parent.gameObject.layer == (int)ELayers.AIPlayer)
            {
                SEHCharacterManager.Instance.DestoryAIPlayer();
            }
            else
            {
                SEHCharacterManager.Instance.pPlayer.pCharacterLogic.Die(null, EDieType.Magma,1f);
            }
        }
    }


}
