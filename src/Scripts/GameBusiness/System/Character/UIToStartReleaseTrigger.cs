/*
 * The first Player-layer entry after each enable calls DeleteAllUIPanel, and mIsUse blocks repeats
 * until OnEnable resets it.
 */
using UnityEngine;

public class UIToStartReleaseTrigger : MonoBehaviour {
    private bool mIsUse;

    private void OnEnable() {
        mIsUse = false;
    }
	
	void OnTriggerEnter(Collider other) {
        if(mIsUse) {
            return;
        }
        if(other.gameObject.layer == (int)ELayers.Player) {
            mIsUse = true;
            SingletonNoMono<RCUILogic>.Instance.DeleteAllUIPanel();
        }
	}
}
