/*
 * Drives the 3D part of the main scene behind the UI. Awake places the scene camera from
 * MainSceneDef and builds a CJRoleManage once. OnShow shows the role models and makes the role
 * panel, and Update raycasts presses against the Player layer. PlayEffect("EUI_00_06") starts a
 * timed sequence: it shows the effect, and after 0.5 s it destroys the role manager, releases the
 * scene camera and switches to the "background1" music. After another 0.2 s it starts the
 * character manager, and 1 s later it hides the effect and calls SetActionStart(true). Showing or
 * hiding the panel stops all of its coroutines, which cuts that sequence short if it is still
 * running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

#region userdata
public class RCMainScene : UIBoxBase
{
    private GameObject mRolePoint;
    private CJRoleManage mRoleManager;
    private bool isChanging = false;
    private Vector3 mChangeRoleManagerPos;
    private RectTransform mRectTrans;
    private Vector3 mChangeTransPos;
    private bool mDrag = false;
    private Vector3 mDrapPos;
    private Camera mCamera;
    private RCRolePanel mRolePanel;
    private Transform mEffectTrans;
    private ResGameObject m3DScene;
    #region property
    public CJRoleManage pRoleManager
    {
        get { return mRoleManager; }
    }
    #endregion
    protected override void OnCreate()
    {
        Create3D();
    }
    protected override void OnShow()
    {
        base.OnShow();
        // Cancels any delayed sequence still pending from an earlier showing.
        base.StopAllCoroutines();
        mCamera = UISceneCameraManager.Instance.pCamera;
        // Relies on mRoleManager having been built in Awake; Dealy sets it to null, and only
        // Reset3D creates it.
        mRoleManager.ShowAllModel();
        // The role panel is made once and then reused on later showings.
        if (mRolePanel == null)
        {
            mRolePanel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCRolePanel>();
        }
        MonoSingleton<ActivityOnlineCtl>.Instance.pIsGame = false;
    }

    public void Awake()
    {
        Reset3D();
    }

    void Update()
    {
        // On a press of the left mouse button or a tap, the ray comes from pCamera while that
        // camera is active and enabled, otherwise from pAnicamera.
        if (Input.GetMouseButtonDown(0))
        {
            if (UISceneCameraManager.Instance.pCamera.isActiveAndEnabled)
            {
                mCamera = UISceneCameraManager.Instance.pCamera;
            }
            else
            {
                mCamera = UISceneCameraManager.Instance.pAnicamera;
            }
            Ray ray = mCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // The ray reaches 100 units, and the mask sets only the Player layer's bit, so other
            // colliders are ignored.
            if (Physics.Raycast(ray, out hit, 100, 1 << (int)ELayers.Player))
            {
                TouchRole(hit);
            }
        }
    }

    private void TouchRole(RaycastHit hit)
    {
    }
    protected override void OnHide()
    {
        base.OnHide();
        Hide3D();
    }
    private void Create3D()
    {
        UIImage bg = GetElement<UIImage>("BG");
        bg.Hide();
        mEffectTrans = transform.FindChild("Effect");
    }
    /// <summary>
    /// Places the camera parent from MainSceneDef values and resets its scale. A role manager is
    /// created only when none exists, so later calls reuse the existing one.
    /// </summary>
    private void Reset3D()
    {
        GameObject cameraParentGO = UISceneCameraManager.Instance.pCameraParent.gameObject;
        cameraParentGO.transform.localPosition = MainSceneDef.Instance.pCameraParentPosition;
        cameraParentGO.transform.localEulerAngles = MainSceneDef.Instance.pCameraParentRotation;
        cameraParentGO.transform.localScale = Vector3.one;
        UISceneCameraManager.Instance.pCamera.fieldOfView = MainSceneDef.Instance.pCameraMainView;

        if(mRoleManager == null)
        {
            // The new object has no parent, so these local values are also world values: the
            // origin, turned -90 degrees about Y.
            GameObject roleManagerGO = new GameObject("CJRoleManager");
        roleManagerGO.transform.localPosition = Vector3.zero;
        roleManagerGO.transform.localEulerAngles = new Vector3(0f, -90f, 0f);
        roleManagerGO.transform.localScale = Vector3.one;
        mRoleManager = roleManagerGO.AddComponent<CJRoleManage>();
        mRoleManager.Init();
        
            roleManagerGO.transform.localScale = Vector3.one;
        }
    }
    
    private void Hide3D()
    {
        // Destroy is skipped when no 3D scene is held; coroutines are stopped either way.
        if(m3DScene != null)
        {
        m3DScene.Destroy();
        m3DScene.ReleaseGameObject();
        }
        base.StopAllCoroutines();
    }

    /// <summary>
    /// Chooses the role by the name of the hit collider's first child, so the collider needs at
    /// least one child. Names other than the four listed are ignored.
    /// </summary>
    private void TouchRole3D(RaycastHit hit)
    {
        if (hit.collider != null)
        {
            switch (hit.collider.transform.GetChild(0).name)
            {
                case "1101":
                    RolePanelInfoDisplay3D("1101");
                    break;
                case "2101":
                    RolePanelInfoDisplay3D("2101");
                    break;
                case "3101":
                    RolePanelInfoDisplay3D("3101");
                    break;
                case "4101":
                    RolePanelInfoDisplay3D("4101");
                    break;
            }
        }
    }

    /// <summary>
    /// Forwards only while the role panel is showing.
    /// </summary>
    private void RolePanelInfoDisplay3D(string roleName)
    {
        if (mRolePanel.pIsShow)
        {
            mRolePanel.Active3D(roleName);
        }
    }

    /// <summary>
    /// Only "EUI_00_06" does anything. Other names, and a missing Effect root, leave the scene
    /// unchanged.
    /// </summary>
    public void PlayEffect(string name)
    {
        if (mEffectTrans == null)
        {
            return;
        }
        GameObject go = null;
        switch (name)
        {
            case "EUI_00_06":
                go = mEffectTrans.FindChild(name).gameObject;
                if (go != null)
                {
                    go.SetActive(true);
                }
                StartCoroutine(Dealy());
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The steps run in order: 0.5 s, tear down the role manager and camera, switch the music, 0.2
    /// s, start characters, then hide the effect after 1 s more, about 1.7 s in all.
    /// </summary>
    private IEnumerator Dealy()
    {
        yield return new WaitForSeconds(0.5f);
        // Destroy is called on the manager before its GameObject is removed and the reference is
        // cleared.
        mRoleManager.Destroy();
        GameObject.Destroy(mRoleManager.gameObject);
        mRoleManager = null;
        UISceneCameraManager.Instance.Release();
        SEHAudioManager.Instance.StopBackground();
        SEHAudioManager.Instance.PlayAudio("background1", true, false, AudioType.BgMusic);
        yield return new WaitForSeconds(0.2f);
        SEHCharacterManager.Instance.Start();
        HideEffect("EUI_00_06", 1f);
    }

    /// <summary>
    /// Returns without doing anything when the effect root was not found in Create3D.
    /// </summary>
    public void HideEffect(string name, float hideTime)
    {
        if (mEffectTrans == null)
        {
            return;
        }
        StartCoroutine(DealyHideEffect(name, hideTime));
    }

    private IEnumerator DealyHideEffect(string name, float hideTime)
    {
        yield return new WaitForSeconds(hideTime);
        GameObject go = null;
        switch (name)
        {
            case "EUI_00_06":
                go = mEffectTrans.FindChild(name).gameObject;
                if (go != null)
                {
                    go.SetActive(false);
                }
                // Runs only for "EUI_00_06", after its effect is turned off.
                SceneSectionManager.Instance.SetActionStart(true);
                break;
            default:
                break;
        }
    }
}
#endregion
