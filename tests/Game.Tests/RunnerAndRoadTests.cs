/*
 * Tests the runner's movement and deaths, the power-ups, the camera and sounds, the loaded tables,
 * the road's generation and recycling, the award section, the world shift, the AI runner of the
 * intro and the level grammar, each through the `mHost` of `GameTest`. `Run` seeds `Random` before
 * starting, so the level grammar draws the same sections every time, and the comment above it
 * lists what each seed places where. `WaitFor` and `Peak` step frames at the 30 frames a second
 * that all the loops here assume. `Sampler` records the states a power-up goes through at each
 * fixed step, and `Active` lists the active root objects that have a given component. Errors are
 * gathered by a log handler and every test asserts that there were none.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The runner, the roads and sections, the AI runner and the intro.
public class RunnerAndRoadTests : GameTest
{
    readonly List<string> mErrors = new List<string>();

    public RunnerAndRoadTests()
    {
        Application.logMessageReceived += (text, stack, type) => { if (type == LogType.Error || type == LogType.Exception) mErrors.Add(text); };
    }

    static SEHCharacter Player { get { return SEHCharacterManager.Instance.pPlayer; } }
    static SEHCharacterLogic Logic { get { return Player.pCharacterLogic; } }
    static Vector3 Pos { get { return Player.transform.position; } }

    // Seed 11 gives level 21001|21002|...: an obstacle (left) and a car (right) at z 307, a monster (middle) at 387.
    // Seed 15 gives level 21001|21003|...: a door at z 207, the random prop (middle) at 647 and the award wall at 707.
    // Seed 1 gives level 21004|21003|...: a monster (middle) at z 307.
    // Seed 3 gives level 21002|21004|...: water (left) and magma (right) at z 367.
    // A player who has done the first game's guide.
    void Run(int seed)
    {
        // The seed must be set before `mHost.Start`, because the level is drawn during startup.
        Random.InitState(seed);
        RCPlayerData.Instance.pIsFinishGuide = true;
        RCPlayerData.Instance.Save();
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
        // Checks the condition before each of the `seconds*30` frames and once more after the last
        // one, so a condition met on the final frame still counts.
        for (int i = 0; i < seconds * 30; i++)
        {
            if (done()) return true;
            mHost.Frame();
        }
        return done();
    }

    float Peak(float seconds)
    {
        // Starts from `MinValue` so that the first sample always sets it. It samples after each
        // frame, over `seconds*30` frames.
        float max = float.MinValue;
        for (int i = 0; i < seconds * 30; i++)
        {
            mHost.Frame();
            max = Mathf.Max(max, Pos.y);
        }
        return max;
    }

    // Notes each change of a state at every fixed step.
    class Sampler : MonoBehaviour
    {
        public System.Func<string> State;
        public readonly List<string> Seen = new List<string>();
        void FixedUpdate()
        {
            string s = State();
            // Only changes are kept, so "On Off" means those two states in that order, however
            // many steps each one lasted.
            if (Seen.Count == 0 || Seen[Seen.Count - 1] != s) Seen.Add(s);
        }
    }

    static bool InState(Animator animator, params string[] names)
    {
        // Looks at layer 0 only and is true if any of the names matches.
        foreach (string name in names) if (animator.GetCurrentAnimatorStateInfo(0).IsName(name)) return true;
        return false;
    }

    [Fact]
    public void SwipesOnTheHudMoveOneLaneJumpAndRoll()
    {
        Run(11);
        Assert.NotNull(mHost.FindUI("RCGamePanel/Touch").GetComponent<InputGesture>());

        Swipe("left");
        // The lanes are at x -4, 0 and 4. A swipe beyond an outer lane leaves x where it is.
        Assert.Equal(-4f, Pos.x, 2);
        Swipe("left");
        Assert.Equal(-4f, Pos.x, 2);
        Swipe("right");
        Swipe("right");
        Swipe("right");
        Assert.Equal(4f, Pos.x, 2);
        Swipe("left");
        Assert.Equal(0f, Pos.x, 2);

        // Without the double jump skill, a second up swipe 0.1 s later does not add to the jump.
        // The peak is only above 2, and the runner lands within the 1.5 s.
        Assert.True(mHost.Swipe("up"));
        mHost.Wait(0.1f);
        Assert.True(mHost.Swipe("up"));
        float single = Peak(1.5f);
        Assert.True(single > 2, "jumped " + single);
        Assert.True(Pos.y < 0.3f && !Logic.pIsJump, "landed at " + Pos.y);

        Logic.AddSkill((int)RoleSkills.DoubleJump);
        Assert.True(mHost.Swipe("up"));
        mHost.Wait(0.1f);
        Assert.True(mHost.Swipe("up"));
        // With `DoubleJump` the same two swipes go more than 1 higher than the single jump.
        Assert.True(Peak(1.5f) > single + 1);
        mHost.Wait(1);
        Assert.True(Pos.y < 0.3f && !Logic.pIsJump);

        BoxCollider front = Player.transform.Find("FrontTrigger").GetComponent<BoxCollider>();
        Swipe("down", 0.2f);
        // A roll lowers the front trigger's center to -0.6, and after the roll it is back at 0.17.
        Assert.Equal(-0.6f, front.center.y, 2);
        mHost.Wait(1.5f);
        Assert.Equal(0.17f, front.center.y, 2);
        Assert.Empty(mErrors);
    }

    // The seven lanes of the magma road (SceneSectionManager's ChangeModelPos) and back to three from an outer lane.
    [Fact]
    public void BackFromTheSevenLanesAnOuterLaneBecomesTheOuterOfTheThree()
    {
        Run(11);
        // Called with the runner's own position, this switches to the seven lanes, where two right
        // swipes from 0 reach 7.6. The second call switches back with the runner on the outer lane
        // of three, so one left swipe gives 0.
        Player.ChangeModelPos(Pos);
        Swipe("right");
        Swipe("right");
        Assert.Equal(7.6f, Pos.x, 2);
        Player.ChangeModelPos(Pos);
        Swipe("left");
        Assert.Equal(0f, Pos.x, 2);
        Assert.Empty(mErrors);
    }

    [Fact]
    public void AnObstacleAheadKillsAndTheRevivePageIsAskedForThreeSecondsLater()
    {
        Run(11);
        Swipe("left");
        Assert.True(WaitFor(() => Logic.IsPlayerDie(), 20));
        // Seed 11 puts an obstacle in the left lane at z 307, so the death comes between 300 and
        // 307.
        Assert.InRange(Pos.z, 300, 307);
        Assert.True(InState(Player.pAnimator, "Die1", "Die4", "Die5"));
        Assert.True(Player.pCharacterAloneData.HeadPoint.Find("Escene_01_022_head").gameObject.activeSelf);

        RCRebornPanel reborn = GameStateManager.Instance.pCurrentGS.GetUIPage<RCRebornPanel>();
        mHost.Wait(2.8f);
        // The revive page is still hidden 2.8 s after the death and shown by 3.2 s.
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
        // Seed 3 puts water on the left and magma on the right at z 367. Either one kills with
        // `Die3`, hides the shadow and shows its own HUD effect.
        Assert.InRange(Pos.z, 360, 368);
        Assert.True(InState(Player.pAnimator, "Die3"));
        Assert.False(Player.pShadowObj.activeSelf);
        Assert.True(mHost.FindUI("RCGamePanel/Effect/" + effect) != null);

        mHost.Wait(3.2f);
        Assert.True(mHost.Tap("BuyBtn"));
        Assert.True(WaitFor(() => !Logic.IsPlayerDie(), 3));
        // The revive places the runner in the same lane at exactly z 377, 10 past the hazard, and
        // at ground height.
        Assert.Equal(new Vector3(lane == "left" ? -4 : 4, 0, 377), Pos);
        mHost.Wait(2);
        // Two seconds later the runner is past 400, has not sunk below the road and is alive.
        Assert.True(Pos.z > 400 && Pos.y > -0.5f && !Logic.IsPlayerDie(), "at " + Pos);
        Assert.Empty(mErrors);
    }

    // Nothing on the road offers these (only the walls offer the reward flight, see the wall test): the logic's own calls.
    [Theory]
    [InlineData("rocket", "Idle Jump Down End None")]
    [InlineData("cannon", "Idle Jump End None")]
    [InlineData("ball", "Idle Run None")]
    [InlineData("speed", "On Off")]
    [InlineData("parachute", "Fly Ready None")]
    [InlineData("shield", "On Off")]
    [InlineData("magnet", "On Off")]
    [InlineData("coin", "On Off")]
    public void EachPowerUpRunsItsStatesToTheEndAndTheRunGoesOn(string powerUp, string states)
    {
        Run(3);
        System.Func<string> state;
        switch (powerUp)
        {
            case "rocket": Logic.CallRocket(); state = () => Logic.pRocketStatue.ToString(); break;
            case "cannon": Logic.CallCannon(); state = () => Logic.pCannonStatue.ToString(); break;
            case "ball":
                Logic.CallSuperSprint();
                GameObject ball = Player.transform.Find("BallProp(Clone)").gameObject;
                // The ball prop is a child of the runner. "None" once it is inactive, "Run" while
                // the big ball is in use, and "Idle" otherwise.
                state = () => !ball.activeSelf ? "None" : Logic.isUseBigBoll() ? "Run" : "Idle";
                break;
            case "parachute": Logic.CallUseParachute(); state = () => Logic.IsParagliding() ? "Fly" : Logic.IsUsePropFun() ? "Ready" : "None"; break;
            case "speed":
                Logic.CallSpeedUp();
                GameObject fx = Player.transform.Find("EScene_01_002").gameObject;
                state = () => fx.activeSelf ? "On" : "Off";
                break;
            case "shield": Logic.AddSkill((int)RoleSkills.Shield); state = () => Logic.pIsShield ? "On" : "Off"; break;
            case "magnet": Logic.AddSkill((int)RoleSkills.Magent); state = () => Logic.pIsMagnet ? "On" : "Off"; break;
            default: Logic.AddSkill((int)RoleSkills.Coin_X2); state = () => Logic.pIsDoubleCoin ? "On" : "Off"; break;
        }
        Sampler sampler = new GameObject("Sampler").AddComponent<Sampler>();
        sampler.State = state;
        // The last word of the expected states, for example "None" from "Idle Jump Down End None".
        // The wait ends once the sampler has seen a change and the state has reached that word.
        string last = states.Substring(states.LastIndexOf(' ') + 1);
        Assert.True(WaitFor(() => sampler.Seen.Count > 1 && state() == last, 20), string.Join(" ", sampler.Seen));
        Assert.Equal(states, string.Join(" ", sampler.Seen));

        mHost.Wait(1);
        float z = Pos.z;
        mHost.Wait(1);
        // After the power-up the run goes on: more than 15 units in a second, on the ground and
        // not stopped.
        Assert.True(Pos.z - z > 15 && Pos.y < 0.3f && !Logic.IsStopBehavior(), "at " + Pos);
        Assert.Empty(mErrors);
    }

    // The award wall's reward flight cancels a rocket in flight, or a cannon still on the ground, and cleans up after it.
    [Theory]
    [InlineData("rocket")]
    [InlineData("cannon")]
    public void TheRewardFlightCancelsARocketOrACannonBeforeItEnds(string powerUp)
    {
        Run(3);
        if (powerUp == "rocket") Logic.CallRocket(); else Logic.CallCannon();
        // The rocket gets 2 s, so it is in flight, and the cannon 0.5 s, so it is still on the
        // ground, before the reward flight is called.
        mHost.Wait(powerUp == "rocket" ? 2 : 0.5f);
        Logic.CallRewardStatue();
        mHost.Frame();
        Assert.Null(GameObject.Find(powerUp == "rocket" ? "RocketProp(Clone)" : "CannonProp(Clone)"));
        // The cancel removes the power-up's prop, puts the model back at local zero and turns the
        // water trigger on again.
        Assert.Equal(Vector3.zero, Player.pModelObj.transform.localPosition);
        Assert.True(Player.transform.Find("WaterTrigger").gameObject.activeSelf);
        Assert.Empty(mErrors);
    }

    static bool Playing(string sound)
    {
        // Only the audio sources on the audio manager's own object are searched, matching the clip
        // name and whether it is playing.
        foreach (AudioSource source in SEHAudioManager.Instance.GetComponents<AudioSource>())
            if (source.clip != null && source.clip.name == sound && source.isPlaying) return true;
        return false;
    }

    [Fact]
    public void TheCameraFollowsAndEffectsAndSoundsAreAskedForByNameAndCleared()
    {
        Run(3);
        Transform camera = SEHCameraManage.Instance.transform;
        // The camera stays 6 behind the runner in z and follows 0.9 of the runner's x.
        Assert.Equal(Pos.z - 6, camera.position.z, 1);
        Assert.True(Playing("background1"));

        Swipe("left", 0.5f);
        Assert.Equal(Pos.z - 6, camera.position.z, 1);
        Assert.Equal(Pos.x * 0.9f, camera.position.x, 1);
        Assert.True(Player.transform.Find("Escene_01_028").gameObject.activeSelf);
        Assert.True(Playing("left_right"));

        Logic.AddSkill((int)RoleSkills.Shield);
        GameObject shield = Player.transform.Find("20003").gameObject;
        mHost.Wait(5.2f);
        // The child named "20003" added with the shield is destroyed by 5.2 s, which Unity's `==`
        // reports as null.
        Assert.True(shield == null);
        GameObject flash = SEHEffectManage.Instance.CreateEffect("EUI_00_09", SEHEffectType.UI);
        SEHEffectManage.Instance.ClearAssignEffect(flash, SEHEffectType.UI);
        // One frame is enough for an effect cleared by name to be gone.
        mHost.Frame();
        Assert.True(flash == null);

        Assert.True(mHost.Tap("RCGamePanel/BtnPause"));
        Assert.True(mHost.Tap("BtnQuit"));
        mHost.Wait(4);
        // Quitting to the title stops both the lane-change sound and the run's music.
        Assert.False(Playing("left_right") || Playing("background1"));
        Assert.Empty(mErrors);
    }

    static int Rows(string file, string key = "\"ID\"")
    {
        // Counts every match of `key` in a text asset under Resources/Data: "<row " for the XML
        // tables, or a field name for the JSON ones, which by default is "ID" with its quotes. The
        // expected size of each table is that count.
        return Regex.Matches(((TextAsset)Resources.Load("Data/" + file)).text, key).Count;
    }

    [Fact]
    public void AtStartEveryTableLoadsWithTheShippedCounts()
    {
        mHost.Start();
        mHost.Wait(3);
        CfgCollectorManager c = CfgCollectorManager.Instance;
        Assert.Equal(Rows("XML/SEH/SEHCharacterData", "<row "), ConfigDataT<SEHCharacterData>.dataMap.Count);
        Assert.Equal(Rows("XML/SEH/SEHCreateRoadData", "<row "), ConfigDataT<SEHCreateRoadData>.dataMap.Count);
        Assert.Equal(Rows("XML/SEH/SEHSceneData", "<row "), ConfigDataT<SEHSceneData>.dataMap.Count);
        Assert.Equal(Rows("XML/SEH/SEHRoleData", "<row "), ConfigDataT<SEHRoleData>.dataMap.Count);
        Assert.Equal(Rows("Json/LightMapJson", "lstLightMapData"), c.pDightMapDataDay.Count);
        Assert.Equal(Rows("Json/LightMapJson1", "lstLightMapData"), c.pDightMapDataDusk.Count);
        Assert.Equal(Rows("Json/LightMapJson2", "lstLightMapData"), c.pDightMapDataNight.Count);
        Assert.Equal(Rows("Json/LevelID"), c.pLevelEditor.Count);
        Assert.Equal(Rows("Json/RoadID"), c.pRoadIDEditor.Count);
        // The RoadID file's count is checked against both of the dictionaries loaded from it.
        Assert.Equal(Rows("Json/RoadID"), c.pRoadChainEditor.Count);
        Assert.Equal(Rows("Json/UnitRoad"), c.pUnitRoadEditor.Count);
        Assert.Equal(Rows("Json/UnitPath"), c.pUnitPathEditor.Count);
        Assert.Equal(Rows("Json/UnitRobot"), c.pUnitRobotEditor.Count);
        Assert.Equal(Rows("Json/TaskID"), c.pTaskIDEditor.Count);
        Assert.Equal(Rows("Json/LoadTip"), c.pLoadTipEditor.Count);
        Assert.Equal(Rows("Json/MainRoad"), c.pMainUnitRoadEditor.Count);
        Assert.Equal(Rows("Json/BulletStype"), c.pBulletStypeEditor.Count);
        Assert.Equal(Rows("Json/BulletGroup"), c.pBulletGroupEditor.Count);
        Assert.Equal(Rows("Json/UnitBullet"), c.pBulletInfoEditor.Count);
        Assert.Equal(Rows("Json/BulletPath"), c.pBulletPathEditor.Count);
        Assert.Equal(Rows("Json/RouteGroup"), c.pRouteGroupEditor.Count);
        Assert.Equal(Rows("Json/UnitRoute"), c.pRouteInfoEditor.Count);
        Assert.Empty(mErrors);
    }

    static List<GameObject> Active<T>() where T : Component
    {
        var list = new List<GameObject>();
        // Only root objects are looked at, and only those active themselves.
        foreach (GameObject go in EngineLoop.RootObjects()) if (go.activeSelf && go.GetComponent<T>() != null) list.Add(go);
        return list;
    }

    [Fact]
    public void TheRoadKeepsComingAheadFromTheLevelsGrammarAndIsRecycledBehind()
    {
        Run(11);
        var spawned = new SortedDictionary<float, string>();
        // 80 samples half a second apart, 40 s in all. Each sample has 2 or 3 active roads, whose
        // farthest end is more than 100 ahead and whose nearest start is no more than 480 behind.
        for (int i = 0; i < 80; i++)
        {
            mHost.Wait(0.5f);
            List<GameObject> roads = Active<RoadBase>();
            Assert.InRange(roads.Count, 2, 3);
            float first = float.MaxValue, end = 0;
            foreach (GameObject road in roads)
            {
                first = Mathf.Min(first, road.transform.position.z);
                end = Mathf.Max(end, road.transform.Find("Point/EndPoint").position.z);
                // Keyed by start z, so each road placed shows once in z order, whatever the number
                // of samples that saw it.
                spawned[road.transform.position.z] = road.name;
            }
            Assert.True(end > Pos.z + 100 && first > Pos.z - 320 - 160, "roads " + first + ".." + end + " at " + Pos.z);
            Assert.True(Pos.y > -0.1f && !Logic.IsPlayerDie());
        }
        // The names of the roads placed over those 40 s, in order along the road.
        Assert.Equal("30012 30001 30002 30003 30004 30005 30006", string.Join(" ", spawned.Values));
        Assert.Empty(mErrors);
    }

    // The lightmap data writes its offsets with dots; a device whose locale writes decimals with a comma reads them alike.
    [Fact]
    public void OnACommaLocaleTheRoadsTakeTheLightmapOffsetsOfTheData()
    {
        string resources = Path.Combine(Application.dataPath, "Resources");
        List<string> files = new List<string>(), maps = new List<string>();
        foreach (string file in Directory.GetFiles(resources, "*", SearchOption.AllDirectories))
        {
            string name = Path.GetRelativePath(resources, file);
            files.Add(name);
            // `maps` holds a file name followed by its new text, for each lightmap file. Its
            // values are rewritten so that they have decimals, which only a dot-reading parse gets
            // right.
            if (name.StartsWith("Data/Json/LightMapJson")) maps.AddRange(new[] { name, File.ReadAllText(file).Replace("1|1|0|0", "0.5|0.5|0.25|0.75") });
        }
        UseAssets(files.ToArray(), maps.ToArray());
        CultureInfo culture = CultureInfo.CurrentCulture;
        // The comma culture is set only while the game starts and loads its data. `finally` puts
        // the old one back even if `Run` throws.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Run(11);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
        foreach (GameObject road in Active<RoadBase>())
            Assert.Equal(new Vector4(0.5f, 0.5f, 0.25f, 0.75f), road.GetComponentInChildren<MeshRenderer>().lightmapScaleOffset);
        Assert.Empty(mErrors);
    }

    static string PlayingClip(Animation animation)
    {
        // Returns the name of the first playing state, or null when none is playing.
        foreach (AnimationState state in animation) if (animation.IsPlaying(state.name)) return state.name;
        return null;
    }

    [Fact]
    public void DoorsPlayTheirStatesAndTheWallsSwitchToTheAwardSectionAndItsSkyAndBack()
    {
        Run(15);
        Animation door = null;
        // If several active roots are named "40001", the last one found is used.
        foreach (GameObject go in EngineLoop.RootObjects()) if (go.name == "40001" && go.activeSelf) door = go.transform.Find("Door/EffectAnimation").GetComponent<Animation>();
        var clips = new List<string>();
        for (int i = 0; i < 10 * 30; i++)
        {
            mHost.Frame();
            string clip = PlayingClip(door);
            // Notes a clip only when it differs from the last one noted, so repeats of one clip
            // count once.
            if (clip != null && (clips.Count == 0 || clip != clips[clips.Count - 1])) clips.Add(clip);
        }
        Assert.Equal("DoorAction DoorDisappear DoorThirdState", string.Join(" ", clips));

        string sky = RenderSettings.skybox.name;
        Assert.StartsWith("TTM_Sky_model", sky);
        // Waits at most 50 s for the award section. The sky then switches, the flight goes more
        // than 20 above `SpaceHeight`, and the runner lands back near that height.
        Assert.True(WaitFor(() => SceneSectionManager.Instance.pSectionState == SectionState.Award, 50));
        int distance = Logic.GetRoleDis();
        Assert.Equal("aw_skybox", RenderSettings.skybox.name);
        Assert.True(Peak(10) > TheGlobalVariable.SpaceHeight + 20);
        Assert.True(WaitFor(() => Pos.y < TheGlobalVariable.SpaceHeight + 0.5f, 20));
        Assert.InRange(Pos.y, TheGlobalVariable.SpaceHeight - 0.1f, TheGlobalVariable.SpaceHeight + 0.5f);
        // While in the award section, every active road is either named "30019" or still lies at y
        // 0.
        Assert.True(Active<RoadBase>().TrueForAll(road => road.name == "30019" || road.transform.position.y == 0));

        Assert.True(WaitFor(() => SceneSectionManager.Instance.pSectionState == SectionState.Common, 30));
        Assert.Equal(sky, RenderSettings.skybox.name);
        mHost.Wait(1);
        // Back in the common section the old sky returns, the runner is on the ground and alive,
        // and more than 1350 distance has been added since the award began.
        Assert.True(Pos.y < 0.3f && !Logic.IsPlayerDie() && Logic.GetRoleDis() > distance + 1350);
        Assert.Empty(Active<RoadBase>().FindAll(road => road.name == "30019"));
        Assert.Empty(mErrors);
    }

    // Runs fast (the logic's FixSpeed) and steps aside from the random prop so that no award flight slows the run.
    [Fact]
    public void PastEightThousandTheWorldShiftsBackWithTheRoadAndTheDistanceKeepsCounting()
    {
        Run(11);
        Logic.FixSpeed(200);
        bool aside = false;
        GameObject under = null;
        float roadZ = 0, z = 0;
        int distance = 0;
        // The loop runs until z goes down, which happens only when the world shifts back.
        while (Pos.z >= z)
        {
            z = Pos.z;
            distance = Logic.GetRoleDis();
            // The road under the runner is the one that starts at or before its z and ends after
            // it.
            under = Active<RoadBase>().Find(r => r.transform.position.z <= z && r.transform.Find("Point/EndPoint").position.z > z);
            roadZ = under.transform.position.z;
            bool prop = false;
            foreach (GameObject go in EngineLoop.RootObjects())
                if (go.name == "40015" && go.activeSelf && go.transform.position.z > z - 5 && go.transform.position.z < z + 200) prop = true;
            // Swipes left when a "40015" prop is between 5 behind and 200 ahead, and right once it
            // has gone. `aside` makes each swipe happen only on a change.
            if (prop != aside) Assert.True(mHost.Swipe(prop ? "left" : "right"));
            else mHost.Frame();
            aside = prop;
            // The run must reach the shift within 60 s of game time and without dying.
            Assert.True(Time.time < 60 && !Logic.IsPlayerDie(), "at " + Pos);
        }
        Assert.InRange(Pos.z, 0, 40);
        // After the shift the runner is within the first 40 units, the road under it has moved
        // back by exactly 8000, and the distance has gone up by at most 40, so it keeps counting.
        Assert.Equal(roadZ - 8000, under.transform.position.z, 1);
        Assert.InRange(Logic.GetRoleDis(), distance, distance + 40);
        mHost.Wait(1);
        Assert.True(Pos.y > -0.1f && !Logic.IsPlayerDie() && Logic.GetRoleDis() > distance + 150);
        Assert.Empty(mErrors);
    }

    static List<SEHCharacter> AIs { get { return SEHCharacterManager.Instance.pLstAIPlayer; } }

    // After the first run: pause, quit to the title, Start, the menu's start button.
    void StartFromTheMenu()
    {
        Run(11);
        Assert.True(mHost.Tap("RCGamePanel/BtnPause"));
        Assert.True(mHost.Tap("BtnQuit"));
        mHost.Wait(4);
        Assert.True(mHost.Tap("RCStartPanel/BtnStart"));
        mHost.Wait(3);
        Assert.True(mHost.Tap("BottomBtns/BtnStart"));
        // Waits at most 2 s for the intro's object to appear.
        Assert.True(WaitFor(() => GameObject.Find("SEHGameBeginManage") != null, 2));
        mHost.Frame();
    }

    [Fact]
    public void StartingFromTheMenuPlaysTheIntroWithTheAIAndTheRunStartsWhenTheStartAnimationEnds()
    {
        StartFromTheMenu();
        Assert.Equal("105", AIs[0].name);
        Assert.Equal(new Vector3(0, 0.02f, 0), Pos);
        // The AI named "105" starts beside and behind the runner, which stands at the origin,
        // stopped in its "Start" state.
        Assert.Equal(new Vector3(1, 0.02f, -1.6f), AIs[0].transform.position);
        Assert.True(Logic.IsStopBehavior() && InState(Player.pAnimator, "Start"));
        Vector3 camera = SEHCameraManage.Instance.pCamera.transform.localPosition;
        float begin = Time.time;
        mHost.Wait(1);
        // The camera moves more than 1 unit during the first second of the intro.
        Assert.True(Vector3.Distance(camera, SEHCameraManage.Instance.pCamera.transform.localPosition) > 1);

        Assert.True(WaitFor(() => !Logic.IsStopBehavior(), 12));
        // The run starts between 2.5 and 3.5 s into the intro, with the runner between z 5 and 6.
        Assert.InRange(Time.time - begin, 2.5f, 3.5f);
        Assert.InRange(Pos.z, 5, 6);
        Assert.True(WaitFor(() => Pos.z > 20, 2));
        Assert.True(GameStateManager.Instance.pCurrentGS.GetUIPage<RCGamePanel>().pIsShow);
        Assert.Single(AIs);
        Assert.True(WaitFor(() => GameObject.Find("SEHGameBeginManage") == null, 40));
        // Within 40 s the intro object is gone and the AI list is empty, while the run goes on
        // past 150.
        Assert.Empty(AIs);
        Assert.True(Pos.z > 150 && !Logic.IsStopBehavior());
        Assert.Empty(mErrors);
    }

    [Fact]
    public void RoadPointsMakeTheAIChangeLaneJumpAndRoll()
    {
        StartFromTheMenu();
        SEHCharacter ai = AIs[0];
        BoxCollider front = ai.transform.Find("FrontTrigger").GetComponent<BoxCollider>();
        var moves = new List<string>();
        // A move is noted once, the first time its condition holds, so the list gives the order in
        // which the moves first happened.
        System.Action<string, bool> note = (move, now) => { if (now && !moves.Contains(move)) moves.Add(move); };
        while (ai.transform.position.z < 100)
        {
            mHost.Frame();
            Vector3 at = ai.transform.position;
            note("L", at.x < -3.9f);
            note("Up", at.y > 2);
            // "R" only counts after "L", when the AI is back near the middle lane.
            note("R", moves.Contains("L") && at.x > -0.1f);
            note("Down", front.center.y < -0.5f);
            Assert.True(Time.time < 30);
        }
        Assert.Equal("L Up R Down", string.Join(" ", moves));
        // No active root object whose name starts with "4001" is left, except "40010".
        Assert.True(System.Array.TrueForAll(EngineLoop.RootObjects(), go => !go.name.StartsWith("4001") || go.name == "40010" || !go.activeSelf));
        Assert.Empty(mErrors);
    }

    [Fact]
    public void DuringTheRunTheAIAppearsIsCaughtRunsAwayAndIsRemoved()
    {
        Run(3);
        // This command puts the AI 150 ahead of the runner.
        mHost.Command("key L");
        SEHCharacter ai = AIs[0];
        Assert.Equal(Pos.z + 150, ai.transform.position.z, 0);
        Assert.True(WaitFor(() => Logic.IsBehaviorStatusFight(), 40));
        // While caught, the AI is in the runner's lane, both play "CaughtStart" and the hammer
        // prop is shown.
        Assert.Equal(Pos.x, ai.transform.position.x);
        Assert.True(InState(Player.pAnimator, "CaughtStart") && InState(ai.pAnimator, "CaughtStart"));
        Assert.True(Player.pCharacterAloneData.HammerPropPoint.Find("HammerProp(Clone)").gameObject.activeSelf);
        Assert.True(WaitFor(() => !Logic.IsBehaviorStatusFight(), 5.5f));
        float caught = Pos.z;
        // After the fight, within 20 s the AI is removed and destroyed, and the runner has gone on
        // more than 100.
        Assert.True(WaitFor(() => AIs.Count == 0, 20));
        Assert.True(ai == null);
        Assert.True(Pos.z > caught + 100 && !Logic.IsStopBehavior());
        Assert.Empty(mErrors);
    }

    [Fact]
    public void HittingASimpleMonsterKillsItShakesTheCameraAndGivesTheRoadAward()
    {
        Run(1);
        RCGamePanel hud = GameStateManager.Instance.pCurrentGS.GetUIPage<RCGamePanel>();
        Transform camera = SEHCameraManage.Instance.pCamera.transform;
        GameObject monster = null;
        // The lambda both finds the monster and stores it in `monster` for the waits and checks
        // that follow.
        Assert.True(WaitFor(() => (monster = System.Array.Find(EngineLoop.RootObjects(), go => go.name == "40010" && go.activeSelf)) != null, 15));
        // The award display is not there until the hit.
        Assert.Null(mHost.FindUI("RCGamePanel/Award"));
        Assert.True(WaitFor(() => !monster.activeSelf, 15));
        Assert.NotNull(Player.transform.Find("Escene_01_020"));
        float shake = 0;
        for (int i = 0; i < 10; i++)
        {
            mHost.Frame();
            // The largest sideways camera offset over 10 frames, taken as the shake.
            shake = Mathf.Max(shake, Mathf.Abs(camera.localPosition.x));
        }
        Assert.True(shake > 0.01f);
        Assert.NotNull(mHost.FindUI("RCGamePanel/Award"));
        // The hit counts one road task and gives a coin or diamond award, and the runner lives.
        Assert.Equal(1, hud.pTaskCount);
        Assert.True(hud.pTaskCoin + hud.pTaskDiamond > 0);
        Assert.False(Logic.IsPlayerDie());
        Assert.Empty(mErrors);
    }

    // The lane, jump and fall rules.
    [Fact]
    public void AJumpAskedForWhileFallingIsDoneOnLandingAndDownInTheAirDropsFastIntoARoll()
    {
        Run(11);
        float start = Time.time;
        Assert.True(mHost.Swipe("up"));
        Assert.True(WaitFor(() => !Logic.pIsJump, 2));
        // The length of a plain jump, used below as the yardstick for a fast drop.
        float plain = Time.time - start;

        Assert.True(mHost.Swipe("up"));
        float last = 0;
        // `last` holds the previous height, so the wait ends on the first frame that y drops,
        // which is the moment to ask for a jump while falling.
        Assert.True(WaitFor(() => { bool falling = Pos.y < last; last = Pos.y; return falling; }, 1));
        Assert.True(mHost.Swipe("up"));
        // The jump asked for in the air happens on landing: near the ground, then above 1 within
        // half a second.
        Assert.True(WaitFor(() => Pos.y < 0.5f, 2));
        Assert.True(WaitFor(() => Pos.y > 1, 0.5f));
        Assert.True(WaitFor(() => !Logic.pIsJump, 2));

        BoxCollider front = Player.transform.Find("FrontTrigger").GetComponent<BoxCollider>();
        start = Time.time;
        Assert.True(mHost.Swipe("up"));
        Assert.True(mHost.Swipe("down"));
        Assert.True(WaitFor(() => !Logic.pIsJump, 2));
        // Swiping down in the air lands at least 0.2 s sooner than the plain jump and ends in a
        // roll.
        Assert.True(Time.time - start < plain - 0.2f, (Time.time - start) + " against " + plain);
        Assert.Equal(-0.6f, front.center.y, 2);
        Assert.Empty(mErrors);
    }

    // The death rules: a side hit bounces back, the big ball takes a hit and loses time, water ends the ball and kills,
    // a car ahead throws the runner (Die2) and goes.
    [Theory]
    [InlineData(11, 303.5f, "side")]
    [InlineData(11, 200, "ball")]
    [InlineData(3, 200, "ball")]
    [InlineData(11, 0, "car")]
    public void SideHitsAndTheBallSpareTheRunnerButWaterAndCarsDoNot(int seed, float at, string how)
    {
        Run(seed);
        // Waits until z passes `at`. The car case uses 0, so it acts at once.
        Assert.True(WaitFor(() => Pos.z > at, 20));
        if (how == "ball")
        {
            Logic.CallSuperSprint();
            Assert.True(WaitFor(() => Logic.isUseBigBoll(), 2));
        }
        // The car case swipes right into the car at 307 of seed 11. The other cases swipe left,
        // into the obstacle at 307 (seed 11) or the water at 367 (seed 3).
        Assert.True(mHost.Swipe(how == "car" ? "right" : "left"));
        bool reduced = false;
        // Steps until a death or z 380, which is past both hazards.
        while (!Logic.IsPlayerDie() && Pos.z < 380)
        {
            mHost.Frame();
            // Notes whether the reduce display appeared in any frame.
            reduced |= mHost.FindUI("RCGamePanel/Prop/Reduce") != null;
        }
        if (how == "car")
        {
            Assert.True(Logic.IsPlayerDie() && InState(Player.pAnimator, "Die2", "Die6"));
            // After a car kills the runner, no active "40007" object remains.
            Assert.Null(System.Array.Find(EngineLoop.RootObjects(), go => go.name == "40007" && go.activeSelf));
        }
        else if (seed == 3)
        {
            Assert.True(Logic.IsPlayerDie() && InState(Player.pAnimator, "Die3") && !Logic.isUseBigBoll());
        }
        else if (how == "ball")
        {
            Assert.True(reduced && !Logic.IsPlayerDie());
        }
        else
        {
            // A side hit moves the runner back to the middle lane, counts one side impact and does
            // not kill.
            Assert.Equal(0f, Pos.x, 2);
            Assert.Equal(1, SceneSectionManager.Instance.pSideImpact);
            Assert.False(Logic.IsPlayerDie());
        }
        Assert.Empty(mErrors);
    }

    // The grammar and level-selection rules the road rests on.
    [Fact]
    public void TheGrammarPicksOneOfEachStarGroupNeverTheSameAsTheGroupsBeforeIt()
    {
        // A grammar with no "*" options gives its groups as they are.
        Assert.Equal(new[] { "21001", "21002" }, GameEditorData.GetGrammar("21001|21002"));
        var group = new List<string> { "21002", "21004", "21005" };
        for (int seed = 0; seed < 40; seed++)
        {
            Random.InitState(seed);
            // Groups are split by "|" and options by "*". For 40 seeds, the fixed ends stay in
            // place and the three starred groups each take a different option of the list.
            List<string> level = GameEditorData.GetGrammar("21001|21002*21004*21005|21002*21004*21005|21002*21004*21005|21003");
            Assert.Equal(5, level.Count);
            Assert.Equal("21001", level[0]);
            Assert.Equal("21003", level[4]);
            Assert.True(group.Contains(level[1]) && group.Contains(level[2]) && group.Contains(level[3]));
            Assert.True(level[1] != level[2] && level[3] != level[1] && level[3] != level[2], string.Join("|", level));
        }
    }

    [Fact]
    public void ARunPicksOneOfTheTwentyLevelsAndTheSectionsTheirOwnLevels()
    {
        Run(3);
        SectionData data = SectionData.Instance;
        for (int seed = 0; seed < 200; seed++)
        {
            Random.InitState(seed);
            data.Init(0);
            // For 200 seeds, `Init(0)` always gives at least 4 levels.
            Assert.True(data.LevelScene.Count >= 4, string.Join("|", data.LevelScene));
        }
        data.Init(10);
        // `Init(10)` and each section change give fixed pairs. `RecoverLevelScene` restores
        // `OriginalLevelScene`.
        Assert.Equal(new[] { "21004", "21005" }, data.LevelScene);
        data.ChangeToSubwaySection(2, 0);
        Assert.Equal(new[] { "21101", "21102" }, data.LevelScene);
        data.ChangeToSkySection(1, 0);
        Assert.Equal(new[] { "21201", "21201" }, data.LevelScene);
        data.ChangeToSubwaySection(2, 10);
        Assert.Equal(new[] { "21004", "21005" }, data.LevelScene);
        data.ChangeToWaterSection();
        Assert.Equal(new[] { "21001", "21002" }, data.LevelScene);
        data.RecoverLevelScene();
        Assert.Equal(data.OriginalLevelScene, data.LevelScene);

        // With `pSection` at the last index, `SetSectionStyle(0)` and `UpSectionPlayerData` leave
        // it at 0.
        RCPlayerData.Instance.pSection = data.LevelScene.Count - 1;
        data.SetSectionStyle(0);
        data.UpSectionPlayerData();
        Assert.Equal(0, RCPlayerData.Instance.pSection);
        Assert.Empty(mErrors);
    }
}
