/*
 * Trigger item whose single collider, at Collider/Collider under the first child, is initialised
 * with one value picked at random from BaseDataList.
 */
using UnityEngine;
using System.Collections.Generic;

public class TriggerNBase : ItemBase
{
    private const string colliderPath = "Collider/Collider";

    protected BaseCollider baseCollidersingle;
    public string BaseDataList = string.Empty;

    public TriggerNBase()
    {
    }

    public override void Init()
    {
        base.Init();
        baseCollidersingle = (BaseCollider)this.transform.GetChild(0).Find(colliderPath).GetComponent(typeof(BaseCollider));
        if (baseCollidersingle != null)
        {
            // BaseDataList holds '*'-separated integers, so "3*7*9" gives a one-in-three pick. An
            // empty string splits into one empty entry, which int.Parse rejects.
            List<string> _mList = new List<string>(BaseDataList.Split('*'));
            baseCollidersingle.Init(type, int.Parse(_mList[UnityEngine.Random.Range(0, _mList.Count)]));
        }
    }
}
