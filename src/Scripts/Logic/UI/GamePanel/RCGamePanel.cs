/*
 * Drives the in-run HUD. Every frame, Update reads the player's distance, the coin count from
 * SceneSectionManager and the remaining time of the active prop. Game code calls the public
 * methods to flash the coin effect, named effects, the big-ball time loss and road task awards,
 * and DealyHide coroutines hide those popups again. OnShow resets the per-run counters and hides
 * every popup, so it has to run at the start of each run before these values are read.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 游戏界面: 距离, 金币, 道具剩余时间, 路上奖励, 暂停
/// </summary>
public class RCGamePanel : UIBoxBase
{
    /// <summary>
    /// How long a road award stays visible, in seconds.
    /// </summary>
    private const float mAwardTime = 2f;
    /// <summary>
    /// How long named effects and the big-ball reduction overlay stay visible, in seconds.
    /// </summary>
    private const float mEffectTime = 1.5f;

    private UIButton mBtnPause;
    private UIText mDistance;
    private UIText mCoin;
    private GameObject mCoinEffect;
    private UIImage mProp;
    private UIImage mPropReduce;
    private UIImage mAward;
    private UIText mAwardCount;
    private Transform mEffectTrans;
    /// <summary>
    /// Name of the last prop sprite loaded, so the icon is reloaded only when the prop changes and
    /// not every frame.
    /// </summary>
    private string mPropName;
    /// <summary>
    /// The running hide coroutine of the award popup, kept so that a newer award can cancel it.
    /// </summary>
    private Coroutine mAwardHide;

    public int pCoinCount { get; private set; }
    public int pDistanceCount { get; private set; }
    /// <summary>
    /// These have public setters; this class only resets them in OnShow.
    /// </summary>
    public int pTaskCoin { get; set; }
    public int pTaskDiamond { get; set; }
    /// <summary>
    /// Counts the SetAwardInfo calls in the current run.
    /// </summary>
    public int pTaskCount { get; private set; }

    protected override void OnCreate()
    {
        mBtnPause = GetElement<UIButton>("BtnPause");
        mBtnPause.OnBindEventClick(OnButtonClick);
        mDistance = GetElement<UIText>("Distance/Text");
        mCoin = GetElement<UIText>("Coin/Text");
        mCoinEffect = transform.FindChild("Coin/Effect").gameObject;
        mProp = GetElement<UIImage>("Prop");
        mPropReduce = GetElement<UIImage>("Prop/Reduce");
        mAward = GetElement<UIImage>("Award");
        mAwardCount = GetElement<UIText>("Award/Text");
        mEffectTrans = transform.FindChild("Effect");
    }

    // 每局开始时显示
    protected override void OnShow()
    {
        base.OnShow();
        pCoinCount = 0;
        pDistanceCount = 0;
        pTaskCoin = 0;
        pTaskDiamond = 0;
        pTaskCount = 0;
        mDistance.SetText("0");
        mCoin.SetText("0");
        mCoinEffect.SetActive(false);
        mProp.Hide();
        mPropReduce.Hide();
        mAward.Hide();
        // Turns off every child effect in case one was still showing when the last run ended.
        foreach (Transform effect in mEffectTrans)
        {
            effect.gameObject.SetActive(false);
        }
        // 没有完成新手引导时, 引导向右滑动
        RCGuideManager.Instance.DisPlayGuidePanel(1);
        if (RCGuideManager.Instance.pCurGuideType == EGuideType.Right) RCGuideManager.Instance.pIsInSlideGuide = true; // 引导中只接受向右滑动, 同主界面的引导
    }

    void Update()
    {
        SEHCharacter player = SEHCharacterManager.Instance.pPlayer;
        // Until the player and the section manager exist, the counters and texts keep their last
        // values.
        if (player == null || SceneSectionManager.Instance == null)
        {
            return;
        }
        pDistanceCount = player.pCharacterLogic.GetRoleDis();
        pCoinCount = SceneSectionManager.Instance.pPickCoin;
        mDistance.SetText(pDistanceCount.ToString());
        mCoin.SetText(pCoinCount.ToString());

        SEHCharacterLogic logic = player.pCharacterLogic;
        // With no prop active, the icon is hidden and the timer display is skipped.
        if (!logic.IsUsePropFun())
        {
            if (mProp.pIsShow)
            {
                mProp.Hide();
            }
            return;
        }
        if (mPropName != logic.GetCurPropName())
        {
            mPropName = logic.GetCurPropName();
            mProp.SetSprit(ObjectLoader.GetSpriteBySpriteHolder(string.Format(ImagePathDef.GAMEPANELPATH, mPropName)));
        }
        // fillAmount takes 0 to 1, so a prop with a quarter of its time left shows a
        // quarter-filled icon.
        mProp.image.fillAmount = logic.pTimerLeftPercent;
        if (!mProp.pIsShow)
        {
            mProp.Show();
        }
    }

    // 大球撞到障碍, 显示减少的时间
    public void BigBollReduce()
    {
        mPropReduce.image.fillAmount = SEHCharacterManager.Instance.pPlayer.pCharacterLogic.pSpecialLeft;
        mPropReduce.Show();
        // Each call starts its own hide coroutine, and the overlay disappears 1.5 seconds after it
        // is shown.
        StartCoroutine(DealyHide(mPropReduce.gameObject, mEffectTime));
    }

    // 路上奖励(任务)
    public void SetAwardInfo(string itemID, string itemCount)
    {
        pTaskCount++;
        mAward.SetSprit(ObjectLoader.GetSpriteBySpriteHolder(string.Format(ImagePathDef.GETPAENLPATH, itemID)));
        mAwardCount.SetText(itemCount);
        mAward.Show();
        // Stopping the earlier hide restarts the timer, so the award stays visible 2 seconds after
        // the latest award rather than the first.
        if (mAwardHide != null)
        {
            StopCoroutine(mAwardHide);
        }
        mAwardHide = StartCoroutine(DealyHide(mAward.gameObject, mAwardTime));
    }

    public void DisplayUIPickCoinEft()
    {
        // Deactivating first means every call re-enables the effect, even when it is already
        // active from a previous coin.
        mCoinEffect.SetActive(false);
        mCoinEffect.SetActive(true);
    }

    public void PlayEffectUI(string name, string info)
    {
        // A name with no matching child under Effect does nothing.
        Transform effect = mEffectTrans.FindChild(name);
        if (effect != null)
        {
            effect.gameObject.SetActive(false);
            effect.gameObject.SetActive(true);
            StartCoroutine(DealyHide(effect.gameObject, mEffectTime));
        }
    }

    private IEnumerator DealyHide(GameObject go, float time)
    {
        yield return new WaitForSeconds(time);
        go.SetActive(false);
    }

    protected override void OnButtonClick(GameObject go)
    {
        if (go == mBtnPause.gameObject)
        {
            RCPausePanel panel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCPausePanel>();
            // The page can be null; in that case the click does nothing.
            if (panel != null)
            {
                panel.Show();
            }
        }
    }
}
