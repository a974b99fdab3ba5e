/*
 * A mood bubble over the current role model. On show, it refreshes the role's mood if the stored
 * time is stale and picks a message for that mood. After 0.7 s it moves over the model and
 * appears: the model's world position is projected to the screen, converted to canvas-local space
 * and shifted by a per-role offset. SetRoleManager must be called before placement can happen.
 */
using UnityEngine;
using System.Collections;

public class UIMainMood : UIElement
{
    private UIImage mMoodImg;
    private UIText mMoodTxt;
    private CJRoleManage mRoleManager;
    private RCPlayerData pd;

    private RectTransform mRectTrans;

    protected override void OnCreate()
    {
        mMoodImg = GetElement<UIImage>("BG");
        mMoodTxt = GetElement<UIText>("Text");
        mRectTrans = GetComponent<RectTransform>();
    }

    public void SetRoleManager(CJRoleManage roleManager)
    {
        mRoleManager = roleManager;
    }

    protected override void OnShow()
    {
        base.OnShow();
        pd = RCPlayerData.Instance;
        mMoodImg.Hide();
        mMoodTxt.Hide();
        RefreshMood();
        StartCoroutine(DealyInit());
    }

    private void RefreshMood()
    {
        // The stale test refreshes when the last change was on an earlier day, when the hours
        // differ by more than 1, or when they differ by exactly 1 and the last minute is less than
        // or equal to the current one. For example, 10:30 to 11:30 refreshes and 10:30 to 11:29
        // does not.
        int roleId = pd.pInGameModelName;
        System.DateTime lastChangeTime = pd.GetRoleStatueDate(roleId);
        SLGBase slgBase = pd.GetSLGBase(roleId);
        System.DateTime curtime = System.DateTime.Now;
        if (lastChangeTime.Date < curtime.Date ||
            System.Math.Abs(lastChangeTime.Hour - curtime.Hour) > 1 ||
            (System.Math.Abs(lastChangeTime.Hour - curtime.Hour) == 1 && lastChangeTime.Minute <= curtime.Minute))
        {
            //刷新心情
                slgBase.RefreshMood();
                // The time is stamped and the updated base is stored, so the next showing compares
                // against now.
                pd.SetRoleStatueDate(roleId);
            
            pd.SetSLGBase(slgBase);
        }

        // Each of the five listed moods sets its own message; any other mood keeps the previous
        // text.
        switch (slgBase.pMood)
        {
            case ESLGMood.Happy:
                mMoodTxt.SetText("心情很棒，\n跑酷有奖励加成！");
                break;
            case ESLGMood.Normal:
                mMoodTxt.SetText("心情不错，出发吧！");
                break;
            case ESLGMood.Bored:
                mMoodTxt.SetText("不开心，\n跟我玩一下嘛！");
                break;
            case ESLGMood.Dirty:
                mMoodTxt.SetText("好脏呀，\n我要洗澡！");
                break;
            case ESLGMood.Hungry:
                mMoodTxt.SetText("饿扁了，\n喂我点吃的吧。");
                break;
        }
    }

    private IEnumerator DealyInit()
    {
        // Both parts stay hidden for 0.7 s. If InitPos returns early, they then appear at their
        // previous position.
        yield return new WaitForSeconds(0.7f);
        InitPos();
        mMoodImg.Show();
        mMoodTxt.Show();
    }

    private void InitPos()
    {
        if (mRoleManager == null)
        {
            return;
        }
        if (mRectTrans == null)
        {
            return;
        }
        RectTransform ui= UIManager.Instance.pCanvase.GetComponent<RectTransform>();
        Camera cam = UIManager.Instance.pCanvase.worldCamera;
        // The one index picks both the model in pModelList and its offset in pMoodOffsetPos.
        int index = MainSceneDef.Instance.GetRoleIndex(pd.pInGameModelName);
        Vector2 screenPos = UISceneCameraManager.Instance.GetActiveCam().WorldToScreenPoint(mRoleManager.pModelList[index].pTransform.position);
        Vector2 sideright = TransformUIPos(screenPos, ui, cam);

        Vector2 offestPos = MainSceneDef.Instance.pMoodOffsetPos[index];
        Vector2 realTargetPos = new Vector2(sideright.x + offestPos.x, sideright.y + offestPos.y);
        mRectTrans.anchoredPosition = realTargetPos;
    }


    /// <summary>
    /// Converts a screen point into the canvas's local space as seen by the canvas camera; the
    /// result is used as the anchored position.
    /// </summary>
    private Vector2 TransformUIPos(Vector2 value, RectTransform canvasRT, Camera canvasCamera)
    {
        Vector2 worldposition = Vector2.zero;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasRT, value, canvasCamera, out worldposition);
        return worldposition;
    }

    protected override void OnHide()
    {
        base.OnHide();
        // Stops a pending DealyInit, so a bubble hidden within 0.7 s is not placed or shown.
        StopAllCoroutines();
    }
}
