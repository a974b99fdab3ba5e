/*
 * Steers the first AI player when a collider on the AIPlayer layer enters this trigger. Up jumps,
 * Down rolls, and L1/L2 or R1/R2 call one or two lateral moves to that side.
 */
using UnityEngine;

public class SEHItemPoint : MonoBehaviour {
	public EAiPointDir mEAiPointDir;

	void OnTriggerEnter(Collider other) {
		
		//层级和猫与老鼠 ai
		if (other.transform.gameObject.layer == (int)ELayers.AIPlayer && SEHCharacterManager.Instance.pLstAIPlayer.Count > 0) {
			SEHCharacterLogic tempAI = SEHCharacterManager.Instance.pLstAIPlayer[0].pCharacterLogic;
			switch(mEAiPointDir) {
			case EAiPointDir.Up:
				tempAI.CallJump ();
				break;
			case EAiPointDir.Down:
				tempAI.CallRoll();
				break;
			case EAiPointDir.L1:
				tempAI.CallLMove();
				break;
			case EAiPointDir.L2:
				tempAI.CallLMove();
				tempAI.CallLMove();
				break;
			case EAiPointDir.R1:
				tempAI.CallRMove();
				break;
			case EAiPointDir.R2:
				tempAI.CallRMove();
				tempAI.CallRMove();
				break;
			}
		}
	}
}
