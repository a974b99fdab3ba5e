/*
 * When the player enters, passes this object's TypeData to SceneSectionManager, then recycles the
 * object.
 */
using UnityEngine;

// 随机道具: 吃到后记入SceneSectionManager的随机道具组, 凑齐后双面墙开启奖励关
public class RandomPropBaseCollider : BaseCollider
{
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == (int)ELayers.Player)
        {
            SceneSectionManager.Instance.RandomPropFunc(TypeData);
            Recycle();
        }
    }
}
