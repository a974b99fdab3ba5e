/*
 * An ItemBase piece that delegates its behaviour to the inherited aniBase, which Init resets with
 * IceStrength. Animation starts once, when PropStartTrigger is set and the camera comes within
 * PropStartDis on z; after that, updates run while UseStepTime and BeginMoveFlag hold. The trigger
 * methods either deactivate the object or ask aniBase to deform.
 */
using UnityEngine;

public class ShotPlayer : ItemBase
{
    public int IceStrength;

    public override void Init()
    {
        base.Init();
        aniBase.ResetBaseData(IceStrength);
    }

    public override void UpdateSectionState(float deltaTime, Vector3 pos, int state, int section , Vector3 camPos)
    {
        // The offset is measured from the camera, not the role: a camera at z 10 and a piece at z
        // 50 give 40, which starts the piece if PropStartDis exceeds 40.
        ZAXIS_OFF = transform.position.z - camPos.z;

        bool radius = ZAXIS_OFF < PropStartDis;

        if (PropStartTrigger && radius)
        {
            PropStartTrigger = false;
            BeginMoveFlag = true;
            aniBase.StartAni();
            PropSection = section;
        }

        if (UseStepTime && BeginMoveFlag)
        {
            UpdateState(deltaTime, pos, state, section, camPos);
        }
    }

    protected override void UpdateState(float deltaTime, Vector3 pos, int state, int section, Vector3 camPos)
    {
        base.UpdateState(deltaTime, pos, state, section, camPos);
        aniBase.UpdateBehaviour(deltaTime, pos, state, section, camPos);
    }

    #region "各种属性函数"

    public bool InFreeze()
    {
        return aniBase.InFreeze();
    }

    #endregion

    #region "触发函数"

    public void BeNotified()
    {
        gameObject.SetActive(false);
    }

    public void UnstableMovement()
    {
        gameObject.SetActive(false);
    }

    public void Deform()
    {
        aniBase.Deform();
    }

    #endregion

    public void SetNormalizedStrength(Vector3 normalized, float strength)
    {
        aniBase.SetNormalizedStrength(normalized, strength);
    }

    public void SetAngleShapeStrength(float angle, float strength)
    {
        aniBase.SetShapeStrength(angle, strength);
    }
}
