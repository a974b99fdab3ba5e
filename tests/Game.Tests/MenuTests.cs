/*
 * Drives the menu and its pages end to end through the host, tapping UI paths and asserting on
 * RCPlayerData, the shown pages and scene objects. Title and Menu replay the player's route from
 * the first run to the title or the menu, and later taps assume their waits have let the scenes
 * and panels come up. Player data is set through Pd to reach a state, while environment switches
 * and PurchaseManager.TestAnswersPaid are turned on for one test and reset in finally. Any error
 * or exception logged during a test fails it on Dispose.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    // No error or exception may show up in these tests.
    readonly List<string> mErrors = new List<string>();
    /// <summary>
    /// Subscribes in the constructor so anything logged while the test runs, including inside Title
    /// and Menu, is collected; xUnit builds a new instance for every test, so the list starts empty
    /// each time.
    /// </summary>
    public MenuTests() { Application.logMessageReceived += OnLog; }
    void OnLog(string text, string stack, LogType type) { if (type == LogType.Error || type == LogType.Exception) mErrors.Add(text); }
    /// <summary>
    /// Unsubscribes before base.Dispose so logs from the shared teardown are not counted, and
    /// asserts only after that teardown so a failed check does not skip it.
    /// </summary>
    public override void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        base.Dispose();
        Assert.Empty(mErrors);
    }

    static RCPlayerData Pd { get { return RCPlayerData.Instance; } }
    /// <summary>
    /// Pages are looked up on whatever game state GameStateManager holds at call time; IsShown
    /// treats a page not yet created as not shown.
    /// </summary>
    static T Page<T>() where T : UIBoxBase { return GameStateManager.Instance.pCurrentGS.GetUIPage<T>(); }
    static bool IsShown<T>() where T : UIBoxBase { T page = Page<T>(); return page != null && page.pIsShow; }
    /// <summary>
    /// Fails at this step with the path in the message when the host finds nothing active to tap,
    /// rather than letting a later assert fail for an unclear reason.
    /// </summary>
    void Tap(string path) { Assert.True(mHost.Tap(path), "no active " + path); }
    bool Active(string path) { return mHost.FindUI(path) != null; }
    string Text(string path) { return mHost.FindUI(path).GetComponent<Text>().text; }
    // A shop tab's shown items: name, count and price.
    string Items(string tab)
    {
        // Only active rows are listed; each reads as name, Num text and price text, e.g. "Item11
        // 20 2元", joined with ", ".
        var list = new List<string>();
        foreach (Transform t in mHost.FindUI("Mask/" + tab + "/Viewport/Content").transform)
            if (t.gameObject.activeSelf) list.Add(t.name + " " + t.Find("Num").GetComponent<Text>().text + " " + t.Find("BtnBuy/Price").GetComponent<Text>().text);
        return string.Join(", ", list);
    }
    /// <summary>
    /// GameObject.Find returns null for a missing path, so a cat whose house clone is not loaded
    /// makes this throw instead of returning false; only layer 0 of the Animator is read.
    /// </summary>
    static bool Plays(string cat, string state) { return GameObject.Find("CJRoleManager/H_" + cat + "(Clone)/" + cat).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state); }

    // The player's way to the title: the first run (its swipe guide done or not), then the pause page's Quit.
    void Title(bool guideDone = true)
    {
        // Three seconds let the first run begin; the right swipe answers the guide's swipe step,
        // and with guideDone false that step is left open, which later tests rely on to see the
        // guide again on the menu.
        mHost.Start();
        mHost.Wait(3);
        if (guideDone) mHost.Command("swipe right");
        Tap("BtnPause");
        Tap("BtnQuit");
        mHost.Wait(3);
    }

    // The title's Start: the camera zooms in, then the menu.
    void Menu(bool guideDone = true)
    {
        Title(guideDone);
        Tap("RCStartPanel/BtnStart");
        // 3.2 s covers the camera zoom: the first test shows the menu still hidden at 2 s and up
        // by 3 s.
        mHost.Wait(3.2f);
    }

    [Fact]
    public void TitleStartOpensTheMenuOnTheCurrentCat()
    {
        Title(false);
        Assert.True(IsShown<RCStartPanel>());
        Assert.False(IsShown<RCMainPanel>());

        Tap("RCStartPanel/BtnStart");
        mHost.Wait(2);
        Assert.False(IsShown<RCMainPanel>());
        mHost.Wait(1);

        Assert.True(IsShown<RCMainPanel>());
        Assert.False(IsShown<RCStartPanel>());
        Assert.Equal(4, Page<RCMainPanel>().pRoleManager.pModelList.Count);
        Assert.Equal(1101, Pd.pInGameModelName);
        Assert.NotEqual(ESLGMood.Normal, Pd.GetSLGBase(1101).pMood); // a new cat's undated mood is renewed
    }

    [Fact]
    public void LeftAndRightSwitchTheCatWrappingAtTheEnds()
    {
        Menu();
        // Gives the player cat 2101 so the role page can move onto it; the wraps below show the
        // order 1101, 2101, 3101, 4101.
        Pd.AddAll(2101, 1);
        mHost.Wait(0.5f);

        // Left from the first cat wraps to the last, 4101, and opens the role page over the menu;
        // 4101 shows Lock and 1101 does not.
        Tap("CommonBtn/BtnLeft");
        Assert.True(IsShown<RCRolePanel>());
        Assert.False(IsShown<RCMainPanel>());
        Assert.Equal(4101, Pd.pInGameModelName);
        Assert.True(Active("RCRolePanel/Lock"));
        Tap("RCRolePanel/BtnRight");
        Assert.Equal(1101, Pd.pInGameModelName);
        Assert.False(Active("RCRolePanel/Lock"));
        Tap("RCRolePanel/BtnRight");
        Assert.Equal(2101, Pd.pInGameModelName);

        Tap("RCRolePanel/BtnClose");
        Assert.True(IsShown<RCMainPanel>());
        Assert.Equal(2101, Pd.pInGameModelName);
        mHost.Wait(0.5f);
        // From the menu, Right moves from the current 2101 to 3101; closing there does not keep
        // 3101, and the current cat returns to 1101, whereas closing on 2101 kept it.
        Tap("CommonBtn/BtnRight");
        Assert.Equal(3101, Pd.pInGameModelName);
        Tap("RCRolePanel/BtnClose");
        Assert.Equal(1101, Pd.pInGameModelName);
    }

    [Fact]
    public void MoodBubbleShowsOverTheCurrentCatAndAReachedAchievementPopsAsATitleTip()
    {
        Title();
        // Dating the status keeps this Dirty mood through the start, where an undated mood is
        // renewed.
        Pd.SetSLGBase(new SLGBase(1101, ESLGMood.Dirty, 0));
        Pd.SetRoleStatueDate(1101);
        Tap("RCStartPanel/BtnStart");
        // After the menu is up, the bubble, the Dirty1 animation, the SLG button's Tag and title
        // tip 0 are read; the bubble is gone 3 s later.
        mHost.Wait(3.4f);

        Assert.Equal("好脏呀，\n我要洗澡！", Text("UIMainMood/Text"));
        Assert.True(Plays("1101", "Dirty1"));
        Assert.True(Active("BtnSLG/Tag"));
        Assert.Equal("成就初级新手上路达成", Text("UITitleTipInfo/TitleTip0/Text"));
        mHost.Wait(3);
        Assert.False(Active("UIMainMood/Text"));
    }

    [Fact]
    public void ExtraGiftUnlocksOnTheMenuAndEndsAfter24Hours()
    {
        // The SDK switch turns the extra gift on for this test only; finally clears it so other
        // tests run with it unset.
        Environment.SetEnvironmentVariable("RCAT_SDK_ExtraGiftCtl", "1");
        try
        {
            Pd.pExtraGift = 1;
            // Dates the gift 24 h minus 3 s before now, so its 24 h window ends about 3 s of real
            // time into the test; saving lets the start read it.
            Pd.pExtraGiftTime = DateTime.Now.AddHours(-24).AddSeconds(3).ToString();
            Pd.Save();
            Title();
            Tap("RCStartPanel/BtnStart");
            mHost.Wait(3.4f);
            Tap("RCGiftPanel/Content/BtnClose");

            // Reaching the menu moves pExtraGift from 1 to 2 and opens the extra gift page, with
            // its side button hidden while the page is up.
            Assert.Equal(2, Pd.pExtraGift);
            Assert.True(IsShown<RCExtraGiftPanel>());
            Assert.False(Active("LeftTopBtns2/BtnExtraGift"));
            Tap("RCExtraGiftPanel/BtnClose");
            // The countdown uses the wall clock, not game time: with 3 s left at setup and some
            // real time spent since, it reads 0 to 2 s.
            Assert.Matches("^限时:00：00：0[0-2]$", Text("BtnExtraGift/Text"));

            // Sleeping moves the real clock past the end; one frame lets the menu see it, setting
            // pExtraGift to 3 and hiding the timer.
            Thread.Sleep(3000);
            mHost.Frame();
            Assert.Equal(3, Pd.pExtraGift);
            Assert.False(Active("BtnExtraGift/Text"));
        }
        finally { Environment.SetEnvironmentVariable("RCAT_SDK_ExtraGiftCtl", null); }
    }

    [Fact]
    public void FirstGameGuideAsksTheRightSwipeGivesItsGiftAndDoesNotReturn()
    {
        Environment.SetEnvironmentVariable("RCAT_SDK_DropE_Function", "1");
        try
        {
            mHost.Start();
            mHost.Wait(3);
            Assert.True(Active("RCGuidePanel/Section/Right"));
            // The swipe step pauses the run with timeScale 0 and holds the runner's x, so a wrong
            // swipe can be checked against it.
            Assert.Equal(0, Time.timeScale);
            Transform runner = SEHCharacterManager.Instance.pPlayer.transform;
            float x = runner.position.x;

            mHost.Command("swipe left"); // a wrong swipe is not taken
            mHost.Wait(0.5f);
            Assert.True(Active("RCGuidePanel/Section/Right"));
            Assert.Equal(x, runner.position.x);
            mHost.Command("swipe right");
            Assert.False(IsShown<RCGuidePanel>());
            Assert.True(Pd.pIsFinishGuide);
            Assert.Equal(1, Time.timeScale);
            mHost.Wait(1);
            // One unpaused second moves the runner 4 units along x, compared to two decimals; 1.2
            // s more brings the gift panel.
            Assert.Equal(x + 4, runner.position.x, 2);
            mHost.Wait(1.2f);
            Assert.True(IsShown<RCGiftPanel>());
            Tap("RCGiftPanel/Content/BtnClose");

            Tap("BtnPause");
            Tap("BtnQuit");
            mHost.Wait(3);
            // After quitting and starting again, the menu opens with no guide, and achievement 0
            // has counted the first run as 1.
            Tap("RCStartPanel/BtnStart");
            mHost.Wait(3.2f);
            Assert.True(IsShown<RCMainPanel>());
            Assert.False(IsShown<RCGuidePanel>());
            Assert.Equal(1, Pd.GetAchieveBase(0).pAchieveProcess);
        }
        finally { Environment.SetEnvironmentVariable("RCAT_SDK_DropE_Function", null); }
    }

    [Fact]
    public void EachMenuButtonOpensItsPageAndThePageReturnsToTheMenu()
    {
        Menu(false);
        // Each row is the button, the check for the page it opens and the path that closes it;
        // BtnSLG and BtnMiddle both lead to SLGPanel.
        var pages = new (string button, Func<bool> shown, string close)[]
        {
            ("BtnSLG", IsShown<SLGPanel>, "SLGUIInfo/BtnBack"),
            ("BtnMiddle", IsShown<SLGPanel>, "SLGUIInfo/BtnBack"),
            ("BtnUpgrade", IsShown<UpgradePanel>, "UpgradePanel/BtnClose"),
            ("BtnMission", IsShown<RCTipPanel>, "RCTipPanel/Content/Btns/BtnConfirm"),
            ("BtnRole", IsShown<RCRolePanel>, "RCRolePanel/BtnClose"),
            ("BtnHouse", IsShown<RCHousePanel>, "RCHousePanel/BtnClose"),
            ("BtnSetting", IsShown<RCSettingPanel>, "RCSettingPanel/BtnClose"),
            ("BtnShop", IsShown<RCShopPanel>, "RCShopPanel/Content/BtnClose"),
            ("BtnAchievement", IsShown<RCAchiPanel>, "RCAchiPanel/BtnClose"),
        };
        // Each page must close back to the menu before the next row, since every row taps a menu
        // button.
        foreach (var p in pages)
        {
            Tap(p.button);
            Assert.True(p.shown(), p.button);
            Tap(p.close);
            Assert.False(p.shown(), p.button);
            Assert.True(IsShown<RCMainPanel>(), p.button);
        }
        Tap("BtnSetting");
        Tap("RCSettingPanel/BtnAbout");
        Assert.True(IsShown<RCAboutPanel>());
        Assert.False(Active("BtnActivity"));
        Assert.False(Active("BtnComplaint"));
    }

    [Fact]
    public void StartOnTheMenuBeginsARunWithoutLoading()
    {
        Menu(false);
        int level = Pd.pCurSelectLevel;
        // The menu's own Start runs the next level straight away, with no loading state in
        // between.
        Tap("FunBtns/BottomBtns/BtnStart");
        mHost.Wait(1.1f);

        Assert.False(IsShown<RCMainPanel>());
        Assert.Equal(level + 1, Pd.pCurSelectLevel);
        Assert.NotNull(GameObject.Find("RCMainScene/Effect/EUI_00_06"));
        Assert.Null(SEHCharacterManager.Instance.pPlayer);
        // Within the next second the player appears, the begin manager exists, CJRoleManager is
        // gone and the state is still GSMain.
        mHost.Wait(1);
        Assert.NotNull(SEHCharacterManager.Instance.pPlayer);
        Assert.NotNull(GameObject.Find("SEHGameBeginManage"));
        Assert.Null(GameObject.Find("CJRoleManager"));
        Assert.IsType<GSMain>(GameStateManager.Instance.pCurrentGS);
    }

    [Fact]
    public void ShopTabsListTheirItemsWithPricesAndThePlayersMoney()
    {
        Menu(false);
        // 20004 is the count shown under Money/Dou and 20005 the one under Money/Diamond, as the
        // next two asserts show.
        Pd.AddAll(20004, 1234);
        Pd.AddAll(20005, 56);
        Tap("BtnShop");

        Assert.Equal("56", Text("Money/Diamond/Text"));
        Assert.Equal("1234", Text("Money/Dou/Text"));
        Assert.Equal("Item11 20 2元, Item12 60 6元, Item13 120 10元, Item14 300 20元, Item15 680 30元", Items("Diamond"));
        Assert.True(Active("DiamondBtn/1"));
        // Switching tabs hides the previous tab's list and its highlighted button and shows the
        // new one's.
        Tap("Top/GoldBtn");
        Assert.False(Active("Mask/Diamond"));
        Assert.False(Active("DiamondBtn/1"));
        Assert.True(Active("GoldBtn/1"));
        Assert.Equal("Item21 2000 2元, Item22 6000 6元, Item23 12000 10元, Item24 30000 20元, Item25 68000 30元", Items("Gold"));
        Tap("Top/RoleBtn");
        Assert.Equal("Item31 1 6元, Item32 1 10元, Item33 1 15元", Items("Role"));
        Tap("Top/GiftBtn");
        Assert.Equal("Item41 10000 15元", Items("Gift"));
    }

    [Fact]
    public void BuyingGivesNothingUnpaidAndTheItemsWhenPaid()
    {
        Menu(false);
        Tap("BtnShop");
        // Unless PurchaseManager answers paid, a buy grants nothing and opens no reward page.
        Tap("Item12/BtnBuy");
        Assert.Equal(0, Pd.GetPropNum(20005));
        Assert.False(IsShown<RCGetPanel>());

        // TestAnswersPaid is static, so finally resets it to keep later tests unpaid.
        PurchaseManager.TestAnswersPaid = true;
        try
        {
            Tap("Item12/BtnBuy");
            Assert.Equal(60, Pd.GetPropNum(20005));
            Assert.Equal("60", Text("Money/Diamond/Text"));
            Assert.True(IsShown<RCGetPanel>());
            Tap("RCGetPanel/Content/BtnSure");

            Tap("Top/RoleBtn");
            // Buying Item31 unlocks cat 2101, makes it current and shows the new-cat page; the row
            // then shows Had in place of its buy button.
            Tap("Item31/BtnBuy");
            Assert.True(Pd.GetRoleUnlock(2101));
            Assert.Equal(2101, Pd.pInGameModelName);
            Assert.True(IsShown<RCGetRolePanel>());
            Assert.True(Active("Item31/Had"));
            Assert.False(Active("Item31/BtnBuy"));
        }
        finally { PurchaseManager.TestAnswersPaid = false; }
    }

    [Fact]
    public void SignInGivesTodaysRewardOnceAndTheNextOnANewDay()
    {
        Menu(false);
        // The Tag marks an unclaimed day; the page cannot be closed until today's reward is taken.
        Assert.True(Active("BtnSign/Tag"));
        Tap("LeftTopBtns/BtnSign");
        Assert.False(Active("RCSignPanel/BtnClose"));
        Tap("RCSignPanel/BtnSign");
        mHost.Wait(0.5f);
        // Day 1 pays 500 of 20004 and counts one sign-in; closing the reward closes the sign page
        // and clears the Tag.
        Assert.Equal(500, Pd.GetPropNum(20004));
        Assert.Equal(1, Pd.pSignCount);
        Assert.True(Active("Day1/Had"));
        Tap("RCGetPanel/Content/BtnSure");
        Assert.False(IsShown<RCSignPanel>());
        Assert.False(Active("BtnSign/Tag"));

        Tap("LeftTopBtns/BtnSign");
        Assert.False(Active("RCSignPanel/BtnSign"));
        Tap("RCSignPanel/BtnClose");
        Assert.Equal(500, Pd.GetPropNum(20004));
        Assert.Equal(1, Pd.pSignCount);

        // Backdating the last sign-in by a day opens day 2, which pays 10 of 20005.
        Pd.pPreSignDate = DateTime.Now.AddDays(-1).ToString();
        Tap("LeftTopBtns/BtnSign");
        Tap("RCSignPanel/BtnSign");
        mHost.Wait(0.5f);
        Assert.Equal(10, Pd.GetPropNum(20005));
        Assert.Equal(2, Pd.pSignCount);
        Assert.True(Active("Day2/Had"));
    }

    [Fact]
    public void AchievementsListRanksOpenDetailsAndPayAReachedRankOnce()
    {
        // Achievement 4 is preset to 2 and the last login dated a day back, then saved, so this
        // start counts as a login on a new day.
        AchieveBase login = Pd.GetAchieveBase(4);
        login.pAchieveProcess = 2;
        Pd.SetAchieveBase(login);
        Pd.pLoginDate = DateTime.Now.AddDays(-1).ToString();
        Pd.Save();
        Menu();
        Tap("RCGiftPanel/Content/BtnClose");

        Tap("BtnAchievement");
        Assert.True(Active("Achieve/Scroll/Common/Content/Achieve12"));
        Assert.True(Active("Achieve0/Tag"));
        Assert.False(Active("Achieve1/Tag"));
        // Two rank icons play in turn: the first name is up at 1 s, the second by 3.5 s, and the
        // icon is gone 1.5 s later.
        mHost.Wait(1);
        Assert.Equal("初级忠实玩家", Text("UIUpIconInfo/BG/Icon/Name"));
        mHost.Wait(2.5f);
        Assert.Equal("初级新手上路", Text("UIUpIconInfo/BG/Icon/Name"));
        mHost.Wait(1.5f);
        Assert.False(Active("UIUpIconInfo"));

        Tap("Achieve0/BtnClick");
        Assert.True(Active("UIAchiInfo"));
        // Task 0 of achievement 0 is done (1/1); its reward, 10 of 20005, is paid once, then the
        // row shows HadImg and GetStatue(0) is set.
        Assert.Equal("1/1", Text("Item0/Slider/Text"));
        Tap("Item0/BtnGet");
        Assert.Equal(10, Pd.GetPropNum(20005));
        Tap("RCGetPanel/Content/BtnSure");
        Assert.True(Active("Item0/HadImg"));
        Assert.False(Active("Item0/BtnGet"));
        Assert.True(Pd.GetAchieveBase(0).GetStatue(0));
        Tap("UIAchiInfo/BtnClose");
        Assert.False(Active("Achieve0/Tag"));

        // Each detail counts its own done tasks, whichever was opened before it.
        foreach (var (achi, done) in new[] { ("Achieve4", " 2 / 6"), ("Achieve5", " 0 / 6"), ("Achieve4", " 2 / 6") })
        {
            Tap(achi + "/BtnClick");
            Assert.Equal(done, Text("UIAchiInfo/Process/Text"));
            Tap("UIAchiInfo/BtnClose");
        }
    }

    [Fact]
    public void HousePartIsBoughtShownOnTheHouseAndKeptAfterARestart()
    {
        // The Struct node of cat 1101's house clone, which holds the placed structure part.
        const string Struct = "CJRoleManager/H_1101(Clone)/Struct/";
        Menu(false);
        Tap("BtnHouse");
        Assert.True(IsShown<RCHousePanel>());
        Assert.Equal(0, GameObject.Find(Struct).transform.childCount);
        // Without coins, buying item2 opens the mini shop with its message and leaves the part
        // locked.
        Tap("ScrollStruct/Content/item2/BtnBuy");
        Assert.True(IsShown<RCMiniShopPanel>());
        Assert.Equal("猫币不足", Text("RCMiniShopPanel/Text"));
        Assert.False(Pd.GetRoleHouseShopUnLock(1101, 2));
        Tap("RCMiniShopPanel/BtnClose");

        // With 2500 of 20004 the buy goes through and leaves 500, so item2 costs 2000.
        Pd.AddAll(20004, 2500);
        Tap("ScrollStruct/Content/item2/BtnBuy");
        Assert.Equal(500, Pd.GetPropNum(20004));
        Assert.False(IsShown<RCMiniShopPanel>());
        Tap("ScrollStruct/Content/item2/BtnSelect");
        Assert.NotNull(GameObject.Find(Struct + "H_1101_Struct2(Clone)"));
        Tap("RCHousePanel/BtnClose");
        Assert.True(IsShown<RCMainPanel>());

        // Reloading player data from storage and changing to a new GSMain replays a restart: the
        // part must be placed again, still selectable, with 500 kept.
        RCPlayerData.Load();
        GameStateManager.Instance.ChangeGS<GSMain>();
        mHost.Wait(3);
        Tap("RCStartPanel/BtnStart");
        mHost.Wait(3.2f);
        Assert.NotNull(GameObject.Find(Struct + "H_1101_Struct2(Clone)"));
        Tap("BtnHouse");
        Assert.True(Active("item2/BtnSelect"));
        Assert.Equal(500, Pd.GetPropNum(20004));
    }

    [Fact]
    public void PetCareSpendsFiveDiamondsAnActionAndTheRightCareMendsTheMood()
    {
        Title(false);
        // 10 of 20005 pays for two cares at 5 each; the third finds none left.
        Pd.AddAll(20005, 10);
        Pd.SetSLGBase(new SLGBase(1101, ESLGMood.Hungry, 0));
        Pd.SetRoleStatueDate(1101);
        Tap("RCStartPanel/BtnStart");
        mHost.Wait(3.2f);
        Tap("BtnSLG");
        // The teach panel opens on first entry, is gone within 1.1 s of closing, and BtnTeach
        // brings it back.
        Assert.True(Active("SLGTeach/Content"));
        Tap("SLGTeach/Content/BtnClose");
        mHost.Wait(1.1f);
        Assert.False(Active("SLGTeach"));
        Tap("SLGPanel/BtnTeach");
        Assert.True(Active("SLGTeach/Content"));
        Assert.True(Active("BtnFeed/Effect/Shake"));

        // Feeding spends 5; after 8 s the matching care has mended Hungry to Normal and the top
        // text updates.
        Tap("BtnFeed");
        Assert.Equal(5, Pd.GetPropNum(20005));
        mHost.Wait(8);
        Assert.Equal(ESLGMood.Normal, Pd.GetSLGBase(1101).pMood);
        Assert.Equal("小橘：心情不错，陪我玩一会儿吧。", Text("SLGUIInfo/TopBG/Text"));
        // Showering spends the last 5; Play then opens the mini shop and leaves money and mood as
        // they were.
        Tap("BtnShower");
        Assert.Equal(0, Pd.GetPropNum(20005));
        mHost.Wait(6);
        Tap("BtnPlay");
        Assert.True(IsShown<RCMiniShopPanel>());
        Assert.Equal("钻石不足", Text("RCMiniShopPanel/Text"));
        Assert.Equal(0, Pd.GetPropNum(20005));
        Assert.Equal(ESLGMood.Normal, Pd.GetSLGBase(1101).pMood);
    }

    // The pet care page's cat, its effects and prop nodes live under the render root that SLGBG(Clone) sits in.
    static Transform PetRoot() { return GameObject.Find("SLGBG(Clone)").transform.parent; }

    [Fact]
    public void PetCareEnteredAgainOrOnAnotherCatKeepsOneSetOfEffectsAndPropsAndPlaysItsCare()
    {
        Title();
        Pd.AddAll(2101, 1);
        Pd.AddAll(20005, 10);
        Pd.SetSLGBase(new SLGBase(2101, ESLGMood.Dirty, 0));
        Pd.SetRoleStatueDate(2101);
        Tap("RCStartPanel/BtnStart");
        mHost.Wait(3.2f);
        Tap("BtnSLG");
        Transform root = PetRoot();
        // Counts the effects on the first entry; leaving and entering again must not add a second
        // set.
        int effects = root.Find("Effect").childCount;
        Tap("SLGUIInfo/BtnBack");
        Tap("BtnSLG");
        Assert.Equal(effects, root.Find("Effect").childCount);

        Tap("SLGUIInfo/BtnBack");
        mHost.Wait(0.5f);
        // Switching to 2101 through the role page and entering pet care again must still leave one
        // SLGProp node under the root.
        Tap("CommonBtn/BtnRight");
        Tap("RCRolePanel/BtnClose");
        Tap("BtnSLG");
        int nodes = 0;
        foreach (Transform t in root) if (t.name == "SLGProp") nodes++;
        Assert.Equal(1, nodes);
        // The Dirty cat idles in Dirty1; a shower switches it to Shower and puts one tub under
        // SLGBath.
        Animator cat = root.Find("Idle/2101/2101").GetComponent<Animator>();
        Assert.True(cat.GetCurrentAnimatorStateInfo(0).IsName("Dirty1"));
        Tap("BtnShower");
        Assert.True(cat.GetCurrentAnimatorStateInfo(0).IsName("Shower"));
        Assert.Equal(1, root.Find("SLGProp/SLGBath").childCount);

        // Another animation before the tub's 5.5 s are up, called as SLGPanel calls it.
        GameObject.Find("SLGRoleManager").GetComponent<SLGRoleManager>().PlayerAnimTransition();
        // Six seconds passes the tub's 5.5 s, and the tub is removed even after the early switch.
        mHost.Wait(6);
        Assert.Equal(0, root.Find("SLGProp/SLGBath").childCount);
    }

    [Fact]
    public void PetCareOfACatWhoseEffectsLackItsMoodsEffectStillPlaysTheMood()
    {
        // dataMap is static, so the row is edited in place and its list restored in finally;
        // FindAll builds a new list, leaving the original entries in effects.
        RCSLGEffectData row = ConfigDataT<RCSLGEffectData>.dataMap[1101];
        List<string> effects = row.effect;
        row.effect = effects.FindAll(e => !e.EndsWith("_Hunger1"));
        try
        {
            Menu();
            Pd.SetSLGBase(new SLGBase(1101, ESLGMood.Hungry, 0));
            Tap("BtnSLG");
            // Seven seconds on, the page is still up and the cat at Idle/1101_1/1101 plays Hunger1
            // without its effect.
            mHost.Wait(7);
            Assert.True(IsShown<SLGPanel>());
            Assert.True(PetRoot().Find("Idle/1101_1/1101").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Hunger1"));
        }
        finally { row.effect = effects; }
    }

    // Nothing in the menu opens the scene-unlock page (RCUILogic only preloads it): opened here as a caller would, with
    // SetAction when a scene can be unlocked.
    [Fact]
    public void SceneUnlockPageShowsProgressAndGivesItsRewardOnce()
    {
        Menu(false);
        RCTaskPanel page = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCTaskPanel>();
        page.Show();
        // With no games played the task reads 0/5 and the reward is 3; five seconds pass and
        // closing pays nothing.
        Assert.Equal("<color=yellow>累积进行5次游戏(</color><color=red>0/5</color><color=yellow>)</color>", Text("Detail/Task"));
        Assert.Equal("3", Text("AwardContent/Award0/Num"));
        mHost.Wait(5);
        Tap("RCTaskPanel/Content/BtnClose");
        Assert.Equal(0, Pd.GetPropNum(20005));

        // Five games meet the task, so CanUnlockScene(1) holds; SetAction's callback runs when the
        // page is closed, as closed shows.
        Pd.pGameCount = 5;
        bool closed = false;
        Assert.True(Pd.CanUnlockScene(1));
        page.SetAction(flag => closed = true);
        page.Show();
        Assert.Equal("<color=yellow>累积进行5次游戏(</color><color=red>5/5</color><color=yellow>)</color>", Text("Detail/Task"));
        // Within 4.5 s the page unlocks scene 1, pays 3 of 20005 and moves on to the next task at
        // 0/10; three more seconds pay nothing more.
        mHost.Wait(4.5f);
        Assert.True(Pd.GetUnlockScene(1));
        Assert.Equal(3, Pd.GetPropNum(20005));
        Assert.Equal("<color=yellow>完成10个任务(</color><color=red>0/10</color><color=yellow>)</color>", Text("Detail/Task"));
        Tap("RCGetPanel/Content/BtnSure");
        mHost.Wait(3);
        Assert.Equal(3, Pd.GetPropNum(20005));
        Tap("RCTaskPanel/Content/BtnClose");
        Assert.True(closed);
        Assert.False(Pd.CanUnlockScene(1));
    }

    // Edge cases of the pages' rules: the guide, the current cat, sign-in days, the achievement grid, moods.

    [Fact]
    public void GuideStepOnTheMenuWhenTheFirstRunEndsWithoutItsSwipeGivesItsGiftOnce()
    {
        Environment.SetEnvironmentVariable("RCAT_SDK_DropC_Function", "1");
        try
        {
            // Menu(false) leaves the first run's swipe undone, so the menu shows the guide's Main
            // step and, half a second on, its first gift.
            Menu(false);
            Assert.True(Active("RCGuidePanel/Section/Main"));
            Assert.True(RCGuideManager.Instance.pIsInSlideGuide);
            Assert.Equal(EGuideType.Main, RCGuideManager.Instance.pCurGuideType);
            mHost.Wait(0.5f);
            Assert.True(IsShown<RCGiftPanel>());
            Assert.True(Pd.pIsFirstGuideGift);
            Tap("RCGiftPanel/Content/BtnClose");

            // A trip to the role page and back must not give that gift again, and the guide stays
            // unfinished.
            Tap("BtnRole");
            Tap("RCRolePanel/BtnClose");
            mHost.Wait(0.5f);
            Assert.False(IsShown<RCGiftPanel>());
            Assert.False(Pd.pIsFinishGuide);
        }
        finally { Environment.SetEnvironmentVariable("RCAT_SDK_DropC_Function", null); }
    }

    [Fact]
    public void ClosingTheStartsGiftOfferLeavesTheGuidesSwipeStepPaused()
    {
        Menu(false);
        Tap("BottomBtns/BtnStart");
        // Runs frames until the swipe step shows, at most 450 frames, 15 s at the 30 frames a
        // second HostTests measures.
        for (int i = 0; i < 15 * 30 && !Active("RCGuidePanel/Section/Right"); i++) mHost.Frame();
        Assert.True(IsShown<RCGiftPanel>());

        // Closing the offer must leave the run paused until the swipe, which alone restores
        // timeScale 1.
        Tap("RCGiftPanel/Content/BtnClose");

        Assert.Equal(0, Time.timeScale);
        mHost.Command("swipe right");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TheMenuActsOnTheCurrentCatsHouseAndModel()
    {
        Title();
        Pd.AddAll(2101, 1);
        // The current cat is set directly to 2101 before Start, so the menu must act on it and not
        // on 1101.
        Pd.pInGameModelName = 2101;
        Pd.SetSLGBase(new SLGBase(2101, ESLGMood.Dirty, 0));
        Pd.SetRoleStatueDate(2101);
        Pd.AddAll(20004, 2000);
        Tap("RCStartPanel/BtnStart");
        mHost.Wait(3.2f);
        Assert.True(Plays("2101", "Dirty1"));
        Assert.False(Plays("1101", "Dirty1"));

        Tap("BtnHouse");
        Tap("House/BtnRoof");
        Tap("ScrollRoof/Content/item5/BtnBuy");
        // House unlocks are per cat: roof item5 is unlocked for 2101 only, its clone goes under
        // 2101's house, and 1101's roof stays empty.
        Assert.True(Pd.GetRoleHouseShopUnLock(2101, 5));
        Assert.False(Pd.GetRoleHouseShopUnLock(1101, 5));
        Tap("ScrollRoof/Content/item5/BtnSelect");
        Assert.NotNull(GameObject.Find("CJRoleManager/H_2101(Clone)/Roof/H_2101_Roof2(Clone)"));
        Assert.Equal(0, GameObject.Find("CJRoleManager/H_1101(Clone)/Roof").transform.childCount);
    }

    [Fact]
    public void SignInRollsOverOnANewDayOrYearAndStartsAgainAfterTheSeventhDay()
    {
        Menu(false);
        // Six days signed and the last one yesterday: the seventh gives cat 2101 through the
        // new-cat page, whose button also closes the sign page.
        Pd.pSignCount = 6;
        Pd.pPreSignDate = DateTime.Now.AddDays(-1).ToString();
        Tap("LeftTopBtns/BtnSign");
        Tap("RCSignPanel/BtnSign");
        mHost.Wait(0.5f);
        Assert.Equal(7, Pd.pSignCount);
        Assert.True(Pd.GetRoleUnlock(2101));
        Assert.True(IsShown<RCGetRolePanel>());
        Tap("RCGetRolePanel/Content/BtnSure");
        Assert.False(IsShown<RCSignPanel>());

        // A last sign-in dated a year back plus a day, whose day of year is tomorrow's, must still
        // count as before today; after the seventh day the page resets the count to 0 and day 1
        // pays 500 again.
        Pd.pPreSignDate = DateTime.Now.AddYears(-1).AddDays(1).ToString();
        Tap("LeftTopBtns/BtnSign");
        Assert.Equal(0, Pd.pSignCount);
        Assert.False(Active("Day7/Had"));
        Tap("RCSignPanel/BtnSign");
        mHost.Wait(0.5f);
        Assert.Equal(1, Pd.pSignCount);
        Assert.Equal(500, Pd.GetPropNum(20004));
    }

    [Fact]
    public void AchievementGridHasARowBackgroundForEachPairOfAchievements()
    {
        Menu(false);
        Tap("BtnAchievement");
        int rows = 0;
        // Counts active row backgrounds: 13 achievements in pairs need 7 rows, 13 / 2 rounded up.
        foreach (Transform t in mHost.FindUI("Achieve/Scroll/Common/BGContent").transform) if (t.gameObject.activeSelf) rows++;
        Assert.Equal(13, ConfigDataT<RCAchieveData>.dataMap.Count);
        Assert.Equal(7, rows);
    }

    [Fact]
    public void MoodRulesTheMatchingCareMendsABadMoodAndThreeCaresWhileNormalGiveHappy()
    {
        var moods = new HashSet<ESLGMood>();
        // Forty seeded re-rolls of a Hungry cat give four distinct moods and never Hungry.
        for (int seed = 0; seed < 40; seed++)
        {
            UnityEngine.Random.InitState(seed);
            SLGBase b = new SLGBase(1101, ESLGMood.Hungry, 0);
            b.RefreshMood();
            moods.Add(b.pMood);
        }
        Assert.Equal(4, moods.Count);
        Assert.DoesNotContain(ESLGMood.Hungry, moods);

        Title(false);
        Pd.AddAll(20005, 30);
        Pd.SetSLGBase(new SLGBase(1101, ESLGMood.Dirty, 0));
        Pd.SetRoleStatueDate(1101);
        Tap("RCStartPanel/BtnStart");
        mHost.Wait(3.2f);
        Tap("BtnSLG");
        // Each row is the care and the mood after it: Feed leaves Dirty as it is, Shower mends it
        // to Normal, and the third care while Normal (Feed, Play, Shower) makes it Happy.
        var steps = new (string button, ESLGMood mood)[]
        {
            ("BtnFeed", ESLGMood.Dirty), ("BtnShower", ESLGMood.Normal), ("BtnFeed", ESLGMood.Normal),
            ("BtnPlay", ESLGMood.Normal), ("BtnShower", ESLGMood.Happy), ("BtnPlay", ESLGMood.Happy),
        };
        int diamonds = 30;
        foreach (var step in steps)
        {
            Tap(step.button);
            // A second Play during the care changes nothing: 5 is spent per step, the 30 covering
            // all six.
            Tap("BtnPlay");
            diamonds -= 5;
            Assert.Equal(diamonds, Pd.GetPropNum(20005));
            mHost.Wait(8);
            Assert.Equal(step.mood, Pd.GetSLGBase(1101).pMood);
        }
    }
}
