/*
 * Holds the current guide type and slide-guide flag in memory, and stores the finished flags and
 * step in RCPlayerData. Every setter that changes stored data calls Save straight away. The guide
 * panel is created the first time it is needed, through the current game state, and reused after
 * that. The display methods return early once the matching finished flag or step limit is reached,
 * and only then switch the panel's section and show it.
 */
using UnityEngine;
using System.Collections;

public class RCGuideManager : SingletonNoMono<RCGuideManager>
{
    EGuideType mCurGuideType = EGuideType.None;
    public EGuideType pCurGuideType
    {
        get
        {
            return mCurGuideType;
        }
        set
        {
            mCurGuideType = value;
        }
    }


    bool mIsInSlideGuide = false;
    public bool pIsInSlideGuide
    {
        get
        {
            return mIsInSlideGuide;
        }
        set
        {
            mIsInSlideGuide = value;
        }
    }

    /// <summary>
    /// GetGuidePanel creates the panel again whenever this field compares equal to null.
    /// </summary>
    RCGuidePanel mGuidePanel;

    private RCGuidePanel GetGuidePanel()
    {
        if (mGuidePanel == null)
        {
            mGuidePanel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCGuidePanel>(null, null);
        }
        return mGuidePanel;
    }

    public bool IsFinishGuide()
    {
        return RCPlayerData.Instance.pIsFinishGuide;
    }

    public bool IsFinsihTaskGuide()
    {
        return RCPlayerData.Instance.pIsFinishTaskGuide;
    }

    /// <summary>
    /// The panel is ended and the type cleared first, and FinishGuide then persists the finished
    /// flag.
    /// </summary>
    public void SetFinishGuide()
    {
        RCGuidePanel panel = GetGuidePanel();
        if (panel != null)
        {
            panel.GuideEnd();
        }
        mCurGuideType = EGuideType.None;
        FinishGuide();
    }

    private void FinishGuide()
    {
        RCPlayerData palyerData = RCPlayerData.Instance;
        palyerData.pIsFinishGuide = true;
        palyerData.Save();
    }

    public void SetFinishTaskGuide()
    {
        RCPlayerData palyerData = RCPlayerData.Instance;
        palyerData.pIsFinishTaskGuide = true;
        palyerData.Save();
    }

    public int GetFinishGuideStep()
    {
        return RCPlayerData.Instance.pFinishGuideStep;
    }

    public void SetFinishGuideStep(int step)
    {
        RCPlayerData palyerData = RCPlayerData.Instance;
        palyerData.pFinishGuideStep = step;
        palyerData.Save();
    }

    /// <summary>
    /// This exits when the whole guide is finished or the saved step is 2 or more. Step 1 shows the
    /// right section and step 2 the left one. Any other value shows the panel without switching
    /// section. For example, with saved step 1, calling this with 2 shows Left.
    /// </summary>
    public void DisPlayGuidePanel(int step)
    {
        if (IsFinishGuide())
        {
            return;
        }

        if (GetFinishGuideStep() >= 2)
        {
            return;
        }

        RCGuidePanel panel = GetGuidePanel();
        if (panel != null)
        {
            switch (step)
            {
                case 1:
                    panel.Right();
                    break;
                case 2:
                    panel.Left();
                    break;
            }
            panel.Show();
        }
    }

    public void DisplayTaskGuide()
    {
        if (IsFinsihTaskGuide())
        {
            return;
        }

        // StartCoroutine is a MonoBehaviour method, so the coroutine is started on
        // GameInterface.Instance.
        GameInterface.Instance.StartCoroutine(DealyDisplay());
    }

    IEnumerator DealyDisplay()
    {
        // This waits 0.2 seconds before switching the panel to the task target section.
        yield return new WaitForSeconds(0.2f);
        RCGuidePanel panel = GetGuidePanel();
        if (panel != null)
        {
            panel.TaskTarget();
            panel.Show();
        }
    }

    /// <summary>
    /// This uses the same task-guide flag as DisplayTaskGuide but shows the award section with no
    /// delay.
    /// </summary>
    public void DisplayTaskFinish()
    {
        if (IsFinsihTaskGuide())
        {
            return;
        }

        RCGuidePanel panel = GetGuidePanel();
        if (panel != null)
        {
            panel.TaskAward();
            panel.Show();
        }
    }

    public void HideAllSection()
    {
        RCGuidePanel panel = GetGuidePanel();
        if (panel != null)
        {
            panel.HideAllSection();
        }
    }


    public void SlideGuideFinsih()
    {
        // The gift is requested only when this check returns 1.
        if (SystemCaller.Instance.DropE_Function() == 1)
        {
            GameInterface.Instance.StartCoroutine(DealyDisplayGift());
        }
    }

    IEnumerator DealyDisplayGift()
    {
        // Gift 203 is requested 1.5 seconds after the slide guide finishes.
        yield return new WaitForSeconds(1.5f);
        UIManager.Instance.GiftClick(203, null, 1);
    }

}
