/*
 * When the player touches an active coin, adds to the run's coin count, plays the scene and HUD
 * coin effects, then recycles the coin.
 */
using UnityEngine;

// 金币: 玩家吃到后计数(双倍金币时加倍), 吃金币特效, 回收
public class CoinBaseCollider : BaseCollider
{
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == (int)ELayers.Player && goTf_PParent.gameObject.activeSelf)
        {
            SEHCharacterLogic logic = SEHCharacterManager.Instance.pPlayer.pCharacterLogic;
            SceneSectionManager.Instance.pPickCoin += logic.pIsDoubleCoin ? 2 : 1;
            logic.EatCoinEff();
            RCUILogic.Instance.GameUICoinEffect();
            Recycle();
        }
    }
}
