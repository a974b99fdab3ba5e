/*
 * Shows newly gained roles one at a time in a pop-up. Each call to setparam takes the first id
 * from the queue and shows it either as an animated model in a render texture or, during an online
 * activity game, as a sprite. It then sets the name sprite and removes that id from the caller's
 * list. Each button press or timer expiry calls setparam again for the rest of the queue; once the
 * queue is empty, the panel notifies the listener, hides, and invokes the callback once. OnHide
 * releases the model and resumes time only when nothing else needs the game to stay paused.
 */
using UnityEngine;
using System.Collections.Generic;

public class RCGetRolePanel : UIBoxBase
{
    #region PRIVATE_MEMBER
    private const string GETROLEPATH = "Image/RCat/RCUIRoleInfo/{0}";
    //面板上的元素
    private UIRawImage mRawImg;
    private UIImage mRoleImg;
    private UIImage mNameImg;
    private UIButton mBtnSure;     //关闭按钮  
    private int GiftIndex;
    public int automaticHideTime = 2;//默认两秒之后自动关闭，自动关闭为0时，代表不自动关闭，Integer类型
    private RenderIdleUnit mIdlesUnit;
    public Timer panelHideTimer;
    private IOnGetRewardFinish mListener;
    private System.Action<bool> SAction;
    /// <summary>
    /// This is the queue of role ids still to show; setparam keeps a reference to the caller's list
    /// and removes ids from it.
    /// </summary>
    private List<int> mRoleList=new List<int>();
    #endregion

    /// <summary>
    ///constructor 构造函数
    ///</summary>
    public RCGetRolePanel() { }


    #region PROTECTED_METHOD

    //OnCreate 面板创建时执行启动

    protected override void OnCreate()
    {
        mBtnSure = GetElement<UIButton>("Content/BtnSure");
        mBtnSure.OnBindEventClick(OnButtonClick);
        mRawImg = GetElement<UIRawImage>("Content/Role/RoleRawImg");
        mRoleImg = GetElement<UIImage>("Content/Role/RoleImg");
        mNameImg = GetElement<UIImage>("Content/Role/name");

    }
    protected override void OnShow()
    {
        base.OnShow();
        SEHAudioManager.Instance.PlayAudio("GetReward", false, true, AudioType.Sound);
        if (automaticHideTime != 0)
        {
            panelHideTimer = Timer.CreateTimer(automaticHideTime, panelHideAction, null);
            panelHideTimer.Start();
        }
        if (Application.loadedLevelName == EWindow.GameScreen.ToString() || MonoSingleton<ActivityOnlineCtl>.Instance.pIsGame)
        {
            TimeManager.Instance.GamePause();
        }
    }


