/*
 * Builds a shadow rig from the "Shadow_Main" prefab: a shadow mesh plus a camera, each placed by
 * the MainSceneDef arrays at the given index. It then loads a render texture and a material named
 * after the role id and makes a copy of each. The camera renders into the copied texture, and the
 * copied material shows that texture on the mesh. Release destroys these copies and the rig
 * instance.
 */
using UnityEngine;

public class RCMainShadow
{
    private Transform mTransform;
    private Transform mShadowTrans;
    /// <summary>
    /// Public, and also exposed read-only through pShadowCameraTrans.
    /// </summary>
    public Transform mShadowCameraTrans;
    private Camera mShadownCamera;
    private MeshRenderer mShadowMesh;

    public Transform pTransform
    {
        get { return mTransform; }
    }

    public Transform pShadowTrans
    {
        get { return mShadowTrans; }
    }

    public Transform pShadowCameraTrans
    {
        get { return mShadowCameraTrans; }
    }

    /// <summary>
    /// Returns true once the base prefab loads, and false if it does not; the role texture and
    /// material are optional. index must be valid for all four MainSceneDef arrays. For example,
    /// roleId "1101" loads "MainSceneShadow/TTMShadow1101" and "MainSceneShadow/TTMShadow1101m".
    /// </summary>
    public bool InitShadow(string roleId, int index)
    {
        bool flag = false;
        Object obj = UnityEngine.Resources.Load("Prefabs/MSHero/Shadow_Main");
        if (obj != null)
        {
            GameObject shadow = Object.Instantiate(obj) as GameObject;
            mTransform = shadow.transform;
            mShadowTrans = mTransform.FindChild("ShadowObj_Main");
            mShadowMesh = mShadowTrans.GetComponent<MeshRenderer>();
            mShadowTrans.localPosition = MainSceneDef.Instance.pShadowObjPos[index];
            mShadowTrans.localEulerAngles = MainSceneDef.Instance.pShadowObjRota[index];
            mShadowCameraTrans = mTransform.FindChild("ShadowCamera2");
            mShadownCamera = mShadowCameraTrans.GetComponent<Camera>();
            mShadowCameraTrans.localPosition = MainSceneDef.Instance.pShadowCamPos[index];
            mShadowCameraTrans.localEulerAngles = MainSceneDef.Instance.pShadowCamRota[index];


            obj = UnityEngine.Resources.Load("MainSceneShadow/TTMShadow"+roleId);
            if (obj != null)
            {
                // Each rig gets its own texture copy, so Release can destroy it without touching
                // the loaded asset.
                RenderTexture tex = Object.Instantiate(obj) as RenderTexture;
                mShadownCamera.targetTexture = tex;

            }


            obj = UnityEngine.Resources.Load("MainSceneShadow/TTMShadow" + roleId + "m");
            if(obj != null)
            {
                Material mat = Object.Instantiate(obj) as Material;
                // If no role texture was loaded, this is whatever target the prefab's camera
                // already had.
                mat.mainTexture = mShadownCamera.targetTexture;
                mShadowMesh.material = mat;
            }
            return true;
        }
        return flag;
    }

    /// <summary>
    /// Needs a successful InitShadow first. Because every field is cleared afterwards, a second
    /// call throws a NullReferenceException on mShadownCamera.
    /// </summary>
    public void Release()
    {
        Object.Destroy(mShadownCamera.targetTexture);
        Object.Destroy(mShadowMesh.material);
        Object.Destroy(mTransform.gameObject);
        mTransform = null;
        mShadowTrans = null;
        mShadowCameraTrans = null;
        mShadownCamera = null;
        mShadowMesh = null;
    }
}
