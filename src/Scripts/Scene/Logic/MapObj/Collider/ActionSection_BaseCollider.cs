/*
 * When the player enters a DoubleSidedWall01 prop and RandomPropFlag is set, asks
 * SceneSectionManager to prepare the section held in BaseData. It then deactivates
 * Collider_Section whatever the flag.
 */
using UnityEngine;

public class ActionSection_BaseCollider : BaseCollider
{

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
                // 切换段落
                case PropType.DoubleSidedWall01:
                    if (SceneSectionManager.Instance.RandomPropFlag)
                    {
                        // BaseData is Init's _baseData argument, so Init(type, 0, 3) passes 3
                        // here.
                        SceneSectionManager.Instance.Prepare_Section(BaseData);
                    }

                    SetCollider(false);
                    break;

                default:
                    break;
            }
        }
    }

    protected override void SetCollider(bool flag)
    {
        // Looks the child up twice and does nothing when it is absent.
        if (goTf_PParent.GetChild(0).Find("Collider_Section") != null)
            goTf_PParent.GetChild(0).Find("Collider_Section").gameObject.SetActive(flag);
    }
}
