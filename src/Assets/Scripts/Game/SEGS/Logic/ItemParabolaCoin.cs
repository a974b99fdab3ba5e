/*
 * Each time it is enabled, spawns a half-circle of coin props around its position, sized by the
 * player's forward speed. OnEnable only sets a flag, and the next Update runs Init once. Init
 * computes the positions and starts a coroutine that adds one prop per frame.
 */
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using UnityEngine;
using UnityEngine.UI;

public class ItemParabolaCoin : MonoBehaviour 
{
    private bool m_bIsInit = false;
    private int mSpawnCount = 6;
    private float mfDistance = 10f;
    private float mfGravity = 28f;

    private List<Vector3> mSpawnItemPosList = new List<Vector3>();
    
    void OnEnable()
    { 
        m_bIsInit = true;
    }
 
    void Init()
    {
        SEHCharacter player = SEHCharacterManager.Instance.pPlayer;

        float fHeight;
        int i;

        Vector3 aVelocity = player.pCharacterLogic.pCurVelocity;
        // Height is z velocity times 50, set to 20 when not positive and capped at 33. A velocity
        // of 0.5 gives 25, which is passed on as 22 after the minus 3. Small positive values stay
        // as they are: 0.1 gives 5.
        fHeight = aVelocity.z * 50f;
        if (fHeight <= 0) fHeight = 20f;
        if (fHeight >= 33) fHeight = 33f;

        mSpawnItemPosList = ItemSpawnerHelper.GenerateGoldPositions(
                                ItemSpawnerHelper.AlignMode.HalfCircle,      //半圆
                                Vector3.zero,                  //起始点
                                mSpawnCount,                           //个数
                                20f,                           //角度
                                1f,                            //步距
                                fHeight - 3f,                    //纵向
                                mfGravity,                       //重力
                                Vector3.zero,                  //初速度
                                0                             //横向
                            );

        for (i = 0; i < mSpawnItemPosList.Count; i++)
        {
            // The helper returns positions relative to the origin, and this loop moves them to
            // this object's position.
            mSpawnItemPosList[i] += transform.position;
        }
        StartCoroutine(SpawnAction());
    }

    void Update()
    {
        //如果是池中的对象 则当它isActive为true时才会执行sawnAction
        if (m_bIsInit)
        {
            Init();
            m_bIsInit = false;
        }
    }

    IEnumerator SpawnAction()
    {
        for (int i = 0; i < mSpawnItemPosList.Count; i++)
        { 
            SceneSectionManager.Instance.AddProp("40039", "Prefabs/GameScene/Prop/ttm_prop_ybg", mSpawnItemPosList[i]);
            yield return new WaitForEndOfFrame();
        }        
    }
}
