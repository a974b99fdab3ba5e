/*
 * Base class for track items. Each update measures how far ahead of the given position the item
 * lies on z. Once that distance is below PropStartDis, the item starts its AniBase animation and
 * from then on forwards every update to the animation and to UpdateState. Init must run first to
 * find the AniBase and arm the trigger.
 */
using UnityEngine;
using System.Collections.Generic;

// 道具基类: 由SectionLogic生成后Init, 每帧UpdateSectionState
public class ItemBase : MonoBehaviour
{
    protected const float ITEMTIME = 0.02f;

    public PropType type;
    // 碰撞体所在节点
    public string ColliderNode = string.Empty;
    // 玩家身边清场时是否回收
    public bool ClearOut = true;
    /// <summary>
    /// When false, updates never reach the animation or UpdateState, even after the trigger fires.
    /// </summary>
    public bool UseStepTime = true;
    // 距离玩家多近时开始动画
    public float PropStartDis = 100f;

    protected AniBase aniBase;
    protected float ZAXIS_OFF;
    protected bool PropStartTrigger;
    protected bool BeginMoveFlag;
    protected int PropSection;

    public virtual void Init()
    {
        aniBase = GetComponent<AniBase>();
        if (aniBase != null)
        {
            aniBase.Init();
        }
        PropStartTrigger = true;
        BeginMoveFlag = false;
    }

    public virtual void UpdateSectionState(float deltaTime, Vector3 pos, int state, int section, Vector3 camPos)
    {
        // Positive when the item is ahead of pos along z; an item already behind pos gives a
        // negative value and triggers too.
        ZAXIS_OFF = transform.position.z - pos.z;

        // Fires only once. Example: with PropStartDis 100, an item at z 250 and pos at z 160 gives
        // 90, which is below 100.
        if (PropStartTrigger && ZAXIS_OFF < PropStartDis)
        {
            PropStartTrigger = false;
            BeginMoveFlag = true;
            if (aniBase != null)
            {
                aniBase.StartAni();
            }
            PropSection = section;
        }

        if (UseStepTime && BeginMoveFlag)
        {
            if (aniBase != null)
            {
                aniBase.UpdateBehaviour(deltaTime, pos, state, section, camPos);
            }
            UpdateState(deltaTime, pos, state, section, camPos);
        }
    }

    protected virtual void UpdateState(float deltaTime, Vector3 pos, int state, int section, Vector3 camPos)
    {
    }

    protected void AddTransform(ref List<Transform> list, string path)
    {
        // Missing paths are skipped without adding anything.
        Transform tf = transform.Find(path);
        if (tf != null)
        {
            list.Add(tf);
        }
    }

    // 初始化节点下的所有碰撞体, 基础数据取自编辑器数据BaseData
    protected void InitBaseCollider(List<Transform> list, PropType pType)
    {
        int baseData = 0;
        BaseBase bBase = GetComponent<BaseBase>();
        if (bBase != null)
        {
            // Empty or non-numeric BaseData leaves baseData at 0.
            int.TryParse(bBase.BaseData, out baseData);
        }
        foreach (Transform tf in list)
        {
            // Passing true also initializes colliders on inactive children.
            foreach (BaseCollider bc in tf.GetComponentsInChildren<BaseCollider>(true))
            {
                bc.Init(pType, 0, baseData);
            }
        }
    }
}
