/*
 * When the player enters, DoubleSidedWall01 turns scene fog off if RandomPropFlag is set, and
 * DoubleSidedWall02 turns it back on. Both then deactivate the Collider_Before child.
 */
using UnityEngine;

public class ActionBefore_BaseCollider : BaseCollider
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
                case PropType.DoubleSidedWall01:
                        if (SceneSectionManager.Instance.RandomPropFlag)
                        {
                            RenderSettings.fog = false;
                        }
                        SetCollider(false);
                    break;
                case PropType.DoubleSidedWall02:
                    RenderSettings.fog = true;
                    SetCollider(false);
                    break;
                // Other prop types change nothing and leave the collider active.
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// A missing Collider_Before child makes this do nothing, including the call from Init.
    /// </summary>
    protected override void SetCollider(bool flag)
    {
        Transform t = goTf_PParent.GetChild(0).Find("Collider_Before");
        if (t != null)
        {
            t.gameObject.SetActive(flag);
        }
    }
}
