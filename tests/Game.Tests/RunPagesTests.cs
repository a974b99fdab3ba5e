/*
 * Tests the pages a run goes through (the HUD, pause, quitting to the title, the revive page, the
 * results page and the road award bonus) by driving the game through the `mHost` of `GameTest`
 * with taps, frames and waits. The constructor hooks `OnLog` so that every error is gathered and
 * every test can end by asserting there were none, and `Dispose` unhooks it. The helpers build on
 * one another: `StartRun` starts a run that is already underway, `Crash` drops a car ahead and
 * steps until the runner dies, and `DieAndWaitForRevivePage` adds the revive page's delay. `Saved`
 * reads the saved file from disk, so the tests check what was written and not only what is in
 * memory.
 */
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunPagesTests : GameTest
{
    /// <summary>
    /// Given to `Random.InitState` in the theory's second case, where the hit loop stops once the
    /// HUD shows a diamond award without also waiting for a coin award.
    /// </summary>
    const int SeedForDiamondsOnly = 3;
    /// <summary>
    /// `mErrors` gets the text of each error or exception log. `mSdk` gets the log lines that carry
    /// the prefix tested in `OnLog`, with the prefix removed, so a test can look for an exact entry
    /// such as "FailLevel 4".
    /// </summary>
    readonly List<string> mErrors = new List<string>(), mSdk = new List<string>();

    public RunPagesTests()
    {
        Application.logMessageReceived += OnLog;
        // Seeding with 1 makes the level the run builds, and so its distances and pickups, the
        // same on every run. The theory reseeds before it calls `StartRun`.
        Random.InitState(1);
    }
    public override void Dispose()
    {
        // The log event is static, so the handler is removed before the base cleanup, or later
        // tests' logs would still reach this instance's lists.
        Application.logMessageReceived -= OnLog;
        base.Dispose();
    }
    void OnLog(string text, string stack, LogType type)
    {
        if (type == LogType.Error || type == LogType.Exception) mErrors.Add(text);
        // `Substring(14)` removes exactly the 14 characters of the prefix checked just before it.
        if (text.StartsWith("SDK stand-in: ")) mSdk.Add(text.Substring(14));
    }

    static RCPlayerData Pd { get { return RCPlayerData.Instance; } }
    static SEHCharacterLogic Runner { get { return SEHCharacterManager.Instance.pPlayer.pCharacterLogic; } }
    static float Z { get { return SEHCharacterManager.Instance.pPlayer.transform.position.z; } }
    /// <summary>
    /// Returns null when the current game state has no page of that type, and `Shown` guards
    /// against that.
    /// </summary>
    static T Page<T>() where T : UIBoxBase { return GameStateManager.Instance.pCurrentGS.GetUIPage<T>(); }
    static bool Shown<T>() where T : UIBoxBase { return Page<T>() != null && Page<T>().pIsShow; }
    string Text(string path) { return mHost.FindUI(path).GetComponent<Text>().text; }
    void Tap(string path) { Assert.True(mHost.Tap(path), "no " + path); }
    /// <summary>
    /// Reads `RCPlayerData.json` from `persistentDataPath`, takes `field` and then `key` inside it
    /// if one is given (for example `mPropDic` then "20004"), and parses its text as an int. It
    /// throws if the file is missing or the value is not an integer.
    /// </summary>
    static int Saved(string field, string key = null)
    {
        JsonData value = JsonMapper.ToObject(File.ReadAllText(Path.Combine(Application.persistentDataPath, "RCPlayerData.json")))[field];
        return int.Parse((key == null ? value : value[key]).ToString());
    }

    // A prop put on the road ahead of the runner by the section's own spawn code (as ItemParabolaCoin adds its coins).
    static void PutAhead(string path, float dz)
    {
        // The prop takes the file name of `path` as its name and loads from the Prop prefab
        // folder. It is placed at x 0, the middle lane, `dz` units past the runner's current z.
        SceneSectionManager.Instance.AddProp(Path.GetFileName(path), "Prefabs/GameScene/Prop/" + path, new Vector3(0, 0, Z + dz));
    }

    // A car ahead: the front trigger kills the runner (Die Fly); returns when it is dead.
    void Crash()
    {
        PutAhead("Car01", 6);
        // Steps at most 30 frames and stops as soon as the runner is dead, so the assert below
        // fails rather than hanging when the car does not kill.
        for (int i = 0; i < 30 && !Runner.IsPlayerDie(); i++) mHost.Frame();
        Assert.True(Runner.IsPlayerDie());
    }

    void DieAndWaitForRevivePage()
    {
        Crash();
        // The revive page comes 3 s after the death. The free-revive test shows it is still hidden
        // at 2.8 s and shown at 3.1 s.
        mHost.Wait(3.1f);
        Assert.True(Shown<RCRebornPanel>());
    }

    // A player who has done the first game's guide.
    void StartRun()
    {
        // The flag is saved before `mHost.Start` so that startup reads a finished guide. The 3 s
        // wait leaves the run underway, and the first test expects z past 20 by then.
        RCPlayerData.Instance.pIsFinishGuide = true;
        RCPlayerData.Instance.Save();
        mHost.Start();
        mHost.Wait(3);
    }

    // Title → Start → menu → Start (and its gift offer closed, or left open) → the intro, until the menu gives way to the HUD.
    void StartFromTheMenu(bool closeOffer = true)
    {
        Tap("RCStartPanel/BtnStart");
        mHost.Wait(3);
        Tap("BottomBtns/BtnStart");
        mHost.Wait(1);
        // Starting from the menu always opens the gift offer. With `closeOffer` false it stays
        // open over the run, which one test relies on.
        Assert.True(Shown<RCGiftPanel>());
        if (closeOffer) Tap("RCGiftPanel/Content/BtnClose");
        // Steps at most 12*30 frames, which is 12 s at the 30 frames a second the waits here use,
        // until the HUD replaces the menu. It then waits 2 s more.
        for (int i = 0; i < 12 * 30 && !Shown<RCGamePanel>(); i++) mHost.Frame();
        mHost.Wait(2);
    }

    [Fact]
    public void ARunBeginsWithTheHudCountingDistanceAndCoins()
    {
        StartRun();
        RCGamePanel hud = Page<RCGamePanel>();
        Assert.True(hud.pIsShow);
        float z = Z;
        Assert.True(z > 20);

        mHost.Wait(3);

        Assert.True(Z > z + 20);
        // The distance label shows `GetRoleDis` exactly as `ToString` formats it.
        Assert.Equal(Runner.GetRoleDis().ToString(), Text("RCGamePanel/Distance/Text"));
        // With seed 1, the first 6 s of road give exactly 3 coins.
        Assert.Equal(3, hud.pCoinCount);
        Assert.Equal("3", Text("RCGamePanel/Coin/Text"));
        Assert.NotNull(mHost.FindUI("RCGamePanel/Coin/Effect"));
        Assert.Empty(mErrors);
    }

    [Fact]
    public void PauseStopsGameTimeAndContinueComesBackSlowlyToNormalSpeed()
    {
        StartRun();
        Tap("RCGamePanel/BtnPause");
        Assert.True(Shown<RCPausePanel>());
        // The pause page of a run has no restart button.
        Assert.Null(mHost.FindUI("RCPausePanel/BtnRestart"));
        Assert.Equal(0, Time.timeScale);
        Assert.True(TimeManager.Instance.pIsPauseGame);
        float z = Z;
        mHost.Wait(1);
        // At a time scale of 0 the runner does not move for the whole second.
        Assert.Equal(z, Z);

        Tap("BtnContinue");

        Assert.False(Shown<RCPausePanel>());
        Assert.False(TimeManager.Instance.pIsPauseGame);
        float last = Time.timeScale;
        // Continue resumes with the time scale above 0 but below 0.5. The loop checks that it
        // never falls from one frame to the next and that it reaches exactly 1 within 30 frames.
        Assert.True(last > 0 && last < 0.5f, "timeScale " + last);
        for (int i = 0; i < 30; i++)
        {
            mHost.Frame();
            Assert.True(Time.timeScale >= last);
            last = Time.timeScale;
        }
        Assert.Equal(1, Time.timeScale);
        z = Z;
        mHost.Wait(1);
        Assert.True(Z > z + 10);
    }

    // Sees the cloud page in the frame it is shown (the state change deletes every page at the end of that frame).
    class CloudWatch : MonoBehaviour
    {
        public bool mSeen;
        /// <summary>
        /// `|=` keeps the flag true once the page has been seen in any frame.
        /// </summary>
        void Update() { mSeen |= GameObject.Find("RCCloudPanel") != null; }
    }

    [Fact]
    public void QuitShowsTheCloudsFailsAndLowersTheLevelSavesAndComesBackToTheTitle()
    {
        StartRun();
        // Level 4 is chosen so the quit can be seen both reporting "FailLevel 4" and saving 3, one
        // level lower.
        Pd.pCurSelectLevel = 4;
        CloudWatch watch = new GameObject("Watch").AddComponent<CloudWatch>();
        Tap("RCGamePanel/BtnPause");

        Tap("BtnQuit");

        Assert.True(watch.mSeen);
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("FailLevel 4", mSdk);
        Assert.Equal(3, Saved("mCurSelectLevel"));
        mHost.Wait(3);
        Assert.IsType<GSMain>(GameStateManager.Instance.pCurrentGS);
        Assert.True(Shown<RCStartPanel>());
        Assert.True(Shown<RCMainScene>());
        // Back at the title there is no player, so `Runner` and `Z` cannot be used until a new run
        // starts.
        Assert.Null(SEHCharacterManager.Instance.pPlayer);

        StartFromTheMenu();
        Assert.True(Shown<RCGamePanel>());
        Assert.False(Shown<RCMainScene>());
        // After the menu's intro the run is already past 50.
        Assert.True(Runner.GetRoleDis() > 50);
        Assert.Empty(mErrors);
    }

    [Fact]
    public void ADeathShowsTheRevivePageAfter3sAndAFreeReviveLetsTheRunGoOn()
    {
        StartRun();
        Assert.Equal(1, Pd.pFreeReborn);
        Crash();
        mHost.Wait(2.8f);
        Assert.False(Shown<RCRebornPanel>());
        mHost.Wait(0.3f);
        Assert.True(Shown<RCRebornPanel>());
        Assert.Equal(0, Time.timeScale);

        // With a free revive left, the buy button spends it and not the purchase: `pFreeReborn`
        // goes from 1 to 0 in memory and in the saved file.
        Tap("Case/BuyBtn");
        mHost.Wait(2);

        Assert.False(Shown<RCRebornPanel>());
        Assert.Equal(0, Pd.pFreeReborn);
        Assert.Equal(0, Saved("mFreeReborn"));
        Assert.False(Runner.IsPlayerDie());
        Assert.Equal(1, Time.timeScale);
        float z = Z;
        mHost.Wait(1);
        Assert.True(Z > z + 10);
        Assert.Empty(mErrors);
    }

    [Fact]
    public void WithoutFreeRevivesOneCosts30DiamondsAndTooFewOpenTheMiniShop()
    {
        StartRun();
        Pd.pFreeReborn = 0;
        Pd.AddAll(20005, 40);
        DieAndWaitForRevivePage();
        Assert.Equal("40", Text("Case/Diamonds/Text"));

        Tap("Case/BuyBtn");
        mHost.Wait(2);

        Assert.Equal(10, Pd.GetPropNum(20005));
        Assert.False(Runner.IsPlayerDie());
        mHost.Wait(1);
        DieAndWaitForRevivePage();

        Tap("Case/BuyBtn");
        mHost.Wait(2);

        // With too few, the mini shop opens over the revive page that stays shown, nothing is
        // spent, the runner stays dead and time stays stopped.
        Assert.True(Shown<RCMiniShopPanel>());
        Assert.True(Shown<RCRebornPanel>());
        Assert.Equal(10, Pd.GetPropNum(20005));
        Assert.True(Runner.IsPlayerDie());
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void ResultsCountUpAreAddedAndSavedAndLeadBackToTheTitleFromWhichASecondRunEndsTheSameWay()
    {
        StartRun();
        mHost.Wait(2);
        for (int run = 1; run <= 2; run++)
        {
            // A snapshot taken before each run, so that each run's additions can be checked
            // against it.
            int coins = Pd.GetPropNum(20004), best = Pd.pBestDistance, far = Pd.GetAchieveBase(5).pAchieveProcess;
            DieAndWaitForRevivePage();
            RCGamePanel hud = Page<RCGamePanel>();
            int distance = hud.pDistanceCount, picked = hud.pCoinCount;
            Assert.True(distance > 50 && picked == 3, distance + " " + picked);
            Tap("Case/CloseBtn");
            // Waits at most 60 frames for the results page, and the HUD must be hidden by then.
            for (int i = 0; i < 60 && !Shown<RCVictoryPanel>(); i++) mHost.Frame();
            Assert.False(hud.pIsShow);
            mHost.Wait(0.5f);
            // Half a second in, the distance label is still counting up: above 0 and below the
            // final distance.
            int counting = int.Parse(Text("Grid/Distance/Text"));
            Assert.True(counting > 0 && counting < distance, "counting " + counting);

            mHost.Wait(4);

            Assert.Equal(distance.ToString(), Text("Grid/Distance/Text"));
            // The best distance is the larger of the old best and this run. Achievement 5 gains
            // the run's distance, and the game count equals the runs done so far.
            Assert.Equal(System.Math.Max(best, distance), Pd.pBestDistance);
            Assert.Equal(far + distance, Pd.GetAchieveBase(5).pAchieveProcess);
            Assert.Equal(run, Pd.pGameCount);
            int won = int.Parse(Text("Grid/Coin/Text"));
            Assert.True(won > 0);
            // The coin total shown on the results is added to the stored count and, through
            // `mBestDistance`, the save is checked on disk.
            Assert.Equal(coins + won, Pd.GetPropNum(20004));
            Assert.Equal(Pd.pBestDistance, Saved("mBestDistance"));
            // A gift offer also opens over the results and is closed before the restart button is
            // tapped, which leads back to the title.
            Tap("RCGiftPanel/Content/BtnClose");
            Tap("RCVictoryPanel/Content/BtnRestart");
            mHost.Wait(1);
            Assert.True(Shown<RCStartPanel>());
            Assert.True(Shown<RCMainScene>());

            // The second pass starts from the menu, because the restart returned to the title.
            StartFromTheMenu();
            Assert.True(Shown<RCGamePanel>());
        }
        Assert.Empty(mErrors);
    }

    [Fact]
    public void ResultsComeWhenTheMenusGiftOfferLeftOpenOverTheRunIsClosedAfterTheRevivePage()
    {
        StartRun();
        Tap("RCGamePanel/BtnPause");
        Tap("BtnQuit");
        mHost.Wait(3);
        StartFromTheMenu(false);
        int coins = Pd.GetPropNum(20004);
        DieAndWaitForRevivePage();
        Tap("Case/CloseBtn");
        mHost.Wait(3);
        Assert.Equal(0, Time.timeScale); // the offer holds the revive page's resume

        // Only closing the offer lets the revive page's resume go through, and the results then
        // follow within the 6 s wait.
        Tap("RCGiftPanel/Content/BtnClose");
        mHost.Wait(6);

        Assert.NotNull(mHost.FindUI("RCVictoryPanel/Content/BtnRestart"));
        int won = int.Parse(Text("Grid/Coin/Text"));
        Assert.True(won > 0);
        Assert.Equal(coins + won, Pd.GetPropNum(20004));
        // The won coins are saved on disk under `mPropDic`.
        Assert.Equal(coins + won, Saved("mPropDic", "20004"));
        Assert.Empty(mErrors);
    }

    [Theory]
    [InlineData(1, true)]
    [InlineData(SeedForDiamondsOnly, false)] // the mood step waits for the diamond count
    public void ResultsAddTheRoadAwardsWithTheMoodBonus(int seed, bool withCoins)
    {
        Random.InitState(seed);
        StartRun();
        mHost.Wait(2);
        RCGamePanel hud = Page<RCGamePanel>();
        int coins = Pd.GetPropNum(20004), diamonds = Pd.GetPropNum(20005), hits = 0;
        // Hits monsters placed 6 ahead until the HUD shows a diamond award, and also a coin award
        // when `withCoins` is true. It allows at most 6 hits, and each hit must raise `pTaskCount`
        // by one and show the award.
        while (hud.pTaskDiamond == 0 || withCoins && hud.pTaskCoin == 0)
        {
            Assert.True(++hits <= 6);
            PutAhead("Monster01", 6);
            mHost.Wait(0.5f);
            Assert.Equal(hits, hud.pTaskCount);
            Assert.NotNull(mHost.FindUI("RCGamePanel/Award"));
        }
        Assert.Equal(withCoins, hud.pTaskCoin > 0);
        // Monster hits do not change the 3 picked coins.
        Assert.Equal(3, hud.pCoinCount);
        DieAndWaitForRevivePage();
        Tap("Case/CloseBtn");
        mHost.Wait(8);

        // The results add 10% and round up. For example, 3 picked plus a coin award of 5 gives 8,
        // and 8*1.1 = 8.8 shows as 9. A diamond award of 2 gives 2.2, which shows as 3.
        int won = Mathf.CeilToInt((3 + hud.pTaskCoin) * 1.1f), gems = Mathf.CeilToInt(hud.pTaskDiamond * 1.1f);
        Assert.Equal(won.ToString(), Text("Grid/Coin/Text"));
        Assert.Equal(gems.ToString(), Text("Grid/Diamond/Text"));
        Assert.Equal(coins + won, Pd.GetPropNum(20004));
        Assert.Equal(diamonds + gems, Pd.GetPropNum(20005));
        Assert.Equal(1, Pd.GetAchieveBase(1).pAchieveProcess);
        Assert.Empty(mErrors);
    }
}
