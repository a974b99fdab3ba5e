/*
 * When the player enters, shows the camera's space speed lines. DoubleSidedWall01 does so only
 * when RandomPropFlag is set. DoubleSidedWall02 always does, and also clears SkyBoxSubLogic's
 * start flag when that instance exists. Both then deactivate the Collider_Effect child.
 */
using UnityEngine;

public class ActionEffect_BaseCollider : BaseCollider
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
                // 炫光
                case PropType.DoubleSidedWall01:
                    if (SceneSectionManager.Instance.RandomPropFlag)
                    {
                        SEHCameraManage.Instance.ShowAwardSpaceSpeedLine(true);
                    }
                    SetCollider(false);
                    break;

                // 回归之路美化表现 星空特效
                case PropType.DoubleSidedWall02:
                    SEHCameraManage.Instance.ShowAwardSpaceSpeedLine(true);
                    // The null check lets the speed lines show even when no sky box logic instance
                    // exists.
                    if (SkyBoxSubLogic.Instance != null)
                    {
                        SkyBoxSubLogic.Instance.SetStartFlag(false);
                    }
                    SetCollider(false);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Toggles Collider_Effect in place of the base Collider child; a missing child does nothing.
    /// </summary>
    protected override void SetCollider(bool flag)
    {
        Transform t = goTf_PParent.GetChild(0).Find("Collider_Effect");
        if (t != null)
        {
            t.gameObject.SetActive(flag);
        }
    }
}