    protected override void OnHide()
    {
        base.OnHide();
        if (mIdlesUnit!=null)
        {
            mIdlesUnit.ReleaseSourse();
            mIdlesUnit = null;
        }
        // Time is resumed only in a normal game and only if neither the pause panel nor the reborn
        // panel is showing.
        if (GameStateManager.Instance.pCurrentGS.pGameMode != EGameMode.NormalGame)
        {
            return;
        }
		if(GameStateManager.Instance.pCurrentGS.GetUIPage<RCPausePanel>()!=null&&GameStateManager.Instance.pCurrentGS.GetUIPage<RCPausePanel>().pIsShow)
		{
            return;
		}
		if(GameStateManager.Instance.pCurrentGS.GetUIPage<RCRebornPanel>()!=null&&GameStateManager.Instance.pCurrentGS.GetUIPage<RCRebornPanel>().pIsShow)
		{
            return;
		}
        // If roles are still queued when the panel hides, time is left paused.
        if (mRoleList.Count>0)
        {
            return;
        }
		TimeManager.Instance.GameResume();
    }
    void Update()
    {
        if (automaticHideTime != 0)
        {
            // Unscaled delta time keeps the countdown moving while the game is paused.
            panelHideTimer.Update(Time.unscaledDeltaTime);
        }

    }
    private void panelHideAction(ParamTable pd)
    {
        panelHideTimer.Stop();
        panelHideTimer.Destroy();
        // For example, a queue [3,7] shows 3 and leaves [7]; the next expiry shows 7 and leaves
        // []; the expiry after that notifies the listener and hides the panel.
        if (mRoleList.Count > 0)
        {
            if (automaticHideTime != 0)
            {
                panelHideTimer = Timer.CreateTimer(automaticHideTime, panelHideAction, null);
                panelHideTimer.Start();
            }
            // setparam stops and recreates the timer itself, so the timer created just above is
            // replaced.
            setparam(GiftIndex, mRoleList, mListener,SAction);
        }
        else
        {
            if (mListener != null)
            {
                mListener.onFinish();
            }
            Hide();
			// The callback is invoked after Hide, so OnHide's resume logic runs before it.
			if(SAction!=null)
			{
				SAction(true);
                SAction=null;
			}
        }
    }
    #endregion
    public void setparam(int index, List<int> roleList,IOnGetRewardFinish onFinish=null,System.Action<bool> _saction=null)
    {
        // Time is resumed each time a role is shown, while OnShow pauses it in game contexts.
        TimeManager.Instance.GameResume();
        SAction=_saction;
        if (panelHideTimer!=null)
        {
            panelHideTimer.Stop();
            panelHideTimer.Destroy();
        }
        if (automaticHideTime!=0)
        {
            panelHideTimer = Timer.CreateTimer(automaticHideTime, panelHideAction, null);
            panelHideTimer.Start();
        }
        GiftIndex = index;
        mRoleList = roleList;
        // The list must hold at least one id, because an empty list throws here.
        int _roleID = mRoleList[0];
        //此处判断进行显示状态
        if (!MonoSingleton<ActivityOnlineCtl>.Instance.pIsGame)
        {
            mRawImg.Show();
            mRoleImg.Hide();
            if (mIdlesUnit == null)
            {
                mIdlesUnit = new RenderIdleUnit(mRawImg);
            }
            // Clears the previous role's model before the next one is added, so only one model is
            // shown at a time.
            mIdlesUnit.ClearIdles(-0.5f);
            mIdlesUnit.pRenderTexObj.pCameraOrthographicSize = 1.3f;
            Animator anim = mIdlesUnit.AddIdle(_roleID.ToString(), new Vector3(0f, -0.73f, 0f));
            mIdlesUnit.pIdleTrans.localEulerAngles = Vector3.zero;
            anim.SetTrigger("IdleTrigger");
        }
        else
        {
            mRawImg.Hide();
            mRoleImg.Show();
            // Sprite names are built from the id; role 3 loads "r_3" here and "n_3" for its name.
            mRoleImg.SetSprit(ObjectLoader.GetSpriteBySpriteHolder(string.Format(GETROLEPATH, "r_" + _roleID)));
        }
        mNameImg.SetSprit(ObjectLoader.GetSpriteBySpriteHolder(string.Format(GETROLEPATH, "n_" + _roleID)));
        mListener = onFinish;
        // Removes the first occurrence of this id, which shortens the shared list that the next
        // call reads.
        mRoleList.Remove(_roleID);
    }
	#region OnUiClickHandler


	protected override void OnButtonClick(GameObject go)
    {
        if (go == mBtnSure.gameObject)
        {
            // A button press moves to the next queued role in the same way as a timer expiry.
            if (mRoleList.Count>0)
            {
                if (automaticHideTime != 0)
                {
                    panelHideTimer = Timer.CreateTimer(automaticHideTime, panelHideAction, null);
                    panelHideTimer.Start();
                }
                setparam(GiftIndex, mRoleList, mListener,SAction);
            }
            else
            {
                if (mListener != null)
                {
                    mListener.onFinish();
                }
                Hide();
				if(SAction!=null)
				{
                    SAction(true);
                    SAction = null;
				}
            }
        }

    }
    #endregion
}
