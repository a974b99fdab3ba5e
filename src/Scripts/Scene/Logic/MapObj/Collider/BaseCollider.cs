/*
 * Base for prop trigger colliders. Init stores the prop type, two data values, a section number
 * and the transform three levels up, which the helpers use as the prop root. The state, damage and
 * parent-damage hooks do nothing here, and ExplosionEnergy returns 0. Recycle hides the root, and
 * SetCollider toggles the Collider node under the root's first child.
 */
using UnityEngine;
using System.Collections.Generic;

public class BaseCollider : MonoBehaviour
{

    protected PropType type;
    protected int TypeData;
    protected int BaseData;
    protected Transform goTf_PParent;
    protected List<Vector3> positon_list;
    protected int PropSection;

    public virtual void Init(PropType _pType,int _data =0,int _baseData = 0,int _propSection = 0)
    {
        type = _pType;
        TypeData = _data;
        BaseData = _baseData;

        // Needs at least three ancestors, because each parent step is dereferenced; every child
        // lookup in the subclasses starts from this root.
        goTf_PParent = transform.parent.parent.parent;
        PropSection = _propSection;
    }

    /// <summary>
    /// 设置碰撞体状态
    /// </summary>
    /// <param name="flag"></param>
    public virtual void SetColliderState(bool flag)
    {

    }

    /// <summary>
    /// 设置碰撞体伤害
    /// </summary>
    /// <param name="value"></param>
    public virtual void SetColliderDamage(int value)
    {

    
    }

    /// <summary>
    /// 设置类型数据
    /// </summary>
    /// <param name="typeData"></param>
    public virtual void SetTypeData(int typeData)
    {
        TypeData = typeData;
    }

    /// <summary>
    /// 父节点伤害
    /// </summary>
    /// <param name="damage"></param>
    public virtual void ParentDamage(float damage)
    {

    }

    /// <summary>
    /// 击破能量
    /// </summary>
    public virtual float ExplosionEnergy()
    {
        return 0;
    }

    /// <summary>
    /// 回收父节点
    /// </summary>
    public virtual void RecycleParent()
    {
        Recycle();
    }

    protected virtual void Recycle()
    {
        if (goTf_PParent != null)
            goTf_PParent.gameObject.SetActive(false);
    }

    protected virtual void SetCollider(bool flag)
    {
        // Init must run first, since this dereferences goTf_PParent directly; Recycle, unlike
        // this, checks the root for null.
        if (goTf_PParent.GetChild(0).Find("Collider") != null)
            goTf_PParent.GetChild(0).Find("Collider").gameObject.SetActive(flag);
    }
}
