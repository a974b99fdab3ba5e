/*
 * Singleton that holds the current player data and pushes it to registered IUpdateInfo listeners,
 * saving the data at the start of each notification pass. Removals asked for during a pass go into
 * a pending list and are applied when the pass ends, so the list never shrinks under the loop. The
 * rest swaps canvas panels between menu and gameplay, preloads UI pages over several frames, and
 * handles gift drops, road awards and banner ad toggles. Its coroutines run through
 * GameInterface.Instance.StartCoroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RCUILogic : SingletonNoMono<RCUILogic> {


    private RCPlayerData mPlayerData;
    private List<IUpdateInfo> mNotifyList = new List<IUpdateInfo>();
    /// <summary>
    /// Listeners whose removal was asked for while mLock was set; EndNotify removes them from
    /// mNotifyList and clears this list.
    /// </summary>
    private List<IUpdateInfo> mPendingList = new List<IUpdateInfo>();
    /// <summary>
    /// True only between BeginNotify and EndNotify; while it is set, UnregisterNotify defers
    /// instead of removing.
    /// </summary>
    private bool mLock;
    private RCGamePanel mGamePanel;
    private int mGiftIndex = 1;

    public void RegisterNotify(IUpdateInfo notify)
    {
        // Duplicates are ignored, so a listener gets each update once. Adding is not deferred, but
        // a running pass has already fixed its end index, so a listener added mid-pass is first
        // called on the next update.
        if (!mNotifyList.Contains(notify))
        {
            mNotifyList.Add(notify);
        }
    }

    public void UnregisterNotify(IUpdateInfo notify)
    {
        // Removing during a pass would shift the indices NotifyPlayerInfoUpdate is walking, so the
        // request is queued instead.
        if (!mLock)
        {
            if (mNotifyList.Contains(notify))
            {
                mNotifyList.Remove(notify);
            }
        }
        else if (!mPendingList.Contains(notify))
        {
            mPendingList.Add(notify);
        }

    }

    public void SetPlayerData(RCPlayerData pd)
    {
        mPlayerData = pd;
        NotifyPlayerInfoUpdate();
    }

    void NotifyPlayerInfoUpdate()
    {
        BeginNotify();
        // max is read once, so the loop covers only the listeners present when the pass began.
        for (int i = 0, max = mNotifyList.Count; i < max; ++i)
        {
            mNotifyList[i].UpdatePlayerInfo(mPlayerData);
        }
        EndNotify();
    }
    void BeginNotify()
    {
        mLock = true;
        // mPlayerData must already be set here, or the Save call throws.
        mPlayerData.Save();
    }
    void EndNotify()
    {
        // A listener that unregisters itself from inside UpdatePlayerInfo is dropped here, after
        // every other listener has been called.
        if (mPendingList.Count > 0)
        {
            for (int i = 0; i < mPendingList.Count; ++i)
            {
                if (mNotifyList.Contains(mPendingList[i]))
                {
                    mNotifyList.Remove(mPendingList[i]);
                }
            }
            mPendingList.Clear();
        }
        mLock = false;
    }
    #region DisplayUI
    /// <summary>
    /// Clears menu panels from the canvas now, then starts a coroutine that removes RCMainScene and
    /// shows the game panel.
    /// </summary>
    public void DeleteAllUIPanel()
    {
        DeleteUselessUIPanel();

        DisPlayUIPanel();
    }

    void DisPlayUIPanel()
    {

        GameInterface.Instance.StartCoroutine(DealyDisplayUIpanel());
    }

    void DeleteUselessUIPanel()
    {
        Transform canvasTrans = UIManager.Instance.pCanvase.transform;
        int i = 0;
        int max = canvasTrans.childCount;

        while (i < max)
        {
            Transform panelTrans = canvasTrans.GetChild(i);

            // Every canvas child must carry a UIBoxBase, because its concrete type decides whether
            // the panel is kept.
            System.Type type = panelTrans.GetComponent<UIBoxBase>().GetType();

            // The gameplay-related panels listed here survive; every other panel is hidden and
            // deleted.
            if (type != typeof(RCMainScene) && type != typeof(RCGamePanel) && type != typeof(RCRebornPanel)
                && type != typeof(RCPausePanel) && type != typeof(RCVictoryPanel) && type != typeof(RCGiftPanel) && type != typeof(RCGetPanel)
                && type != typeof(RCGuidePanel))

            {
                if (type == typeof(SLGPanel))
                {
                    panelTrans.GetComponent<SLGPanel>().ReleaseRole();
                }
                panelTrans.GetComponent<UIBoxBase>().Hide();
                UIManager.Instance.DeleteUI(panelTrans.GetComponent<UIBoxBase>());

            }

            ++i;
        }
    }


    IEnumerator DealyDisplayUIpanel()
    {
        Transform canvasTrans = UIManager.Instance.pCanvase.transform;
        int i = 0;
        int max = canvasTrans.childCount;

        while (i < max)
        {
            Transform panelTrans = canvasTrans.GetChild(i);

            System.Type type = panelTrans.GetComponent<UIBoxBase>().GetType();
            // Only the first RCMainScene found is removed; the break ends the search after one
            // end-of-frame wait.
            if (type == typeof(RCMainScene))
            {
                panelTrans.GetComponent<UIBoxBase>().Hide();
                UIManager.Instance.DeleteUI(panelTrans.GetComponent<UIBoxBase>());
                yield return new WaitForEndOfFrame();
                break;
            }

            ++i;
        }

        // A further end-of-frame wait separates the deletion from creating and showing
        // RCGamePanel.
        yield return new WaitForEndOfFrame();
        RCGamePanel gamePanel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCGamePanel>();
        if (gamePanel != null)
        {
            gamePanel.Show();
        }

    }
    #endregion

    /// <summary>
    /// The first call, while pIsGetFreeGift is false, sets and saves it and offers item 213. Later
    /// calls offer item 214 while pFreeGiftCount is below 2: 0 becomes 1, then 1 becomes 2, and
    /// from then on GiftClickList still runs but gets an empty list.
    /// </summary>
    public void GameDropGift()
    {
        List<int> items = new List<int>();
        if (!RCPlayerData.Instance.pIsGetFreeGift)
        {
            RCPlayerData.Instance.pIsGetFreeGift = true;
            RCPlayerData.Instance.Save();

            items.Add(213);
            
            UIManager.Instance.GiftClickList(items,null, 1);
        }
        else
        {
            if (ActivityOnlineCtl.Instance.pFreeGiftCount < 2)
            {
                ActivityOnlineCtl.Instance.pFreeGiftCount++;
                items.Add(214);
            }
            
            UIManager.Instance.GiftClickList(items, null, 1);
        }
    }

    public void PreLoadUIAgain()
    {
        GameInterface.Instance.StartCoroutine(DealyPreLoad());
    }

    /// <summary>
    /// Creates each page in a fixed order without showing it, first after an end-of-frame wait and
    /// then with a 0.01 second pause between pages, so the work is spread over many frames.
    /// </summary>
    IEnumerator DealyPreLoad()
    {
        yield return new WaitForEndOfFrame();
        GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCMainScene>();
        yield return new WaitForSeconds(0.01f);

        GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCMainPanel>();
        yield return new WaitForSeconds(0.01f);

        GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCAchiPanel>();
        yield return new WaitForSeconds(0.01f);

        GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCGiftPanel>();
        yield return new WaitForSeconds(0.01f);

        GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCGetPanel>();
        yield return new WaitForSeconds(0.01f);

        GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCGetRolePanel>();
        yield return new WaitForSeconds(0.01f);

        GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCSignPanel>();
        yield return new WaitForSeconds(0.01f);

        GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCTaskPanel>();
        yield return new WaitForSeconds(0.01f);

        GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCRolePanel>();
        yield return new WaitForSeconds(0.01f);

        GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCShopPanel>();
        yield return new WaitForSeconds(0.01f);

        GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<SLGPanel>();
        yield return new WaitForSeconds(0.01f);

        GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCTipPanel>();
        yield return new WaitForSeconds(0.01f);

        GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCGamePanel>();
        yield return new WaitForSeconds(0.01f);

        GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCRebornPanel>();
        yield return new WaitForSeconds(0.01f);

        GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCPausePanel>();
        yield return new WaitForSeconds(0.01f);

        GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCVictoryPanel>();
        yield return new WaitForSeconds(0.01f);

        GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCSettingPanel>();
        yield return new WaitForSeconds(0.01f);

        GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<UpgradePanel>();
    }

    public void DisplayUI()
    {
        GameStateManager.Instance.pCurrentGS.FinishLoadingScene();

    }
    //道路上碰到AI

    public void DLSpaceHitAI()
    {
        if (mGamePanel == null)
        {
            mGamePanel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCGamePanel>();

        }

        // Random.Range with int arguments excludes the upper bound, so with 6 awards configured
        // the key is 1 to 6. The table's keys must run 1..Count without gaps, or the lookup below
        // throws KeyNotFoundException.
        int key = Random.Range(1,ConfigDataT<RCDLAwardData>.dataMap.Count+1);


        string itemID = string.Empty;
        string itemCount = string.Empty;

        Dictionary<int,int> items = ConfigDataT<RCDLAwardData>.dataMap[key].awardItem;

        // Entries keyed 20004 add to pTaskCoin and 20005 to pTaskDiamond; every entry then
        // overwrites itemID and itemCount.
        foreach (KeyValuePair<int,int> item in items)
        {
            if (item.Key == 20004)
            {
              mGamePanel.pTaskCoin +=  item.Value;

            }
            else if(item.Key == 20005)
            {
               mGamePanel.pTaskDiamond += item.Value;

            }

            itemID = item.Key.ToString();

            itemCount = item.Value.ToString();
        }

        // Only the last entry's id and count are shown; an empty award dictionary passes two empty
        // strings.
        mGamePanel.SetAwardInfo(itemID, itemCount);
    }

    public void GameUICoinEffect()
    {
        // GetUIPage does not create the panel, so the effect plays only when the game panel
        // already exists and is showing.
        RCGamePanel gamePanel = GameStateManager.Instance.pCurrentGS.GetUIPage<RCGamePanel>();
        if (gamePanel != null && gamePanel.pIsShow)
        {
            gamePanel.DisplayUIPickCoinEft();
        }
    }

    public void DisplaySignPanel()
    {
        RCSignPanel _sign = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCSignPanel>();

        if (_sign != null)
        {
            // The page is created either way but shown only when IsCanSign allows it.
            if (_sign.IsCanSign())
            {
                _sign.Show();
            }

        }

    }

    /// <summary>
    /// Only indexes 8 and 9 are recognised, each gated by its own SystemCaller flag equalling 1.
    /// Any other index, or a flag with another value, does nothing. The index is passed as text to
    /// the show or hide call.
    /// </summary>
    public void BannerADShowHide(int index, bool show)
    {
        bool _isShowBanner = false;
        switch (index)
        {
            case 8:
                if (SingletonNoMono<SystemCaller>.Instance.BoardB_Function() == 1)
                {
                    _isShowBanner = true;
                }
                break;
            case 9:
                if (SingletonNoMono<SystemCaller>.Instance.BoardC_Function() == 1)
                {
                    _isShowBanner = true;
                }
                break;
        }

        if (_isShowBanner)
        {
            Debug.Log("Panel=" + index + "    show=" + show);
            if (show)
            {
                SingletonNoMono<SystemCaller>.Instance.DisplayADNotify(index.ToString());
            }
            else
            {
                SingletonNoMono<SystemCaller>.Instance.HideADNotify(index.ToString());
            }
        }
    }

}
