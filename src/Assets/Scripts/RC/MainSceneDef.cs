/*
 * Holds fixed layout numbers for the main 3D scene and tracks which role is shown. Every per-role
 * array has four entries in ROLES order, so each is indexed through GetRoleIndex. The getters
 * return the arrays themselves, so a caller that writes into one changes it for every reader.
 * MoveLeft and MoveRight step mRoleIndex around the ring and write the new role to RCPlayerData;
 * SetRoleIndex goes the other way and reads the player's role.
 */
using UnityEngine;

/// <summary>
/// 主界面3D场景的定义: 角色的顺序, 镜头, 影子, 心情对话框和宠物道具的位置 <br />
/// 数组按角色的顺序 1101 2101 3101 4101
/// </summary>
public class MainSceneDef : SingletonNoMono<MainSceneDef>
{
    /// <summary>
    /// Role ids in display order; GetRoleIndex sends unknown ids to slot 0.
    /// </summary>
    private static readonly int[] ROLES = { 1101, 2101, 3101, 4101 };

    // 主界面当前显示的角色
    private int mRoleIndex = 0;

    #region 镜头
    /// <summary>
    /// The camera parent sits 1.6 up and 6 back and is pitched 8 degrees about x.
    /// </summary>
    private Vector3 mCameraParentPosition = new Vector3(0f, 1.6f, -6f);
    private Vector3 mCameraParentRotation = new Vector3(8f, 0f, 0f);
    private float mCameraMainView = 40f;

    public Vector3 pCameraParentPosition
    {
        get { return mCameraParentPosition; }
    }

    public Vector3 pCameraParentRotation
    {
        get { return mCameraParentRotation; }
    }

    public float pCameraMainView
    {
        get { return mCameraMainView; }
    }
    #endregion

    #region 影子
    /// <summary>
    /// Shadow objects are spaced 2.5 apart on x, at -3.75, -1.25, 1.25 and 3.75, slightly above the
    /// ground at 0.01.
    /// </summary>
    private Vector3[] mShadowObjPos = { new Vector3(-3.75f, 0.01f, 0f), new Vector3(-1.25f, 0.01f, 0f), new Vector3(1.25f, 0.01f, 0f), new Vector3(3.75f, 0.01f, 0f) };
    private Vector3[] mShadowObjRota = { new Vector3(90f, 0f, 0f), new Vector3(90f, 0f, 0f), new Vector3(90f, 0f, 0f), new Vector3(90f, 0f, 0f) };
    /// <summary>
    /// Each shadow camera sits 3 above its shadow object on the same x and points straight down,
    /// with 90 on x.
    /// </summary>
    private Vector3[] mShadowCamPos = { new Vector3(-3.75f, 3f, 0f), new Vector3(-1.25f, 3f, 0f), new Vector3(1.25f, 3f, 0f), new Vector3(3.75f, 3f, 0f) };
    private Vector3[] mShadowCamRota = { new Vector3(90f, 0f, 0f), new Vector3(90f, 0f, 0f), new Vector3(90f, 0f, 0f), new Vector3(90f, 0f, 0f) };

    public Vector3[] pShadowObjPos
    {
        get { return mShadowObjPos; }
    }

    public Vector3[] pShadowObjRota
    {
        get { return mShadowObjRota; }
    }

    public Vector3[] pShadowCamPos
    {
        get { return mShadowCamPos; }
    }

    public Vector3[] pShadowCamRota
    {
        get { return mShadowCamRota; }
    }
    #endregion

    #region 心情对话框(相对角色的屏幕位置)
    /// <summary>
    /// The last two roles get larger offsets, 280 and 300 high instead of 260.
    /// </summary>
    private Vector2[] mMoodOffsetPos = { new Vector2(120f, 260f), new Vector2(120f, 260f), new Vector2(130f, 280f), new Vector2(130f, 300f) };

    public Vector2[] pMoodOffsetPos
    {
        get { return mMoodOffsetPos; }
    }
    #endregion

    #region 宠物道具(相对角色)
    /// <summary>
    /// Play and feed props mirror each other on x, 0.8 or 0.9 to either side; bath props sit at the
    /// role itself.
    /// </summary>
    private Vector3[] mPlayPropPos = { new Vector3(0.8f, 0f, 0.3f), new Vector3(0.8f, 0f, 0.3f), new Vector3(0.9f, 0f, 0.3f), new Vector3(0.9f, 0f, 0.3f) };
    private Vector3[] mFeedPropPos = { new Vector3(-0.8f, 0f, 0.3f), new Vector3(-0.8f, 0f, 0.3f), new Vector3(-0.9f, 0f, 0.3f), new Vector3(-0.9f, 0f, 0.3f) };
    private Vector3[] mBathPropPos = { new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 0f) };

    public Vector3[] pPlayPropPos
    {
        get { return mPlayPropPos; }
    }

    public Vector3[] pFeedPropPos
    {
        get { return mFeedPropPos; }
    }

    public Vector3[] pBathPropPos
    {
        get { return mBathPropPos; }
    }
    #endregion

    #region 心情动画的时长(秒)
    /// <summary>
    /// Seconds per role, looked up by role id; e.g. GetHappyTime(3101) maps to index 2 and gives
    /// 4.5.
    /// </summary>
    private float[] mHappyTime = { 4f, 4f, 4.5f, 4.5f };
    private float[] mBoredTime = { 3.5f, 3.5f, 4f, 4f };
    private float[] mDirtyTime = { 3.5f, 3.5f, 4f, 4f };
    private float[] mHungryTime = { 3.5f, 3.5f, 4f, 4f };

    public float GetHappyTime(int roleId)
    {
        return mHappyTime[GetRoleIndex(roleId)];
    }

    public float GetBoredTime(int roleId)
    {
        return mBoredTime[GetRoleIndex(roleId)];
    }

    public float GetDirtyTime(int roleId)
    {
        return mDirtyTime[GetRoleIndex(roleId)];
    }

    public float GetHungryTime(int roleId)
    {
        return mHungryTime[GetRoleIndex(roleId)];
    }
    #endregion

    #region 角色顺序
    /// <summary>
    /// 角色在主界面的序号
    /// </summary>
    public int GetRoleIndex(int roleId)
    {
        // IndexOf gives -1 when the id is absent, and that becomes 0, so an unknown id acts as
        // 1101.
        int index = System.Array.IndexOf(ROLES, roleId);
        return index < 0 ? 0 : index;
    }

    /// <summary>
    /// 主界面显示当前选的角色
    /// </summary>
    public void SetRoleIndex()
    {
        // Reads the player's current role, so MoveLeft and MoveRight start from it afterwards.
        mRoleIndex = GetRoleIndex(RCPlayerData.Instance.pInGameModelName);
    }

    /// <summary>
    /// 换到左边的角色
    /// </summary>
    public void MoveLeft()
    {
        // Adding Length before subtracting keeps the value non-negative: from 0 it gives (0 + 4 -
        // 1) % 4 = 3, wrapping to 4101.
        mRoleIndex = (mRoleIndex + ROLES.Length - 1) % ROLES.Length;
        // Writes the chosen id to player data, so code that reads pInGameModelName sees the
        // switch.
        RCPlayerData.Instance.pInGameModelName = ROLES[mRoleIndex];
    }

    /// <summary>
    /// 换到右边的角色
    /// </summary>
    public void MoveRight()
    {
        // From 3 it gives 4 % 4 = 0, wrapping back to 1101.
        mRoleIndex = (mRoleIndex + 1) % ROLES.Length;
        RCPlayerData.Instance.pInGameModelName = ROLES[mRoleIndex];
    }
    #endregion
}
