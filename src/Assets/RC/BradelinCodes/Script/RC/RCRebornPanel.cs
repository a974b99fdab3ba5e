/*
 * A pop-up that offers to revive the player: the game is paused while it is open and resumed when
 * it hides, and the diamond count shown is item 20005. The buy button spends a free revive if one
 * is left; otherwise it checks for 30 of item 20005, and if there are not enough it opens the mini
 * shop. Closing and reviving both play the same closing scale tween, and its finish callback reads
 * mTypeEvent to choose what follows: the victory panel, or a revive of the player character. While
 * shown, the panel is registered with RCUILogic so UpdatePlayerInfo can refresh the count.
 */
using UnityEngine;
using UGUI;

public class RCRebornPanel : UIBoxBase,IUpdateInfo
{

    private UIButton mBtnClose;
    private UIButton mBtnBuy;
    private UIText mDiamond;

    private UITweenAlpha mUIAlpha;
    /// <summary>
    /// Tweens found under "Stone". Index 0 is the opening tween played in OnShow and index 1 is the
    /// closing tween that drives FinishEvent, so at least two must exist.
    /// </summary>
    private Tween3DScale[] mUIScale;
    private UITweenScale mUITweenScale;

    /// <summary>
    /// 0 while the panel is open, 1 after close, 2 after a revive; FinishEvent reads it only when
    /// the closing tween ends.
    /// </summary>
    private int mTypeEvent;

    private RCGuidePanel mGuidePanel;

    /// <summary>
    /// Cached in OnShow, so CheckRebornProp depends on the panel having been shown first.
    /// </summary>
    private RCPlayerData pd;

    protected override void OnCreate()
    {
        mBtnClose = GetElement<UIButton>("Stone/Case/CloseBtn");
        mBtnClose.OnBindEventClick(OnButtonClick);
        mBtnBuy = GetElement<UIButton>("Stone/Case/BuyBtn");
        mBtnBuy.OnBindEventClick(OnButtonClick);
        mDiamond = GetElement<UIText>("Stone/Case/Diamonds/Text");

        mUIAlpha = transform.FindChild("Light").GetComponent<UITweenAlpha>();
        mUIScale = transform.FindChild("Stone").GetComponentsInChildren<Tween3DScale>();
        mUITweenScale = transform.FindChild("Stone/Case").GetComponent<UITweenScale>();
    }

    protected override void OnShow()
    {
        base.OnShow();
        // Lets UpdatePlayerInfo receive player data changes while open, such as a purchase made
        // through the mini shop; OnHide unregisters it.
        SingletonNoMono<RCUILogic>.Instance.RegisterNotify(this);
        SystemCaller.Instance.OnEvent("showshop", "ReBorn", "1");
        pd = RCPlayerData.Instance;
        mDiamond.SetText(RCPlayerData.Instance.GetPropNum(20005).ToString());
        mUIAlpha.enabled = true;
        mUIAlpha.ResetToBeginning();
        mBtnBuy.Show();
        // The sprite matches the path CheckRebornProp will take: "hfjm_6" while a free revive
        // remains, "hfjm_4" once the count is 0.
        if (pd.pFreeReborn > 0)
        {
            mBtnBuy.SetSprit(ObjectLoader.GetSpriteBySpriteHolder(string.Format("Image/RCat/RCCommon/{0}", "hfjm_6")));
        }
        else
        {
            mBtnBuy.SetSprit(ObjectLoader.GetSpriteBySpriteHolder(string.Format("Image/RCat/RCCommon/{0}", "hfjm_4")));
        }
        // Every scale tween is disabled first so that only the opening tween plays.
        for (int i = 0, length = mUIScale.Length; i < length; i++)
        {
            mUIScale[i].enabled = false;
        }
        mUIScale[0].enabled = true;
        mUIScale[0].ResetToBeginning();
        // With 0 set, a finish callback left over from an earlier showing falls through
        // FinishEvent and does nothing.
        mTypeEvent = 0;

        TimeManager.Instance.GamePause();
    }

