/*
 * Handles a monster command. On Die it triggers the player's hit effect and hides this object; any
 * other value does nothing.
 */
using UnityEngine;

// 路上的简单怪物: 被玩家撞到就死掉消失(未激活的道具由路段回收)
public class AiSimplenessLogic : MonoBehaviour
{
    public void SetMonsterBehaviour(MonsterBehaviour _behaviour)
    {
        switch (_behaviour)
        {
            case MonsterBehaviour.Die:
                SEHCharacterManager.Instance.pPlayer.pCharacterLogic.HitAiSimplenessEff();
                gameObject.SetActive(false);
                break;
        }
    }
}
