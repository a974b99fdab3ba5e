/*
 * Plays a queued achievement rank-up popup fed by ActivityOnlineCtl. SetData takes the next entry,
 * and RefreshUI sets the name and icons and starts the effect. The icon and name appear after 0.9
 * s. About 1.5 s later the next queued entry loads, or the panel hides. SetData and OnHide both
 * stop running coroutines, so an earlier entry's timers do not fire.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIUpIconInfo : UIElement
{
    private const string PATH = "Image/RCat/RCAchievelPanel/{0}";

    private UIButton mBtnClose;

    private UIImage mIcon;
    private UIImage mIconShadow;

    private UIText mName;

    /// <summary>
    /// Maps achievement type to reached rank; RefreshUI uses its first entry and removes it.
    /// </summary>
    private Dictionary<int, int> mDic;

    private Transform mEffectParentTrans;

    protected override void OnCreate()
    {
        mBtnClose = this.GetElement<UIButton>("BtnClose");
        mBtnClose.OnBindEventClick(ButtonClick);

        mIcon = this.GetElement<UIImage>("BG/Icon");
        mIconShadow = this.GetElement<UIImage>("BG/IconShadow");
        mName = this.GetElement<UIText>("BG/Icon/Name");

        mEffectParentTrans = this.transform.FindChild("Effect");
    }

    private void PlayEffect(string name) {
        if(mEffectParentTrans == null) {
            return;
        }
        GameObject go = null;
        switch(name) {
            case "EUI_AchiP_02":
                go = mEffectParentTrans.FindChild(name).gameObject;
                if(go != null) {
                    // Turned off and then on, so the effect restarts even if it is already active.
                    go.SetActive(false);
                    go.SetActive(true);
                }
                break;
        }
    }

    private void HideEffect(string name, float hideTime) {
        if(mEffectParentTrans == null) {
            return;
        }
    }

    private IEnumerator DealyHideEffect(string name, float hideTime) {
        yield return new WaitForSeconds(hideTime);
        GameObject go = null;
        switch(name) {
            case "EUI_AchiP_02":
                go = mEffectParentTrans.FindChild(name).gameObject;
                if(go != null) {
                    go.SetActive(false);
                }
                break;
        }
    }

    /// <summary>
    /// Starts or continues the sequence. Stopping coroutines first cancels pending timers from a
    /// previous entry.
    /// </summary>
    public void SetData()
    {
        StopAllCoroutines();
        mDic = MonoSingleton<ActivityOnlineCtl>.Instance.GetDataInTempListA();
        mIcon.Hide();
        RefreshUI();
    }

    private void RefreshUI()
    {
        SEHAudioManager.Instance.PlayAudio("unlock", false, true, AudioType.Sound);

        int index = 0;
        // With an empty dictionary, index stays 0 and rank stays -1, so no case matches and both
        // suffixes stay empty.
        int rank = -1;
        foreach (KeyValuePair<int, int> info in mDic)
        {
            index = info.Key;
            rank = info.Value;
            break;
        }

        string display = "初级";
        string iconPostfix = string.Empty;
        string namePostfix = string.Empty;
        switch (rank)
        {
            case 0:
                display = "初级";
                iconPostfix = "F";
                namePostfix = "A";
                break;
            case 1:
                display = "中级";
                iconPostfix = "A";
                namePostfix = "B";
                break;
            case 2:
                display = "高级";
                iconPostfix = "B";
                namePostfix = "C";
                break;
        }

        mName.SetText(display + ConfigDataT<RCAchieveData>.dataMap[index].typeName);
        mName.Hide();
       
        // The shadow uses the rank below the new one and the icon uses the new rank. Rank 1 shows
        // shadow suffix A and icon suffix B, the same letters UIAchiInfo uses for ranks 0 and 1.
        mIconShadow.SetSprit(ObjectLoader.GetSpriteBySpriteHolder(string.Format(PATH, ConfigDataT<RCAchieveData>.dataMap[index].iconImg + iconPostfix)));
        mIcon.SetSprit(ObjectLoader.GetSpriteBySpriteHolder(string.Format(PATH, ConfigDataT<RCAchieveData>.dataMap[index].iconImg + namePostfix)));
        
        if (mDic.ContainsKey(index))
        {
            mDic.Remove(index);
        }

        StartCoroutine(DealyPlayEffect());
    }

    /// <summary>
    /// Timeline: the effect starts at 0, the reveal happens at 0.9 s and HideEffect is called at
    /// 2.1 s. The reveal's own 1.5 s wait ends at 2.4 s.
    /// </summary>
    private IEnumerator DealyPlayEffect() {
        PlayEffect("EUI_AchiP_02");
        yield return new WaitForSeconds(0.9f);
        PanelHideFun();
        yield return new WaitForSeconds(1.2f);
        HideEffect("EUI_AchiP_02", 0);
    }

    protected override void OnHide()
    {
        base.OnHide();
        StopAllCoroutines();
    }

    private void ButtonClick(GameObject go)
    {
        if (go == mBtnClose.gameObject)
        {
            PanelHideFun();
        }
    }

    /// <summary>
    /// The close button also reaches this, which reveals early and starts its own continue timer.
    /// </summary>
    private void PanelHideFun() {
        mIcon.Show();
        mName.Show();
        StartCoroutine(DealyContinue());
    }

    private IEnumerator DealyContinue() {
        yield return new WaitForSeconds(1.5f);
        if (MonoSingleton<ActivityOnlineCtl>.Instance.ListACount > 0) {
            SetData();
        }
        else {
            Hide();
        }
    }
}
