/*
 * Each instance builds its own root far from the scene. The root holds an "Idle" holder for models
 * and a RenderTexObj built on the root and the given raw image. ClearIdles empties and places the
 * holder, AddIdle loads models into it, and ReleaseSourse frees the render object and destroys the
 * root.
 */
using UnityEngine;

/// <summary>
/// 在RawImage里显示一只猫的待机模型: 模型(Prefabs/MSHero/名字)放在远离场景的根节点下, 由RenderTexObj的相机拍到RawImage上
/// </summary>
public class RenderIdleUnit
{
    private const string MODEL_PATH = "Prefabs/MSHero/";
    private static int sCount = 0;

    private GameObject mRoot;
    private Transform mIdleTrans;
    private RenderTexObj mRenderTexObj;
    private string mIdleName;

    public RenderIdleUnit(UIRawImage rawImg)
    {
        sCount++;
        mRoot = new GameObject("RenderIdleUnit" + sCount);
        // Each unit gets its own x slot, so the third unit's root sits at (3000, -1000, 0).
        mRoot.transform.position = new Vector3(1000f * sCount, -1000f, 0f);
        Object.DontDestroyOnLoad(mRoot);
        mIdleTrans = new GameObject("Idle").transform;
        mIdleTrans.SetParent(mRoot.transform, false);
        mRenderTexObj = new RenderTexObj(mRoot.transform, rawImg);
    }

    public RenderTexObj pRenderTexObj
    {
        get { return mRenderTexObj; }
    }

    public Transform pIdleTrans
    {
        get { return mIdleTrans; }
    }

    // 清掉已有模型, 模型节点放在相机前方depth处
    public void ClearIdles(float depth)
    {
        for (int i = mIdleTrans.childCount - 1; i >= 0; i--)
        {
            Transform child = mIdleTrans.GetChild(i);
            // Detached first so the holder counts no children right away, because Destroy only
            // takes effect at the end of the frame.
            child.SetParent(null);
            Object.Destroy(child.gameObject);
        }
        mIdleTrans.localPosition = new Vector3(0f, 0f, depth);
        mIdleName = null;
    }

    public Animator AddIdle(string modelName, Vector3 pos)
    {
        GameObject model = Object.Instantiate(Resources.Load(MODEL_PATH + modelName), mIdleTrans) as GameObject;
        model.name = modelName;
        model.transform.localPosition = pos;
        mIdleName = modelName;
        return model.GetComponentInChildren<Animator>();
    }

    // 模型名去掉"_1"之类的后缀, 即角色id
    public string GetIdleName()
    {
        // For example, "1001_1" gives "1001", and a name without '_' comes back whole.
        return mIdleName == null ? null : mIdleName.Split('_')[0];
    }

    public void ShowHideRenderIdle(bool show)
    {
        mRoot.SetActive(show);
    }

    public void ReleaseSourse()
    {
        mRenderTexObj.Release();
        Object.Destroy(mRoot);
    }
}
