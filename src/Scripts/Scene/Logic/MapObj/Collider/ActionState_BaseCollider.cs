/*
 * The prop's Animation sits on the first child of the prop root. Init picks the clips whose names
 * contain Idle or Action followed by _baseData and plays the idle one. The player's first entry
 * plays the action clip and deactivates the ColliderN child.
 */
using UnityEngine;

public class ActionState_BaseCollider : BaseCollider {

    protected const string Idle = "Idle";
    protected const string Action = "Action";

    protected Animation ColliderAni;
    protected string IdleName;
    protected string ActionName;

    public override void Init(PropType _type, int _data = 0, int _baseData = 0, int _propSection = 0)
    {
        base.Init(_type, _data, _baseData, _propSection);

        ColliderAni = goTf_PParent.GetChild(0).GetComponent<Animation>();

        //默认开启
        SetCollider(true);


        //动画名称
        foreach (AnimationState state in ColliderAni)
        {
            // For example, _baseData 2 looks for names containing Idle2 and Action2. A name that
            // matches the idle key is not tested for the action key.
            if (state.name.Contains(Idle+_baseData))
            {
                IdleName = state.name;
            }
            else if (state.name.Contains(Action + _baseData))
            {
                ActionName = state.name;
            }
        }
        ColliderAni.Play(IdleName);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == (int)ELayers.Player)
        {
            ColliderAni.Play(ActionName);
            SetCollider(false);
        }
    }

    protected override void SetCollider(bool flag)
    {
        Transform t = goTf_PParent.GetChild(0).Find("ColliderN");
        if (t != null)
        {
            t.gameObject.SetActive(flag);
        }
    }
}
