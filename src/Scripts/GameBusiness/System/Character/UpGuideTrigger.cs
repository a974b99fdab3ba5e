/*
 * Until the guide is finished, a Player-layer entry calls IsReturnUpdate(true) on the player and
 * deactivates this trigger object, so it fires once.
 */
using UnityEngine;

public class UpGuideTrigger : MonoBehaviour {

    void OnTriggerEnter(Collider other) {
        if(SingletonNoMono<RCGuideManager>.Instance.IsFinishGuide()) {
            return;
        }
        if(other.transform.gameObject.layer == (int)ELayers.Player) {
            SEHCharacterManager.Instance.pPlayer.pCharacterLogic.IsReturnUpdate(true);
            this.gameObject.SetActive(false);
        }
    }
}
