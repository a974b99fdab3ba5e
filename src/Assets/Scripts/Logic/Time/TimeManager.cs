/*
 * Controls Unity's global time scale for pausing and resuming, a short slow-motion dip, and a fade
 * from near-frozen back to normal speed, with the per-frame work driven from OnSystemLateUpdate.
 * GamePause saves the current Time.timeScale in mLastTimeScale and sets it to zero, and GameResume
 * restores that saved value, so the fade also works through mLastTimeScale. Pause and resume are
 * broadcast to registered IPause listeners. Removals requested during a broadcast are queued until
 * it ends so the list is not changed inside the loop. The static properties pass straight through
 * to UnityEngine.Time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TimeManager : SystemBase
{
    private static object mLock = new object();
    private static TimeManager mInstance = null;
    /// <summary>
    /// Creates the single instance lazily under a lock, so concurrent first calls get the same
    /// object.
    /// </summary>
    public static TimeManager Instance
    {
        get
        {
            lock (mLock)
            {
                if (mInstance == null)
                {
                    mInstance = new TimeManager();
                }
                return mInstance;
            }
        }
    }

    private bool mIsPauseGame = false;

    /// <summary>
    /// Holds the scale that GameResume restores, and also carries the current value of the fade
    /// started by SlowCrossNormal.
    /// </summary>
    private float mLastTimeScale = 1.0f;
    /// <summary>
    /// Set only while NotifyGamePause is looping over listeners; UnregisterNotify queues removals
    /// instead of applying them while it is true.
    /// </summary>
    private bool  mIsNotify = false;

    //List<IPause>管理
    private List<IPause> mNotifyList     = new List<IPause>();
    private List<IPause> mPendingDelList = new List<IPause>();

    //快慢变化动画
    private float mTimePass  = 0f;
    /// <summary>
    /// Length of the slow-motion dip; together with mTimePass it gives the fraction of the dip
    /// already played.
    /// </summary>
    private float mTotalTime = 0f;
    private bool  mPlayTimeAnim = false;

    private bool mIsFade = false;

    public static float unscaledTime {
        get { return Time.unscaledTime; }
    }

    public static float unscaledDeltaTime{
        get { return Time.unscaledDeltaTime; }
    }

    public static float time{
        get { return Time.time; }
    }
    public static float deltaTime{
        get { return Time.deltaTime; }
    }
    public static float fixedDeltaTime{
        get { return Time.fixedDeltaTime; }
    }

    public static float realtimeSinceStartup{
        get { return Time.realtimeSinceStartup; }
    }

    public static int frameCount{
        get { return Time.frameCount; }
    }
    public static float timeSinceLevelLoad {
        get { return Time.timeSinceLevelLoad; }
    }

    public bool pIsPauseGame{
        get { return mIsPauseGame; }
    }


   
    protected override void OnSystemInit()
    {
        base.OnSystemInit();
        mLastTimeScale  = 1.0f;
        mIsPauseGame = false;
    }

    protected override void OnSystemLateUpdate(float deltaTime)
    {
        base.OnSystemLateUpdate(deltaTime);
        // Holding T adds 0.1 to the scale every frame, and R puts it back to 1.
        if (Input.GetKey(KeyCode.T))
        {
            Time.timeScale += 0.1f;
        }

        if (Input.GetKey(KeyCode.R))
        {
            Time.timeScale = 1.0f;
        }

        // The 0.01 threshold keeps the dip from overriding a pause, where the scale is 0, or the
        // 0.01 starting point of a fade.
        if (mPlayTimeAnim && Time.timeScale > 0.01f)
        {
            mTimePass += deltaTime;

            // Maps elapsed progress 0..1 onto -1..1, so with a 0.5 total and 0.25 passed, process
            // is 0. Mathf.Lerp clamps its t, so any overshoot past the total stays at 1.
            float process = Mathf.Lerp(-1, 1, (mTimePass) / mTotalTime);
            Time.timeScale = Mathf.Clamp(MathLib.Parabola_Default_UP(process), 0.2f, 1);
            if (mTimePass >= mTotalTime)
            {
                mPlayTimeAnim = false;
            }
        }

        Fade(deltaTime);
    }

    /// <summary>
    /// A call during a running dip restarts the timer with the new length instead of queuing a
    /// second dip.
    /// </summary>
    public void PlayTimeSlow(float totalTime = 0.5f)
    {
        if (!mPlayTimeAnim)
        {
            mPlayTimeAnim = true;
        }
        mTimePass   = 0f;
        mTotalTime = totalTime;
    }
    public void GamePause()
    {
        if (mIsPauseGame)
            return;
        SingletonNoMono<SystemCaller>.Instance.OnEvent("interrupt", "pause", "1");
        // Saves the current scale, so a pause taken during slow motion resumes at that speed
        // rather than at 1.
        mLastTimeScale = Time.timeScale;
        Time.timeScale = 0;
        mIsPauseGame   = true;
        NotifyGamePause(true);
        ExtraPause();
    }

    /// <summary>
    /// In the GameScreen level or an online activity game, resumes only when none of the listed
    /// panels is showing. In any other context it resumes unconditionally.
    /// </summary>
    public void GameResumeSpecial()
    {
        if (Application.loadedLevelName == "GameScreen" || MonoSingleton<ActivityOnlineCtl>.Instance.pIsGame)
        {
            if (GameStateManager.Instance.pCurrentGS.GetUIPage<RCPausePanel>() != null && GameStateManager.Instance.pCurrentGS.GetUIPage<RCPausePanel>().pIsShow)
                return;
            if (GameStateManager.Instance.pCurrentGS.GetUIPage<RCGiftPanel>() != null && GameStateManager.Instance.pCurrentGS.GetUIPage<RCGiftPanel>().pIsShow)
                return;
            if (GameStateManager.Instance.pCurrentGS.GetUIPage<RCTipPanel>() != null && GameStateManager.Instance.pCurrentGS.GetUIPage<RCTipPanel>().pIsShow)
                return;
            if (GameStateManager.Instance.pCurrentGS.GetUIPage<RCMiniShopPanel>() != null && GameStateManager.Instance.pCurrentGS.GetUIPage<RCMiniShopPanel>().pIsShow)
                return;
            if (GameStateManager.Instance.pCurrentGS.GetUIPage<RCGetPanel>() != null && GameStateManager.Instance.pCurrentGS.GetUIPage<RCGetPanel>().pIsShow)
                return;
            if (GameStateManager.Instance.pCurrentGS.GetUIPage<RCGetRolePanel>() != null && GameStateManager.Instance.pCurrentGS.GetUIPage<RCGetRolePanel>().pIsShow)
                return;
            if (GameStateManager.Instance.pCurrentGS.GetUIPage<RCRebornPanel>() != null && GameStateManager.Instance.pCurrentGS.GetUIPage<RCRebornPanel>().pIsShow)
                return;

            GameResume();
        }
        else
        {
            GameResume();
        }
    }

    public void GameResume()
    {
        if (!mIsPauseGame)
            return;
        SingletonNoMono<SystemCaller>.Instance.OnEvent("interrupt", "resume", "1");
        Time.timeScale = mLastTimeScale;
        mIsPauseGame   = false;
        NotifyGamePause(false);
        ExtraResume();
    }


    private void ExtraResume()
    {
        if (Application.loadedLevelName == "GameScreen" || MonoSingleton<ActivityOnlineCtl>.Instance.pIsGame)
        {
            // Player logic is resumed only if the restored scale is above zero.
            if (Time.timeScale > 0f && SEHCharacterManager.Instance.pPlayer != null)
            {
                SEHCharacterManager.Instance.pPlayer.pCharacterLogic.Resume();
            }
        }

    }

    private void ExtraPause()
    {
        if (Application.loadedLevelName == "GameScreen" || MonoSingleton<ActivityOnlineCtl>.Instance.pIsGame)
        {
            if (Time.timeScale == 0f && SEHCharacterManager.Instance.pPlayer != null)
            {
                SEHCharacterManager.Instance.pPlayer.pCharacterLogic.Pause();
            }
        }
    }

    /// <summary>
    /// Drops the scale to 0.01 and marks a fade, which Fade then eases back each late update. A
    /// call while a fade is already running does nothing.
    /// </summary>
    public void SlowCrossNormal()
    {

        if (!mIsFade)
        {
            mIsFade        = true;
            mLastTimeScale = 0.01f;
            Time.timeScale = mLastTimeScale;
        }

    }


    public void CancelSlowCrossNormal()
    {
        if (mIsFade)
        {
            mIsFade = false;
            // While paused, only the saved value becomes 1, so the later GameResume returns to
            // normal speed.
            if (mLastTimeScale > 0f)
            {
                mLastTimeScale = 1f;
                if (!mIsPauseGame)
                {
                    Time.timeScale = mLastTimeScale;
                }
            }
        }
    }

    private void Fade(float deltaTime)
    {
        // Skipped while paused so the zero scale is not overwritten. Fading continues after
        // GameResume.
        if (mIsFade && !mIsPauseGame)
        {

            // Each frame closes a deltaTime*5 share of the gap to 1. With deltaTime 0.02, that is
            // 10%, so 0.01 becomes 0.109. Because this only approaches 1, the scale is snapped to
            // 1 once it reaches 0.9.
            mLastTimeScale = Mathf.Lerp(mLastTimeScale, 1, deltaTime * 5f);
            Time.timeScale = mLastTimeScale;

            if (Time.timeScale >= 0.9f)
            {
                Time.timeScale = 1f;
                mIsFade        = false;
            }
        }
    }


#region 注册暂停通知系统
    /// <summary>
    /// Duplicate registrations are ignored, so each listener is notified once per broadcast.
    /// </summary>
    public void RegisterNotify(IPause listener)
    {
        if (!mNotifyList.Contains(listener))
        {
            mNotifyList.Add(listener);
        }
    }

    /// <summary>
    /// During a broadcast, removal is queued and then applied by EndNotify.
    /// </summary>
    public void UnregisterNotify(IPause listener)
    {
        if (mIsNotify)
        {
            if (!mPendingDelList.Contains(listener))
            {
                mPendingDelList.Add(listener);
            }
        }
        else
        {
            if (mNotifyList.Contains(listener))
            {
                mNotifyList.Remove(listener);
            }
        }
    }

    private void NotifyGamePause(bool pause)
    {
        BeginNotify();
        // Count is read again on each pass, so a listener registered from inside a callback is
        // notified in the same broadcast.
        for (int i = 0; i < mNotifyList.Count; i++)
        {
            mNotifyList[i].OnAppGlobalPause(pause);
        }

        EndNotify();
    }

    private void BeginNotify()
    {
        mIsNotify = true;
    }

    private void EndNotify()
    {

        // Applies the removals queued during the loop, then clears the queue for the next
        // broadcast.
        if (mPendingDelList.Count > 0)
        {
            for (int i = 0; i < mPendingDelList.Count; i++)
            {
                if (mNotifyList.Contains(mPendingDelList[i]))
                {
                    mNotifyList.Remove(mPendingDelList[i]);
                }
            }
            mPendingDelList.Clear();
        }

        mIsNotify = false;
    }
#endregion
   
}
