using System.Collections.Generic;
using UnityEngine;
using Xunit;

// H: the runner; I: roads and sections; J: the AI runner and the intro.
public class AreaHIJTests : GameTest
{
    readonly List<string> mErrors = new List<string>();

    public AreaHIJTests()
    {
        Application.logMessageReceived += (text, stack, type) => { if (type == LogType.Error || type == LogType.Exception) mErrors.Add(text); };
    }

    static SEHCharacter Player { get { return SEHCharacterManager.Instance.pPlayer; } }
    static SEHCharacterLogic Logic { get { return Player.pCharacterLogic; } }
    static Vector3 Pos { get { return Player.transform.position; } }

    // Seed 11 gives level 21001|21002|...: an obstacle (left) and a car (right) at z 307, a monster (middle) at 387.
    // Seed 3 gives level 21002|21004|...: water (left) and magma (right) at z 367.
    void Run(int seed)
    {
        Random.InitState(seed);
        mHost.Start();
        mHost.Wait(3);
    }

    void Swipe(string direction, float wait = 1)
    {
        Assert.True(mHost.Swipe(direction));
        mHost.Wait(wait);
    }

    bool WaitFor(System.Func<bool> done, float seconds)
    {
        for (int i = 0; i < seconds * 30 && !done(); i++) mHost.Frame();
        return done();
    }

    float Peak(float seconds)
    {
        float max = float.MinValue;
        for (int i = 0; i < seconds * 30; i++)
        {
            mHost.Frame();
            max = Mathf.Max(max, Pos.y);
        }
        return max;
    }

    static bool InState(Animator animator, params string[] names)
    {
        foreach (string name in names) if (animator.GetCurrentAnimatorStateInfo(0).IsName(name)) return true;
        return false;
    }

    [Fact]
    public void SwipesOnTheHudMoveOneLaneJumpAndRoll()
    {
        Run(11);
        Assert.NotNull(mHost.FindUI("RCGamePanel/Touch").GetComponent<InputGesture>());

        Swipe("left");
        Assert.Equal(-4f, Pos.x, 2);
        Swipe("left");
        Assert.Equal(-4f, Pos.x, 2);
        Swipe("right");
        Swipe("right");
        Swipe("right");
        Assert.Equal(4f, Pos.x, 2);
        Swipe("left");
        Assert.Equal(0f, Pos.x, 2);

        Assert.True(mHost.Swipe("up"));
        mHost.Wait(0.2f);
        Assert.True(mHost.Swipe("up"));
        float single = Peak(1.5f);
        Assert.True(single > 2, "jumped " + single);
        Assert.True(Pos.y < 0.3f && !Logic.pIsJump, "landed at " + Pos.y);

        Logic.AddSkill((int)RoleSkills.DoubleJump);
        Assert.True(mHost.Swipe("up"));
        mHost.Wait(0.2f);
        Assert.True(mHost.Swipe("up"));
        Assert.True(Peak(1.5f) > single + 1);
        mHost.Wait(1);
        Assert.True(Pos.y < 0.3f && !Logic.pIsJump);

        BoxCollider front = Player.transform.Find("FrontTrigger").GetComponent<BoxCollider>();
        Swipe("down", 0.2f);
        Assert.Equal(-0.6f, front.center.y, 2);
        mHost.Wait(1.5f);
        Assert.Equal(0.17f, front.center.y, 2);
        Assert.Empty(mErrors);
    }

    [Fact]
    public void AnObstacleAheadKillsAndTheRevivePageIsAskedForThreeSecondsLater()
    {
        Run(11);
        Swipe("left");
        Assert.True(WaitFor(() => Logic.IsPlayerDie(), 20));
        Assert.InRange(Pos.z, 300, 307);
        Assert.True(InState(Player.pAnimator, "Die1", "Die4", "Die5"));
        Assert.True(Player.pCharacterAloneData.HeadPoint.Find("Escene_01_022_head").gameObject.activeSelf);

        RCRebornPanel reborn = GameStateManager.Instance.pCurrentGS.GetUIPage<RCRebornPanel>();
        mHost.Wait(2.8f);
        Assert.False(reborn.pIsShow);
        mHost.Wait(0.4f);
        Assert.True(reborn.pIsShow);
        Assert.Empty(mErrors);
    }

    [Theory]
    [InlineData("left", "EUI_00_05")]
    [InlineData("right", "EUI_00_07")]
    public void WaterAndMagmaKillAndTheRevivePutsTheRunnerPastThem(string lane, string effect)
    {
        Run(3);
        Swipe(lane);
        Assert.True(WaitFor(() => Logic.IsPlayerDie(), 20));
        Assert.InRange(Pos.z, 360, 368);
        Assert.True(InState(Player.pAnimator, "Die3"));
        Assert.False(Player.pShadowObj.activeSelf);
        Assert.True(mHost.FindUI("RCGamePanel/Effect/" + effect) != null);

        mHost.Wait(3.2f);
        mHost.Command("tap BuyBtn");
        Assert.True(WaitFor(() => !Logic.IsPlayerDie(), 3));
        Assert.Equal(377f, Pos.z, 0);
        mHost.Wait(2);
        Assert.True(Pos.z > 400 && Pos.y > -0.5f && !Logic.IsPlayerDie(), "at " + Pos);
        Assert.Empty(mErrors);
    }
}
