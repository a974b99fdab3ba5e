/*
 * Runs a pet-care screen where the player feeds, bathes or plays with the current character to
 * improve its mood. Each mood is an ESLGMood value held in an SLGBase record. SLGPanel loads that
 * record from RCPlayerData when shown, then plays a matching animation, voice clip and button
 * hint. A care button first checks that enough of an item is held, then starts a timed coroutine
 * that updates and saves the mood and reports the result with a tip image. The mIsAni flag is set
 * when the slide-out tweens start and cleared when the slide-in tweens start, so clicks are
 * ignored while an action is in progress.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UGUI;
using System;

public class SLGBase
{
    public SLGBase() { }

    public SLGBase(int roleName, ESLGMood mood, int gameHappy)
    {
        pRoleName = roleName;
        pMood = mood;
        pGameInHappy = gameHappy;
    }

    /// <summary>
    /// 角色名字
    /// </summary>
    public int pRoleName { get; set; }

    /// <summary>
    /// 角色心情
    /// </summary>
    public ESLGMood pMood { get; set; }

    /// <summary>
    /// 游戏开心度
    /// </summary>
    public int pGameInHappy { get; set; }

    /// <summary>
    /// Picks a random mood that differs from the current one. It lists every other ESLGMood value,
    /// shuffles the list by swapping each index with a random index, and takes the first entry. For
    /// example, from Happy the result is always one of the remaining values, never Happy again.
    /// </summary>
    public void RefreshMood()
    {
        List<ESLGMood> moodList = new List<ESLGMood>();
        foreach (ESLGMood tmp in Enum.GetValues(typeof(ESLGMood)))
        {
            if (tmp != pMood)
                moodList.Add(tmp);
        }
        for (int i = 0; i < moodList.Count; i++)
        {
            // Range with int arguments excludes the upper bound, so random is always a valid index
            // into moodList.
            int random = UnityEngine.Random.Range(0, moodList.Count);
            ESLGMood mood = moodList[i];
            moodList[i] = moodList[random];
            moodList[random] = mood;
        }
        pMood = moodList[0];
    }
}

public class SLGPanel : UIBoxBase
{
    private const string PATH = "Image/RCat/RCSLGPanel/{0}";
    private UIButton mBtnShower = null;
    private UIButton mBtnFeed = null;
    private UIButton mBtnPlay = null;
    private UIButton mBtnTeach = null;
    private UIRawImage mRawImg = null;
    private SLGBase mSLGBase = null;
    /// <summary>
    /// Hint effects under the Shower, Feed and Play buttons, in that order; ShakeSpecialMoodBtn and
    /// CommonPart address them by index 0, 1 and 2.
    /// </summary>
    private List<GameObject> mUIPosList = null;
    private GameObject mBtnsObj = null;
    private GameObject mRolePoint = null;
    private Transform mEffectNode = null;
    private SLGRoleManager mRoleManager = null;
    private SLGUIInfo mSLGUIInfo = null;
    private List<UITweenPosition> mUIInList = null;
    private List<UITweenPosition> mUIOutList = null;
    /// <summary>
    /// True from DisplayOutAni until DisplayInAni; OnButtonClick and OnCloseBtn return early while
    /// it is set.
    /// </summary>
    private bool mIsAni = false;
    private UIImage mTipImg = null;
    /// <summary>
    /// Name of the tip sprite chosen by CommonPart and formatted into PATH by GetRoleMoodState.
    /// </summary>
    private string mTipName = string.Empty;
    private SLGTeach mSLGTeach = null;
    /// <summary>
    /// One-shot callback set by SetAction, invoked with true on hide and then cleared.
    /// </summary>
    private Action<bool> mAction = null;
    private RCPlayerData pd = null;

    #region Create
    protected override void OnCreate()
    {
        mBtnShower = GetElement<UIButton>("FunctionBtn/Btns/BtnShower");
        mBtnShower.OnBindEventClick(OnButtonClick);
        mBtnFeed = GetElement<UIButton>("FunctionBtn/Btns/BtnFeed");
        mBtnFeed.OnBindEventClick(OnButtonClick);
        mBtnPlay = GetElement<UIButton>("FunctionBtn/Btns/BtnPlay");
        mBtnPlay.OnBindEventClick(OnButtonClick);

        mBtnsObj = transform.FindChild("FunctionBtn").gameObject;
        mRolePoint = transform.FindChild("RolePoint").gameObject;

        mUIPosList = new List<GameObject>();
        // The insertion order here fixes the index mapping used by ShakeSpecialMoodBtn: 0 shower,
        // 1 feed, 2 play.
        mUIPosList.Add(mBtnShower.transform.FindChild("Effect").GetChild(0).gameObject);
        mUIPosList.Add(mBtnFeed.transform.FindChild("Effect").GetChild(0).gameObject);
        mUIPosList.Add(mBtnPlay.transform.FindChild("Effect").GetChild(0).gameObject);
        foreach (var tmp in mUIPosList)
        {
            tmp.SetActive(false);
        }

        mRawImg = GetElement<UIRawImage>("RawImage");
        mEffectNode = transform.FindChild("Effect");

        mSLGUIInfo = GetElement<SLGUIInfo>("SLGUIInfo");
        mSLGUIInfo.OnCloseBtn = OnCloseBtn;
        mSLGUIInfo.Hide();

        mUIInList = new List<UITweenPosition>();
        mUIOutList = new List<UITweenPosition>();
        // FunctionBtn is expected to carry at least two UITweenPosition components: index 0 slides
        // in and index 1 slides out. BtnTeach below follows the same layout.
        var posList = mBtnsObj.GetComponents<UITweenPosition>();
        mUIInList.Add(posList[0]);
        mUIOutList.Add(posList[1]);
        DisableUIInOut();


        // The role manager is built only once. DontDestroyOnLoad keeps it alive across scene
        // loads, and ReleaseRole is the way to free it.
        if (mRoleManager == null)
        {
            GameObject go = new GameObject("SLGRoleManager");
            go.transform.parent = mRolePoint.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localScale = Vector3.one;
             go.transform.parent = null;
            go.transform.localScale = Vector3.one;
            mRoleManager = go.AddComponent<SLGRoleManager>();
            mRoleManager.InitIdle(mRawImg);
            DontDestroyOnLoad(mRoleManager);
        }

        mTipImg = GetElement<UIImage>("TipContent/Tip");
        mTipImg.transform.parent.gameObject.SetActive(false);

        mSLGTeach = GetElement<SLGTeach>("SLGTeach");
        mSLGTeach.Hide();
        mBtnTeach = GetElement<UIButton>("BtnTeach");
        mBtnTeach.OnBindEventClick(OnButtonClick);
        posList = mBtnTeach.GetComponents<UITweenPosition>();
        mUIInList.Add(posList[0]);
        mUIOutList.Add(posList[1]);
    }

    private void DisableUIInOut()
    {
        foreach (var tmp in mUIInList)
        {
            tmp.enabled = false;
        }
        foreach (var tmp in mUIOutList)
        {
            tmp.enabled = false;
        }
    }

    /// <summary>
    /// 缓进动画
    /// </summary>
    private void DisplayInAni()
    {
        mIsAni = false;
        foreach (var tmp in mUIInList)
        {
            tmp.enabled = true;
            tmp.ResetToBeginning();
        }
        if (mSLGUIInfo != null)
            mSLGUIInfo.Show();
    }
    /// <summary>
    /// 缓出动画
    /// </summary>
    /// <param name="isHidePanel"></param>
    private void DisplayOutAni(bool isHidePanel = false)
    {
        mIsAni = true;
        for (int i = 0, length = mUIOutList.Count; i < length; i++)
        {
            mUIOutList[i].enabled = true;
            mUIOutList[i].ResetToBeginning();
        }
        if (!isHidePanel && mSLGUIInfo != null)
            mSLGUIInfo.Hide();
    }

    public void SetAction(Action<bool> action)
    {
        mAction = action;
    }

    /// <summary>
    /// The mood music replaces the current background track. Tweens are reset before the record is
    /// loaded, and the role's idle model, animation, hints and first-time tutorial follow from that
    /// record.
    /// </summary>
    protected override void OnShow()
    {
        base.OnShow();

        SEHAudioManager.Instance.StopBackground();
        SEHAudioManager.Instance.PlayAudio("mood", true, true, AudioType.BgMusic);

        DisableUIInOut();
        DisplayInAni();

        pd = RCPlayerData.Instance;
        // Must run before PlayRoleAudio, ShakeSpecialMoodBtn and GetRoleMoodState, because all of
        // them read mSLGBase.pMood.
        mSLGBase = pd.GetSLGBase(pd.pInGameModelName);

        DisplayInAni();
        PlayRoleAudio();

        if (mRoleManager != null)
            mRoleManager.ActiveIdle((pd.pInGameModelName).ToString());
        ShakeSpecialMoodBtn();
        GetRoleMoodState();

        DisplayFirstTeach();
        UISceneCameraManager.Instance.HideCamera(false);
    }

    /// <summary>
    /// Chooses a voice line by mood: Dirty, Hungry and Bored use the bad clips, while Happy and
    /// Normal use the good ones. Variant 1 is used while pInSLGPanelCount is below 2 and variant 2
    /// otherwise. CommonPart resets that count to 1 after a mood change, so the next greeting uses
    /// variant 1.
    /// </summary>
    private void PlayRoleAudio()
    {
        int name = RCPlayerData.Instance.pInGameModelName;
        string path = string.Empty;
        switch (mSLGBase.pMood)
        {
            case ESLGMood.Dirty:
            case ESLGMood.Hungry:
            case ESLGMood.Bored:
                if (ActivityOnlineCtl.Instance.pInSLGPanelCount < 2)
                {
                    path = ConfigDataT<RCRoleInfoData>.dataMap[name].badAudio1;
                }
                else
                {
                    path = ConfigDataT<RCRoleInfoData>.dataMap[name].badAudio2;
                }
                SEHAudioManager.Instance.PlayAudio(path, false, true, AudioType.Sound);
                break;
            case ESLGMood.Happy:
            case ESLGMood.Normal:
                if (ActivityOnlineCtl.Instance.pInSLGPanelCount < 2)
                {
                    path = ConfigDataT<RCRoleInfoData>.dataMap[name].goodAudio1;
                }
                else
                {
                    path = ConfigDataT<RCRoleInfoData>.dataMap[name].goodAudio2;
                }
                break;
        }
        SEHAudioManager.Instance.PlayAudio(path, false, true, AudioType.Sound);
    }

    /// <summary>
    /// Stops all four possible voice clips, because the stopping code does not record which one
    /// PlayRoleAudio chose.
    /// </summary>
    private void StopRoleAudio()
    {
        var name = pd.pInGameModelName;
        SEHAudioManager.Instance.StopAudio(ConfigDataT<RCRoleInfoData>.dataMap[name].badAudio1);
        SEHAudioManager.Instance.StopAudio(ConfigDataT<RCRoleInfoData>.dataMap[name].goodAudio1);
        SEHAudioManager.Instance.StopAudio(ConfigDataT<RCRoleInfoData>.dataMap[name].badAudio2);
        SEHAudioManager.Instance.StopAudio(ConfigDataT<RCRoleInfoData>.dataMap[name].goodAudio2);
    }

    /// <summary>
    /// Restores the regular background music and cancels any running care coroutine. Stopping it
    /// mid-way leaves mIsAni set until the next OnShow runs DisplayInAni.
    /// </summary>
    protected override void OnHide()
    {
        base.OnHide();

        SEHAudioManager.Instance.StopBackground();
        SEHAudioManager.Instance.PlayAudio("background", true, true, AudioType.BgMusic);

        StopAllCoroutines();
        StopRoleAudio();
        if (mRoleManager != null)
            mRoleManager.HideIdle();
        UISceneCameraManager.Instance.HideCamera(true);
        if (mAction != null)
        {
            mAction(true);
            mAction = null;
        }
    }
    /// <summary>
    /// 显示首次教学
    /// </summary>
    private void DisplayFirstTeach()
    {
        // The tutorial opens on the first three visits, while the counter is 0, 1 or 2. The
        // counter is saved right away, so it persists across sessions.
        if (pd.pIsSLGTeach < 3)
        {
            mSLGTeach.Show();
            pd.pIsSLGTeach++;
            pd.Save();
        }
    }

    public void ReleaseRole()
    {
        if (mRoleManager != null)
            mRoleManager.Release();
    }
    /// <summary>
    /// 显示相应心情的按钮提示特效
    /// </summary>
    private void ShakeSpecialMoodBtn()
    {
        // All hints are cleared first, so Happy and Normal, which have no case below, show none.
        for (int i = 0; i < mUIPosList.Count; i++)
        {
            mUIPosList[i].SetActive(false);
        }
        switch (mSLGBase.pMood)
        {
            case ESLGMood.Bored:
                mUIPosList[2].SetActive(true);
                break;
            case ESLGMood.Dirty:
                mUIPosList[0].SetActive(true);
                break;
            case ESLGMood.Hungry:
                mUIPosList[1].SetActive(true);
                break;
        }
    }
    /// <summary>
    /// 角色动作;提示显示
    /// </summary>
    public void GetRoleMoodState(bool isInteractable = false)
    {
        RCPlayerData pd = RCPlayerData.Instance;
        mSLGBase = pd.GetSLGBase(pd.pInGameModelName);
        ESLGMood currentMood = mSLGBase.pMood;
        switch (currentMood)
        {
            case ESLGMood.Happy:
                mRoleManager.PlayerAnimHappy();
                break;
            case ESLGMood.Normal:
                mRoleManager.PlayerAnimNormal();
                break;
            case ESLGMood.Dirty:
                mRoleManager.PlayerAnimDirty();
                break;
            case ESLGMood.Hungry:
                mRoleManager.PlayerAnimHungry();
                break;
            case ESLGMood.Bored:
                mRoleManager.PlayerAnimBored();
                break;
        }
        if (isInteractable)
        {
            // The tip panel is deactivated while its sprite and native size change, then
            // reactivated.
            mTipImg.transform.parent.gameObject.SetActive(false);
            mTipImg.SetSprit(ObjectLoader.GetSpriteBySpriteHolder(string.Format(PATH, mTipName)));
            mTipImg.image.SetNativeSize();
            mTipImg.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            mTipImg.transform.parent.gameObject.SetActive(false);
        }
        mSLGUIInfo.Hide();
        mSLGUIInfo.Show();
    }

    #endregion

    #region Button Event

    protected override void OnButtonClick(GameObject go)
    {
        if (mIsAni)
            return;
        // Stops any unfinished care coroutine and voice line before the new action starts.
        StopAllCoroutines();
        StopRoleAudio();

        if (go == mBtnFeed.gameObject)
        {
            FeedFunc();
        }
        else if (go == mBtnShower.gameObject)
        {
            ShowerFunc();
        }
        else if (go == mBtnPlay.gameObject)
        {
            PlayFunc();
        }
        else if (go == mBtnTeach.gameObject && mSLGTeach != null)
        {
            mSLGTeach.Show();
        }
    }

    /// <summary>
    /// Requires the cost item, plays the eating sound and a 5.5 s feed animation, then evaluates
    /// the result after 5.8 s against the Hungry mood.
    /// </summary>
    private void FeedFunc()
    {
        if (!CanCost())
        {
            CommonTip();
            return;
        }
        SEHAudioManager.Instance.PlayAudio(ConfigDataT<RCRoleInfoData>.dataMap[pd.pInGameModelName].eatAudio, false, true, AudioType.Sound);
        mRoleManager.PlayerAnimFeed(5.5f);
        // The evaluation delay is a little longer than the 5.5 s animation, so the result follows
        // the animation's end.
        StartCoroutine(CommonPart(ESLGMood.Hungry, 5.8f));
    }
    /// <summary>
    /// Same flow as FeedFunc, but bathing fixes the Dirty mood and is evaluated after 5.6 s.
    /// </summary>
    private void ShowerFunc()
    {
        if (!CanCost())
        {
            CommonTip();
            return;
        }
        SEHAudioManager.Instance.PlayAudio(ConfigDataT<RCRoleInfoData>.dataMap[pd.pInGameModelName].bathAudio, false, true, AudioType.Sound);
        mRoleManager.PlayerAnimShower(5.5f);
        StartCoroutine(CommonPart(ESLGMood.Dirty, 5.6f));
    }
    /// <summary>
    /// Same flow as FeedFunc, but playing fixes the Bored mood and is evaluated after 5.6 s.
    /// </summary>
    private void PlayFunc()
    {
        if (!CanCost())
        {
            CommonTip();
            return;
        }
        SEHAudioManager.Instance.PlayAudio(ConfigDataT<RCRoleInfoData>.dataMap[pd.pInGameModelName].playAudio, false, true, AudioType.Sound);
        mRoleManager.PlayerAnimPlay(5.5f);
        StartCoroutine(CommonPart(ESLGMood.Bored, 5.6f));
    }
    /// <summary>
    /// Runs when the cost check fails. It opens the mini shop, whose callback only hides it again,
    /// and refreshes the role with the tip hidden.
    /// </summary>
    private void CommonTip()
    {
        var currentMiniShopPanel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCMiniShopPanel>();
        if (currentMiniShopPanel != null)
        {
            currentMiniShopPanel.SetGoodType(false);
            currentMiniShopPanel.SetAction(delegate (bool flag)
                {
                    currentMiniShopPanel.Hide();
                } );
            currentMiniShopPanel.Show();
        }
        GetRoleMoodState();
    }

    /// <summary>
    /// Slides the buttons out, which locks input, and waits refreshTime before judging the action
    /// against the mood. A matching bad mood becomes Normal and is saved, followed by a transition
    /// animation and a 2 s pause. Normal needs three care actions: the counter goes 0→1 and 1→2
    /// with the tip Change, and on 2→3 it resets and the mood becomes Happy with the tip Excellent.
    /// Happy stays Happy. A bad mood that does not match keeps the tip NoChange.
    /// </summary>
    private IEnumerator CommonPart(ESLGMood target, float refreshTime = 5.6f)
    {
        DisplayOutAni();
        // The mistake sound is played up front, only when the mood is bad and this action does not
        // address it.
        if (mSLGBase.pMood != ESLGMood.Happy && mSLGBase.pMood != ESLGMood.Normal && mSLGBase.pMood != target)
        {
            SEHAudioManager.Instance.PlayAudio("mistake", false, true, AudioType.Sound);
        }
        yield return new WaitForSeconds(refreshTime);
        // Read after the wait so the save uses the current player data instance.
        var pd = RCPlayerData.Instance;
        mTipName = "NoChange";
        if (mSLGBase.pMood == ESLGMood.Happy)
        {
            mTipName = "Excellent";
        }
        else if (mSLGBase.pMood == ESLGMood.Normal)
        {
            ActivityOnlineCtl.Instance.pSLGChangeCount += 1;
            if (ActivityOnlineCtl.Instance.pSLGChangeCount >= 3)
            {
                ActivityOnlineCtl.Instance.pSLGChangeCount = 0;
                mSLGBase.pMood = ESLGMood.Happy;
                pd.SetRoleStatueDate(pd.pInGameModelName);
                pd.SetSLGBase(mSLGBase);
                mTipName = "Excellent";
                ActivityOnlineCtl.Instance.pInSLGPanelCount = 1;
            }
            else
            {
                mTipName = "Change";
            }
        }
        else if (mSLGBase.pMood == target)
        {
            mSLGBase.pMood = ESLGMood.Normal;
            pd.SetRoleStatueDate(pd.pInGameModelName);
            pd.SetSLGBase(mSLGBase);
            mTipName = "Change";
            // The hints are cleared because the mood they pointed at is now fixed.
            for (int i = 0; i < mUIPosList.Count; i++)
            {
                mUIPosList[i].SetActive(false);
            }
            mRoleManager.PlayerAnimTransition();
            ActivityOnlineCtl.Instance.pInSLGPanelCount = 1;
            yield return new WaitForSeconds(2);
        }
        // Shows the chosen tip and animation, then slides the buttons back in. That clears mIsAni
        // and unlocks input.
        GetRoleMoodState(true);
        DisplayInAni();
        SEHAudioManager.Instance.PlayAudio("mood1", false, true, AudioType.Sound);
    }

    /// <summary>
    /// Checks that the player holds at least 5 of item 20005; the check itself does not change the
    /// item count.
    /// </summary>
    private bool CanCost()
    {
        int num = 5;
        var pd = RCPlayerData.Instance;
        return pd.IsPropEnough(20005, num);
    }

    #endregion

    #region UI

    /// <summary>
    /// Ignored during a care action. Otherwise it cancels pending work and voice lines, hides this
    /// panel and shows the main panel.
    /// </summary>
    private void OnCloseBtn()
    {
        if (mIsAni)
            return;


        StopAllCoroutines();
        StopRoleAudio();
        Hide();
        var currentMainPanel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCMainPanel>();
        if (currentMainPanel != null)
        {
            currentMainPanel.Show();
        }
    }

    #endregion
}
