/*
 * When the player enters, collects the world positions of every child under RebornPoint in
 * goTf_PParent's first child and gives them to the player's logic as respawn points.
 */
using UnityEngine;
using System.Collections.Generic;

// 水面/岩浆前的触发: 把复活点(RebornPoint的子节点)交给玩家, 掉进去后复活在这里
public class WaterBaseCollider : BaseCollider
{
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == (int)ELayers.Player)
        {
            positon_list = new List<Vector3>();
            foreach (Transform point in goTf_PParent.GetChild(0).Find("RebornPoint"))
            {
                positon_list.Add(point.position);
            }
            SEHCharacterManager.Instance.pPlayer.pCharacterLogic.AddRebornList(positon_list);
        }
    }
}
