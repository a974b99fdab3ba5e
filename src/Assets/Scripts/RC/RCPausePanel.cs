/*
 * A pause menu: showing it pauses the game and slides the background in, and hiding it resumes the
 * game. Quit leaves the level: it reports a failure, steps the selected level back by one, saves
 * and returns to the main game state. Continue hides the menu and calls SlowCrossNormal.
 */
using UnityEngine;
using UGUI;

public class RCPausePanel : UIBoxBase
{
    private UIButton mBtnQuit;
    private UIButton mBtnRestart;
    private UIButton mBtnContinue;
    //动画
    private UITweenPosition mUIPos;
    protected override void OnCreate()    
    {
        mBtnQuit = GetElement<UIButton>("BG/BG/BtnQuit");
        mBtnQuit.OnBindEventClick(OnButtonClick);
        mBtnRestart = GetElement<UIButton>("BtnRestart");
        mBtnRestart.OnBindEventClick(OnButtonClick);
        mBtnContinue = GetElement<UIButton>("BG/BG/BtnContinue");
        mBtnContinue.OnBindEventClick(OnButtonClick);
        mUIPos = transform.FindChild("BG").GetComponent<UITweenPosition>();
        // Kept off until OnShow, so the slide does not run when the panel is created.
        mUIPos.enabled = false;
    }

    protected override void OnShow()
    {
        base.OnShow();
        TimeManager.Instance.GamePause();
        // Reset before enabling, so the slide replays from its start on every showing.
        mUIPos.ResetToBeginning();
        mUIPos.enabled = true;
    }

    protected override void OnHide()
    {
        base.OnHide();
        // Every hide path, Quit included, resumes time here.
        TimeManager.Instance.GameResume();
    }

    protected override void OnButtonClick(GameObject go)
    {
        if (go == mBtnQuit.gameObject)
        {
            TimeManager.Instance.CancelSlowCrossNormal();
            Hide();
            RCCloudPanel pCloudPanel = UIManager.Instance.CreateAndGetUIPage<RCCloudPanel>();
            if (pCloudPanel != null)
            {
                pCloudPanel.Show();
            }
            // The failure is reported with the current level before it is lowered. For example,
            // level 5 is reported as "5" and then saved as 4.
            SystemCaller.Instance.FailLevel(RCPlayerData.Instance.pCurSelectLevel.ToString());
            RCPlayerData.Instance.pCurSelectLevel--;
            RCPlayerData.Instance.Save();
            GameStateManager.Instance.ChangeGS<GSMain>();
        }
        else if (go == mBtnContinue.gameObject)
        {
            Hide();
            // Hide has already resumed time through OnHide before SlowCrossNormal is called.
            TimeManager.Instance.SlowCrossNormal();
        }
    }
}
