/*
 * Holds off closing super mode while a collider on the Ignore layer stays inside this trigger.
 * OnTriggerStay marks the overlap. Once pIsCloseSuper is set, CloseSuperFun runs on exit, or from
 * Update when no overlap is marked.
 */
using UnityEngine;

public class SuperDetectionTrigger : MonoBehaviour {
    private SEHCharacterLogic mCharacterLogic;

    private bool m_bIsTriggerStay;

    void OnEnable() {
        m_bIsTriggerStay = false;
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if(mCharacterLogic.pIsSuper && mCharacterLogic.pIsCloseSuper && !m_bIsTriggerStay) {
            mCharacterLogic.CloseSuperFun();
        }
	}


    /// <summary>
    /// Must be called before the first Update or trigger callback, because each of them reads
    /// mCharacterLogic.
    /// </summary>
    public void SetCharacterLogic(SEHCharacterLogic _logic) {
        mCharacterLogic = _logic;
    }

    void OnTriggerStay(Collider other) {
        if(mCharacterLogic.pIsSuper && other.gameObject.layer == (int) ELayers.Ignore) {
            m_bIsTriggerStay = true;
        }
    }

    void OnTriggerExit(Collider other) {
        if(other.gameObject.layer == (int) ELayers.Ignore && mCharacterLogic.pIsSuper) {
            if(mCharacterLogic.pIsCloseSuper) {
                mCharacterLogic.CloseSuperFun();
            } else {
                m_bIsTriggerStay = false;
            }
        }
    }
}
