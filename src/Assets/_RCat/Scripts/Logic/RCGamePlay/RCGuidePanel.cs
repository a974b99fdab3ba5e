/*
 * Drives a step-by-step tutorial overlay: each public step method shows exactly one child section
 * named after an EGuideType value and records that type on RCGuideManager, and every step except
 * MainStart pauses the game. The task steps chain through buttons: the target button moves on to
 * the process step, the process button hides the panel and resumes play, and the award button also
 * marks the task guide finished. MainStart also starts a one-time guide gift, whose done-flag is
 * saved to player data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class RCGuidePanel :UIBoxBase
{
    private UIButton mBtnTarget;
    private UIButton mBtnProcess;
    private UIButton mBtnAward;
    
    private List<GameObject> mSectionList;
    private EGuideType mGuideType = EGuideType.None;

    protected override void OnCreate()
    {
        // The "Section" container is switched on so its sections can be shown one at a time;
        // HideAllSection at the end turns each of them off again.
        GameObject tempSection = this.transform.FindChild("Section").gameObject;
        tempSection.SetActive(true);

        mBtnTarget = GetElement<UIButton>("Section/TaskTarget/BtnTarget");
        mBtnTarget.OnBindEventClick(OnButtonClick);

        mBtnProcess = GetElement<UIButton>("Section/TaskProcess/BtnProcess");
        mBtnProcess.OnBindEventClick(OnButtonClick);

        mBtnAward = GetElement<UIButton>("Section/TaskAward/BtnAward");
        mBtnAward.OnBindEventClick(OnButtonClick);

        mSectionList = new List<GameObject>();
        GameObject tempObj = null;
        // One section per enum value other than None, looked up as "Section/<name>" in enum order;
        // if a child is missing, the .gameObject access throws.
        foreach (EGuideType guideType in Enum.GetValues(typeof(EGuideType)))
        {
            if (guideType != EGuideType.None)
            {
                tempObj = this.transform.FindChild("Section/" + guideType.ToString()).gameObject;
                mSectionList.Add(tempObj);
            }
        }

        HideAllSection();
    }

    protected override void OnHide()
    {
        base.OnHide();

        HideAllSection();
    }

    public void HideAllSection()
    {
        for (int i = 0; i < mSectionList.Count; i++)
        {
            mSectionList[i].SetActive(false);
        }
    }

    private void CommonPart(EGuideType tempType)
    {
        HideAllSection();
        // The list is indexed by the enum's integer value, so the list order (declaration order
        // with None skipped) must line up with those values.
        mSectionList[(int)tempType].SetActive(true);
        mGuideType = tempType;
        RCGuideManager.Instance.pCurGuideType = mGuideType;
    }

    public void MainStart()
    {
        CommonPart(EGuideType.Main);
        // The slide-guide flag is set only here; the other steps leave it unchanged.
        RCGuideManager.Instance.pIsInSlideGuide = true;
        // The gift coroutine runs only while pIsFirstGuideGift is still false.
        if (!RCPlayerData.Instance.pIsFirstGuideGift)
        {
            StartCoroutine(GuideGift());
        }
    }


    public void Right()
    {
        SystemCaller.Instance.OnEvent("useract", "guide", "1");
        CommonPart(EGuideType.Right);
        TimeManager.Instance.GamePause();
    }


    public void Left()
    {
        CommonPart(EGuideType.Left);
        TimeManager.Instance.GamePause();
    }


    public void TaskTarget()
    {
        CommonPart(EGuideType.TaskTarget);
        TimeManager.Instance.GamePause();
    }

    public void TaskProcess()
    {
        CommonPart(EGuideType.TaskProcess);
        TimeManager.Instance.GamePause();
    }

    public void TaskAward()
    {
        CommonPart(EGuideType.TaskAward);
        TimeManager.Instance.GamePause();
    }

    public void GuideEnd()
    {
        Hide();
        SystemCaller.Instance.OnEvent("useract", "guide", "2");
    }






    protected override void OnButtonClick(GameObject go)
    {
        // The target button moves on to the process step, and the game stays paused.
        if (go == mBtnTarget.gameObject)
        {
            TaskProcess();
        }
        else if (go == mBtnProcess.gameObject)
        {
            Hide();
            TimeManager.Instance.GameResumeSpecial();
        }
        else if (go == mBtnAward.gameObject)
        {
            // Besides resuming, the award button tells the guide manager that the task guide is
            // done.
            Hide();
            TimeManager.Instance.GameResumeSpecial();
            RCGuideManager.Instance.SetFinishTaskGuide();
        }
    }

    //----------------------- Help Method -------------------------------

    #region Help Method

    private IEnumerator GuideGift()
    {
        // The short delay lets the main section appear before the gift logic runs.
        yield return new WaitForSeconds(0.4f);

        if (SystemCaller.Instance.DropC_Function() == 1)
        {
            UIManager.Instance.GiftClick(201, (bool flag) =>
                {
                    // The gift callback refreshes the main panel's upgrade icon only if that panel
                    // is showing, then opens the sign panel.
                    RCMainPanel mainPanel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCMainPanel>();
                    if (mainPanel != null && mainPanel.pIsShow)
                    {
                        mainPanel.RefreshUpgradeIcon();
                    }

                    RCUILogic.Instance.DisplaySignPanel();
                });
        }
        // The flag is set and saved whether or not the gift was offered, so MainStart does not
        // start this coroutine again.
        RCPlayerData.Instance.pIsFirstGuideGift = true;
        RCPlayerData.Instance.Save();
    }

    #endregion
}
