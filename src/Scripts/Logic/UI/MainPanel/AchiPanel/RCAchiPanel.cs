/*
 * Builds one AchieveItem per RCAchieveData entry by cloning a hidden template, then sizes the
 * scroll content and draws one background row for every two items. Each item loads its player
 * progress in RefreshTagImg, shows a rank sprite, and sets a tag when a stage can be acted on.
 * Clicking an item opens UIAchiInfo, whose callback redraws that item. On hide, the panel runs the
 * callback from SetAction once and shows the main panel's title tip.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class RCAchiPanel : UIBoxBase
{
    /// <summary>
    /// One achievement cell; mAchiType is both the config key and the item's index in the outer
    /// list.
    /// </summary>
    private class AchieveItem : UIElement
    {
        private const string PATH = "Image/RCat/RCAchievelPanel/{0}";
        private UIButton mBtnClick;
        private UIImage mTagImg;
        private UIImage mName;
        private bool mIsTagShow = false;
        private AchieveBase mAchibase;
        private int mAchiType;
        public VoidDeletage ItemClick;
        public bool pIsTagShow 
        { 
            get 
            { 
                return this.mIsTagShow; 
            } 
        }

        protected override void OnCreate()
        {
            this.mBtnClick = this.GetElement<UIButton>("BtnClick");
            this.mBtnClick.OnBindEventClick(ButtonClick);
            this.mName = this.GetElement<UIImage>("Name");
            this.mTagImg = this.GetElement<UIImage>("Tag");
        }

        public void InitItem(int achiType)
        {
            this.mAchiType = achiType;
            this.RefreshUI();
        }

        /// <summary>
        /// 刷新UI
        /// </summary>
        public void RefreshUI()
        {
            // RefreshTagImg must run before GetCurRank, because it is where mAchibase gets loaded;
            // on the first call from InitItem, mAchibase is still null.
            this.mName.SetSprit(ObjectLoader.GetSpriteBySpriteHolder(
                string.Format(PATH, ConfigDataT<RCAchieveData>.dataMap[this.mAchiType].name)));
            RefreshTagImg();
            int rank = this.mAchibase.GetCurRank();
            string icon = "F";
            // Rank 0 maps to A, 1 to B and 2 to C; any other rank keeps F. For example, with rank
            // 1 and iconImg "x" the sprite name is "xB".
            switch(rank)
            {
                case 0:
                    icon = "A";
                    break;
                case 1:
                    icon = "B";
                    break;
                case 2:
                    icon = "C";
                    break;

            }
            this.mBtnClick.SetSprit(ObjectLoader.GetSpriteBySpriteHolder(string.Format(PATH,
                ConfigDataT<RCAchieveData>.dataMap[this.mAchiType].iconImg + icon)));
        }

        /// <summary>
        /// 刷新提醒
        /// </summary>
        public void RefreshTagImg()
        {
            RCPlayerData mRCPlayerData = RCPlayerData.Instance;
            this.mAchibase = mRCPlayerData.GetAchieveBase(this.mAchiType);

            // Cleared before the scan so the tag is shown only while some stage still qualifies.
            this.mTagImg.Hide();
            this.mIsTagShow = false;
            Dictionary<int, int> count = ConfigDataT<RCAchieveData>.dataMap[this.mAchiType].taskTargetCount;
            // Reads the dictionary by position, so its keys must run from 0 to Count-1, or the
            // count[i] lookup throws.
            for (int i = 0, count1 = count.Count; i < count1; i++)
            {
                // A stage qualifies when its status is false and the current progress has reached
                // that stage's target; the loop stops at the first one found.
                if (!this.mAchibase.GetStatue(i) && this.mAchibase.pAchieveProcess >= count[i])
                {
                    this.mTagImg.Show();
                    this.mIsTagShow = true;
                    break;
                }

            }
        }



        private void ButtonClick(GameObject go)
        {
            if (this.ItemClick != null)
                this.ItemClick(this.mAchiType);
        }

        public delegate void VoidDeletage(int id);
    }

    private UIButton mBtnClose;             // 隐藏按钮
    private GameObject mOriginItem;         // 克隆成就按钮
    private RectTransform mContentTrans;    // 成就列表节点
    private GridLayoutGroup mGrid;          // 布局组件
    private List<AchieveItem> mAchiItemList;// 成就列表
    private UIAchiInfo mUIAchiInfo;         // 成就详细信息面板
    private UIUpIconInfo mUIUpIconInfo;     // 联动图标详细信息面板
    private ScrollRect mScroll;             // 滚动组件
    private int mOrderLayer;                // 层级
    private System.Action<bool> mAction;    // 操作回调

    /// <summary>
    /// InitItem has to run before SetViewContent, since the content height is worked out from the
    /// number of items created.
    /// </summary>
    protected override void OnCreate()
    {
        this.mBtnClose = this.GetElement<UIButton>("BtnClose");
        this.mBtnClose.OnBindEventClick(this.OnButtonClick);
        this.mOriginItem = this.transform.FindChild("Achieve/Scroll/Common/Content/Item").gameObject;
        // The template stays inactive; only its clones are shown.
        this.mOriginItem.SetActive(false);
        this.mContentTrans = this.transform.FindChild("Achieve/Scroll/Common/Content")
            .GetComponent<RectTransform>();
        this.mGrid = this.mContentTrans.GetComponent<GridLayoutGroup>();
        this.mUIAchiInfo = this.GetElement<UIAchiInfo>("UIAchiInfo");
        this.mUIAchiInfo.Hide();
        this.mUIUpIconInfo = this.GetElement<UIUpIconInfo>("UIUpIconInfo");
        this.mUIUpIconInfo.Hide();
        this.mScroll = this.transform.FindChild("Achieve/Scroll").GetComponent<ScrollRect>();
        this.InitItem();
        this.SetViewContent();
    }

    // 初始化成就节点
    void InitItem()
    {
        this.mAchiItemList = new List<AchieveItem>();
        AchieveItem item = null;
        // The loop index is used as the achievement type, so config keys must be 0 to Count-1, and
        // list position then matches type, which OpenAchiInfo depends on.
        for (int i = 0; i < ConfigDataT<RCAchieveData>.dataMap.Count; i++)
        {
            item = this.AddElement<AchieveItem>(this.mOriginItem, "Achieve" + i);
            item.InitItem(i);
            item.ItemClick = this.OpenAchiInfo;
            item.Show();
            if (item != null)
            {
                this.mAchiItemList.Add(item);
            }
        }
    }

    // 设置内容节点的大小
    private void SetViewContent()
    {
        Vector2 vector  = this.mContentTrans.sizeDelta;
        // Two items per row, rounded up: 5 items give 2.5, which becomes 3 rows, while 4 items
        // give exactly 2.
        float count = this.mAchiItemList.Count / 2f;
        int row = count % 1 > 0 ? (int)count + 1 : (int)count;
        const float OFFSET = 60f;
        // With 3 rows, cell height 200, spacing 20 and top padding 10, the height is 600 + 40 + 10
        // + 60 = 710.
        vector.y = (row * this.mGrid.cellSize.y) + ((row - 1) * this.mGrid.spacing.y) + this.mGrid.padding.top + OFFSET;
        this.mContentTrans.sizeDelta = vector;
        this.transform.FindChild("Achieve/Scroll/Common").GetComponent<RectTransform>().sizeDelta = vector;
        this.SetBGContent(vector, row);
    }

    // 设置背景板大小并生成每行背景
    private void SetBGContent(Vector2 size, int row)
    {
        // The background gets the same size as the content so the rows line up under the items.
        this.transform.FindChild("Achieve/Scroll/Common/BGContent").GetComponent<RectTransform>().sizeDelta = size;
        GameObject rowBG = this.transform.FindChild("Achieve/Scroll/Common/BGContent/Image").gameObject;
        rowBG.SetActive(false);
        for (int i = 0, count = row; i < count ; i++)
        {
            // One clone is made per row under the template's own parent, and the template itself
            // stays hidden; calling this again would add more rows.
            GameObject go = GameObject.Instantiate(rowBG, rowBG.transform.parent);
            go.SetActive(true);
        }

    }

    /// <summary>
    /// 是否可以显示成就面板提示
    /// </summary>
    public bool CanShowMainTag()
    {
        // Refreshes each item's tag, which also reloads its player data, and stops at the first
        // item with a tag showing.
        bool flag = false;
        for (int i = 0; i < this.mAchiItemList.Count; i++)
        {
            this.mAchiItemList[i].RefreshTagImg();
            if (this.mAchiItemList[i].pIsTagShow)
            {
                flag = true;
                break;
            }
        }

        return flag;
    }

    /// <summary>
    /// 设置回调
    /// </summary>
    public void SetAction(System.Action<bool> action)
    {
        // Kept until the next hide, which calls it once with true and then clears it.
        this.mAction = action;
    }


    protected override void OnShow()
    {
        base.OnShow();
        // Cached here so the detail panel opened later can be given this canvas's sorting order.
        this.mOrderLayer = this.transform.GetComponent<Canvas>().sortingOrder;
        for (int i = 0; i < this.mAchiItemList.Count; i++)
        {
            this.mAchiItemList[i].RefreshUI();
        }
        // The link-icon panel is only shown here and never hidden, so once shown it stays visible.
        if (MonoSingleton<ActivityOnlineCtl>.Instance.ListACount > 0)
        {
            this.mUIUpIconInfo.Show();
            this.mUIUpIconInfo.SetData();
        }
    }
    protected override void OnHide()
    {
        base.OnHide();
        if (this.mAction != null)
        {
            this.mAction(true);
            this.mAction = null;
        }
        // The main panel is fetched through the current game state; the title tip is shown only if
        // that panel exists and is visible.
        RCMainPanel mainpanel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCMainPanel>(null, null);
        if (mainpanel != null && mainpanel.pIsShow)
        {
            mainpanel.pUITitleTipInfo.Show();
        }
    }

    protected override void OnButtonClick(GameObject go)
    {
        if (go == this.mBtnClose.gameObject)
            this.Hide();
    }

    private void OpenAchiInfo(int achiType)
    {
        this.mUIAchiInfo.SetOrderLayer(this.mOrderLayer);
        // The callback redraws the item at index achiType, so a closed detail panel shows the
        // updated rank and tag.
        this.mUIAchiInfo.InitItem(achiType, (flag =>
        {
            this.mAchiItemList[achiType].RefreshUI();
        }));
        this.mUIAchiInfo.Show();
    }

}
