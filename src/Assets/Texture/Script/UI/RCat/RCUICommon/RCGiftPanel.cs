/*
 * Works through a queue of gift ids and always shows the one at the head. Closing skips the head
 * gift. Buying grants a free gift at once; for a paid gift it places an order and waits for
 * onPurchaseSuccessed with the matching id. Granting removes the head, saves the player data and
 * opens a reward page, whose close callback shows the next gift. When the queue is empty, the
 * panel hides and the stored callback runs once with whether anything was granted.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// RCGiftPanel 礼包面板: 依次显示礼包(DLGiftData), 免费的直接领取, 付费的经计费(PurchaseManager)购买, 全部显示完后回调
///</summary>
public class RCGiftPanel : UIBoxBase, IPurchase
{
    /// <summary>
    /// Prefix for item icon sprites; UIImageTextDot appends the item id.
    /// </summary>
    private const string ITEMPATH = "Image/RCat/RCGetPanel/";

    private UIImage mGiftImg;
    private GameObject mOriginItem;
    private UIText mPrice;
    private UIButton mBtnBuy;
    private UIButton mBtnClose;

    private List<int> mGiftList = new List<int>();
    private System.Action<bool> mAction;
    private int mType;          //1: 游戏中弹出, 显示期间暂停游戏
    /// <summary>
    /// Becomes true once any gift in the current list is granted, and is passed to the callback
    /// when the list runs out.
    /// </summary>
    private bool mIsBuy;

    protected override void OnCreate()
    {
        mGiftImg = GetElement<UIImage>("Content/Gift");
        // The template item stays hidden; each shown gift adds one copy of it per reward.
        mOriginItem = transform.FindChild("Content/Items/Item").gameObject;
        mOriginItem.SetActive(false);
        mPrice = GetElement<UIText>("Content/Price");
        mBtnBuy = GetElement<UIButton>("Content/BtnBuy");
        mBtnBuy.OnBindEventClick(OnButtonClick);
        mBtnClose = GetElement<UIButton>("Content/BtnClose");
        mBtnClose.OnBindEventClick(OnButtonClick);
    }

    public void SetGiftList(List<int> giftList, System.Action<bool> action, int type)
    {
        // The list is copied, so removing shown gifts does not change the caller's list.
        mGiftList = new List<int>(giftList);
        // A callback from an earlier unfinished list is replaced here without being called.
        mAction = action;
        mType = type;
        mIsBuy = false;
        ShowNextGift();
    }

    protected override void OnShow()
    {
        base.OnShow();
        // Registration is paired with UnRegisterNotify in OnHide, so the panel listens for
        // purchase results only between Show and Hide.
        PurchaseManager.Instance.RegisterNotify(this);
        if (mType == 1)
        {
            TimeManager.Instance.GamePause();
        }
    }

    protected override void OnHide()
    {
        base.OnHide();
        PurchaseManager.Instance.UnRegisterNotify(this);
        // 显示期间挡住的恢复(GameResumeSpecial)在关闭时补上; 新手引导的暂停不是它挡住的
        RCGuidePanel guide = GameStateManager.Instance.pCurrentGS.GetUIPage<RCGuidePanel>();
        // Resume runs when the panel paused the game itself (type 1) or when no guide page is
        // showing. With type 0 and a visible guide, the pause is left in place.
        if (mType == 1 || guide == null || !guide.pIsShow)
        {
            TimeManager.Instance.GameResumeSpecial();
        }
    }

    // 显示列表中的第一个礼包, 列表空了则关闭并回调(是否买到过)
    private void ShowNextGift()
    {
        if (mGiftList.Count == 0)
        {
            // Hide is called only if the panel is shown, because an empty input list ends here
            // before the panel was ever shown; the callback then gets false.
            if (pIsShow)
            {
                Hide();
            }
            if (mAction != null)
            {
                // The field is cleared before the call, so the callback fires once per list, and a
                // callback that starts a new gift list keeps that list's own callback.
                System.Action<bool> action = mAction;
                mAction = null;
                action(mIsBuy);
            }
            return;
        }
        DLGiftData data = ConfigDataT<DLGiftData>.dataMap[mGiftList[0]];
        mGiftImg.SetSprit(ObjectLoader.GetSpriteBySpriteHolder(string.Format(ImagePathDef.GIFTPANELPATH, data.id)));
        // Reward rows from the previous gift are removed before the new ones are added as Item0,
        // Item1, and so on.
        RemoveDynamicElements();
        int index = 0;
        foreach (KeyValuePair<int, int> item in data.getItem)
        {
            UIImageTextDot itemInfo = AddElement<UIImageTextDot>(mOriginItem, "Item" + index);
            itemInfo.Show();
            itemInfo.refresh(ITEMPATH, item.Key, item.Value.ToString(), true, this);
            index++;
        }
        // A price of 0 shows the free label; otherwise the price is followed by the currency unit,
        // for example 6 becomes "6元".
        mPrice.SetText(data.price == 0 ? "免费" : data.price + "元");
        // Show is called only when the panel is hidden, so stepping to the next gift does not run
        // OnShow again, which would register and pause again.
        if (!pIsShow)
        {
            Show();
        }
    }

    // 领取当前礼包: 发放道具, 显示领取界面, 之后显示下一个礼包
    private void GetGift()
    {
        int giftId = mGiftList[0];
        // The gift leaves the queue now; the next gift appears only when the reward page calls
        // back.
        mGiftList.RemoveAt(0);
        mIsBuy = true;
        Dictionary<int, int> dic = ConfigDataT<DLGiftData>.dataMap[giftId].getItem;
        RCPlayerData pd = RCPlayerData.Instance;
        List<int> listCB = new List<int>();
        foreach (KeyValuePair<int, int> item in dic)
        {
            // Each reward is added with its amount. listCB keeps the ids in dictionary order for
            // the reward page.
            pd.AddAll(item.Key, item.Value);
            listCB.Add(item.Key);
        }
        // Only when the first reward is not prop info and no activity game is running does the
        // first reward id become the in-game model.
        if (!pd.IsPropInfo(pd.FirstKey(dic)) && !MonoSingleton<ActivityOnlineCtl>.Instance.pIsGame)
        {
            pd.pInGameModelName = listCB[0]; //改变目前在主界面的猫猫
        }
        // The data is saved before the UI logic is refreshed with it.
        pd.Save();
        SingletonNoMono<RCUILogic>.Instance.SetPlayerData(pd);

        // Prop rewards go to ShowRCGetPanel and other rewards go to the role page; both call
        // ShowNextGift when they close.
        if (pd.IsPropInfo(pd.FirstKey(dic)))
        {
            ShowRCGetPanel panel = new ShowRCGetPanel();
            panel.Init(dic, string.Empty, "Title", null, (flag) => { ShowNextGift(); });
        }
        else
        {
            RCGetRolePanel panel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCGetRolePanel>(null, null);
            panel.setparam(giftId, listCB, null, (flag) => { ShowNextGift(); });
            panel.Show();
        }
    }

    protected override void OnButtonClick(GameObject go)
    {
        // Clicks are ignored once the queue is empty, for example while the reward page for the
        // last gift is still open.
        if (mGiftList.Count == 0)
        {
            return;
        }
        if (go == mBtnBuy.gameObject)
        {
            if (ConfigDataT<DLGiftData>.dataMap[mGiftList[0]].price == 0)
            {
                GetGift();
            }
            else
            {
                // A paid gift is granted later in onPurchaseSuccessed, matched by the gift id.
                PurchaseManager.Instance.OrderItem(mGiftList[0]);
            }
        }
        else if (go == mBtnClose.gameObject)
        {
            // Closing skips only the current gift; the panel closes after the last one.
            mGiftList.RemoveAt(0);
            ShowNextGift();
        }
    }

    public void onPurchaseSuccessed(int type)
    {
        // Only a success for the gift currently at the head is granted; other ids are ignored.
        if (mGiftList.Count > 0 && type == mGiftList[0])
        {
            GetGift();
        }
    }

    /// <summary>
    /// A failed purchase leaves the current gift shown.
    /// </summary>
    public void onPurchaseFailed()
    {
    }
}
