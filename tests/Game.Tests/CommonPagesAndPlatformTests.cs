/*
 * Drives the whole game through the test host to check common pages and the platform pieces,
 * tapping UI paths with Command, moving time with Wait and Frame, and reading what shows through
 * FindUI, Screen and Scene. Most tests begin with StartToTitle or StartToMenu, or start the host
 * and wait three seconds for the first game state. The official-account tests call OfficialOn
 * first, which starts a local OfficialServer and points the game at it through environment
 * variables. Until then pumps frames with real sleeps, holding frames back while InFlight finds an
 * unfinished request. Dispose stops that server and clears the variables before GameTest's own
 * cleanup.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Common pages (tip, reward, new cat, gift offers, tweens, timers) and the platform stand-ins (official-account page over
// real HTTP, billing).
public class CommonPagesAndPlatformTests : GameTest
{
    /// <summary>
    /// Set only by OfficialOn; the test that stops the server itself sets this back to null, so
    /// Dispose does not stop it a second time.
    /// </summary>
    OfficialServer mServer;

    /// <summary>
    /// The two variables are cleared so the next test's game starts without the official switch or
    /// this server's address.
    /// </summary>
    public override void Dispose()
    {
        if (mServer != null) mServer.Dispose();
        foreach (string name in new[] { "RCAT_OFFICIAL_SERVER", "RCAT_SDK_OfficialAccount_Control" })
            Environment.SetEnvironmentVariable(name, null);
        base.Dispose();
    }

    /// <summary>
    /// Read through Instance on each use, so it always gives the current player data rather than
    /// one captured before a state change.
    /// </summary>
    RCPlayerData pd { get { return RCPlayerData.Instance; } }
    GameState GS { get { return GameStateManager.Instance.pCurrentGS; } }
    /// <summary>
    /// A path counts as shown when the host's FindUI returns an object for it, so null from TipText
    /// or false here means the page is gone.
    /// </summary>
    bool Showing(string path) { return mHost.FindUI(path) != null; }

    // The first game runs at once; the pause page's Quit leads to the title.
    void StartToTitle()
    {
        mHost.Start();
        mHost.Wait(3);
        mHost.Command("tap BtnPause");
        mHost.Command("tap BtnQuit");
        // Four seconds cover the change from the run back to the title state.
        mHost.Wait(4);
    }

    void StartToMenu()
    {
        StartToTitle();
        mHost.Command("tap RCStartPanel/BtnStart");
        mHost.Wait(4);
    }

    // Frames with short real sleeps, for the real HTTP requests to come back; bounded in time. As on a quick network, no
    // frame runs while a request is in flight: frames run far faster than real time.
    bool Until(Func<bool> done, double seconds = 8)
    {
        // The condition is tested before each 5 ms sleep and once more on return, so a condition
        // met on the last frame still passes; the default allows eight real seconds.
        var clock = Stopwatch.StartNew();
        while (!done() && clock.Elapsed.TotalSeconds < seconds)
        {
            Thread.Sleep(5);
            // Holding frames while a request is pending keeps game time from racing ahead of the
            // real HTTP answer.
            if (!InFlight()) mHost.Frame();
        }
        return done();
    }

    /// <summary>
    /// Reads HttpRequestManager's private mRequests dictionary by reflection, since the manager
    /// shows no public list of its requests.
    /// </summary>
    static readonly FieldInfo Requests = typeof(HttpRequestManager).GetField("mRequests", BindingFlags.NonPublic | BindingFlags.Instance);
    bool InFlight()
    {
        // With no manager in the scene, nothing counts as in flight and Until runs frames freely.
        var manager = UnityEngine.Object.FindObjectOfType<HttpRequestManager>();
        if (manager != null)
            foreach (HttpRequest request in ((Dictionary<uint, HttpRequest>)Requests.GetValue(manager)).Values)
                if (!request.pIsDone) return true;
        return false;
    }

    // The switch on and a local server on a free port, which the game finds through RCAT_OFFICIAL_SERVER.
    void OfficialOn()
    {
        ThreadPool.SetMinThreads(8, 8); // the test host's blocked threads must not hold up the HTTP answers
        // Port 0 lets the system pick a free loopback port; the listener is stopped at once so
        // OfficialServer can bind that same port.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        string address = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        // The server is given the address with a trailing slash, while the game's variable holds
        // it without one.
        mServer = new OfficialServer(address + "/");
        Environment.SetEnvironmentVariable("RCAT_OFFICIAL_SERVER", address);
        Environment.SetEnvironmentVariable("RCAT_SDK_OfficialAccount_Control", "1");
    }

    // Runs until the title's official page shows its QR code.
    Sprite QrCode()
    {
        Image code = null;
        // The Image is captured inside the condition, which runs FindUI on Code only once the
        // panel shows, and the test fails if no sprite appears within eight seconds.
        Assert.True(Until(() => Showing("XCOfficialPanel") && (code = mHost.FindUI("XCOfficialPanel/Content/Code").GetComponent<Image>()) != null && code.sprite != null));
        return code.sprite;
    }

    /// <summary>
    /// Records every callback as text in call order; for example, a failed order followed by a paid
    /// one for gift 209 leaves "failed;paid 209;".
    /// </summary>
    class Listener : IPurchase, IOnGetRewardFinish
    {
        public string heard = "";
        public void onFinish() { heard += "finish;"; }
        public void onPurchaseSuccessed(int type) { heard += "paid " + type + ";"; }
        public void onPurchaseFailed() { heard += "failed;"; }
    }

    /// <summary>
    /// Null whenever the tip page is hidden, so Assert.Null on it checks that a tap closed the tip.
    /// </summary>
    string TipText() { return Showing("RCTipPanel") ? mHost.FindUI("RCTipPanel/Content/BG/Text").GetComponent<Text>().text : null; }

    // ---- tip ----

    [Fact]
    public void ATipInARunPausesTheGameAndAnswersItsCaller()
    {
        mHost.Start();
        mHost.Wait(3);
        var answers = new List<string>();

        UIManager.Instance.ShowTip(go => answers.Add("confirm"), go => answers.Add("cancel"), EnumDataDef.TipType.ConfirmCancle, "Quit the run?");
        mHost.Wait(0.5f);

        Assert.Equal("Quit the run?", TipText());
        // A time scale of 0 while the tip shows is how the test sees the run paused; confirming
        // brings it back to 1.
        Assert.Equal(0f, Time.timeScale);
        mHost.Command("tap RCTipPanel/Content/Btns/BtnConfirm");
        Assert.Equal(new[] { "confirm" }, answers);
        Assert.Null(TipText());
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void EachTipTypeShowsItsButtonsAndEachButtonReachesItsCallback()
    {
        mHost.Start();
        mHost.Wait(3);
        var cases = new[] {
            (EnumDataDef.TipType.ConfirmCancle, "BtnConfirm BtnCancel"), (EnumDataDef.TipType.Confirm, "BtnConfirm"),
            (EnumDataDef.TipType.Cancle, "BtnCancel"), (EnumDataDef.TipType.BuyCancel, "BtnCancel BtnBuy"),
            (EnumDataDef.TipType.Quit, "BtnConfirm BtnCancel") };
        // Every button of every tip type gets its own fresh tip; for BuyCancel, tapping BtnBuy
        // must give "confirm BtnBuy", since only BtnCancel reaches the cancel callback.
        foreach (var (type, buttons) in cases)
            foreach (string button in buttons.Split(' '))
            {
                string answer = null;
                UIManager.Instance.ShowTip(go => answer = "confirm " + go.name, go => answer = "cancel " + go.name, type, type.ToString());
                var shown = new List<string>();
                // The shown list follows the order of this probe array, not the page's layout,
                // which is why BuyCancel expects "BtnCancel BtnBuy".
                foreach (string b in new[] { "BtnConfirm", "BtnCancel", "BtnBuy" }) if (Showing("Btns/" + b)) shown.Add(b);
                Assert.Equal(buttons, string.Join(" ", shown));

                mHost.Command("tap Btns/" + button);
                Assert.Equal((button == "BtnCancel" ? "cancel " : "confirm ") + button, answer);
                Assert.Null(TipText());
            }
    }

    // ---- reward page, new-cat page, timer ----

    [Fact]
    public void TheRewardPageListsTheItemsGivenAndHidesAfterTwoSeconds()
    {
        mHost.Start();
        mHost.Wait(3);
        int done = 0;
        var listener = new Listener();

        // Coins (20004) and diamonds (20005) are given; done counts how often the closing callback
        // runs.
        new ShowRCGetPanel().Init(new Dictionary<int, int> { { 20004, 500 }, { 20005, 10 } }, "", "hdjl", listener, ok => done++);
        mHost.Frame();

        string screen = mHost.Screen();
        Assert.Contains("ContextInfo0", screen);
        Assert.Contains("\"500\"", screen);
        Assert.Contains("\"10\"", screen);
        Assert.Equal(0f, Time.timeScale);
        // Still shown at 1.8 seconds and hidden by 2.1, which brackets the two-second auto-hide.
        mHost.Wait(1.8f);
        Assert.True(GS.GetUIPage<RCGetPanel>().pIsShow);
        mHost.Wait(0.3f);
        Assert.False(GS.GetUIPage<RCGetPanel>().pIsShow);
        Assert.Equal(1, done);
        Assert.Equal("finish;", listener.heard);
        Assert.Equal(1f, Time.timeScale);

        // shown again with one item: only that one is listed; its button closes it at once, telling the listener
        listener = new Listener();
        new ShowRCGetPanel().Init(new Dictionary<int, int> { { 20004, 7 } }, "", "Title", listener);
        mHost.Frame();
        Assert.Contains("\"7\"", mHost.Screen());
        // The absence of ContextInfo1 shows the second slot from the earlier two-item showing is
        // not left over.
        Assert.DoesNotContain("ContextInfo1", mHost.Screen());
        mHost.Command("tap RCGetPanel/Content/BtnSure");
        Assert.False(GS.GetUIPage<RCGetPanel>().pIsShow);
        Assert.Equal("finish;", listener.heard);
    }

    // The cat shown in the new-cat page's render view (a model under the RenderIdleUnit's Idle node).
    string IdleCat()
    {
        // Matches a node named Idle two spaces deep in the scene dump and captures the first word
        // of the line under it, four spaces deep; "\n  Idle x\n    2101 y" gives "2101", and with
        // no such child it gives null.
        Match m = Regex.Match(mHost.Scene(), @"\n  Idle [^\n]*\n    (\w+) ");
        return m.Success ? m.Groups[1].Value : null;
    }

    [Fact]
    public void TheNewCatPageShowsEachCatInTurnThenHides()
    {
        StartToMenu();
        RCGetRolePanel page = GS.CreateAndGetUIPage<RCGetRolePanel>();
        bool done = false;

        page.setparam(0, new List<int> { 2101, 3101 }, null, ok => done = ok);
        page.Show();
        mHost.Frame();
        Assert.Equal("2101", IdleCat());
        // After 2.1 seconds the page has moved on to the second cat, but the callback waits for
        // BtnSure.
        mHost.Wait(2.1f);
        Assert.Equal("3101", IdleCat());
        Assert.False(done);
        mHost.Command("tap RCGetRolePanel/Content/BtnSure");
        Assert.False(page.pIsShow);
        Assert.True(done);
        Assert.Null(IdleCat());
    }

    [Fact]
    public void ATimerCallsBackOnceAfterItsTimeAndNotOnceStopped()
    {
        int calls = 0;
        // The timer counts from creation without Start: 0.6 s gives nothing, 0.6 + 0.5 = 1.1
        // passes the 1 s mark, and a further 2 s does not fire again.
        Timer timer = Timer.CreateTimer(1f, p => calls++, null);
        timer.Update(0.6f);
        Assert.Equal(0, calls);
        timer.Update(0.5f);
        timer.Update(2f);
        Assert.Equal(1, calls);

        // Started again and stopped, then a new timer destroyed before Start: no further update
        // calls back, so calls stays 1.
        timer.Start();
        timer.Stop();
        timer.Update(2f);
        timer = Timer.CreateTimer(1f, p => calls++, null);
        timer.Destroy();
        timer.Start();
        timer.Update(2f);
        Assert.Equal(1, calls);
    }

    // ---- gift offers, billing ----

    [Fact]
    public void TheGiftOfferBeforeAMenuRunShowsItsGiftsAndGivesNothingUnpaid()
    {
        StartToMenu();
        int coins = pd.GetPropNum(20004), diamonds = pd.GetPropNum(20005);

        mHost.Command("tap RCMainPanel/FunBtns/BottomBtns/BtnStart");
        Assert.False(Showing("RCGiftPanel"));   // the buttons' out tween plays first; its end starts the run
        mHost.Wait(1.5f);
        // The offer reaches the screen only after the tween; the price label shows it is a paid
        // gift.
        Assert.Contains("Price \"6元\"", mHost.Screen());
        mHost.Command("tap RCGiftPanel/Content/BtnBuy");

        // An unpaid order leaves the page open and the coin and diamond counts unchanged.
        Assert.True(Showing("RCGiftPanel"));
        Assert.Equal(coins, pd.GetPropNum(20004));
        Assert.Equal(diamonds, pd.GetPropNum(20005));
        mHost.Command("tap RCGiftPanel/Content/BtnClose");
        Assert.False(Showing("RCGiftPanel"));
    }

    [Fact]
    public void AGiftListOffersItsGiftsInOrderAndAnswersWhetherOneWasTaken()
    {
        mHost.Start();
        mHost.Wait(3);
        int coins = pd.GetPropNum(20004);
        var answers = new List<bool>();

        // The first gift is free, so buying it adds 500 coins and opens the reward page; once that
        // hides after 2.1 s the second, paid gift appears, and closing it shows the third.
        UIManager.Instance.GiftClickList(new List<int> { 213, 205, 214 }, answers.Add, 1);
        Assert.Contains("Price \"免费\"", mHost.Screen());
        Assert.Equal(0f, Time.timeScale);
        mHost.Command("tap RCGiftPanel/Content/BtnBuy");   // free: given, with the reward page
        Assert.Equal(coins + 500, pd.GetPropNum(20004));
        Assert.True(Showing("RCGetPanel"));
        mHost.Wait(2.1f);
        Assert.Contains("Price \"6元\"", mHost.Screen());
        mHost.Command("tap RCGiftPanel/Content/BtnClose");
        Assert.Contains("Num \"200\"", mHost.Screen());
        mHost.Command("tap RCGiftPanel/Content/BtnClose");

        Assert.False(Showing("RCGiftPanel"));
        // A single true for the whole list, because one gift was taken; a lone gift closed without
        // buying then answers false.
        Assert.Equal(new[] { true }, answers);
        Assert.Equal(coins + 500, pd.GetPropNum(20004));
        Assert.Equal(1f, Time.timeScale);

        UIManager.Instance.GiftClick(205, answers.Add);
        mHost.Command("tap RCGiftPanel/Content/BtnClose");
        Assert.Equal(new[] { true, false }, answers);
    }

    [Fact]
    public void OrdersAnswerUnpaidUnlessATestSaysPaid()
    {
        StartToMenu();
        var listener = new Listener();
        PurchaseManager.Instance.RegisterNotify(listener);
        bool? answer = null;

        UIManager.Instance.GiftClick(209, ok => answer = ok);
        mHost.Command("tap RCGiftPanel/Content/BtnBuy");
        Assert.Equal("failed;", listener.heard);
        Assert.False(pd.GetRoleUnlock(2101));

        // The finally puts the flag back even if the tap throws, so later orders answer unpaid
        // again.
        PurchaseManager.TestAnswersPaid = true;
        try { mHost.Command("tap RCGiftPanel/Content/BtnBuy"); }
        finally { PurchaseManager.TestAnswersPaid = false; }
        Assert.Equal("failed;paid 209;", listener.heard);
        // The paid gift unlocks cat 2101 and opens the new-cat page; the gift page closes and the
        // caller hears true only after that page's time passes.
        Assert.True(pd.GetRoleUnlock(2101));
        Assert.True(GS.GetUIPage<RCGetRolePanel>().pIsShow);
        mHost.Wait(2.1f);
        Assert.False(Showing("RCGiftPanel"));
        Assert.True(answer);
    }

    // ---- official-account page ----

    [Fact]
    public void TheOfficialPageShowsTheQrCodeAndGivesTheFollowGiftOnce()
    {
        OfficialOn();
        StartToTitle();
        // The sprite's texture must be 21 pixels wide once the server's code has loaded.
        Assert.Equal(21, QrCode().texture.width);
        int coins = pd.GetPropNum(20004), diamonds = pd.GetPropNum(20005);

        // the player goes to follow the account (WeChat takes the focus) and comes back: the page checks
        mHost.Command("tap XCOfficialPanel/Content/BtnAdd");
        // Losing and regaining focus stands for leaving the game to follow the account and coming
        // back, which sets off the check.
        mHost.Command("focus off");
        mHost.Command("focus on");
        Assert.True(Until(() => TipText() == "正在重新验证，请稍后"));
        Assert.Equal(coins, pd.GetPropNum(20004));

        // Marking the server followed before confirming the retry tip lets the next check succeed.
        mServer.Followed = true;
        mHost.Command("tap RCTipPanel/Content/Btns/BtnConfirm");
        Assert.True(Until(() => TipText() == "获取道具:金币x22000,钻石x350"));
        Assert.Equal(coins + 22000, pd.GetPropNum(20004));
        Assert.Equal(diamonds + 350, pd.GetPropNum(20005));
        Assert.Equal(1, pd.WeChatGift);
        mHost.Command("tap RCTipPanel/Content/Btns/BtnConfirm");
        Assert.False(Showing("XCOfficialPanel"));

        // After the gift, showing the state again brings no page and no second gift, as WeChatGift
        // is already 1.
        GameStateManager.Instance.ChangeGS<GSMain>();
        mHost.Wait(4);
        Assert.False(Showing("XCOfficialPanel"));
        Assert.Equal(coins + 22000, pd.GetPropNum(20004));
    }

    [Fact]
    public void WithoutAFollowOrAServerThePageGivesNothingAndTellsThePlayer()
    {
        OfficialOn();
        StartToTitle();
        QrCode();
        int diamonds = pd.GetPropNum(20005);
        // closed and shown again (the title after a run), it waits for the player to go to WeChat: no check
        mHost.Command("tap XCOfficialPanel/Content/BtnClose");
        GameStateManager.Instance.ChangeGS<GSMain>();
        QrCode();
        // Shown again without a focus change, the page must not check: no tip appears within 1.5
        // seconds.
        Assert.False(Until(() => TipText() != null, 1.5));

        // back without a follow: it checks again after each answer, then gives up
        mHost.Command("focus off");
        mHost.Command("focus on");
        Assert.True(Until(() => TipText() == "正在重新验证，请稍后"));
        mHost.Command("tap RCTipPanel/Content/Btns/BtnConfirm");
        Assert.True(Until(() => TipText() == "正在重新验证，请稍后"));
        mHost.Command("tap RCTipPanel/Content/Btns/BtnConfirm");
        // Two retry tips, then the give-up message, which ends the checking.
        Assert.True(Until(() => TipText() == "无法获取验证结果,请重新进行关注操作"));
        mServer.Followed = true;
        mHost.Command("tap RCTipPanel/Content/Btns/BtnConfirm");
        // Even with the server now followed, confirming the give-up tip starts no new check: no
        // tip and no gift within 1.5 seconds.
        Assert.False(Until(() => TipText() != null || pd.WeChatGift != 0, 1.5));

        // no server: no code, the refresh button instead, and the check cannot connect
        mServer.Dispose();
        // Nulled so Dispose does not stop the server again.
        mServer = null;
        mHost.Command("tap XCOfficialPanel/Content/BtnClose");
        GameStateManager.Instance.ChangeGS<GSMain>();
        Assert.True(Until(() => Showing("XCOfficialPanel/Content/BtnRefresh")));
        mHost.Command("focus off");
        mHost.Command("focus on");
        Assert.True(Until(() => TipText() == "无法连接网络，请检查网络..."));
        // With no server the Code node has no Image, and nothing was given.
        Assert.Null(mHost.FindUI("XCOfficialPanel/Content/Code").GetComponent<Image>());
        Assert.Equal(0, pd.WeChatGift);
        Assert.Equal(diamonds, pd.GetPropNum(20005));
    }
}
