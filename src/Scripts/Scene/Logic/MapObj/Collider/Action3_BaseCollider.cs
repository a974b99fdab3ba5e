/*
 * When the player enters, DisappearPoint and DisappearPoint5 play the third-state clip and
 * deactivate a Collider3 child in place of the base Collider child.
 */
using UnityEngine;

public class Action3_BaseCollider : ActionBaseCollider {

    public override void Init(PropType _pType, int _data = 0, int _baseData = 0, int _propSection = 0)
    {

        base.Init(_pType, _data, _baseData, _propSection);
        SetCollider(true);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == (int)ELayers.Player)
        {


            switch (type)
            {
                case PropType.DisappearPoint:
                    ColliderAni.Play(ThirdState);
                    SetCollider(false);
                    break;
                case PropType.DisappearPoint5:
                    ColliderAni.Play(ThirdState);
                    SetCollider(false);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// This override also redirects Init's SetCollider(true) to Collider3; a missing Collider3
    /// makes it do nothing.
    /// </summary>
    protected override void SetCollider(bool flag)
    {
        Transform t = goTf_PParent.GetChild(0).Find("Collider3");
        if (t != null)
        {
            t.gameObject.SetActive(flag);
        }
    }
}
