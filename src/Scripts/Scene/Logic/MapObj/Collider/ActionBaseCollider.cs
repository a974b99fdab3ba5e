using UnityEngine;

/// <summary>
/// Base for door-style colliders. Init finds an Animation on the EffectAnimation node under the
/// prop root's first child and shows it. It records the full names of the idle, action, disappear
/// and third-state clips by substring match, then starts the idle clip. Subclasses play one of
/// those stored names when the player triggers them.
/// </summary>
public class ActionBaseCollider : BaseCollider {

    /// <summary>
    /// 动画
    /// </summary>
    protected const string DoorIdle ="DoorIdle";
    protected const string DoorAction ="DoorAction";
    protected const string DoorDisappear ="DoorDisappear";
    protected const string DoorThirdState = "DoorThirdState";


    /// <summary>
    /// 特效路径
    /// </summary>
    protected const string EffectAnimation = "EffectAnimation";



    // 动画处理
    protected Animation ColliderAni;
    protected string IdleState;
    protected string ActionState;
    protected string DisappearState;
    protected string ThirdState;

    public override void Init(PropType _pType, int _data = 0, int _baseData = 0, int _propSection = 0)
    {
        base.Init(_pType, _data, _baseData, _propSection);

        // 第一个子节点可能是未加载进来的骨骼节点
        Transform findTransform = goTf_PParent.GetChild(0).FindChild(EffectAnimation);
        // Without that node, Init leaves ColliderAni and every clip name unset.
        if (findTransform != null)
        {
            ColliderAni = goTf_PParent.GetChild(0).FindChild(EffectAnimation).GetComponent<Animation>();
            ColliderAni.transform.gameObject.SetActive(true);
            // Keys are tried in a fixed order, so a name containing DoorIdle is never tested for
            // later keys, and a later match for one key overwrites an earlier one.
            foreach (AnimationState state in ColliderAni)
            {
                if (state.name.Contains(DoorIdle))
                {
                    IdleState = state.name;
                }
                else if (state.name.Contains(DoorAction))
                {
                    ActionState = state.name;
                }
                else if (state.name.Contains(DoorDisappear))
                {
                    DisappearState = state.name;
                }
                else if (state.name.Contains(DoorThirdState))
                {
                    ThirdState = state.name;
                }

            }
            ColliderAni.Play(IdleState);
        }
    }
}
