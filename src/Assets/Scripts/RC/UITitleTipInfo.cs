/*
 * Shows achievement banners one after another, 1.2 s apart. ActivityOnlineCtl gives how many there
 * are and the data for each. Every banner is a copy of the "TitleTip" template, with its text
 * built from the achievement's tier and type name. It scales in, and also moves when more than one
 * banner is queued, then hides itself when its scale tween ends. Hiding the panel removes the
 * copies and stops the sequence, and Clear empties the list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UGUI;

public class UITitleTipInfo : UIElement
{
    /// <summary>
    /// One banner copied from the template; it hides itself once its scale tween finishes.
    /// </summary>
    private class TitleTip : UIElement
    {
        private UITweenScale mUIScle;
        private UITweenPosition mUIPos;
        private UIText mText;

        protected override void OnCreate()
        {
            mUIPos = transform.GetComponent<UITweenPosition>();
            mUIPos.enabled = false;
            mUIScle = transform.GetComponent<UITweenScale>();
            mUIScle.enabled = false;
            mUIScle.AddOnFinished(FinishEvent);
            mText = GetElement<UIText>("Text");
        }

        /// <summary>
        /// Uses only the first entry. Levels 0, 1 and 2 pick the three tier words, and any other
        /// level, including the -1 left by an empty dictionary, gives no tier word.
        /// </summary>
        public void InitItem(Dictionary<int, int> dic)
        {
            int achieveId = 0;
            int achieveLevel = -1;
            foreach(KeyValuePair<int,int> item in dic)
            {
                achieveId = item.Key;
                achieveLevel = item.Value;
                break;
            }
            string levelName = string.Empty;
            switch(achieveLevel)
            {
                case 0:
                    levelName = "初级";
                    break;
                case 1:
                    levelName = "中级";
                    break;
                case 2:
                    levelName = "高级";
                    break;
            }
            mText.SetText("成就" + levelName + ConfigDataT<RCAchieveData>.dataMap[achieveId].typeName + "达成");
        }

        /// <summary>
        /// With onlyScale the position tween is switched off; otherwise both tweens restart from
        /// their beginnings.
        /// </summary>
        public void InitUIAni(bool onlyScale=true)
        {
            if (onlyScale)
            {
                mUIPos.enabled = false;
                mUIScle.enabled = true;
                mUIScle.ResetToBeginning();
            }
            else
            {
                mUIScle.enabled = true;
                mUIScle.ResetToBeginning();
                mUIPos.enabled = true;
                mUIPos.ResetToBeginning();
            }
        }

        /// <summary>
        /// Only the scale tween calls this, so the end of the position tween does not hide the
        /// banner.
        /// </summary>
        private void FinishEvent(UITweenerBase ui)
        {
            Hide();
        }
    }

    private GameObject mOriginObj;
    private Dictionary<int,int> mDic;

    protected override void OnCreate()
    {
        mOriginObj = transform.FindChild("TitleTip").gameObject;
        // The template stays inactive and is used only as a source for copies.
        mOriginObj.SetActive(false);
    }

    protected override void OnShow()
    {
        base.OnShow();
        StartCoroutine("DisplayTips");
    }

    private IEnumerator DisplayTips()
    {
        TitleTip go = null;
        int i = 0;
        // The count is read once, so items added later are not shown by this run.
        int Max = MonoSingleton<ActivityOnlineCtl>.Instance.ListBCount;
        while (i < Max)
        {
            // Names are unique per index, such as "TitleTip0" and "TitleTip1".
            go=AddElement<TitleTip>(mOriginObj, "TitleTip" + i);
            go.transform.localPosition = mOriginObj.transform.localPosition;
            go.InitItem(MonoSingleton<ActivityOnlineCtl>.Instance.GetDataInTempListB());
            // Two or more queued banners also move, while a single banner only scales; for example
            // Max 3 gives three moving banners.
            if (Max > 1)
            {
                go.InitUIAni(false);
            }
            else
            {
                go.InitUIAni(true);
            }
            go.Show(); 
            yield return new WaitForSeconds(1.2f);
            i += 1;
        }
    }

    protected override void OnHide()
    {
        // Removes the created banners before stopping DisplayTips, so a new showing starts from an
        // empty set.
        RemoveDynamicElements(true);
        StopAllCoroutines();
    }

    /// <summary>
    /// Empties only the source list; banners already on screen stay until the panel hides.
    /// </summary>
    public void Clear()
    {
        MonoSingleton<ActivityOnlineCtl>.Instance.ClearListB();
    }
}
