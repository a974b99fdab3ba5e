/*
 * Exposes the scene's sky node as a static instance. It is set on Awake and cleared on destroy
 * only if it is still this object. SetStartFlag shows or hides the node.
 */
using UnityEngine;

// 场景中的天空(星空)节点
public class SkyBoxSubLogic : MonoBehaviour
{
    public static SkyBoxSubLogic Instance
    {
        get { return mInstance; }
    }
    private static SkyBoxSubLogic mInstance = null;

    void Awake()
    {
        mInstance = this;
    }

    void OnDestroy()
    {
        if (mInstance == this)
        {
            mInstance = null;
        }
    }

    public void SetStartFlag(bool flag)
    {
        gameObject.SetActive(flag);
    }
}
