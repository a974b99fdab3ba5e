/*
 * Checks the game-state machine and the UI pages through the test host. The start passes through
 * GSLoading into GSGame with its scene and page. ProbeState records each hook a state receives,
 * showing their order across a change into it and out again. The page test creates a page once,
 * shows it, closes it with its button and deletes it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GameStateAndPageTests : GameTest
{
    [Fact]
    public void StartGoesThroughLoadingIntoTheFirstStateWithItsSceneLoaded()
    {
        mHost.Start();
        // One frame after start, the loading state is still current; three seconds later the first
        // game state is.
        mHost.Frame();
        Assert.IsType<GSLoading>(GameStateManager.Instance.pCurrentGS);

        mHost.Wait(3);

        Assert.IsType<GSGame>(GameStateManager.Instance.pCurrentGS);
        Assert.Equal("GameScreen", Application.loadedLevelName);
        Assert.NotNull(GameObject.Find("SceneSectionManager"));
        Assert.True(GameStateManager.Instance.pCurrentGS.GetUIPage<RCGamePanel>().pIsShow);
    }

    [Fact]
    public void CancellingTheSlowToNormalFadeOutsideAPauseRunsAtNormalSpeed()
    {
        // Saved before Start, so the started game reads the finished guide from the save.
        RCPlayerData.Instance.pIsFinishGuide = true;
        RCPlayerData.Instance.Save();
        mHost.Start();
        mHost.Wait(3);
        TimeManager.Instance.SlowCrossNormal();
        mHost.Frame();
        // Cancelled one frame into the fade; a second later the time scale must be back at 1.
        TimeManager.Instance.CancelSlowCrossNormal();
        mHost.Wait(1);
        Assert.Equal(1, Time.timeScale);
    }

    class ProbeState : GameState
    {
        /// <summary>
        /// Being readonly, this list is not emptied by GameTest's static reset, so the test clears
        /// it itself.
        /// </summary>
        public static readonly List<string> Calls = new List<string>();
        public override void JumpGS()
        {
            Calls.Add("JumpGS");
            ParamTable t = new ParamTable();
            t.SetString(SCENE_TAG, "ProbeScene");
            // Loads a scene named ProbeScene, which WasLoaded then reports from
            // Application.loadedLevelName.
            GameSceneManager.Instance.LoadAsyncScene(t);
        }
        protected override void OnGameStateWasLoaded(int levelId) { Calls.Add("WasLoaded " + Application.loadedLevelName); }
        protected override IEnumerator OnPreloadingRes()
        {
            Calls.Add("Preloading");
            // A yield inside the preload puts "Preloaded" a frame later, showing the state waits
            // for the coroutine to end before Finish.
            yield return new WaitForEndOfFrame();
            Calls.Add("Preloaded");
        }
        protected override void OnFinishLoadingScene() { Calls.Add("Finish"); }
        protected override void OnGameStateGoingUnload() { Calls.Add("GoingUnload"); }
        protected override void OnGameStateDestroy() { Calls.Add("Destroy"); }
    }

    [Fact]
    public void ChangingStateRunsTheHooksInOrderAndUnloadsTheOldState()
    {
        mHost.Start();
        mHost.Wait(3);
        ProbeState.Calls.Clear();

        GameStateManager.Instance.ChangeGS<ProbeState>();
        mHost.Wait(1);
        GameStateManager.Instance.ChangeGS<GSMain>();
        mHost.Wait(1);

        // GoingUnload and Destroy come only once the change to GSMain unloads the probe state.
        Assert.Equal(new[] { "JumpGS", "WasLoaded ProbeScene", "Preloading", "Preloaded", "Finish", "GoingUnload", "Destroy" }, ProbeState.Calls);
        Assert.Equal("GameScreen", Application.loadedLevelName);
    }

    [Fact]
    public void APageIsCreatedOnceShownClosedByItsButtonAndDeleted()
    {
        mHost.Start();
        mHost.Wait(3);

        RCAboutPanel page = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCAboutPanel>();
        // A second create call returns the same page, which starts out hidden.
        Assert.Same(page, GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCAboutPanel>(null, null));
        Assert.False(page.gameObject.activeSelf);

        page.Show();
        Assert.Contains("RCAboutPanel", mHost.Screen());
        mHost.Command("tap RCAboutPanel/BtnClose");
        Assert.False(page.pIsShow);
        Assert.False(page.gameObject.activeSelf);

        UIManager.Instance.DeleteUI(page);
        mHost.Frame();
        // Comparing with == to null uses the engine's object equality, true once the page is
        // destroyed a frame after DeleteUI.
        Assert.True(page == null);
        Assert.Null(GameStateManager.Instance.pCurrentGS.GetUIPage<RCAboutPanel>());
    }
}
