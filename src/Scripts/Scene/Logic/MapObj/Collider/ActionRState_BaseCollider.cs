/*
 * When the player enters a DoubleSidedWall01 prop and RandomPropFlag is set, calls the player's
 * CallRewardStatue. It then deactivates the Collider_RState child whatever the flag.
 */
using UnityEngine;

public class ActionRState_BaseCollider : BaseCollider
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
                // 奖励状态
                case PropType.DoubleSidedWall01:
                    if (SceneSectionManager.Instance.RandomPropFlag)
                    {
                        SEHCharacterManager.Instance.pPlayer.pCharacterLogic.CallRewardStatue();
                    }
                    SetCollider(false);
                    break;

                // Any other prop type leaves the collider active.
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Toggles Collider_RState in place of the base Collider child; a missing child does nothing.
    /// </summary>
    protected override void SetCollider(bool flag)
    {
        Transform t = goTf_PParent.GetChild(0).Find("Collider_RState");
        if (t != null)
        {
            t.gameObject.SetActive(flag);
        }
    }
}
