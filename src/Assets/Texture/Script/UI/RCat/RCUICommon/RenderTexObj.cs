/*
 * Creates an orthographic camera under the given root, 10 units back on local z, that renders into
 * a new 512x512 RenderTexture with a 16-bit depth buffer and shows that texture on the given
 * RawImage. pCameraOrthographicSize sets how much the camera frames.
 */
using UnityEngine;

/// <summary>
/// 渲染到贴图的相机: 画面输出到RawImage
/// </summary>
public class RenderTexObj
{
    private Camera mCamera;
    private RenderTexture mRenderTexture;

    public RenderTexObj(Transform root, UIRawImage rawImg)
    {
        GameObject go = new GameObject("RenderCamera");
        go.transform.SetParent(root, false);
        go.transform.localPosition = new Vector3(0f, 0f, -10f);
        mCamera = go.AddComponent<Camera>();
        mCamera.orthographic = true;
        mRenderTexture = new RenderTexture(512, 512, 16);
        mCamera.targetTexture = mRenderTexture;
        rawImg.rawImage.texture = mRenderTexture;
    }

    public float pCameraOrthographicSize
    {
        get { return mCamera.orthographicSize; }
        set { mCamera.orthographicSize = value; }
    }

    public void Release()
    {
        // The texture is detached before it is destroyed; the camera object stays under root.
        mCamera.targetTexture = null;
        Object.Destroy(mRenderTexture);
    }
}
