/*
 * Manages the puck table. Init registers this object as the instance and initializes every
 * ShotPlayer child found at that moment. Update then advances each active puck every frame using
 * the camera position, and does nothing while ShotCamera is missing. The class also holds the
 * selected puck and a skill counter that skill selection resets.
 */
using UnityEngine;
using System.Collections.Generic;

//冰球台: 驱动台上的冰球, 记录选中的冰球, 同类冰球相碰时消除
public class ShotSectionManager : MonoBehaviour
{
    private static ShotSectionManager mInstance;
    public static ShotSectionManager Instance
    {
        get
        {
            return mInstance;
        }
    }

    private List<ShotPlayer> ListShot;
    private Transform SelectShot;
    private int SingleSkill;

    public void Init()
    {
        // Instance stays null until Init runs, and Init must run before Update reaches the list.
        mInstance = this;
        SingleSkill = 0;
        ListShot = new List<ShotPlayer>(GetComponentsInChildren<ShotPlayer>());
        foreach (ShotPlayer item in ListShot)
        {
            item.Init();
        }
    }

    void Update()
    {
        if (ShotCamera.Instance == null)
        {
            return;
        }
        Vector3 camPos = ShotCamera.Instance.transform.position;
        foreach (ShotPlayer item in ListShot)
        {
            if (item.gameObject.activeSelf)
                item.UpdateSectionState(Time.deltaTime, Vector3.zero, 0, 0, camPos);
        }
    }

    public int GetSingleSkill()
    {
        return SingleSkill;
    }

    public void SetSelectSkillShot(Transform shot)
    {
        SelectShot = shot;
        SingleSkill = 0;
    }

    public void SetSelectShot(Transform shot)
    {
        SelectShot = shot;
    }

    public void ReleaseSelectShot()
    {
        SelectShot = null;
    }

    //同类冰球相碰: 两个都消除
    public void SameTypeBeHit_CleanUp(Transform shot1, Transform shot2)
    {
        // Both pucks are notified. Each Transform must carry a ShotPlayer for GetComponent to
        // find.
        shot1.GetComponent<ShotPlayer>().BeNotified();
        shot2.GetComponent<ShotPlayer>().BeNotified();
    }
}
