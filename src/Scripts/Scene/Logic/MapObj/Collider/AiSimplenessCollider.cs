/*
 * When the player enters this trigger, tells the AiSimplenessLogic two parents up to switch to
 * Die. It also shakes the camera, starts a UI effect and plays a sound.
 */
using UnityEngine;

public class AiSimplenessCollider : MonoBehaviour
{
    private AiSimplenessLogic mAiSimplenessLogic;

    void OnTriggerEnter(Collider other)
    {
        if (other.transform.gameObject.layer == (int)ELayers.Player)
        {
            // The logic is looked up on the first hit and cached; if it is missing, nothing
            // happens and the lookup repeats on the next hit.
            if (mAiSimplenessLogic == null)
            {
                mAiSimplenessLogic = transform.parent.parent.GetComponent<AiSimplenessLogic>();
            }

            if (mAiSimplenessLogic != null)
            {
                mAiSimplenessLogic.SetMonsterBehaviour(MonsterBehaviour.Die);
                SEHCameraManage.Instance.StarCameraShake(CameraShakeType.SpeedUp);
                RCUILogic.Instance.DLSpaceHitAI();          // 特效
                SEHAudioManager.Instance.PlayAudio("flying", false, true, AudioType.Sound);   // 眩晕
            }
        }
    }
}
