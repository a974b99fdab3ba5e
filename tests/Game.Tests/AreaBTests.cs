using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AreaBTests : GameTest
{
    [Fact]
    public void StartGoesThroughLoadingIntoTheFirstStateWithItsSceneLoaded()
    {
        mHost.Start();
        mHost.Frame();
        Assert.IsType<GSLoading>(GameStateManager.Instance.pCurrentGS);

        mHost.Wait(1);

        Assert.IsType<GSMain>(GameStateManager.Instance.pCurrentGS);
        Assert.Equal("GameScreen", Application.loadedLevelName);
        Assert.NotNull(GameObject.Find("UICamera/Canvas"));
    }

    class ProbeState : GameState
    {
        public static readonly List<string> Calls = new List<string>();
        public override void JumpGS()
        {
            Calls.Add("JumpGS");
            ParamTable t = new ParamTable();
            t.SetString(SCENE_TAG, "ProbeScene");
            GameSceneManager.Instance.LoadAsyncScene(t);
        }
        protected override void OnGameStateWasLoaded(int levelId) { Calls.Add("WasLoaded " + Application.loadedLevelName); }
        protected override IEnumerator OnPreloadingRes()
        {
            Calls.Add("Preloading");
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
        mHost.Wait(1);
        ProbeState.Calls.Clear();

        GameStateManager.Instance.ChangeGS<ProbeState>();
        mHost.Wait(1);
        GameStateManager.Instance.ChangeGS<GSMain>();
        mHost.Wait(1);

        Assert.Equal(new[] { "JumpGS", "WasLoaded ProbeScene", "Preloading", "Preloaded", "Finish", "GoingUnload", "Destroy" }, ProbeState.Calls);
        Assert.Equal("GameScreen", Application.loadedLevelName);
    }

    class ProbePage : UIBoxBase
    {
        public int created;
        public GameObject clicked;
        public bool shownDuringHide = true;
        protected override void OnCreate()
        {
            created++;
            GetElement<UIButton>("Content/BtnOk").OnBindEventClick(OnButtonClick);
        }
        protected override void OnButtonClick(GameObject go) { clicked = go; }
        protected override void OnHide() { shownDuringHide = pIsShow; }
    }

    [Fact]
    public void APageIsCreatedOnceShownTappedHiddenAndDeleted()
    {
        UseAssets(new[] { "UI/UICamera.prefab" }, "UI/ProbePage.prefab",
            "ProbePage RectTransform AreaBTests+ProbePage\n  Content\n    BtnOk\n");
        mHost.Start();
        mHost.Wait(1);

        ProbePage page = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<ProbePage>();
        Assert.Same(page, GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<ProbePage>(null, null));
        Assert.Equal(1, page.created);
        Assert.False(page.gameObject.activeSelf);

        page.Show();
        mHost.Command("tap BtnOk");
        Assert.Same(page.transform.Find("Content/BtnOk").gameObject, page.clicked);

        page.Hide();
        Assert.False(page.shownDuringHide);
        Assert.False(page.gameObject.activeSelf);

        UIManager.Instance.DeleteUI(page);
        mHost.Frame();
        Assert.True(page == null);
        Assert.Null(GameStateManager.Instance.pCurrentGS.GetUIPage<ProbePage>());
    }
}
