/*
 * Shows a panel with a QR code fetched from a server, lets the player open WeChat, then polls the
 * server to confirm a follow and grant a one-time gift. On show it posts UserData to CODE_URL,
 * downloads the returned image URL in a coroutine and sets it as a sprite, showing the refresh
 * button on any failure. The saved RCPlayerData.OfficialPanelOut value moves from 0 to 1 on show,
 * to 2 when the app loses focus, and to 3 in Update once focus is back. That last step starts a
 * 3-second timer that can send up to two CHECK_URL requests. One of three result codes grants the
 * gift once, recorded in WeChatGift, and confirming the tip posts a final report and hides the
 * panel.
 */
using UnityEngine;
using System.Collections;
using UGUI;

public class XCOfficialPanel : UIBoxBase
{
    UIButton mBtnAdd;
    UIButton mBtnClose;
    UIButton mBtnRefresh;
    UIImage mCodeImg;
    UITweenScale mUIScale;
    /// <summary>
    /// Set while a refresh-button code request is pending so extra clicks are ignored; cleared in
    /// the code callback and on hide.
    /// </summary>
    bool mIsRefreshing = false;
    Coroutine mRefreshRoutine;

    /// <summary>
    /// Shared by the code, TEST_URL and gain requests; each of their callbacks removes the request
    /// whose id is stored here at that moment and resets it to 0.
    /// </summary>
    uint RequestId;
    uint CheckRequestId;
    CodeData mCodeData;
    OfficialData mOfficialData;

    /// <summary>
    /// Seconds between the start of a check cycle (or a retry result) and the next check request.
    /// </summary>
    float mTotalTime = 3f;
    float mTimer;
    /// <summary>
    /// Counts timer expiries in a check cycle: from 0, the first and second expiry each send a
    /// check, and the third shows the give-up tip and resets the count.
    /// </summary>
    int mCount = 0;
    bool mIsToCheck;

    /// <summary>
    /// Keeps RequestToServer to one TEST_URL request at a time; cleared in OnRequestCallback.
    /// </summary>
    bool mLock = false;
    /// <summary>
    /// Keeps RequestForCheck to one CHECK_URL request at a time; cleared at the end of
    /// OnRequestCallbackForCheck.
    /// </summary>
    bool mLock_Check = false;
    UITweenRotation mUILoading;

    [HideInInspector]
    public int mtype = 0;

    RCPlayerData pd;

    bool mFocus = false;

    // 公众号服务器地址: 环境变量RCAT_OFFICIAL_SERVER, 默认本机
    static string OfficialServer { get { return System.Environment.GetEnvironmentVariable("RCAT_OFFICIAL_SERVER") ?? "http://127.0.0.1:8555"; } }

    [HideInInspector]
    public string TEST_URL = OfficialServer + "/gongzhonghao/link.php";

    [HideInInspector]
    public string CODE_URL = OfficialServer + "/gongzhonghao/erweima.php";

    [HideInInspector]
    public string CHECK_URL = OfficialServer + "/gongzhonghao/check.php";

    protected override void OnCreate()
    {
        mBtnAdd = GetElement<UIButton>("Content/BtnAdd");
        mBtnAdd.OnBindEventClick(OnButtonClick);

        mBtnClose = GetElement<UIButton>("Content/BtnClose");
        mBtnClose.OnBindEventClick(OnButtonClick);

        mBtnRefresh = GetElement<UIButton>("Content/BtnRefresh");
        mBtnRefresh.OnBindEventClick(OnButtonClick);

        mCodeImg = GetElement<UIImage>("Content/Code");
        mUIScale = transform.FindChild("Content").GetComponent<UITweenScale>();

        mUILoading = transform.FindChild("Content/Loading/Image").GetComponent<UITweenRotation>();
    }

    protected override void OnShow()
    {
        base.OnShow();
        if (mUIScale != null) {
            mUIScale.enabled = true;
            mUIScale.ResetToBeginning();
        }
        mBtnRefresh.SetColor(new Color(1,1,1));
        mBtnRefresh.Hide();
        mtype = 0;
        mFocus = true;
        pd = RCPlayerData.Instance;
        // Saved as 1 only the first time; later shows keep whatever state was saved before.
        if (pd.OfficialPanelOut == 0) {
            pd.OfficialPanelOut = 1;
            pd.Save();
        }

        mUILoading.transform.parent.gameObject.SetActive(false);
        RequestToGetCode();
    }

    protected override void OnHide()
    {
        base.OnHide();
        // Set back to 1 in memory only, without Save, so a later focus loss with mtype 0 can move
        // it to 2 again.
        pd.OfficialPanelOut = 1;
        ResetStatue();
        // Stops an image download still in progress so it cannot set a sprite or toggle the
        // refresh button on the hidden panel.
        if (mRefreshRoutine != null) {
            StopCoroutine(mRefreshRoutine);
            mRefreshRoutine = null;
        }
    }

    void ResetStatue()
    {
        mIsRefreshing = false ;
        mIsToCheck = false;
        mCount = 0;
    }

