/*
 * Trigger item that, after the base Init, gathers the transforms under ColliderNode and sets up
 * colliders for its type.
 */
using UnityEngine;
using System.Collections.Generic;

public class TriggerBase : ItemBase
{
    public TriggerBase()
    {

    }

    public override void Init()
    {
        base.Init();
        List<Transform> _mList = new List<Transform>();
        AddTransform(ref _mList, ColliderNode);
        InitBaseCollider(_mList, type);
    }
}
