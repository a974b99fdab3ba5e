/*
 * Each frame, keeps this object under target (the player when target is unset) by casting a ray
 * straight down. The object is placed just above the highest ground, obstacle or magma surface
 * found below.
 */
using System.Collections.Generic;
using UnityEngine;

public class SEHShadow : MonoBehaviour
{
    public GameObject target;
    private Vector3 initPos;

    void Start()
    {
 
    }

    void Update()
    {
        if (target == null)
        {
            target = SEHCharacterManager.Instance.pPlayer.gameObject;
        }
        
        Vector3 pos = target.transform.position;
        RaycastHit[] rayHits = Physics.RaycastAll(target.transform.position,Vector3.down, float.MaxValue);
        List<float> rayClickVirticalDis = new List<float>();
        for (int i = 0; i < rayHits.Length; i++)
        {
            //点击到Road层(道路层) Magma1层(第一个碰撞块层) Magma2层(第二个碰撞块层)
            if (rayHits[i].transform.gameObject.layer == (int)ELayerMask.Ground || rayHits[i].transform.gameObject.layer == (int)ELayerMask.Obstacle || rayHits[i].transform.gameObject.layer == (int)ELayers.Magma)
            {
                rayClickVirticalDis.Add(rayHits[i].point.y);
            }
        }
        
        int index = 0;
        float minDistance = 0;
        // The smallest value of pos.y minus the hit height marks the hit nearest below the target.
        // Hits at 0 and 2 under a target at 3 give distances 3 and 1, so the hit at 2 is chosen.
        for (int i = 0; i < rayClickVirticalDis.Count; i++)
        {
            float dis = pos.y - rayClickVirticalDis[i];
            if (i == 0)
            {
                index = 0;
                minDistance = dis;
            }
            else
            {
                if (dis < minDistance)
                {
                    index = i;
                    minDistance = dis;
                }
            }
        }
        if (rayClickVirticalDis.Count > 0)
        {
            // The 0.08 lift sets it slightly above the surface. With no qualifying hit, it is
            // moved to y -1000.
            pos.y = rayClickVirticalDis[index]+0.08f;
        }
        else
        {
            pos.y = -1000f;
        }        
        this.transform.position = pos;
    }
}
