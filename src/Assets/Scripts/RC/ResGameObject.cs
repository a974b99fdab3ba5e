/*
 * Call Destroy before ReleaseGameObject; in the other order the instance is no longer reachable
 * for destroying.
 */
using UnityEngine;

/// <summary>
/// 资源实例: Destroy销毁实例, ReleaseGameObject放开引用
/// </summary>
public class ResGameObject
{
    private GameObject mGameObject;

    public void Destroy()
    {
        Object.Destroy(mGameObject);
    }

    public void ReleaseGameObject()
    {
        mGameObject = null;
    }
}