    IEnumerator RefreshCode(string tempAddress = "")
    {
        string address = tempAddress;
        WWW www = new WWW (address);
        yield return www;
        if (www.error == null){
            // The sprite pivot is the bottom-left corner; an empty address leaves the previous
            // image and the refresh button as they were.
            if (www.isDone && address != string.Empty) {
                Texture2D tempTexture = www.texture;
                Sprite tempSprite = Sprite.Create (tempTexture, new Rect (0, 0, tempTexture.width, tempTexture.height), new Vector2 (0, 0));
                mCodeImg.SetSprit(tempSprite);
                mBtnRefresh.Hide();
            }
        } else {
            mBtnRefresh.SetColor(new Color(1,1,1));
            mBtnRefresh.Show();
        }
    }

    protected override void OnButtonClick(GameObject go)
    {
        if (go == mBtnAdd.gameObject) {
            SingletonNoMono<SystemCaller>.Instance.GetWeChat();
        } else if (go == mBtnClose.gameObject) {
            Hide();
        } else if (go == mBtnRefresh.gameObject) {
            if (!mIsRefreshing) {
                mIsRefreshing = true;
                mBtnRefresh.SetColor(new Color(0.5f,0.5f,0.5f));
                RequestToGetCode();
            }
        }
    }

    void StopToDo()
    {
        // Shows the loading spinner only when a check is pending or running; the spinner hides
        // itself when its rotation tween finishes, and HideLoadingUI also clears the finished
        // handlers so they do not pile up across calls.
        if (mIsToCheck || mLock_Check) {
            HideAlreadyShowTip();
            mUILoading.transform.parent.gameObject.SetActive(true);
            mUILoading.AddOnFinished(LoadingFinish);
        }
    }

    void LoadingFinish(UITweenerBase ui)
    {
        mUILoading.transform.parent.gameObject.SetActive(false);
    }

    void HideLoadingUI()
    {
        mUILoading.transform.parent.gameObject.SetActive(false);
        mUILoading.RemoveAllOnFinished();
    }

    void HideAlreadyShowTip()
    {
        if (GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCTipPanel>().pIsShow) {
            GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCTipPanel>().Hide();
        }
    }

    void RequestToGetCode()
    {
        UserData u = new UserData();
        Debug.LogError("CodeURL=" + CODE_URL);
        Debug.LogError("UserData imsi=" + u.imsi + "   imei=" + u.imei + "  channelId=" + u.channelld + " verson=" + u.versionCode + "  model=" + u.model + "  system=" + u.system);
        RequestId = HttpRequestManager.Instance.CreatePostRequest(CODE_URL, u.ToJson(), null, OnRequestCallbackForGetCode, true);
    }

    private void OnRequestCallbackForGetCode(EHttpResultType result, HttpRequest request)
    {
        if (result == EHttpResultType.OK) {
            // A parse that yields null is handled like a failed request, by showing the refresh
            // button.
            mCodeData = HttpDataBase.RawJsonToObject<CodeData>(request.pResultText);
            if (mCodeData != null) {
                mRefreshRoutine = StartCoroutine(RefreshCode(mCodeData.imgUrl));
            } else {
                mBtnRefresh.SetColor(new Color(1,1,1));
                mBtnRefresh.Show();
            }
        } else {
            Debug.Log("错误");
            mBtnRefresh.SetColor(new Color(1,1,1));
            mBtnRefresh.Show();
        }
        HttpRequestManager.Instance.RemoveRequest(RequestId);
        RequestId = 0;
        mIsRefreshing = false;
    }

    void RequestToServer()
    {
        if (!mLock) {
            mtype = 1;
            UserData u = new UserData();
            Debug.LogError("UserData imsi=" + u.imsi + "   imei=" + u.imei + "  channelId=" + u.channelld + " verson=" + u.versionCode + "  model=" + u.model + "  system=" + u.system);
            RequestId = HttpRequestManager.Instance.CreatePostRequest(TEST_URL, u.ToJson(), null, OnRequestCallback, true);
            mLock = true;
        }
    }

    private void OnRequestCallback(EHttpResultType result, HttpRequest request)
    {
        HttpRequestManager.Instance.RemoveRequest(RequestId);
        RequestId = 0;
        mLock = false;
        // WeChat is opened only if mtype was not reset to 0 by a focus loss or OpenWebSite while
        // the request was in flight.
        if (mtype == 1) {
            SingletonNoMono<SystemCaller>.Instance.GetWeChat();
        }
    }


    void OnApplicationFocus(bool focusStatus)
    {
        mFocus = focusStatus;
        // Losing focus with mtype 0 only moves state 1 forward to 2, while mtype 1 forces state 2
        // whatever the previous value; regaining focus starts a check cycle at once.
        if (!focusStatus) {
            if (mtype == 0) {
                if (pd.OfficialPanelOut == 1) {
                    pd.OfficialPanelOut = 2;
                    pd.Save();
                }
            } else {
                mtype = 0;
                pd.OfficialPanelOut = 2;
                pd.Save();
            }
        } else {
            mIsToCheck = true;
            StopToDo();
        }
    }

