using System;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AreaFGTests : GameTest
{
    static RCPlayerData Pd { get { return RCPlayerData.Instance; } }
    static T Page<T>() where T : UIBoxBase { return GameStateManager.Instance.pCurrentGS.GetUIPage<T>(); }
    static bool IsShown<T>() where T : UIBoxBase { T page = Page<T>(); return page != null && page.pIsShow; }
    void Tap(string path) { Assert.True(mHost.Tap(path), "no active " + path); }
    bool Active(string path) { return mHost.FindUI(path) != null; }
    string Text(string path) { return mHost.FindUI(path).GetComponent<Text>().text; }
    static bool Plays(string cat, string state) { return GameObject.Find("CJRoleManager/H_" + cat + "(Clone)/" + cat).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state); }

    // The player's way to the title: the first run (its swipe guide done or not), then the pause page's Quit.
    void Title(bool guideDone = true)
    {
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
    }
    [Fact]
    public void LeftAndRightSwitchTheCatWrappingAtTheEnds()
    {
        Menu();
        Pd.AddAll(2101, 1);
        mHost.Wait(0.5f);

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
        Tap("CommonBtn/BtnRight");
        Assert.Equal(3101, Pd.pInGameModelName);
        Tap("RCRolePanel/BtnClose");
        Assert.Equal(1101, Pd.pInGameModelName);
    }
    [Fact]
    public void MoodBubbleShowsOverTheCurrentCatAndAReachedAchievementPopsAsATitleTip()
    {
        Title();
        Pd.SetSLGBase(new SLGBase(1101, ESLGMood.Dirty, 0));
        Pd.SetRoleStatueDate(1101);
        Tap("RCStartPanel/BtnStart");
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
        Environment.SetEnvironmentVariable("RCAT_SDK_ExtraGiftCtl", "1");
        try
        {
            Pd.pExtraGift = 1;
            Pd.pExtraGiftTime = DateTime.Now.AddHours(-24).AddSeconds(3).ToString();
            Pd.Save();
            Title();
            Tap("RCStartPanel/BtnStart");
            mHost.Wait(3.4f);
            Tap("RCGiftPanel/Content/BtnClose");

            Assert.Equal(2, Pd.pExtraGift);
            Assert.True(IsShown<RCExtraGiftPanel>());
            Assert.False(Active("LeftTopBtns2/BtnExtraGift"));
            Tap("RCExtraGiftPanel/BtnClose");
            Assert.Matches("^限时:00：00：0[0-2]$", Text("BtnExtraGift/Text"));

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
            Assert.Equal(0, Time.timeScale);
            Transform runner = SEHCharacterManager.Instance.pPlayer.transform;
            float x = runner.position.x;

            mHost.Command("swipe right");
            Assert.False(IsShown<RCGuidePanel>());
            Assert.True(Pd.pIsFinishGuide);
            Assert.Equal(1, Time.timeScale);
            mHost.Wait(0.5f);
            Assert.True(runner.position.x > x);
            mHost.Wait(1.2f);
            Assert.True(IsShown<RCGiftPanel>());
            Tap("RCGiftPanel/Content/BtnClose");

            Tap("BtnPause");
            Tap("BtnQuit");
            mHost.Wait(3);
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
        Tap("FunBtns/BottomBtns/BtnStart");
        mHost.Wait(1.1f);

        Assert.False(IsShown<RCMainPanel>());
        Assert.Equal(level + 1, Pd.pCurSelectLevel);
        Assert.NotNull(GameObject.Find("RCMainScene/Effect/EUI_00_06"));
        Assert.Null(SEHCharacterManager.Instance.pPlayer);
        mHost.Wait(1);
        Assert.NotNull(SEHCharacterManager.Instance.pPlayer);
        Assert.NotNull(GameObject.Find("SEHGameBeginManage"));
        Assert.Null(GameObject.Find("CJRoleManager"));
        Assert.IsType<GSMain>(GameStateManager.Instance.pCurrentGS);
    }
}
