/*
 * A trigger prop that acts on the first listed AI player when something on the AI layer enters it.
 * PointCoin spawns a prop above that AI and sends it toward this trigger. The other handled types
 * make the AI jump, roll, or move left or right once or twice. The prop is recycled on each
 * AI-layer entry, even when no AI is listed or the type is unhandled.
 */
using UnityEngine;

public class AIBaseCollider : BaseCollider
{
    void OnTriggerEnter(Collider other)
    {
        if (other.transform.gameObject.layer == (int)ELayers.AIPlayer)
        {
            // AI进行操作之前只存在一个AI
            // 玩家吃到金币吸引到AI处
            if (SEHCharacterManager.Instance.pLstAIPlayer.Count > 0)
            {
                // Only entry 0 is used, and its logic is cast to SEHAIPlayer, so that entry's
                // character logic must be of that type.
                SEHAIPlayer ai = (SEHAIPlayer)SEHCharacterManager.Instance.pLstAIPlayer[0].pCharacterLogic;
                switch (type)
                {
                    case PropType.PointCoin:

                        // Spawns 1 unit above the AI; a null result or a missing AniAISSREMove
                        // skips the move.
                        Transform pointTf = SceneSectionManager.Instance.AddProp("40127", "Prefabs/GameScene/Prop/ttm_prop_ybg2", SEHCharacterManager.Instance.pLstAIPlayer[0].transform.position + new Vector3(0, 1, 0));
                        if (pointTf != null)
                        {
                            AniAISSREMove mAniMove = pointTf.gameObject.GetComponent<AniAISSREMove>();
                            if (mAniMove != null)
                            {
                                mAniMove.SetDestination(transform.position);
                            }
                        }
                        break;

                    // AI上下左右移动3个作用
                    case PropType.AIUp:
                        ai.CallJump();
                        break;

                    case PropType.AIDown:
                        ai.CallRoll();
                        break;

                    case PropType.AIL1:
                        ai.CallLMove();
                        break;

                    // The 2 variants call the move twice; for example, AIL2 gives two left moves.
                    case PropType.AIL2:
                        ai.CallLMove();
                        ai.CallLMove();
                        break;

                    case PropType.AIR1:
                        ai.CallRMove();
                        break;

                    case PropType.AIR2:
                        ai.CallRMove();
                        ai.CallRMove();
                        break;
                }

            }
            Recycle();
        }
    }
}