    public void OpenWebSite()
    {
        if (pd.OfficialPanelOut == 1) {
            pd.OfficialPanelOut = 2;
            pd.Save();
        }
        mtype = 0;
    }

    void Update()
    {
        // Moving state 2 to 3 makes this branch run once per return, for example after
        // OpenWebSite, and begins a check cycle.
        if (mFocus && pd.OfficialPanelOut == 2) {
            pd.OfficialPanelOut = 3;
            mIsToCheck = true;
            StopToDo();
        }
        if (mIsToCheck) {
            // The timer sums TimeManager.deltaTime, so at 60 frames per second about 180 frames
            // pass before a request; clearing mIsToCheck stops counting until a callback or focus
            // event sets it again.
            if (mTimer < mTotalTime) {
                mTimer += TimeManager.deltaTime;
            }
            if (mTimer >= mTotalTime) {
                mTimer = 0;
                mIsToCheck = false;
                mCount++;
                if (mCount < 3) {
                    RequestForCheck();
                } else {
                    mCount = 0;
                    HideAlreadyShowTip();
                    UIManager.Instance.ShowTip(null, null, EnumDataDef.TipType.Confirm, "无法获取验证结果,请重新进行关注操作");
                }
            }

        }
    }

    public void RequestForCheck()
    {
        if (!mLock_Check) {
            mLock_Check = true;
            UserData u = new UserData();
            // isGain tells the server whether the gift has already been claimed on this device.
            if (pd.WeChatGift == 1) {
                u.isGain = 1;
            } else {
                u.isGain = 0;
            }
            Debug.LogError("UserData imsi=" + u.imsi + "   imei=" + u.imei + "  channelId=" + u.channelld + " verson=" + u.versionCode + "  model=" + u.model + "  system=" + u.system);
            CheckRequestId = HttpRequestManager.Instance.CreatePostRequest(CHECK_URL, u.ToJson(), null, OnRequestCallbackForCheck, true);
        }

    }

    private void OnRequestCallbackForCheck(EHttpResultType result, HttpRequest request)
    {
        HideAlreadyShowTip();
        HideLoadingUI();
        if (result == EHttpResultType.OK) {
            mOfficialData = HttpDataBase.RawJsonToObject<OfficialData>(request.pResultText);
            if (mOfficialData != null) {
                // Any of the codes 1001, 1002 or 1003 ends checking and goes to GetProp; any other
                // code sets mIsToCheck so Update retries after another 3 seconds, still limited by
                // mCount.
                if (mOfficialData.Result == 1001) {
                    mIsToCheck = false;
                    GetProp();
                } else if (mOfficialData.Result == 1002) {

                    mIsToCheck = false;
                    GetProp();
                } else if (mOfficialData.Result == 1003) {
                    mIsToCheck = false;
                    GetProp();
                } else {
                    mIsToCheck = true;
                    UIManager.Instance.ShowTip(null, null, EnumDataDef.TipType.Confirm, "正在重新验证，请稍后");
                }
            } else {
                // After a parse or network failure mIsToCheck stays false, since Update cleared it
                // before sending, so no further check is sent until focus returns.
                Logger.Error(request.pResultText);
                UIManager.Instance.ShowTip(null, null, EnumDataDef.TipType.Confirm, "未知错误");
            }
        } else {
            Logger.Error("请求回调失败");
            UIManager.Instance.ShowTip(null, null, EnumDataDef.TipType.Confirm, "无法连接网络，请检查网络...");
        }
        // The lock is released only after the UI is updated, so a StopToDo call during the request
        // still shows the spinner.
        HttpRequestManager.Instance.RemoveRequest(CheckRequestId);
        CheckRequestId = 0;
        mLock_Check = false;
    }

    void GetProp()
    {
        // WeChatGift 0 means unclaimed: the two ActivityGift calls grant the items and the flag is
        // saved as 1, so a later successful check only shows the already-claimed tip.
        if (pd.WeChatGift == 0) {
            UICommunicator.Instance.ActivityGift("20004:22000");
            UICommunicator.Instance.ActivityGift("20005:350");
            UIManager.Instance.ShowTip(ConfirmHideThisPanel, null, EnumDataDef.TipType.Confirm, "获取道具:金币x22000,钻石x350");
            pd.WeChatGift = 1;
            pd.Save();
        } else {
            UIManager.Instance.ShowTip(ConfirmHideThisPanel, null, EnumDataDef.TipType.Confirm, "您已经领取过礼包");
        }
    }

    void ConfirmHideThisPanel(GameObject go)
    {
        // Confirming either tip reports isGain 1 to CHECK_URL through the shared RequestId and
        // hides the panel without waiting for the reply.
        UserData u = new UserData();
        u.isGain = 1;
        RequestId = HttpRequestManager.Instance.CreatePostRequest(CHECK_URL, u.ToJson(), null, OnRequestCallbackForGain, true);
        Hide();
    }

    private void OnRequestCallbackForGain(EHttpResultType result, HttpRequest request)
    {
        // Only releases the request; the server's reply is not read.
        HttpRequestManager.Instance.RemoveRequest(RequestId);
        RequestId = 0;
    }
}