    protected override void OnHide()
    {
        base.OnHide();
        SingletonNoMono<RCUILogic>.Instance.UnregisterNotify(this);
        TimeManager.Instance.GameResumeSpecial();
    }

    /// <summary>
    /// Plays the closing tween and hooks FinishEvent to its end. Callers must set mTypeEvent before
    /// calling, because the value is read only when the tween finishes.
    /// </summary>
    void CommonPart()
    {
        for (int i = 0, length = mUIScale.Length; i < length; i++)
        {
            mUIScale[i].enabled = false;
        }
        mUIScale[1].enabled = true;
        mUIScale[1].ResetToBeginning();
        mUIScale[1].AddOnFinished(FinishEvent);
    }

    /// <summary>
    /// Hide runs first, so the game is resumed through OnHide before the victory panel appears or
    /// the player is revived.
    /// </summary>
    private void FinishEvent(UITweenerBase ui)
    {
        if (mTypeEvent == 1)
        {
            Hide();
            RCVictoryPanel pVictoryPanel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCVictoryPanel>();
            if (pVictoryPanel != null)
            {
                pVictoryPanel.Show();
            }
        }
        else if (mTypeEvent == 2)
        {
            Hide();
            SEHCharacterManager.Instance.pPlayer.pCharacterLogic.Revive();
            TimeManager.Instance.SlowCrossNormal();
        }
    }

    protected override void OnButtonClick(GameObject go)
    {
        if (go == mBtnClose.gameObject)
        {
            CloseBtnFun();
        }
        else if (go == mBtnBuy.gameObject)
        {
            CheckRebornProp();            
        }
    }


    /// <summary>
    /// Public, so other code can take the same exit path as the close button: mTypeEvent 1, then
    /// the victory panel.
    /// </summary>
    public void CloseBtnFun()
    {
        mTypeEvent = 1;
        CommonPart();
    }

    private void CheckRebornProp()
    {
        // A free revive comes first and the lowered count is saved before the revive starts. For
        // example, pFreeReborn 1 becomes 0, and the next showing uses the "hfjm_4" sprite.
        if (pd.pFreeReborn > 0)
        {
            pd.pFreeReborn--;
            pd.Save();
            SEHAudioManager.Instance.PlayAudio("fuhuo", false, true, AudioType.Sound);
            Reborn();
        }
        else
        {
            if (pd.IsPropEnough(20005, 30))
            {
                SEHAudioManager.Instance.PlayAudio("fuhuo", false, true, AudioType.Sound);
                Reborn();
            }
            else
            {
                // With too few items the mini shop opens, and its action only hides the shop. The
                // player then has to press buy again on this panel, which still shows the updated
                // count through UpdatePlayerInfo.
                RCMiniShopPanel panel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCMiniShopPanel>();
                if (panel != null)
                {
                    panel.SetGoodType(false);
                    panel.SetAction(
                        (bool flag) =>
                        {
                            panel.Hide();
                        });
                    panel.Show();
                }
            }
        }
    }

    private void Reborn()
    {
        mTypeEvent = 2;
        CommonPart();
    }


    #region  IGameEvent
    public void onPurchaseFailed()
    {
        // On a failed purchase, a confirm tip says the purchase failed, and its confirm callback
        // reopens this panel through DisplayRebornPanel.
        UIManager.Instance.ShowTip(DisplayRebornPanel, null, EnumDataDef.TipType.Confirm, "购买失败，请重新购买");
    }

    private void DisplayRebornPanel(GameObject go)
    {
        RCRebornPanel RebornPanel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCRebornPanel>();
        if (RebornPanel != null)
        {
            RebornPanel.Show();
        }
    }

    /// <summary>
    /// Reads the count from the RCPlayerData singleton, not from the pd argument.
    /// </summary>
    public void UpdatePlayerInfo(RCPlayerData pd)
    {
        mDiamond.SetText(RCPlayerData.Instance.GetPropNum(20005).ToString());
    }
    #endregion
}
