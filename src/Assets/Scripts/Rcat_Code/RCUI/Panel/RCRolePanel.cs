/*
 * The role selection panel is driven by RCPlayerData.pInGameModelName. Each route, a click on a
 * role in the scene or the left and right buttons, updates that id and MainSceneDef's index.
 * AutoClick then redraws the name image and the lock mark and zooms the camera to that role over
 * 1.5 seconds. Closing hides this panel and shows the main panel.
 */
using UnityEngine;

/// <summary>
/// 角色选择界面: 显示当前角色(RCPlayerData.pInGameModelName), 左右切换, 关闭回到主界面
/// </summary>
public class RCRolePanel : UIBoxBase
{
    private const string PATH = "Image/RCat/RCMainPanel/{0}";
    private UIButton mBtnClose;
    private UIButton mBtnLeft;
    private UIButton mBtnRight;
    private UIImage mName;
    private UIImage mLock;

    protected override void OnCreate()
    {
        mBtnClose = GetElement<UIButton>("BtnClose"); mBtnClose.OnBindEventClick(OnButtonClick);
        mBtnLeft = GetElement<UIButton>("BtnLeft"); mBtnLeft.OnBindEventClick(OnButtonClick);
        mBtnRight = GetElement<UIButton>("BtnRight"); mBtnRight.OnBindEventClick(OnButtonClick);
        mName = GetElement<UIImage>("Name");
        mLock = GetElement<UIImage>("Lock");
    }

    // 选中当前角色: 名字, 是否解锁, 镜头拉近
    public void AutoClick()
    {
        RCPlayerData pd = RCPlayerData.Instance;
        // The name image path is PATH filled with the nameId configured for the current role.
        mName.SetSprit(ObjectLoader.GetSpriteBySpriteHolder(string.Format(PATH, ConfigDataT<RCRoleInfoData>.dataMap[pd.pInGameModelName].nameId)));
        if (pd.GetRoleUnlock(pd.pInGameModelName))
        {
            mLock.Hide();
        }
        else
        {
            mLock.Show();
        }
        // The camera plays the state "In" plus the id, e.g. In3101, so each role id needs a
        // matching state.
        UISceneCameraManager.Instance.PlayCameraInAni(pd.pInGameModelName.ToString(), 1.5f);
    }

    // 点中场景里的角色
    public void Active3D(string roleName)
    {
        // A non-numeric name throws. SetRoleIndex then syncs MainSceneDef, so later left and right
        // steps start from this role.
        RCPlayerData.Instance.pInGameModelName = int.Parse(roleName);
        SingletonNoMono<MainSceneDef>.Instance.SetRoleIndex();
        AutoClick();
    }

    protected override void OnButtonClick(GameObject go)
    {
        if (go == mBtnClose.gameObject)
        {
            Hide();
            RCMainPanel mainPanel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCMainPanel>();
            if (mainPanel != null)
            {
                mainPanel.Show();
            }
        }
        else if (go == mBtnLeft.gameObject)
        {
            // MoveLeft and MoveRight write the new id to player data, and AutoClick reads it back.
            SingletonNoMono<MainSceneDef>.Instance.MoveLeft();
            AutoClick();
        }
        else if (go == mBtnRight.gameObject)
        {
            SingletonNoMono<MainSceneDef>.Instance.MoveRight();
            AutoClick();
        }
    }
}
