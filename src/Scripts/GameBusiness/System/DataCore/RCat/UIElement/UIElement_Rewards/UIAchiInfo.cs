/*
 * Builds the detail view for one achievement type from RCAchieveData. InitItem picks the icon by
 * current rank, sizes one pooled row per subTaskCount entry, then fills the rows with
 * SingleAchiItem entries that show progress and a claim button. Entry ids run across all rows and
 * index both the config arrays and mSingleAchiItemList. A claim goes through OnAchiGet, which
 * stores the status, grants and saves the reward, and refreshes the entry in the get panel's
 * callback. On show the view scrolls to the first claimable entry; on hide entries are dropped and
 * the callback gets true.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIAchiInfo : UIElement
{
    /// <summary>
    /// One sub-task entry. It shows its text, reward, progress bar and claim state, and forwards a
    /// claim click through AchiGet with its type and id.
    /// </summary>
    private class SingleAchiItem:UIElement
    {
        public delegate void VoidDelegate(int achiType, int id);

        private UIButton mBtnGet;
        private UIImage mHadImg;
        private UIImage mPropImg;
        private UIImage mPointImg;
        private UIImage mFillImg;

        private GameObject mSlider;

        private UIText mDetail;
        private UIText mAward;
        private UIText mProcess;

        private int mAchiType;
        private int mId;

        /// <summary>
        /// Zero-based index of the row this entry sits in. It chooses the text color and point
        /// sprite, and MoveGetAwardPos scrolls by it.
        /// </summary>
        private int mRank;

        public VoidDelegate AchiGet;

        /// <summary>
        /// Set in RefreshUI when progress meets the target and the reward is not yet claimed.
        /// MoveGetAwardPos looks for it.
        /// </summary>
        private bool mCanGetAward;
        /// <summary>
        /// True once the progress bar is full; the outer view counts these for its progress text.
        /// </summary>
        private bool mComplete;

        private RectMask2D mMask2D;
        private ScrollRect mScrollRect;

        private int mOrderLayer;

        public int pRank
        {
            get
            {
                return mRank;
            }
        }

        public bool pCanGetAward
        {
            get
            {
                return mCanGetAward;
            }
        }

        public bool pComplete
        {
            get
            {
                return mComplete;
            }
        }

        protected override void OnCreate()
        {
            mBtnGet = this.GetElement<UIButton>("BtnGet");
            mBtnGet.OnBindEventClick(ButtonClick);
            mHadImg = this.GetElement<UIImage>("HadImg");
            mPropImg = this.GetElement<UIImage>("BtnGet/Prop");
            mPointImg = this.GetElement<UIImage>("Detail/Point");
            mFillImg = this.GetElement<UIImage>("Slider/FillBg/Fill");

            mSlider = this.transform.FindChild("Slider").gameObject;

            mDetail = this.GetElement<UIText>("Detail");
            mAward = this.GetElement<UIText>("BtnGet/Award");
            mProcess = this.GetElement<UIText>("Slider/Text");
        }

        protected override void OnShow()
        {
            base.OnShow();
        }

        protected override void OnHide()
        {
            base.OnHide();

            // RemoveAllListeners clears every runtime listener on the ScrollRect, which all
            // entries and their EffectMask instances share.
            if(mScrollRect != null) {
                mScrollRect.onValueChanged.RemoveAllListeners();
            }
        }

        /// <summary>
        /// Must run before InitItem, because RefreshUI calls DisplayEffect, which hands these
        /// values to a new EffectMask.
        /// </summary>
        public void GetClipComponent(ScrollRect scroll, RectMask2D mask, int orderLayer) {
            mScrollRect = scroll;
            mMask2D = mask;
            mOrderLayer = orderLayer;
        }
        
        public void InitItem(int achiType,int id, int rank)
        {
            mAchiType = achiType;
            mId = id;
            mRank = rank;
            RefreshUI();
        }

        public void RefreshUI()
        {
            RCPlayerData player = RCPlayerData.Instance;
            string color = "#4b4b4b";
            // Ranks 1 and 2 get their own color; rank 0 and any other rank keep the default.
            switch (mRank)
            {
                case 1:
                    color = "#904806";
                    break;
                case 2:
                    color = "#900637";
                    break;
            }
            // The config content is a format string whose {0} gets this entry's target count. The
            // result is wrapped in a rich-text color tag.
            string display = "<color=" + color + ">" + string.Format(ConfigDataT<RCAchieveData>.dataMap[mAchiType].content, ConfigDataT<RCAchieveData>.dataMap[mAchiType].taskTargetCount[mId]) + "</color>";
            mDetail.SetText(display);

            string img = "A_1p";
            switch (mRank)
            {
                case 1:
                    img = "A_2p";
                    break;
                case 2:
                    img = "A_3p";
                    break;

            }
            mPointImg.SetSprit(ObjectLoader.GetSpriteBySpriteHolder(string.Format(PATH, img)));

            // A reward entry reads "itemId:count". For example, "12:50" shows 50 beside the sprite
            // Image/RCat/RCGetPanel/12.
            string strItem = ConfigDataT<RCAchieveData>.dataMap[mAchiType].getItem[mId];
            mAward.SetText(strItem.Split(':')[1]);
            mPropImg.SetSprit(ObjectLoader.GetSpriteBySpriteHolder(string.Format("Image/RCat/RCGetPanel/{0}", strItem.Split(':')[0])));

            AchieveBase achieveBase = player.GetAchieveBase(mAchiType);
            int targtCount = ConfigDataT<RCAchieveData>.dataMap[mAchiType].taskTargetCount[mId];
            int curCount = achieveBase.pAchieveProcess;
            mProcess.SetText(curCount + "/" + targtCount);
            // Float casts avoid integer division, so 3 of 5 gives 0.6. Image clamps fillAmount to
            // 0..1, so 7 of 5 reads back as 1 and marks the entry complete.
            mFillImg.image.fillAmount = (float)curCount / (float)targtCount;
            if (mFillImg.image.fillAmount >= 1) {
                mComplete = true;
            }
            // A true status means the reward is already claimed, so the bar and button give way to
            // the claimed image.
            if (achieveBase.GetStatue(mId))
            {
                mSlider.gameObject.SetActive(false);
                mBtnGet.Hide();
                mHadImg.Show();
                DisplayEffect(false);
            }
            else
            {
                mSlider.gameObject.SetActive(true);
                // The button starts disabled with the lq_1 sprite. It is enabled, with the lq
                // sprite and the effect, only when the count reaches the target.
                mBtnGet.enabled = false;
                mBtnGet.SetSprit(ObjectLoader.GetSpriteBySpriteHolder(string.Format(PATH, "lq_1")));
                mBtnGet.Show();
                mHadImg.Hide();
                DisplayEffect(false);
                if (curCount >= targtCount)
                {
                    mBtnGet.enabled = true;
                    mBtnGet.SetSprit(ObjectLoader.GetSpriteBySpriteHolder(string.Format(PATH, "lq")));
                    mCanGetAward = true;
                    DisplayEffect(true);
                }
            }
        }

        /// <summary>
        /// On first use, adds an EffectMask to the first child of the button's Effect node. It then
        /// sets or releases that mask's scroll listener and shows or hides the effect to match
        /// value.
        /// </summary>
        private void DisplayEffect(bool value = true) {
            GameObject effect = mBtnGet.transform.FindChild("Effect").GetChild(0).gameObject;
            if(effect != null) {
                EffectMask mask = effect.GetComponent<EffectMask>();
                if(mask == null) {
                    mask = effect.AddComponent<EffectMask>();
                    mask.Init(mMask2D, mScrollRect, mOrderLayer);
                }
                if(value) {
                    mask.SetListener();
                } else {
                    mask.ReleaseListener();
                }
                
                effect.SetActive(value);
            }
        }

        /// <summary>
        /// The outer view sets AchiGet to OnAchiGet.
        /// </summary>
        private void ButtonClick(GameObject go)
        {
            if (AchiGet != null)
            {
                AchiGet(mAchiType, mId);
            }
        }
    }

    /// <summary>
    /// Row height is 130 plus 170 per entry. For example, a row of 3 entries gets 130 + 3 * 170 =
    /// 640.
    /// </summary>
    private const float mOffsetEmpity = 130f;
    private const float HEIGHT = 170;
    private const string PATH = "Image/RCat/RCAchievelPanel/{0}";

    private UIImage mIconImg;
    private UIImage mNameImg;
    private UIImage mBestImg;

    private UIButton mBtnClose;

    private UIText mProcess;
    private UIText mBestTxt;

    /// <summary>
    /// Counts of completed and total entries across all rows. They are rebuilt on each InitItem for
    /// the progress text.
    /// </summary>
    private int curProOfAchiType = 0;
    private int totalProOfAchiType = 0;

    /// <summary>
    /// Hidden template row that SetItem clones. mViewTrans is its parent content rect, whose height
    /// SetViewHeight sets.
    /// </summary>
    private GameObject mOriginObj;
    private RectTransform mViewTrans;

    private ScrollRect mScroll;
    private RectMask2D mMask2D;

    private int mAchiType;

    private List<SingleAchiItem> mSingleAchiItemList;

    private Action<bool> mAction;

    private int mOrderIndex;

    /// <summary>
    /// Rows kept across InitItem calls; the row at index i serves subTaskCount[i].
    /// </summary>
    private List<LayoutElement> mLayoutList = new List<LayoutElement>();

    protected override void OnCreate()
    {
        mIconImg = this.GetElement<UIImage>("Icon");
        mNameImg = this.GetElement<UIImage>("Name");
        mBestImg = this.GetElement<UIImage>("Best");

        mBtnClose = this.GetElement<UIButton>("BtnClose");
        mBtnClose.OnBindEventClick(ButtonClick);

        mProcess = this.GetElement<UIText>("Process/Text");
        mBestTxt = this.GetElement<UIText>("Best/Text");

        mScroll = transform.FindChild("Scroll").GetComponent<ScrollRect>();
        mMask2D = mScroll.transform.FindChild("View").GetComponent<RectMask2D>();
        mOriginObj = transform.FindChild("Scroll/View/Content/Rank").gameObject;
        mOriginObj.SetActive(false);
        mViewTrans = transform.FindChild("Scroll/View/Content").GetComponent<RectTransform>();
    }


    /// <summary>
    /// Call this before InitItem so entries pass this order to EffectMask, whose renderers sort one
    /// above it.
    /// </summary>
    public void SetOrderLayer(int orderLayer) {
        mOrderIndex = orderLayer;
    }

    public void InitItem(int id, Action<bool> action = null)
    {
        mAchiType = id;
        mAction = action;

        // Current rank 0, 1 or 2 picks icon suffix A, B or C; any other rank uses F.
        int curRank = RCPlayerData.Instance.GetAchieveBase(mAchiType).GetCurRank();
        string postfix = "F";
        switch (curRank)
        {
            case 0:
                postfix = "A";
                break;
            case 1:
                postfix = "B";
                break;
            case 2:
                postfix = "C";
                break;
        }
        mIconImg.SetSprit(ObjectLoader.GetSpriteBySpriteHolder(string.Format(PATH, ConfigDataT<RCAchieveData>.dataMap[mAchiType].iconImg + postfix)));
        mNameImg.SetSprit(ObjectLoader.GetSpriteBySpriteHolder(string.Format(PATH, ConfigDataT<RCAchieveData>.dataMap[mAchiType].name)));

        // The order matters. Rows must exist before SetViewHeight sums them and before
        // SetSingleAchi fills them. The counters are reset so repeated calls do not add up.
        curProOfAchiType = 0;
        totalProOfAchiType = 0;
        ResetListElement();
        SetItem();
        SetViewHeight();
        SetSingleAchi();
        mProcess.SetText(" " + curProOfAchiType + " / " + totalProOfAchiType);

        mBestImg.Hide();
        // Only type 5 shows the best-distance block.
        if(mAchiType == 5) {
            mBestImg.Show();
            mBestTxt.SetText(" " + RCPlayerData.Instance.pBestDistance + " 米");
        }
    }

    /// <summary>
    /// Hides every pooled row, so rows beyond this type's count stay hidden and out of the height
    /// sum.
    /// </summary>
    private void ResetListElement() {
        for(int i = 0, max = mLayoutList.Count; i < max; i++) {
            mLayoutList[i].gameObject.SetActive(false);
        }
    }

    private void SetItem()
    {
        GameObject itemObj = null;
        for (int i = 0, max = ConfigDataT<RCAchieveData>.dataMap[mAchiType].subTaskCount.Count; i < max; i++)
        {
            // A new row is cloned only when the pool is short; otherwise an existing row is
            // reactivated and resized.
            if(i >= mLayoutList.Count) {
                itemObj = Instantiate(mOriginObj);
                itemObj.transform.SetParent(mOriginObj.transform.parent);
                itemObj.transform.localPosition = Vector3.zero;
                itemObj.transform.localScale = Vector3.one;
                itemObj.transform.localRotation = Quaternion.identity;
                itemObj.SetActive(true);
                if (itemObj != null)
                {
                    itemObj.GetComponent<LayoutElement>().preferredHeight = mOffsetEmpity + ConfigDataT<RCAchieveData>.dataMap[mAchiType].subTaskCount[i] * HEIGHT;

                    mLayoutList.Add(itemObj.GetComponent<LayoutElement>());

                    string titleName = "A_1db";
                    itemObj.name = "Rank0";
                    // Rows 1 and 2 get their own title sprite and name; row 0 and any row past 2
                    // use A_1db and Rank0. These are set only when a row is created.
                    switch (i)
                    {
                        case 1:
                            titleName = "A_2db";
                            itemObj.name = "Rank1";
                            break;
                        case 2:
                            titleName = "A_3db";
                            itemObj.name = "Rank2";
                            break;
                    }

                    itemObj.GetComponent<Image>().overrideSprite = ObjectLoader.GetSpriteBySpriteHolder(string.Format(PATH, titleName));
                }
            }
            else {
                mLayoutList[i].gameObject.SetActive(true);
                mLayoutList[i].preferredHeight = mOffsetEmpity + ConfigDataT<RCAchieveData>.dataMap[mAchiType].subTaskCount[i] * HEIGHT;
            }
        }
    }

    private void SetViewHeight()
    {
        float height = 0;
        // GetComponentsInChildren skips inactive objects, so the hidden template and the rows
        // hidden by ResetListElement are left out. For example, rows of 640 and 470 give 1110.
        LayoutElement[] children = mViewTrans.GetComponentsInChildren<LayoutElement>();
        for (int i = 0, max = children.Length; i < max; i++)
        {
            height += children[i].preferredHeight;
        }

        Vector2 delta = mViewTrans.sizeDelta;
        delta.y = height;
        mViewTrans.sizeDelta = delta;
    }

    private void SetSingleAchi()
    {
        mSingleAchiItemList = new List<SingleAchiItem>();
        SingleAchiItem singleAchiItem = null;
        // index counts entries across all rows. With subTaskCount {3, 2}, row 0 holds ids 0 to 2
        // and row 1 holds ids 3 and 4. Each entry's list position equals its id, which OnAchiGet
        // relies on.
        int index = 0;
        for (int i = 0, max = ConfigDataT<RCAchieveData>.dataMap[mAchiType].subTaskCount.Count; i < max; i++)
        {
            GameObject parentObj = mLayoutList[i].transform.FindChild("Grid/Item").gameObject;
            parentObj.SetActive(false);
            for (int j = 0, curmax = ConfigDataT<RCAchieveData>.dataMap[mAchiType].subTaskCount[i]; j < curmax; j++)
            {
                singleAchiItem = AddElement<SingleAchiItem>(parentObj, "Item" + index);
                singleAchiItem.GetClipComponent(mScroll, mMask2D, mOrderIndex);
                singleAchiItem.InitItem(mAchiType, index, i);
                singleAchiItem.AchiGet = OnAchiGet;
                singleAchiItem.Show();
                if (singleAchiItem.pComplete) {
                    curProOfAchiType++;
                }
                if (singleAchiItem != null)
                {
                    mSingleAchiItemList.Add(singleAchiItem);
                }
                index++;
            }
        }
        totalProOfAchiType = index;
    }

    /// <summary>
    /// Moves the first claimable entry to the top of its grid and scrolls to its row. If no entry
    /// is claimable, rank stays 0 and the view scrolls to the top.
    /// </summary>
    private void MoveGetAwardPos()
    {
        int rank = 0;
        for (int i = 0, max = mSingleAchiItemList.Count; i < max; i++)
        {
            if (mSingleAchiItemList[i].pCanGetAward)
            {
                mSingleAchiItemList[i].transform.SetAsFirstSibling();
                rank = mSingleAchiItemList[i].pRank;
                break;
            }
        }

        if (rank == 0)
        {
            mScroll.verticalNormalizedPosition = 1;
        }
        else
        {
            // Normalized position 1 is the top. A row at y -640 in 1110 of content gives 1 - 640 /
            // 1110 ≈ 0.42.
            mScroll.verticalNormalizedPosition = 1 - Mathf.Abs(mLayoutList[rank].GetComponent<RectTransform>().anchoredPosition.y) / mViewTrans.sizeDelta.y;
        }
    }

    protected override void OnShow() {
        base.OnShow();
        StartCoroutine(DealySetLayoutPos());
    }

    /// <summary>
    /// Runs MoveGetAwardPos after the next fixed-update step rather than inside OnShow, so row
    /// positions are read after the panel has become active.
    /// </summary>
    private IEnumerator DealySetLayoutPos() {
        yield return new WaitForFixedUpdate();
        MoveGetAwardPos();
    }

    /// <summary>
    /// Hides and forgets every entry before RemoveDynamicElements, then reports to the caller
    /// through mAction(true).
    /// </summary>
    protected override void OnHide()
    {
        if (mSingleAchiItemList != null)
        {
            foreach (SingleAchiItem singleAchiItem in mSingleAchiItemList)
            {
                singleAchiItem.Hide();
            }
            mSingleAchiItemList.Clear();
        }
        RemoveDynamicElements();

        if (mAction != null)
        {
            mAction(true);
        }
    }

    private void ButtonClick(GameObject go)
    {
        if (go == mBtnClose.gameObject)
        {
            Hide();
        }
    }

    /// <summary>
    /// Marks entry id of achiType as claimed and stores it, then grants the reward parsed from
    /// "itemId:count". It saves and then shows the get panel.
    /// </summary>
    private void OnAchiGet(int achiType,int id)
    {
        RCPlayerData player = RCPlayerData.Instance;
        AchieveBase achieveBase = player.GetAchieveBase(achiType);
        achieveBase.SetStatue(id);
        player.SetAchieveBase(achieveBase);

        Dictionary<int, int> itemDic = new Dictionary<int,int>();

        string item = ConfigDataT<RCAchieveData>.dataMap[achiType].getItem[id];
        // int.Parse throws if either part is not a whole number.
        itemDic.Add(int.Parse(item.Split(':')[0]), int.Parse(item.Split(':')[1]));
        
        foreach (KeyValuePair<int, int> temp in itemDic)
        {
            player.AddAll(temp.Key, temp.Value);
        }
        player.Save();

        ShowRCGetPanel showGetPanel = new ShowRCGetPanel();
        showGetPanel.Init(itemDic, string.Empty, "hdjl", null, flag => {
            // OnHide empties the list, so a callback that arrives after the view is hidden skips
            // the refresh.
            if(mSingleAchiItemList.Count > 0) {
                mSingleAchiItemList[id].RefreshUI();
                DisplayGift();
            }
        });
    }

    private void DisplayGift()
    {

    }
}
