/*
 * When the player enters, plays the door action clip that ActionBaseCollider found and deactivates
 * the Collider child under the prop root's first child. DisappearPoint also plays the door sound.
 * DoubleSidedWall01 plays its clip only when RandomPropFlag is set but deactivates the collider
 * either way.
 */
using UnityEngine;

public class Action1_BaseCollider : ActionBaseCollider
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
                case PropType.DisappearPoint:
                    ColliderAni.Play(ActionState);
                    SEHAudioManager.Instance.PlayAudio("door", false, true, AudioType.Sound);
                    SetCollider(false);
                    break;
                case PropType.DisappearPoint5:
                    ColliderAni.Play(ActionState);
                    SetCollider(false);
                    break;

                case PropType.DoubleSidedWall01:
                    if (SceneSectionManager.Instance.RandomPropFlag)
                    {
                        ColliderAni.Play(ActionState);
                    }
                    SetCollider(false);
                    break;
                case PropType.DoubleSidedWall02:
                    ColliderAni.Play(ActionState);
                    SetCollider(false);
                    break;
                // Other prop types ignore the entry and leave the collider active.
                default:
                    break;
            }
        }
    }
}
