/*
 * Runs the victory screen as a timed chain. OnShow records the finished level, resets the result
 * widgets to zero, reads the run's distance and coins from the game panel, starts count-up tweens,
 * updates achievements and releases the level's characters, effects and scene sections. When the
 * distance count ends, Finish checks the best distance and starts the coin and diamond task
 * coroutines; a mood step then scales the shown coins and diamonds, and End credits them to the
 * player and shows the restart button. The displayed texts hold the running totals and later steps
 * parse them, so each tween must end before the next step reads it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UGUI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// 胜利界面
public class RCVictoryPanel : UIBoxBase
{
    #region 成员变量

    // 计时器时间
    //---------------------------公共参数
    //一个common持续时间
    private const float mCommonTime = 1f;
    //任务增加持续时间
    private const float mTaskPlusTime = 0.6f;
    //心情增加持续时间
    private const float mMoodPlusTime = 0.6f;
    //---------------------------公共参数

    //任务持续时间
    private const float mDealyTaskImgTime = 1.5f;
    //任务后的数字持续时间
    private const float mDealyTaskCountTime = 0.6f;

    //品质持续时间
    private const float mDealyMoodImgTime = 0.6f;
    //品质后的数字持续时间
    private const float mDealyMoodCountTime = 0.6f;

    // 按钮
    private UIButton mBtnRestart;
    private UIButton mBtnMain;

    // 结算数据
    private UIText mDistance;
    private UIText mCoin;
    private UIText mDiamond;
    private UIText mTaskCoin;
    private UIText mTaskDiamond;
    private UIText mStatueBuf;
    private UIImage mBestTag;
    private UIImage mTaskImg;
    private UIImage mMoodTip;

    // 角色
    private UIRawImage mRawImg;

    // 角色闲置
    private RenderIdleUnit mIdleUnit;

    // 距离数字
    private UITweenNumberCounter mDistanceCount;

    // 金币数字
    private UITweenNumberCounter mCoinCount;

    // 玩家数据
    private RCPlayerData pd;

    // 游戏界面
    private RCGamePanel mGamePanel;

    private RCGuidePanel mGuidePanel;

    /// <summary>
    /// The diamond row starts hidden in OnShow and is revealed only by the diamond task coroutine.
    /// </summary>
    private GameObject mDiamondObj;
    //-------SLG
    private SLGBase mSLGBase;
    #endregion

    /// <summary>
    /// Looks up every widget once by child path; both buttons share OnButtonClick, so they act the
    /// same.
    /// </summary>
    protected override void OnCreate()
    {

        // 初始化按钮及其事件绑定
        mBtnRestart = GetElement<UIButton>("Content/BtnRestart");
        mBtnRestart.OnBindEventClick(OnButtonClick);
        mBtnMain = GetElement<UIButton>("Content/Board/BtnMain");
        mBtnMain.OnBindEventClick(OnButtonClick);
        // 初始化游戏结算数据
        mDistance = GetElement<UIText>("Content/Board/Grid/Distance/Text");
        mCoin = GetElement<UIText>("Content/Board/Grid/Coin/Text");
        mDiamond = GetElement<UIText>("Content/Board/Grid/Diamond/Text");
        mTaskCoin = GetElement<UIText>("Content/Board/Grid/Coin/TaskCoin");
        mTaskDiamond = GetElement<UIText>("Content/Board/Grid/Diamond/TaskDiamond");
        mStatueBuf = GetElement<UIText>("MoodTip/StatueBuffer/Text");
        mBestTag = GetElement<UIImage>("Content/Board/Grid/Distance/Tag");
        mTaskImg = GetElement<UIImage>("TaskImg");
        mRawImg = GetElement<UIRawImage>("Image");
        mMoodTip = GetElement<UIImage>("MoodTip");
        mDiamondObj = transform.FindChild("Content/Board/Grid/Diamond").gameObject;
    }

    // 显示角色Idle
    private void DisPlayRenderIdle()
    {
        // The idle unit is built on first use and released in OnHide, so each show after a hide
        // builds a new one.
        if (mIdleUnit == null)
        {
            mIdleUnit = new RenderIdleUnit(mRawImg);
        }
        mIdleUnit.ClearIdles(-0.5f);
        mIdleUnit.pRenderTexObj.pCameraOrthographicSize = 1.6f;

        // Model 1101 gets SEHCharacterManager.s_ModelName appended to its number; any other model
        // uses its number alone.
        var modelName = pd.pInGameModelName == 1101 ? pd.pInGameModelName + SEHCharacterManager.s_ModelName : pd.pInGameModelName.ToString();
        var animator = mIdleUnit.AddIdle(modelName, new Vector3(0, -1.05f, 0));
        mIdleUnit.pIdleTrans.localEulerAngles = Vector3.zero;
        animator.SetTrigger("TransitionTrigger");
    }

    protected override void OnShow()
    {
        base.OnShow();
        SingletonNoMono<RCUILogic>.Instance.BannerADShowHide(9, true);
        SEHAudioManager.Instance.StopBackground();
        SEHAudioManager.Instance.PlayAudio("background", true, false, AudioType.BgMusic);
        // 显示角色

        pd = RCPlayerData.Instance;
        SingletonNoMono<SystemCaller>.Instance.FinishLevel(pd.pCurSelectLevel.ToString());
        pd.pGameCount++;
        pd.pIsVictoryflag = true;
        DisPlayRenderIdle();
        mSLGBase = pd.GetSLGBase(pd.pInGameModelName);
        var tempDistance = 0;
        var tempCoin = 0;
        var tempDiamond = 0;
        // Every result widget starts hidden and every counter starts at 0, so the tweens count up
        // from zero.
        mBestTag.Hide();
        mTaskImg.Hide();
        mBtnRestart.Hide();
        mBtnMain.Hide();
        mDiamondObj.SetActive(false);
        mTaskCoin.Hide();
        mTaskDiamond.Hide();
        mMoodTip.Hide();
        mDistance.SetText(tempDistance.ToString());
        mCoin.SetText(tempCoin.ToString());
        mDiamond.SetText(tempDiamond.ToString());
        // Coin and distance are read from the game panel before it is hidden; without a panel both
        // counts stay 0.
        mGamePanel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCGamePanel>();
        if (mGamePanel != null)
        {
            tempCoin = mGamePanel.pCoinCount;
            tempDistance = mGamePanel.pDistanceCount;
            mGamePanel.Hide();
        }

        SEHAudioManager.Instance.PlayAudio("grade", true, true, AudioType.Sound);
        SEHAudioManager.Instance.SetAudioPitch("grade", 2.5f);

        // The end of the distance count calls Finish, which starts the reward chain.
        mDistanceCount = UITweenNumberCounter.Begin(mDistance.gameObject, mCommonTime, (uint)tempDistance);
        mDistanceCount.AddOnFinished(Finish);
        // The coin count runs 0.1 s shorter than the distance count, so the coin text is already
        // final when Finish fires and later steps parse it.
        mCoinCount = UITweenNumberCounter.Begin(mCoin.gameObject, mCommonTime - 0.1f, (uint)tempCoin);
        //結算
        Achievement();
        ExtraGiftUnLock();
        // Achievement has already read the counters of the player character and
        // SceneSectionManager, which is why it runs before LoadShow releases characters and
        // reloads sections.
        LoadShow();
        //预加载正常位置的UI，不包含Show
        SingletonNoMono<RCUILogic>.Instance.PreLoadUIAgain();
    }

    private void LoadShow()
    {
        SEHCharacterManager.Instance.Release();
        SEHEffectManage.Instance.Release();
        // 移除场景
        SceneSectionManager.Instance.Reload();
        SEHCharacterManager.Instance.AdvanceResLoad();
    }

    // 计数结束事件
    private void Finish(UITweenerBase ui)
    {
        // Removing the callback makes this chain start only once per tween.
        ui.RemoveAllOnFinished();
        
        //判断破纪录，显示破纪录图片
        if (int.Parse(mDistance.GetText()) > pd.pBestDistance)
        {
            // The finished tween leaves the run's distance in the text, so a value larger than the
            // stored best replaces it.
            mBestTag.Show();
            pd.pBestDistance = int.Parse(mDistance.GetText());
        }

        var tempIsDiamond = false;
        // The diamond and coin task coroutines run in parallel on the same schedule; when there is
        // a coin task, the coin chain starts the mood step.
        if (mGamePanel.pTaskDiamond > 0)
        {
            StartCoroutine(DealyCount2());
            tempIsDiamond = true;
        }

        if (mGamePanel.pTaskCoin > 0)
        {
            StartCoroutine(DealyCount1());
        }
        else
        {
            // Without a coin task, the mood step is delayed instead. With a diamond task the delay
            // is 1.5 + 0.6 × 2 = 2.7 s, matching the diamond coroutine's 1.5 s wait, 0.6 s wait
            // and 0.6 s tween, so the diamond text is final before it is parsed. With no diamond
            // task there is no delay.
            RoleStatueBuffer3D(tempIsDiamond ? mDealyTaskImgTime + mDealyTaskCountTime * 2 : 0f);
        }
    }

    // 协同计时器
    private IEnumerator DealyCount1()
    {
        yield return new WaitForSeconds(mDealyTaskImgTime);
        //播放金币任务图片
        mTaskImg.Show();
        mTaskCoin.SetText(mGamePanel.pTaskCoin.ToString());
        mTaskCoin.Show();
        yield return new WaitForSeconds(mDealyTaskCountTime);
        // The target is the current coin text plus the task reward: 120 shown and 30 task coins
        // count up to 150, while the task label counts down to 0.
        var tempCoin = int.Parse(mCoin.GetText()) + mGamePanel.pTaskCoin;
        var tempPlus = UITweenNumberCounter.Begin(mCoin.gameObject, mDealyTaskCountTime, (uint)tempCoin);
        tempPlus.AddOnFinished(PlusEvent);
        var tempReduce = UITweenNumberCounter.Begin(mTaskCoin.gameObject, mDealyTaskCountTime, 0);
    }

    //处理点砖石任务
    private IEnumerator DealyCount2()
    {
        //一个任务图片持续播放时间
        yield return new WaitForSeconds(mDealyTaskImgTime);
        //播放砖石任务图片
        mTaskImg.Show();
        mDiamondObj.SetActive(true);
        mTaskDiamond.SetText(mGamePanel.pTaskDiamond.ToString());
        mTaskDiamond.Show();
        yield return new WaitForSeconds(mDealyTaskCountTime);
        // The diamond text is still 0 from OnShow, so the count target is the task reward itself.
        var tempPlus = UITweenNumberCounter.Begin(mDiamond.gameObject, mDealyTaskCountTime, (uint)mGamePanel.pTaskDiamond);
        tempPlus.AddOnFinished(PlusEvent2);
        var tempReduce = UITweenNumberCounter.Begin(mTaskDiamond.gameObject, mDealyTaskCountTime, 0);
    }

    //角色心情结束事件
    private void PlusEvent(UITweenerBase ui)
    {
        ui.RemoveAllOnFinished();
        mTaskCoin.Hide();
        // The mood step starts only after the coin count has absorbed the task coins.
        RoleStatueBuffer3D();
    }
    //砖石任务数量动画
    private void PlusEvent2(UITweenerBase ui)
    {
        ui.RemoveAllOnFinished();
        mTaskDiamond.Hide();
    }

    // 游戏结算处理
    private void End()
    {
        //赋值游戏界面中
        pd.AddAll(20004, int.Parse(mCoin.GetText()));
        pd.AddAll(20005, int.Parse(mDiamond.GetText()));
        // Both AddAll calls take the final displayed texts, after task rewards and the mood
        // multiplier, and the result is saved at once.
        pd.Save();
        RoleStatue();
        mBtnRestart.Show();
        var tmpSkinIds = new[]
        {
            205, 208
        };

        var tmpSkins = new List<int>();
        // Random.Range with int bounds excludes the upper bound, so the index is 0 or 1 and the
        // list holds 205 or 208 with equal odds.
        tmpSkins.Add(tmpSkinIds[UnityEngine.Random.Range(0, 2)]);

        // The official-account panel is considered only after GiftClickList reports back through
        // this callback.
        UIManager.Instance.GiftClickList(tmpSkins, (_) =>
        {
            DisplayOfficial();
        });
    }

    private void DisplayOfficial()
    {
        // Shift binds tighter than &, so this reads bit 1: a control value of 2 or 3 gives 1, and
        // a value of 1 gives 0.
        var tmpDisplayOfficialState = SingletonNoMono<SystemCaller>.Instance.OfficialAccount_Control() >> 1 & 1;
        if (tmpDisplayOfficialState == 1 && RCPlayerData.Instance.WeChatGift == 0)
        {
            var tmpOfficial = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<XCOfficialPanel>();
            if (tmpOfficial != null)
            {
                tmpOfficial.Show();
            }
        }
    }

    protected override void OnHide()
    {
        base.OnHide();
        SingletonNoMono<RCUILogic>.Instance.BannerADShowHide(9, false);
        // Dropping the tween references and releasing the idle unit lets the next OnShow start
        // fresh.
        mDistanceCount = null;
        mCoinCount = null;
        if (mIdleUnit != null)
        {
            mIdleUnit.ReleaseSourse();
            mIdleUnit = null;
        }
        pd.pIsVictoryflag = false;
    }

    // 按钮事件
    protected override void OnButtonClick(GameObject go)
    {
        // Both buttons hide this panel and hand control to RCUILogic.DisplayUI.
        Hide();
        SingletonNoMono<RCUILogic>.Instance.DisplayUI();
    }

    // 成就系统
    private void Achievement()
    {
        AchieveBase tmpAb;

        // Reads the run's counters from the game panel, the player character and
        // SceneSectionManager; each counter above 0 adds to one achievement.
        var csl = SEHCharacterManager.Instance.pPlayer.pCharacterLogic;

        //每日任务金币
        if (mGamePanel.pTaskCount > 0)
        {
            // Achievement 1 is raised by one only while its progress is below 1, so repeated wins
            // do not push it past 1, and it is reported once.
            tmpAb = pd.GetAchieveBase(1);
            if (tmpAb.pAchieveProcess < 1)
            {
                tmpAb.pAchieveProcess++;
                pd.SetAchieveBase(tmpAb);
                ActivityOnlineCtl.Instance.AddDataInTempList(tmpAb.pAchieveType, 0);
            }
        }


        if (mGamePanel.pDistanceCount > 0)
        {
            tmpAb = pd.GetAchieveBase(5);
            // Rank is read before and after adding, and only a higher rank is reported: a rise
            // from rank 2 to 3 reports 3, while progress within rank 2 reports nothing. The blocks
            // for ids 6 to 12 repeat this.
            var tempCur = tmpAb.GetCurRank();
            tmpAb.pAchieveProcess += mGamePanel.pDistanceCount;
            pd.SetAchieveBase(tmpAb);
            //统计
            var tempAfter = tmpAb.GetCurRank();
            if (tempAfter > tempCur)
            {
                ActivityOnlineCtl.Instance.AddDataInTempList(tmpAb.pAchieveType, tempAfter);
            }
        }

        if (mGamePanel.pCoinCount > 0)
        {
            tmpAb = pd.GetAchieveBase(6);
            var tempCur = tmpAb.GetCurRank();
            tmpAb.pAchieveProcess += mGamePanel.pCoinCount;
            pd.SetAchieveBase(tmpAb);
            //统计
            var tempAfter = tmpAb.GetCurRank();
            if (tempAfter > tempCur)
            {
                ActivityOnlineCtl.Instance.AddDataInTempList(tmpAb.pAchieveType, tempAfter);
            }
        }

        if (SceneSectionManager.Instance.pSideImpact > 0)
        {
            tmpAb = pd.GetAchieveBase(7);
            var tempCur = tmpAb.GetCurRank();
            tmpAb.pAchieveProcess += SceneSectionManager.Instance.pSideImpact;
            pd.SetAchieveBase(tmpAb);
            //统计
            var tempAfter = tmpAb.GetCurRank();
            if (tempAfter > tempCur)
            {
                ActivityOnlineCtl.Instance.AddDataInTempList(tmpAb.pAchieveType, tempAfter);
            }
        }


        if (SceneSectionManager.Instance.pTrampoline > 0)
        {
            tmpAb = pd.GetAchieveBase(8);
            var tempCur = tmpAb.GetCurRank();
            tmpAb.pAchieveProcess += SceneSectionManager.Instance.pTrampoline;
            pd.SetAchieveBase(tmpAb);
            //统计
            var tempAfter = tmpAb.GetCurRank();
            if (tempAfter > tempCur)
            {
                ActivityOnlineCtl.Instance.AddDataInTempList(tmpAb.pAchieveType, tempAfter);
            }
        }

        var tempcount1 = csl.pParaglidingTotalCount;
        if (tempcount1 > 0)
        {
            tmpAb = pd.GetAchieveBase(9);
            var tempCur = tmpAb.GetCurRank();
            tmpAb.pAchieveProcess += tempcount1;
            pd.SetAchieveBase(tmpAb);
            //统计
            var tempAfter = tmpAb.GetCurRank();
            if (tempAfter > tempCur)
            {
                ActivityOnlineCtl.Instance.AddDataInTempList(tmpAb.pAchieveType, tempAfter);
            }
        }

        if (SceneSectionManager.Instance.pSprint > 0)
        {
            tmpAb = pd.GetAchieveBase(10);
            var tempCur = tmpAb.GetCurRank();
            tmpAb.pAchieveProcess += SceneSectionManager.Instance.pSprint;
            pd.SetAchieveBase(tmpAb);
            //统计
            var tempAfter = tmpAb.GetCurRank();
            if (tempAfter > tempCur)
            {
                ActivityOnlineCtl.Instance.AddDataInTempList(tmpAb.pAchieveType, tempAfter);
            }
        }

        if (csl.pBigBollTotalCount > 0)
        {
            tmpAb = pd.GetAchieveBase(11);
            var tempCur = tmpAb.GetCurRank();
            tmpAb.pAchieveProcess += csl.pBigBollTotalCount;
            pd.SetAchieveBase(tmpAb);
            //统计
            var tempAfter = tmpAb.GetCurRank();
            if (tempAfter > tempCur)
            {
                ActivityOnlineCtl.Instance.AddDataInTempList(tmpAb.pAchieveType, tempAfter);
            }
        }

        if (csl.pCannonTotalCount > 0)
        {
            tmpAb = pd.GetAchieveBase(12);
            var tempCur = tmpAb.GetCurRank();
            tmpAb.pAchieveProcess += csl.pCannonTotalCount;
            pd.SetAchieveBase(tmpAb);
            //统计
            var tempAfter = tmpAb.GetCurRank();
            if (tempAfter > tempCur)
            {
                ActivityOnlineCtl.Instance.AddDataInTempList(tmpAb.pAchieveType, tempAfter);
            }
        }
        // One Save covers every achievement update above.
        pd.Save();
    }

    //角色心情处理
    private void RoleStatue()
    {
        // Each win while Happy counts one. On the third, going from 2 to 3, the counter resets to
        // 0, mood drops to Normal and SetRoleStatueDate is called for the current model.
        if (mSLGBase.pMood == ESLGMood.Happy) mSLGBase.pGameInHappy++;
        if (mSLGBase.pGameInHappy >= 3)
        {
            mSLGBase.pGameInHappy = 0;
            mSLGBase.pMood = ESLGMood.Normal;
            pd.SetRoleStatueDate(pd.pInGameModelName);
        }
        pd.SetSLGBase(mSLGBase);
    }
    private void Show3D()
    {
    }
    private void RoleStatueBuffer3D(float time = 0)
    {
        Debug.Log("Buffer");
        // The grade sound from the first count stops here; the mood step restarts it for its own
        // count.
        SEHAudioManager.Instance.StopAudio("grade");
        StartCoroutine(StatueCount3D(time));
        
    }

    // 状态_协同计时器
    private IEnumerator StatueCount3D(float time)
    {
        // Waits the mood image time plus any delay passed from Finish.
        yield return new WaitForSeconds(mDealyMoodImgTime + time);
        // Mood sets the multiplier: Happy gives 1.5 and Normal 1.1; Dirty, Hungry or Bored give a
        // random 0.8 to 0.9; any other mood keeps 1.0 with an empty label and the Happy sprite.
        float buffer = 1.0f;
        string tempStr = string.Empty;
        var spriteName = "Happy";
        if (mSLGBase.pMood == ESLGMood.Happy)
        {
            buffer = 1.5f; tempStr = "+50%";
        }
        else if (mSLGBase.pMood == ESLGMood.Normal)
        {
            buffer = 1.1f; tempStr = "+10%"; spriteName = "Normal";
        }
        else if (mSLGBase.pMood == ESLGMood.Dirty || mSLGBase.pMood == ESLGMood.Hungry || mSLGBase.pMood == ESLGMood.Bored)
        {
            buffer = UnityEngine.Random.Range(0.8f, 0.9f);
            // The label shows the cut in whole percent with the fraction dropped; a buffer near
            // 0.85 shows about "-15%".
            tempStr = "-"+(int)(100f - buffer * 100f)+ "%";
            spriteName = "Bad";
        }
        mMoodTip.transform.GetChild(0).GetComponent<Image>().sprite = ObjectLoader.GetSpriteBySpriteHolder("Image/RCat/RCSLGPanel/" + spriteName);
        mMoodTip.Show();
        yield return new WaitForSeconds(mDealyMoodCountTime);
        mStatueBuf.SetText(tempStr);
        mStatueBuf.transform.parent.gameObject.SetActive(true);
        // Coins are rounded up after scaling: 37 shown × 1.1 = 40.7 gives 41.
        var tempCoin = Mathf.CeilToInt(int.Parse(mCoin.GetText()) * buffer);
        Debug.Log("Before="+int.Parse(mCoin.GetText()) +"    After="+ tempCoin);
        SEHAudioManager.Instance.PlayAudio("grade", true, true, AudioType.Sound);
        SEHAudioManager.Instance.SetAudioPitch("grade", 2.5f);
        //钻石
        var tempDiamond = Mathf.CeilToInt(int.Parse(mDiamond.GetText()) * buffer);
        // Diamonds are counted only when the scaled value is above 0, so a run without diamonds
        // skips that tween.
        if (tempDiamond > 0)
        {
            Debug.Log("Diamond Before=" + int.Parse(mDiamond.GetText()) + "    Diamond After=" + tempDiamond);
            var tempDiamondPlus = UITweenNumberCounter.Begin(mDiamond.gameObject, mDealyMoodCountTime, (uint)tempDiamond);
        }
        var tempPlus = UITweenNumberCounter.Begin(mCoin.gameObject, mDealyMoodCountTime, (uint)tempCoin);
        // The end of the coin count starts End, the last step of the chain.
        tempPlus.AddOnFinished(StatueEvent3D);
    }

    // 状态结束事件3D
    private void StatueEvent3D(UITweenerBase ui)
    {
        ui.RemoveAllOnFinished();
        SEHAudioManager.Instance.StopAudio("grade");
        End();
    }

    /// <summary>
    /// 限时礼包解锁
    /// </summary>
    private void ExtraGiftUnLock()
    {
        // Only a value of 0 is raised to 1; other values stay as they are.
        if (pd.pExtraGift == 0)
        {
            pd.pExtraGift = 1;
        }
    }
}
