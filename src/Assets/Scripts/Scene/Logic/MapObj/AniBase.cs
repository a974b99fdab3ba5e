/*
 * Base for map item animations. Most hooks are empty virtuals for subclasses, so a call that a
 * subclass does not override does nothing. Init records the current rotation as the target heading
 * and zeroes the offset; Recycle only deactivates the object.
 */
using UnityEngine;

// 道具动画基类, 由ItemBase驱动
public class AniBase : MonoBehaviour
{
    /// <summary>
    /// A fixed step that AniCar uses in place of the delta passed in.
    /// </summary>
    protected const float FIXDEATTIME = 0.02f;
    protected const string EffectPath = "Effect";

    // 速度是否随玩家速度系数变化
    public bool UseSpeedCoefficient;

    protected Quaternion targetQuaternion;
    protected Vector3 targetOffV3;
    protected Transform effectTf;
    protected string NameID;

    public virtual void Init()
    {
        // Subclasses that override Init must call base.Init, or targetQuaternion keeps its default
        // value.
        targetQuaternion = transform.rotation;
        targetOffV3 = Vector3.zero;
    }

    public virtual void ResetBaseData(int baseData = 0)
    {
    }

    public virtual void StartAni()
    {
    }

    public virtual void UpdateBehaviour(float deltaTime, Vector3 pos, int state, int section, Vector3 camPos)
    {
    }

    public virtual void SetTargetPos(Vector3 pos)
    {
    }

    public void SetNameID(string id)
    {
        NameID = id;
    }

    public virtual void Damage(float damage)
    {
    }

    public virtual void Recycle()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Reports not frozen unless a subclass overrides it.
    /// </summary>
    public virtual bool InFreeze()
    {
        return false;
    }

    public virtual void Deform()
    {
    }

    public virtual void SetNormalizedStrength(Vector3 normalized, float strength)
    {
    }

    public virtual void SetShapeStrength(float angle, float distance)
    {
    }
}
