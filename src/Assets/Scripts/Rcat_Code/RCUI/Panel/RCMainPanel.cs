/*
 * Runs the main menu panel. OnCreate looks up the buttons, role name image and slide tweens. Each
 * OnShow registers the panel with RCUILogic as an IUpdateInfo listener, builds the main scene and
 * its role manager, replays the slide-in tweens and runs CommonPart, which refreshes mood, badges,
 * guide, role arrows and the extra gift. Every button goes through OnButtonClick, which stops role
 * audio and opens a sub-panel, often with a callback that refreshes a badge and restarts idle
 * audio. Starting a level takes two steps: the slide-out tweens play first, and only when the
 * bottom group's tween finishes does FinishEvent start the level.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class RCMainPanel : UIBoxBase, IUpdateInfo
{
	//-------资源路径-------
	private const string PATH = "Image/RCat/RCMainPanel/{0}";
	private const string SLGPATH = "Image/RCat/RCSLGPanel/{0}";
	//-------资源路径-------

	//-------按钮-------
	private UIButton mBtnStart;//开始
	private UIButton mBtnSLG;//角色信息
    private UIButton mBtnUpgrade;//升级
    private UIButton mBtnMission;//临时
    private UIButton mBtnRole;//角色选择
	private UIButton mBtnSetting;//设置
	private UIButton mBtnShop;//商店
	private UIButton mBtnSign;//签到
	private UIButton mBtnActivity;//活动
	private UIButton mBtnComplaint;//投诉
    private UIButton mBtnAchievement;//成就
    private UIButton mBtnMiddle;//中间的角色区域
    private UIButton mBtnHouse;//房间
	//-------按钮-------

	private UIImage mRoleName;//名字

	private GameObject mFunBtns;
	private GameObject mRolePoint;
	private RCPlayerData pd;

	private Timer mDisPlayTimer;
	public CJRoleManage pRoleManager
	{
		get{return mRoleManager;}
	}
	private CJRoleManage mRoleManager;
	private RCMainScene mMainScene;

    //-------拖拽---
    private bool mDrag;
    private Vector3 mDrapPos;
	/// <summary>
	/// Entry and exit tweens collected in pairs in OnCreate. Index 0 of the exit list is the bottom
	/// button group, the only tween given the FinishEvent listener.
	/// </summary>
	private List<UGUI.UITweenPosition> mInUIPosList;
	private List<UGUI.UITweenPosition> mOutUIPosList;
	/// <summary>
	/// Guards BtnStart_Func so taps during the slide-out do not restart it. It is cleared in
	/// FinishEvent and OnShow.
	/// </summary>
	private bool mIsUIPlaying;//UI是否在播放动画

    //-------角色状态-------
    private bool mIsFirstMain = true;
    public UITitleTipInfo pUITitleTipInfo
    {
        get { return mUITitleTipInfo; }
    }
    private UITitleTipInfo mUITitleTipInfo;
    private UIMainMood mUIMainMood;//显示对话框
    //-------角色状态-------

    //-------角色选择-------
    private UIButton mBtnLeft;
    private UIButton mBtnRight;
    //-------角色选择-------

    //-------额外赠送-------
    private DateTime mDTimeExtraGift;
    private UIText mTxtExtraGiftTimer;
    private UIButton mBtnExtraGift;
    //-------额外赠送-------

    private RCAchiPanel mAchiPanel;
    /// <summary>
    /// Cached sub-panels, created lazily by the Refresh*Icon methods only to ask whether their
    /// badge should show.
    /// </summary>
    private RCSignPanel mSignPanel;
    /// <summary>
    /// Written by the mood coroutine for the Bored, Dirty, Hungry, Happy and Normal moods, and read
    /// by RefreshSLGIcon.
    /// </summary>
    private bool mSLGIconTag = false;
    private UpgradePanel mUpgradePanel;

    private RCGiftTestPanel mGiftTestPanel;
    /// <summary>
    /// 24 * 60 * 60 = 86400 seconds.
    /// </summary>
    private const double mExtraGiftTotTime = 24*60*60;//24小时的秒数

    /// <summary>
    /// Filled by ExtraGiftTest with zero-padded hours, minutes and seconds.
    /// </summary>
    private const string DATETIME = "限时:{0}：{1}：{2}";

    protected override void OnCreate()
	{
		// All lookups use paths relative to this panel's transform, so renaming a child in the
		// prefab breaks the matching lookup here.
		mFunBtns = transform.FindChild("FunBtns").gameObject;
		mBtnStart = GetElement<UIButton>("FunBtns/BottomBtns/BtnStart");mBtnStart.OnBindEventClick(OnButtonClick);
		mBtnSLG = GetElement<UIButton>("FunBtns/BottomBtns/BtnSLG");mBtnSLG.OnBindEventClick(OnButtonClick);
        mBtnUpgrade = GetElement<UIButton>("FunBtns/BottomBtns/BtnUpgrade"); mBtnUpgrade.OnBindEventClick(OnButtonClick);
        mBtnMission = GetElement<UIButton>("FunBtns/BottomBtns/Image/BtnMission"); mBtnMission.OnBindEventClick(OnButtonClick);
        mBtnRole = GetElement<UIButton>("FunBtns/BottomBtns/BtnRole");mBtnRole.OnBindEventClick(OnButtonClick);
        mBtnHouse = GetElement<UIButton>("FunBtns/BottomBtns/BtnHouse"); mBtnHouse.OnBindEventClick(OnButtonClick);
        mBtnSetting = GetElement<UIButton>("FunBtns/LeftTopBtns/BtnSetting");mBtnSetting.OnBindEventClick(OnButtonClick);
        mBtnComplaint = GetElement<UIButton>("FunBtns/LeftTopBtns/BtnComplaint");mBtnComplaint.OnBindEventClick(OnButtonClick);
        mBtnSign = GetElement<UIButton>("FunBtns/LeftTopBtns/BtnSign");mBtnSign.OnBindEventClick(OnButtonClick);
        mBtnActivity = GetElement<UIButton>("FunBtns/RightTopBtns/BtnActivity");mBtnActivity.OnBindEventClick(OnButtonClick);
        mBtnShop = GetElement<UIButton>("FunBtns/RightTopBtns/BtnShop");mBtnShop.OnBindEventClick(OnButtonClick);
        mBtnAchievement = GetElement<UIButton>("FunBtns/RightTopBtns/BtnAchievement"); mBtnAchievement.OnBindEventClick(OnButtonClick);
        mBtnMiddle = GetElement<UIButton>("FunBtns/MiddleBtns/BtnMiddle"); mBtnMiddle.OnBindEventClick(OnButtonClick);
        mRoleName = GetElement<UIImage>("Board/Name");
        mRolePoint = transform.FindChild("RolePoint").gameObject;
		pd = RCPlayerData.Instance;

        //UI位移动画
        mInUIPosList = new List<UGUI.UITweenPosition>();
        mOutUIPosList = new List<UGUI.UITweenPosition>();

        // Only this tween gets FinishEvent, so the end of the bottom group's slide-out is what
        // launches the level.
        UGUI.UITweenPosition bottomBtnOut = transform.FindChild("FunBtns/BottomBtns").GetComponent<UGUI.UITweenPosition>(); bottomBtnOut.AddOnFinished(FinishEvent); mOutUIPosList.Add(bottomBtnOut);
        // Each button carries two UITweenPosition components. The first is used as its entry tween
        // and the second as its exit tween.
        UGUI.UITweenPosition[] uiTweens = mBtnStart.GetComponents<UGUI.UITweenPosition>(); mInUIPosList.Add(uiTweens[0]); mOutUIPosList.Add(uiTweens[1]);
        uiTweens = mBtnRole.GetComponents<UGUI.UITweenPosition>(); mInUIPosList.Add(uiTweens[0]); mOutUIPosList.Add(uiTweens[1]);
        uiTweens = mBtnSLG.GetComponents<UGUI.UITweenPosition>(); mInUIPosList.Add(uiTweens[0]); mOutUIPosList.Add(uiTweens[1]);
        uiTweens = mBtnSLG.GetComponents<UGUI.UITweenPosition>(); mInUIPosList.Add(uiTweens[0]); mOutUIPosList.Add(uiTweens[1]);
        uiTweens = mBtnUpgrade.GetComponents<UGUI.UITweenPosition>(); mInUIPosList.Add(uiTweens[0]); mOutUIPosList.Add(uiTweens[1]);

        uiTweens = transform.FindChild("FunBtns/LeftTopBtns").GetComponents<UGUI.UITweenPosition>(); mInUIPosList.Add(uiTweens[0]); mOutUIPosList.Add(uiTweens[1]);
        uiTweens = transform.FindChild("FunBtns/RightTopBtns").GetComponents<UGUI.UITweenPosition>(); mInUIPosList.Add(uiTweens[0]); mOutUIPosList.Add(uiTweens[1]);


        mUITitleTipInfo = GetElement<UITitleTipInfo>("UITitleTipInfo");
        mUIMainMood = GetElement<UIMainMood>("UIMainMood"); mUIMainMood.Hide();

        mBtnLeft = GetElement<UIButton>("FunBtns/CommonBtn/BtnLeft");mBtnLeft.OnBindEventClick(OnButtonClick);
        mBtnRight = GetElement<UIButton>("FunBtns/CommonBtn/BtnRight");mBtnRight.OnBindEventClick(OnButtonClick);

        // DateTime.Parse throws if the stored string is not a valid date, so pExtraGiftTime must
        // hold one before the panel is created.
        mDTimeExtraGift =DateTime.Parse(pd.pExtraGiftTime);
        mTxtExtraGiftTimer = GetElement<UIText>("FunBtns/LeftTopBtns2/BtnExtraGift/Text"); 
        mBtnExtraGift = GetElement<UIButton>("FunBtns/LeftTopBtns2/BtnExtraGift"); 
        mBtnExtraGift.OnBindEventClick(OnButtonClick);

        // The extra-gift group slides in and out together with the other button groups.
        uiTweens = transform.FindChild("FunBtns/LeftTopBtns2").GetComponents<UGUI.UITweenPosition>(); mInUIPosList.Add(uiTweens[0]); mOutUIPosList.Add(uiTweens[1]);
    }
	/// <summary>
	/// Runs when the bottom group's slide-out ends. It removes that tween's finish listeners,
	/// starts the level and unlocks the start button.
	/// </summary>
	private void FinishEvent(UGUI.UITweenerBase ui)
	{
		mOutUIPosList[0].RemoveAllOnFinished();
		StartFunc();
		mIsUIPlaying = false;
	}

	/// <summary>
	/// The scene is created before CommonPart because the mood, audio and role name all need
	/// mRoleManager. Exit tweens are disabled and entry tweens rewound so the buttons slide in
	/// again on every show.
	/// </summary>
	protected override void OnShow()
	{
        base.OnShow();
        SingletonNoMono<RCUILogic>.Instance.RegisterNotify(this);
        CreateMainScene();

        mIsUIPlaying=false;
        for (int i = 0, imax = mOutUIPosList.Count; i < imax; i++)
        {
           mOutUIPosList[i].enabled=false;//出去动画
        }
        for (int i = 0, imax = mInUIPosList.Count; i < imax; i++) 
        {
            mInUIPosList[i].enabled = true;//进入动画
			mInUIPosList[i].ResetToBeginning();
        }
        CommonPart();
    }
    //-------播放Role状态-------
    private void CommonPart()
    {
        // This must run first. Its coroutine runs up to its first yield at once and reads
        // mIsFirstMain before the end of this method clears it. It also sets mSLGIconTag, which
        // RefreshIconTag reads below.
        CheckStatueDate();
        // A value of 0 from GameAct_Function hides the activity button, and any other value shows
        // it.
        if (SingletonNoMono<SystemCaller>.Instance.GameAct_Function() == 0)
        {
            mBtnActivity.Hide();
        }
        else
        {
            mBtnActivity.Show();
        }

        if (SingletonNoMono<SystemCaller>.Instance.TouShu_Ctl() == 0)
        {
            mBtnComplaint.Hide();
        }
        else
        {
            mBtnComplaint.Hide();//屏蔽
        }
        // Opens the guide panel until the guide is finished. After that, it bumps achievement 0
        // and shows the sign panel.
        Guide();
        PlayRoleIdleAudio();
        RefreshIconTag();
        DisPlayBtnLR();
        DisplayExtraGift();
        LimitExtraGift();
        mIsFirstMain = false;
        mUITitleTipInfo.Show();
    }
    private void ResetUIPosAni()
    {
        for (int i = 0, imax = mOutUIPosList.Count; i < imax; i++)
        {
            mOutUIPosList[i].enabled = true;//出去动画
            mOutUIPosList[i].ResetToBeginning();
        }
    }
    private void Test()
    {
        RCGiftTestPanel giftTestPanel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCGiftTestPanel>();
        if (giftTestPanel != null) { giftTestPanel.Show();}
    }
    private void Guide()
    {
        #region 新手引线-----------
        RCGuideManager rcGuideManager = SingletonNoMono<RCGuideManager>.Instance;
        if (!rcGuideManager.IsFinishGuide())
        {
            RCGuidePanel rcGuidePanel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCGuidePanel>();
            if (rcGuidePanel != null)
            {
                rcGuidePanel.Show();
                rcGuidePanel.MainStart();
            }
        }
        else if (rcGuideManager.IsFinishGuide()) 
        {
            AchieveBase achieveBase = pd.GetAchieveBase(0);
            // Progress stops at 1. The first visit after the guide moves it from 0 to 1, records
            // it and saves, and later visits skip this block.
            if (achieveBase.pAchieveProcess < 1)
            {
                achieveBase.pAchieveProcess++;
                pd.SetAchieveBase(achieveBase);
                MonoSingleton<ActivityOnlineCtl>.Instance.AddDataInTempList(achieveBase.pAchieveType, 0);
                pd.Save();
            }
            SingletonNoMono<RCUILogic>.Instance.DisplaySignPanel();
        }
        #endregion-----------
    }
	/// <summary>
	/// StopAllCoroutines also cancels the pending mood-dialog hide and the delayed arrow show. For
	/// that reason the mood dialog is hidden here directly.
	/// </summary>
	protected override void OnHide()
	{
        base.OnHide();
        SingletonNoMono<RCUILogic>.Instance.UnregisterNotify(this);
        StopRoleAudio();
        StopAllCoroutines();
        mUITitleTipInfo.Hide();
        mUIMainMood.Hide();
    }
    private void StopRoleAudio()
    {
        StopRoleIdleAudio();
        StopRoleStatueAudio();
    }
	protected override void OnButtonClick(GameObject go)
	{
        // Role audio is silenced before any sub-panel opens. The callbacks passed below restart
        // idle audio when that panel reports back.
        StopRoleAudio();
		if(go == mBtnStart.gameObject)
		{
            BtnStart_Func();
		}		
		else if(go == mBtnSetting.gameObject)
		{
            RCSettingPanel rcSettingPanel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCSettingPanel>();
            if(rcSettingPanel != null){ rcSettingPanel.Show(); rcSettingPanel.SetAction(obj=> PlayRoleIdleAudio()); }
		}
		else if(go == mBtnShop.gameObject)
		{
            RCShopPanel rcShopPanel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCShopPanel>();
			if(rcShopPanel != null)
			{
                rcShopPanel.SetAction(obj =>
                {
                    // The shop's callback only refreshes this panel if it is still being shown.
                    if(pIsShow)
                    {
                        mUITitleTipInfo.Hide();
                        mUITitleTipInfo.Show();//刷新
                        RefreshUpgradeIcon();
                        PlayRoleIdleAudio();
                        SingletonNoMono<MainSceneDef>.Instance.SetRoleIndex();
                    }
                });
				rcShopPanel.Show();
			}
		}		
		else if(go == mBtnSign.gameObject)
		{
			RCSignPanel rcSignPanel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCSignPanel>();
			if(rcSignPanel != null){ rcSignPanel.SetAction(obj =>
                {
                    RefreshSignIcon();
                    PlayRoleIdleAudio();
                }); rcSignPanel.Show(); }
		}		
		else if(go == mBtnActivity.gameObject)
		{
            if (SingletonNoMono<SystemCaller>.Instance.GameAct_Function() == 1)
            {

                SingletonNoMono<SystemCaller>.Instance.GameActStart_Function();
            }
            else
            {
                UIManager.Instance.ShowTip(null, null, EnumDataDef.TipType.Confirm, "暂无活动，敬请期待");
            }
		}
		else if (go == mBtnComplaint.gameObject)
		{
			RCComplaintPanel rcComplaintPanel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCComplaintPanel>();
			if(rcComplaintPanel != null){ rcComplaintPanel.Show(); }
		}	
		else if(go == mBtnSLG.gameObject || go==mBtnMiddle.gameObject)
		{
			// The SLG button and the middle role area open the same panel. This panel hides itself
			// first.
			SLGPanel slgPanel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<SLGPanel>();
            if (slgPanel != null) { 
                Hide(); 
                slgPanel.Show(); 
                slgPanel.SetAction(obj=> PlayRoleIdleAudio()); 
            }
		}        
		else if(go == mBtnRole.gameObject)
		{
            CommonDisplayRolePanel();
		}
        else if (go == mBtnUpgrade.gameObject)
        {
            // Upgrade and achievement both hide and clear the title tip before opening their
            // panel.
            mUITitleTipInfo.Hide();
            mUITitleTipInfo.Clear();
            UpgradePanel upgradePanel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<UpgradePanel>();
            if (upgradePanel != null)
            {
                upgradePanel.SetAction(obj => {
                    RefreshUpgradeIcon();
                    PlayRoleIdleAudio();
                });
                upgradePanel.Show();
            }
        } 
        else if (go == mBtnAchievement.gameObject)
        {
            mUITitleTipInfo.Hide();
            mUITitleTipInfo.Clear();
            RCAchiPanel rcAchiPanel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCAchiPanel>();
            if (rcAchiPanel != null)
            {
                rcAchiPanel.SetAction(obj =>
                {
                    RefreshAchiIcon();
                    PlayRoleIdleAudio();
                });
                rcAchiPanel.Show(); 
            }
        }
        else if (go == mBtnMission.gameObject)
        {
            UIManager.Instance.ShowTip(null, null, EnumDataDef.TipType.Confirm, "敬请期待");
        }
        else if (go == mBtnHouse.gameObject)
        {
            RCHousePanel housePanel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCHousePanel>();
            if (housePanel != null)
            {
                Hide();
                housePanel.Show();
            }

        }
        else if (go == mBtnRight.gameObject)
        {
            // The right arrow calls BtnMoveLR(false), which moves the role selection right and
            // opens the role panel.
            BtnMoveLR(false);
        }
        else if (go == mBtnLeft.gameObject)
        {
            BtnMoveLR(true);
        }
        else if (go == mBtnExtraGift.gameObject)
        {
            ExtraGift();
        }
    }

    /// <summary>
    /// This only starts the slide-out and plays the start sound. The level itself starts later in
    /// FinishEvent. The title tip is cleared even when a tap is ignored because the slide-out is
    /// already running.
    /// </summary>
    public void BtnStart_Func()
    {
        mUITitleTipInfo.Hide();
        mUITitleTipInfo.Clear();
        if (!mIsUIPlaying) 
        {
            mIsUIPlaying = true;
            ResetUIPosAni();
            SEHAudioManager.Instance.PlayAudio("playGame",false,true,AudioType.Sound);
        }
    }
    private void StartFunc()
    {
        // The level number is incremented and saved before StartLevel receives it. For example, if
        // pCurSelectLevel is 4, StartLevel gets "5".
        pd.pCurSelectLevel++;
        pd.Save();
        SingletonNoMono<SystemCaller>.Instance.StartLevel(RCPlayerData.Instance.pCurSelectLevel.ToString());
        Hide();
        StartWithoutLoading();
    }
    /// <summary>
    /// Plays a UI effect and sets the in-game and game-back flags on ActivityOnlineCtl. It then
    /// resets the free-gift count to 0 and offers gift 205. The pIsGameBack flag set here is read
    /// by DisplayExtraGift and DisplayRoleGift on the next show.
    /// </summary>
    private void StartWithoutLoading()
    {
        mMainScene.PlayEffect("EUI_00_06");
        MonoSingleton<ActivityOnlineCtl>.Instance.pIsGame = true;
        MonoSingleton<ActivityOnlineCtl>.Instance.pIsGameBack = true;
        MonoSingleton<ActivityOnlineCtl>.Instance.pFreeGiftCount = 0;
        List<int> preGiftIDs = new List<int>();
        preGiftIDs.Add(205);
        UIManager.Instance.GiftClickList(preGiftIDs, null, 0);
    }
    #region-----角色播放-----
    /// <summary>
    /// If the current model is not unlocked, it falls back to model 1101 even when the scene is
    /// null. The role selection and name sprite are only set when a role manager exists.
    /// </summary>
    public void CreateMainScene()
    {
        mMainScene = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCMainScene>();
        if (mMainScene != null)
        {
            mRoleManager = mMainScene.pRoleManager;
        }
        if (!pd.GetRoleUnlock(pd.pInGameModelName))
        {
            pd.pInGameModelName = 1101;
        }
        SingletonNoMono<MainSceneDef>.Instance.SetRoleIndex();
        if (mRoleManager == null) { return; }
        mRoleManager.GetCurID(pd.pInGameModelName.ToString());
        mRoleName.SetSprit(ObjectLoader.GetSpriteBySpriteHolder(string.Format(PATH, ConfigDataT<RCRoleInfoData>.dataMap[pd.pInGameModelName].nameId)));
    }
    /// <summary>
    /// Converts the model ID into a role index through MainSceneDef and plays that role's idle
    /// audio. mRoleManager is used without a null check.
    /// </summary>
    private void PlayRoleIdleAudio()
    {
        mRoleManager.PlayCurRoleAudio(SingletonNoMono<MainSceneDef>.Instance.GetRoleIndex(pd.pInGameModelName));
    }
    private void StopRoleIdleAudio()
    {
        mRoleManager.StopAllRoleAudio();
    }
    /// <summary>
    /// Refreshes the mood when the stored date is an earlier day, the hours differ by more than 1,
    /// or they differ by exactly 1 and the stored minute is not later. For example, 10:30 to 11:45
    /// refreshes, but 10:50 to 11:20 does not. The mood coroutine starts in either case.
    /// </summary>
    private void CheckStatueDate()
    {
        if(mRoleManager==null)
        {
            return;
        }
        DateTime preDTime = pd.GetRoleStatueDate(pd.pInGameModelName);
        SLGBase tempSlg = pd.GetSLGBase(pd.pInGameModelName);//角色数据
        DateTime nowTime = DateTime.Now;
        if(preDTime.Date<nowTime.Date ||
            Math.Abs(preDTime.Hour-nowTime.Hour)>1 ||
            (Math.Abs(preDTime.Hour - nowTime.Hour) == 1 && preDTime.Minute<=nowTime.Minute))
        {
            mIsFirstMain = true;
            tempSlg.RefreshMood();
            pd.SetRoleStatueDate(pd.pInGameModelName);
            pd.SetSLGBase(tempSlg);
        }
        StartCoroutine(DealyRefreshMoodTip(tempSlg));
    }
    /// <summary>
    /// Plays the animation for the mood. Bored, Dirty and Hungry turn on the SLG badge and play the
    /// bad clip, Happy plays the good clip, and Normal plays no clip. After 3 seconds the dialog is
    /// hidden whether or not it was shown.
    /// </summary>
    private IEnumerator DealyRefreshMoodTip(SLGBase tempSlg)
    {
        switch (tempSlg.pMood)
        {
            case ESLGMood.Bored:
                mSLGIconTag = true;
                mRoleManager.PlayerAniBored();
                DisplayRoleStatueAudio(ConfigDataT<RCRoleInfoData>.dataMap[pd.pInGameModelName].badAudio1);
                break;
            case ESLGMood.Dirty:
                mSLGIconTag = true;
                mRoleManager.PlayerAniDirty();
                DisplayRoleStatueAudio(ConfigDataT<RCRoleInfoData>.dataMap[pd.pInGameModelName].badAudio1);
                break;
            case ESLGMood.Happy:
                mSLGIconTag = false;
                mRoleManager.PlayerAniHappy();
                DisplayRoleStatueAudio(ConfigDataT<RCRoleInfoData>.dataMap[pd.pInGameModelName].goodAudio1);
                break;
            case ESLGMood.Hungry:
                mSLGIconTag = true;
                mRoleManager.PlayerAniHungry();
                DisplayRoleStatueAudio(ConfigDataT<RCRoleInfoData>.dataMap[pd.pInGameModelName].badAudio1);
                break;
            case ESLGMood.Normal:
                mSLGIconTag = false;
                mRoleManager.PlayerAniNormal();
                    break;
            default:
                break;
        }
        if(mIsFirstMain)
        {
            mUIMainMood.SetRoleManager(mRoleManager);mUIMainMood.Show(); 
        }
        yield return new WaitForSeconds(3.0f);
        mUIMainMood.Hide();
    }
    private void DisplayRoleStatueAudio(string audioName)
    {
        SEHAudioManager.Instance.PlayAudio(audioName, false, true, AudioType.Sound); 
    }
    /// <summary>
    /// Both the good and the bad clip of the current model are stopped, because the mood coroutine
    /// may have played either one.
    /// </summary>
    private void StopRoleStatueAudio()
    {
        string tempSound = ConfigDataT<RCRoleInfoData>.dataMap[pd.pInGameModelName].goodAudio1;
        SEHAudioManager.Instance.StopAudio(tempSound);
        tempSound = ConfigDataT<RCRoleInfoData>.dataMap[pd.pInGameModelName].badAudio1;
        SEHAudioManager.Instance.StopAudio(tempSound);
    }
    /// <summary>
    /// Runs only when returning from a game. It picks a random unlocked role; Random.Range with int
    /// arguments excludes the maximum, so the index is in [0, Count). Roles 2101, 3101 and 4101 map
    /// to gifts 209, 210 and 211, and any other ID gets no gift. The early returns skip the reset
    /// at the end, so pIsGameBack stays set in those cases.
    /// </summary>
    private void DisplayRoleGift()
    {
        if (SingletonNoMono<SystemCaller>.Instance.DropA_Function() == 0) { return; }
        if (MonoSingleton<ActivityOnlineCtl>.Instance.pIsGameBack)
        {
            int preRoleId = pd.pInGameModelName;//上一个角色ID
            List<int> unLockRoleList = pd.GetUnLockRoles();
            if (unLockRoleList.Count < 1) { return; }
            int tempRoleIndex = UnityEngine.Random.Range(0, unLockRoleList.Count);
            if (unLockRoleList[tempRoleIndex] == 2101)
            {
                UIManager.Instance.GiftClick(209, (flag) => { AfterRoleGift(preRoleId); });
            }
            else if (unLockRoleList[tempRoleIndex] == 3101)
            {
                UIManager.Instance.GiftClick(210, (flag) => { AfterRoleGift(preRoleId); });
            }
            else if (unLockRoleList[tempRoleIndex] == 4101)
            {
                UIManager.Instance.GiftClick(211, (flag) => { AfterRoleGift(preRoleId); });
            }
        }
        MonoSingleton<ActivityOnlineCtl>.Instance.pIsGameBack = false;
    }
    //播放角色赠送的动画
    private void AfterRoleGift(int preRoleId)
    {
        if (RCPlayerData.Instance.pInGameModelName != preRoleId)
        {
            UISceneCameraManager.Instance.PlayCameraInAni(RCPlayerData.Instance.pInGameModelName.ToString(),10.0f);
        }
    }
    /// <summary>
    /// RefreshSLGIcon depends on mSLGIconTag, which the mood coroutine has already set by this
    /// point.
    /// </summary>
    private void RefreshIconTag()
    {
        RefreshAchiIcon();
        RefreshSignIcon();
        RefreshSLGIcon();
        RefreshUpgradeIcon();
    }
    public void RefreshAchiIcon()
    {
        if (mAchiPanel == null)
        {
            mAchiPanel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCAchiPanel>();
        }
        if (mAchiPanel.CanShowMainTag())
        {
            // Child 0 of each badge-bearing button is used as its badge marker, and it is shown or
            // hidden from the panel's answer.
            mBtnAchievement.transform.GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            mBtnAchievement.transform.GetChild(0).gameObject.SetActive(false);
        }
    }
    private void RefreshSignIcon()
    {
        if (mSignPanel == null)
        {
            mSignPanel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCSignPanel>();
        }
        if (mSignPanel.IsCanSign())
        {
            mBtnSign.transform.GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            mBtnSign.transform.GetChild(0).gameObject.SetActive(false);
        }
    }
    public void RefreshSLGIcon()
    {
        if (mSLGIconTag)
        {
            mBtnSLG.transform.GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            mBtnSLG.transform.GetChild(0).gameObject.SetActive(false);
        }
    }
    public void RefreshUpgradeIcon()
    {
        if (mUpgradePanel == null)
        {
            mUpgradePanel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<UpgradePanel>();
        }
        if (mUpgradePanel.CanShowMainTag())
        {
            mBtnUpgrade.transform.GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            mBtnUpgrade.transform.GetChild(0).gameObject.SetActive(false);
        }
    }
    private void Update()
    {
        ExtraGiftTest();
    }
    private RCGiftTestPanel GetGiftTestPanel()
    {
        if (mGiftTestPanel == null)
        {
            mGiftTestPanel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCGiftTestPanel>();
        }
        return mGiftTestPanel;
    }
    //-------切换角色-------
    private void DisPlayBtnLR()
    {
        mBtnLeft.Hide();
        mBtnRight.Hide();
        StartCoroutine(DealyDisplayBtnLR());
    }
    private IEnumerator DealyDisplayBtnLR()
    {
        yield return new WaitForSeconds(0.5f);
        mBtnLeft.Show();
        mBtnRight.Show();
    }
    private void BtnMoveLR(bool isLeft = true)
    {
        if (isLeft)
        {
            SingletonNoMono<MainSceneDef>.Instance.MoveLeft();
        }
        else
        {
            SingletonNoMono<MainSceneDef>.Instance.MoveRight();
        }
        CommonDisplayRolePanel();
    }
    private void CommonDisplayRolePanel()
    {
        mUITitleTipInfo.Clear();
        RCRolePanel rcRolePanel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCRolePanel>();
        if (rcRolePanel != null)
        { Hide(); mIsFirstMain = true; rcRolePanel.Show(); rcRolePanel.AutoClick(); }
    }

    /// <summary>
    /// Does nothing when ExtraGiftCtl is 0 or the gift is in state 3. Example: 3600.5 s elapsed
    /// leaves 82799.5 s, which gives 22 h, 3599.5/60 = 59 min and 59 s, shown as 22:59:59. When the
    /// time runs out, state 3 is saved and later frames return early.
    /// </summary>
    private void ExtraGiftTest()
    {
        if (SingletonNoMono<SystemCaller>.Instance.ExtraGiftCtl() == 0) { return; }
        if (pd.pExtraGift == 3)
        {
            mTxtExtraGiftTimer.Hide();
            return;
        }
        DateTime nowTime = DateTime.Now;
        TimeSpan ts = nowTime - mDTimeExtraGift;
        double totSeconds = mExtraGiftTotTime - ts.TotalSeconds;
        if(totSeconds<=0)
        {
            pd.pExtraGift = 3;
            pd.Save();
            mTxtExtraGiftTimer.Hide();
            return;
        }
        int hourIndex = (int)(totSeconds / (60 * 60));//几小时
        int minuteIndex = (int)((totSeconds % (60 * 60)) / 60);//几分钟
        int secordIndex = (int)((totSeconds % (60 * 60)) % 60);//几秒
        string strHour = (hourIndex < 10) ? "0" + hourIndex : hourIndex.ToString();
        string strMinute = (minuteIndex < 10) ? "0" + minuteIndex : minuteIndex.ToString();
        string strSeconds = (secordIndex < 10) ?   "0" + secordIndex : secordIndex.ToString();
        mTxtExtraGiftTimer.Show();
        mTxtExtraGiftTimer.SetText(string.Format(DATETIME, strHour, strMinute, strSeconds));
    }
    /// <summary>
    /// State 1 moves to state 2 and is saved. In that state the gift panel opens automatically only
    /// after returning from a game, and its callback is what calls DisplayRoleGift. State 2 shows
    /// the button and the role gift, and state 3 shows only the role gift.
    /// </summary>
    private void DisplayExtraGift()
    {
        mBtnExtraGift.Hide();
        if (SingletonNoMono<SystemCaller>.Instance.ExtraGiftCtl() == 0) { DisplayRoleGift(); return; }
        if(pd.pExtraGift==1)//判断有无
        {
            pd.pExtraGift = 2;
            pd.Save();
            if (MonoSingleton<ActivityOnlineCtl>.Instance.pIsGameBack) { ExtraGift(); }
        }
        else if (pd.pExtraGift == 2)
        {
            mBtnExtraGift.Show();
            DisplayRoleGift();
        }
        else if (pd.pExtraGift == 3)//没有额外赠送
        {
            DisplayRoleGift();
        }
    }
    /// <summary>
    /// When the gift panel reports back, a state other than 3 shows the button and runs the role
    /// gift, and state 3 hides the button.
    /// </summary>
    public void ExtraGift()
    {
        if (pd.pExtraGift == 3)
        {
            return;
        }

        RCExtraGiftPanel rcExtraGiftPanel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCExtraGiftPanel>();

        if (rcExtraGiftPanel != null)
        {
            rcExtraGiftPanel.SetAction(obj =>
            {
                if (pd.pExtraGift != 3)
                {
                    mBtnExtraGift.Show();
                    DisplayRoleGift();
                }
                else
                {
                    mBtnExtraGift.Hide();
                }
            });
            rcExtraGiftPanel.Show();
        }
    }
    /// <summary>
    /// LimitExtraGift reads the pd field, not this parameter.
    /// </summary>
    public void UpdatePlayerInfo(RCPlayerData pd)
    {
        LimitExtraGift();
    }
    /// <summary>
    /// If role 2101 is the only unlocked role, the extra gift is forced to state 3 and saved.
    /// CommonPart calls this after DisplayExtraGift, so it can hide the button that method just
    /// showed.
    /// </summary>
    private void LimitExtraGift()
    {
        List<int> unLockRoleList = pd.GetUnLockRoles();
        if(unLockRoleList.Count==1 && unLockRoleList[0] ==2101)
        {
            pd.pExtraGift = 3;
            mBtnExtraGift.Hide();
            pd.Save();
        }
    }
    #endregion-----角色播放-----
}
