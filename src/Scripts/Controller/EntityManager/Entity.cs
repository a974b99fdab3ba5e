using UnityEngine;

public class Entity : MonoBehaviour
{
    /// <summary>
    /// Stays 0 unless Init(int) or a subclass sets it. The two-argument Init leaves it untouched.
    /// </summary>
    public int Id = 0;

    /// <summary>
    /// 外部也适用
    /// </summary>
    /// <param name="id"></param>
    public virtual void Init(int id)
    {
        Id = id;
    }

    /// <summary>
    /// 用作初始化（根据父类节点位置即使初始化)
    /// </summary>
    /// <param name="id"></param>
    /// <param name="parent">根据父类节点位置</param>
    public virtual void Init(int id, Transform parent)
    {

    }

    public virtual void Execute(float deltaTime)
    {

    }

    public virtual void Exit()
    { }
}
