/*
 * A lazily created singleton: the first read of Instance instantiates the camera prefab from
 * Resources, and Release destroys it so the next read creates a fresh one. Each timed animation
 * stops earlier coroutines, shows only the animation camera and plays a state. After the given
 * seconds it switches back and fires the one-shot SetAction callback with true. The looping title
 * animation never switches back and never fires the callback.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 主界面场景摄像机: pCamera为主界面视角, pAnicamera播放镜头动画; 动画结束时调用SetAction给的回调
/// </summary>
public class UISceneCameraManager : MonoBehaviour
{
    private const string PATH = "Prefabs/Camera/UISceneCamera";
    private static UISceneCameraManager mInstance;
    private Transform mCameraParent;
    private Camera mCamera;
    private Camera mAniCamera;
    private Animator mAnimator;
    private Action<bool> mAction;

    public static UISceneCameraManager Instance
    {
        get
        {
            if (mInstance == null)
            {
                // Awake runs during Instantiate, so the camera fields are set before Instance
                // returns.
                GameObject go = Instantiate(Resources.Load(PATH)) as GameObject;
                mInstance = go.GetComponent<UISceneCameraManager>();
            }
            return mInstance;
        }
    }

    public Camera pCamera
    {
        get { return mCamera; }
    }

    public Camera pAnicamera
    {
        get { return mAniCamera; }
    }

    public Transform pCameraParent
    {
        get { return mCameraParent; }
    }

    void Awake()
    {
        mCameraParent = transform.FindChild("CameraParent");
        mCamera = mCameraParent.FindChild("Camera").GetComponent<Camera>();
        mAniCamera = mCameraParent.FindChild("AniCamera").GetComponent<Camera>();
        mAnimator = mAniCamera.GetComponent<Animator>();
    }

    public void SetAction(Action<bool> action)
    {
        mAction = action;
    }

    public Camera GetActiveCam()
    {
        // Returns the normal camera when it is active, otherwise the animation camera, even if
        // that one is inactive too.
        return mCamera.isActiveAndEnabled ? mCamera : mAniCamera;
    }

    // 标题界面的循环镜头
    public void PlayCameraLoopAni(float fadeTime)
    {
        // Stopping coroutines cancels any pending finish, so it cannot switch back to the normal
        // camera in the middle of the loop.
        StopAllCoroutines();
        SwitchCamera(true);
        mAnimator.CrossFade("Loop", fadeTime);
    }

    // 从标题拉近到主界面
    public void PlayCameraZoomIn(float time)
    {
        PlayAni("ZoomIn", time);
    }

    // 拉近到某个角色
    public void PlayCameraInAni(string roleId, float time)
    {
        // The state name is "In" followed by the id, e.g. In2101.
        PlayAni("In" + roleId, time);
    }

    private void PlayAni(string state, float time)
    {
        StopAllCoroutines();
        SwitchCamera(true);
        mAnimator.Play(state);
        // The switch back happens after time seconds whatever the animation is doing, so time
        // should cover the clip.
        StartCoroutine(DealyFinish(time));
    }

    private IEnumerator DealyFinish(float time)
    {
        yield return new WaitForSeconds(time);
        SwitchCamera(false);
        if (mAction != null)
        {
            // The field is cleared before the call, so the callback can register a new one through
            // SetAction without it being wiped.
            Action<bool> action = mAction;
            mAction = null;
            action(true);
        }
    }

    private void SwitchCamera(bool isAni)
    {
        mAniCamera.gameObject.SetActive(isAni);
        mCamera.gameObject.SetActive(!isAni);
    }

    public void HideCamera(bool isShow)
    {
        // true shows the whole parent, both cameras included.
        mCameraParent.gameObject.SetActive(isShow);
    }

    public void Release()
    {
        Destroy(gameObject);
        mInstance = null;
    }
}
