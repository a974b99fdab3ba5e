/*
 * Plays the plane and shot modes through the host's press and release commands, then checks
 * positions, scores and physics after simulated frames; the level editor tests drive
 * GameEditorData's loaders, savers and parsers on copied Json assets. Pointer input is given as
 * world points and turned into screen points through the mode's camera. Editor saves rewrite the
 * copied files, and EngineLoop.Reset is called before each reload so the loaders read the new
 * text. Tests that use Random seed it first, and the locale test restores the culture in finally.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

// Plane mode, shot mode and the level editor's data tools.
public class PlaneShotAndEditorDataTests : GameTest
{
    /// <summary>
    /// Only root objects are searched, in RootObjects order, which the wingman test relies on to
    /// take index 0 as the left one.
    /// </summary>
    static List<GameObject> Active(string name)
    {
        return EngineLoop.RootObjects().Where(go => go.activeSelf && go.name == name).ToList();
    }

    /// <summary>
    /// Single throws unless exactly one root object has the name, active or not.
    /// </summary>
    static GameObject Root(string name) { return EngineLoop.RootObjects().Single(go => go.name == name); }

    /// <summary>
    /// Allows 0.05 units of drift; the message shows both vectors.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) { Assert.True(Vector3.Distance(expected, actual) < 0.05f, expected + " != " + actual); }

    // Holds the pointer on a world point, through Player's press command.
    void Press(Camera cam, Vector3 world)
    {
        // The invariant culture keeps a dot decimal in the command whatever the current locale.
        Vector3 s = cam.WorldToScreenPoint(world);
        mHost.Command(string.Format(CultureInfo.InvariantCulture, "press {0} {1}", s.x, s.y));
    }

    // Drags from the puck back against the aim and lets go: the puck goes toward `aim`.
    void Shoot(Transform puck, Vector3 aim)
    {
        // The press on the puck then at puck minus aim drags opposite the aim; e.g. aim (0,0,6)
        // drags to 6 units behind in z.
        Camera cam = ShotCamera.Instance.GetComponent<Camera>();
        Press(cam, puck.position);
        Press(cam, puck.position - aim);
        mHost.Command("release");
    }

    #region Plane mode

    Transform StartPlane()
    {
        // Two seconds let the mode build its plane, wingmen and enemy before the tests look them
        // up.
        mHost.Start("plane");
        mHost.Wait(2);
        return PlanePlayer.Instance.transform;
    }

    [Fact]
    public void PlaneFollowsTheHeldPointerOnly()
    {
        Transform plane = StartPlane();
        Vector3 target = new Vector3(-10, 12, 40);

        Press(PlaneCamera.Instance.GetComponent<Camera>(), target);
        mHost.Wait(3);
        Assert.True(Vector3.Distance(plane.position, target) < 1.5f, plane.position.ToString());

        mHost.Command("release");
        // With the pointer released and moved elsewhere, the plane must stay within 1.5 of the
        // target.
        EngineLoop.SetPointer(new Vector2(600, 1200), false);
        mHost.Wait(2);
        Assert.True(Vector3.Distance(plane.position, target) < 1.5f, plane.position.ToString());
    }

    [Fact]
    public void TheModesStartAddsWingmenThatFollowAtTheirOffsetsAndFire()
    {
        Transform plane = StartPlane();

        Press(PlaneCamera.Instance.GetComponent<Camera>(), new Vector3(10, 12, 20));
        mHost.Wait(3);

        List<GameObject> wingmen = Active("40050");
        Assert.Equal(2, wingmen.Count); // left and right
        // Offsets from the plane: (-3,0,-1) for the left wingman and (3,0,-1) for the right.
        Near(plane.position + new Vector3(-3, 0, -1), wingmen[0].transform.position);
        Near(plane.position + new Vector3(3, 0, -1), wingmen[1].transform.position);
        List<GameObject> bullets = Active("1003");
        for (int i = 0; i < 300 && bullets.Count == 0; i++, bullets = Active("1003")) mHost.Frame(); // the next volley
        Assert.NotEmpty(bullets);
        // One frame later the same bullet has moved forward in z.
        float z = bullets[0].transform.position.z;
        mHost.Frame();
        Assert.True(bullets[0].transform.position.z > z);
    }

    [Fact]
    public void BulletsDestroyTheEnemyAndAddItsScoreAndAmount()
    {
        StartPlane();
        GameObject enemy = Active("40093").Single();

        Press(PlaneCamera.Instance.GetComponent<Camera>(), new Vector3(-10, 12, 30));
        // Up to 300 frames, 10 s at 30 frames a second, for the bullets to reach and destroy the
        // enemy.
        for (int i = 0; i < 300 && enemy.activeSelf; i++) mHost.Frame();

        Assert.False(enemy.activeSelf);
        // One kill gives 100 score and an amount of 1.
        Assert.Equal(100, PlaneSectionManager.Instance.Score);
        Assert.Equal(1, PlaneSectionManager.Instance.Amount);
    }

    [Fact]
    public void EnemyHitsTakeArmourFirstThenLife()
    {
        StartPlane();
        GameObject enemy = Active("40093").Single();
        AniBase ani = enemy.GetComponent<AniBase>(); // armour 2, life 3

        // Four hits of 1 take the 2 armour and 2 of the 3 life, leaving the enemy alive with no
        // score; the fifth kills it for 100.
        for (int i = 0; i < 4; i++) ani.Damage(1);
        Assert.True(enemy.activeSelf);
        Assert.Equal(0, PlaneSectionManager.Instance.Score);

        ani.Damage(1);
        Assert.False(enemy.activeSelf);
        Assert.Equal(100, PlaneSectionManager.Instance.Score);
    }

    [Fact]
    public void APlaneFiresItsOwnConfiguredShotGroupAndKeepsItsRoute()
    {
        StartPlane();
        CfgCollectorManager cfg = CfgCollectorManager.Instance;
        BulletInfo side = new BulletInfo();
        side.Init("1003*0*0*0*0*0:1*0*0"); // a 1003 at once, flying along +x
        // Registers editor entries under 2001: the bullet list, a shot group whose CData names it,
        // and a route group naming route 1001.
        cfg.pBulletInfoEditor.Add("2001", new List<BulletInfo> { side });
        cfg.pBulletGroupEditor.Add("2001", new BulletGroupData { CData = "2001" });
        cfg.pRouteGroupEditor.Add("2001", new RouteGroupData { CData = "1001" });

        // Set up in the order Init, InitShotPoint, InitShotEditor, InitRouteEditor, borrowing the
        // first wingman's child0/ShotPoint.
        PlaneLogic logic = new PlaneLogic();
        logic.Init(new PlaneLogicInit { ShotEditor = "2001", RouteEditor = "2001" });
        logic.InitShotPoint(Active("40050")[0].transform.Find("child0/ShotPoint"));
        logic.InitShotEditor();
        logic.InitRouteEditor();
        Assert.Equal("2001", logic.GetPlaneLogic().RouteEditor);
        // Fires at (0,12,-20), so this bullet can be picked out from the mode's own 1003s by z <
        // -10, and exactly one is found.
        for (int i = 0; i < 2; i++) logic.Shot_EditorControl(new Vector3(0, 12, -20));

        Transform bullet = Active("1003").Single(b => b.transform.position.z < -10).transform;
        // The bullet starts 1 unit ahead in z, at -19, and one frame later has moved past x 1 with
        // z unchanged.
        Near(new Vector3(0, 12, -19), bullet.position);
        mHost.Frame();
        Assert.True(bullet.position.x > 1 && Mathf.Abs(bullet.position.z + 19) < 0.01f, bullet.position.ToString());
    }

    #endregion

    #region Shot mode

    Transform StartShot(string puck)
    {
        mHost.Start("shot");
        mHost.Wait(2);
        return GameObject.Find("ShotBoard(Clone)").transform.Find("Shots/" + puck);
    }

    [Fact]
    public void DraggingFromAPuckAimsAndReleaseLaunchesItTheOppositeWayUntilItRests()
    {
        Transform puck = StartShot("ShotA(1)");
        Camera cam = ShotCamera.Instance.GetComponent<Camera>();

        Press(cam, puck.position);
        // A 5-unit drag back in z shows both aim lines; the child is centred 2.5 ahead of the puck
        // and scaled 5 long in z.
        Press(cam, puck.position - new Vector3(0, 0, 5));
        Transform line = GameObject.Find("LineRenderCube2(Clone)").transform;
        Assert.True(line.gameObject.activeSelf && GameObject.Find("LineRenderCube(Clone)").activeSelf);
        Near(puck.position + new Vector3(0, 0, 2.5f), line.GetChild(0).position);
        Assert.Equal(5, line.GetChild(0).localScale.z, 2);

        mHost.Command("release");
        Assert.False(line.gameObject.activeSelf);
        Rigidbody body = puck.GetComponent<Rigidbody>();
        // Release hides the line and launches the puck along +z only, faster than 4.5.
        Assert.True(body.velocity.z > 4.5f && body.velocity.x == 0, body.velocity.ToString());
        // After 4 s it rests between z 35 and 42, from its start at z 30, and stays put another
        // second.
        mHost.Wait(4);
        Assert.Equal(Vector3.zero, body.velocity);
        Vector3 rest = puck.position;
        Assert.True(rest.z > 35 && rest.z < 42, rest.ToString());
        mHost.Wait(1);
        Assert.Equal(rest, puck.position);
    }

    [Fact]
    public void PucksOfOneTypeThatMeetAreCleanedUpOthersBounceOn()
    {
        Transform a1 = StartShot("ShotA(1)"), a2 = a1.parent.Find("ShotA(2)"), b1 = a1.parent.Find("ShotB(1)");

        // Shooting B along +x into an A moves both; neither is removed since their types differ.
        Shoot(b1, new Vector3(6, 0, 0));
        mHost.Wait(5);
        Assert.True(a1.gameObject.activeSelf && b1.gameObject.activeSelf);
        Assert.True(a1.position.x > 2 && b1.position.x > -10, a1.position + " " + b1.position);

        // Aiming A(1) at A(2) with a 10-unit drag: two pucks of one type meet and both are
        // deactivated, B stays.
        Shoot(a1, (a2.position - a1.position).normalized * 10);
        mHost.Wait(3);
        Assert.False(a1.gameObject.activeSelf);
        Assert.False(a2.gameObject.activeSelf);
        Assert.True(b1.gameObject.activeSelf);
    }

    [Fact]
    public void ShortDragsAndPressesOffAPuckLaunchNothing()
    {
        Transform puck = StartShot("ShotA(1)");
        Camera cam = ShotCamera.Instance.GetComponent<Camera>();

        // A 1.5-unit drag launches nothing.
        Shoot(puck, new Vector3(0, 0, 1.5f));
        // A press that starts off every puck shows no aim line, and its drag and release launch
        // nothing either.
        Press(cam, new Vector3(10, 12, 10));
        Assert.False(Root("LineRenderCube2(Clone)").activeSelf);
        Press(cam, new Vector3(10, 12, 0));
        mHost.Command("release");
        mHost.Wait(1);

        // The puck is still at its start, (0,12,30).
        Near(new Vector3(0, 12, 30), puck.position);
    }

    [Fact]
    public void AFrozenPuckCannotBeAimedUntilAHitThawsIt()
    {
        Transform b1 = StartShot("ShotB(1)"), a1 = b1.parent.Find("ShotA(1)");
        // IceStrength 1 then Init re-runs the section's setup, so B(1) starts frozen with its
        // Node/Collider active.
        b1.GetComponent<ShotPlayer>().IceStrength = 1;
        b1.parent.parent.GetComponent<ShotSectionManager>().Init();
        Vector3 start = b1.position;

        Shoot(b1, new Vector3(6, 0, 0));
        mHost.Wait(1);
        // The frozen puck ignores the shot and keeps its start.
        Assert.Equal(start, b1.position);
        Assert.True(b1.Find("Node/Collider").gameObject.activeSelf);

        // A(1) shot in -x hits B(1), which thaws it and hides the collider; B(1) then launches
        // along +z.
        Shoot(a1, new Vector3(-8, 0, 0));
        mHost.Wait(3);
        Assert.False(b1.GetComponent<ShotPlayer>().InFreeze());
        Assert.False(b1.Find("Node/Collider").gameObject.activeSelf);
        Vector3 thawed = b1.position;
        Shoot(b1, new Vector3(0, 0, 6));
        mHost.Wait(1);
        Assert.True(b1.position.z > thawed.z + 1, b1.position.ToString());
    }

    [Fact]
    public void ATapOnAFrozenPuckLeavesNothingForALaterPressOffThePucksToLaunch()
    {
        Transform b1 = StartShot("ShotB(1)"), a1 = b1.parent.Find("ShotA(1)");
        b1.GetComponent<ShotPlayer>().IceStrength = 1;
        b1.parent.parent.GetComponent<ShotSectionManager>().Init();
        Camera cam = ShotCamera.Instance.GetComponent<Camera>();

        Shoot(a1, new Vector3(-8, 0, 0)); // slides into b1 and thaws it
        // B(1) is tapped while A(1) is still sliding, so it is frozen; after the thaw a press and
        // drag off the pucks must not launch it, z holding to one decimal.
        Press(cam, b1.position);
        mHost.Command("release");
        mHost.Wait(3);
        Assert.False(b1.GetComponent<ShotPlayer>().InFreeze());
        Vector3 thawed = b1.position;

        Press(cam, new Vector3(10, 12, 10));
        Press(cam, new Vector3(10, 12, 0));
        mHost.Command("release");
        mHost.Wait(1);
        Assert.Equal(thawed.z, b1.position.z, 1);
    }

    #endregion

    #region Level editor data

    // The level data read from a copy of the shipped Data/Json folder, which the saves rewrite.
    void UseDataCopy()
    {
        string json = Path.Combine(Application.dataPath, "Resources", "Data", "Json");
        // Each file is listed as Data/Json/<name>, the Resources-relative form the loaders use.
        UseAssets(Directory.GetFiles(json).Select(f => "Data/Json/" + Path.GetFileName(f)).ToArray());
    }

    // Load, add, save, load: every entry kept, one more, a copy of the highest id (up to `limit`) under the next id.
    static void AddsOneFromTheHighestId<T>(string table, Func<Dictionary<string, T>> load, Action<Dictionary<string, T>> add,
        Action<Dictionary<string, T>> save, int limit = int.MaxValue)
    {
        Dictionary<string, T> data = load();
        // Entries are snapshotted as JSON text, so changes add or save make to the same objects
        // cannot hide in the comparison.
        Dictionary<string, string> before = data.ToDictionary(kv => kv.Key, kv => JsonMapper.ToJson(kv.Value));
        // from is the highest numeric key at or below limit and added the one after: keys 1, 2,
        // 20001 with limit 19999 give 2 and 3; Max throws if no key qualifies.
        string from = data.Keys.Select(int.Parse).Where(k => k <= limit).Max().ToString(), added = (int.Parse(from) + 1).ToString();
        add(data);
        save(data);
        EngineLoop.Reset(); // drops the loaded text, as the editor's asset refresh does

        Dictionary<string, T> back = load();
        // Messages carry the table and key so a failure shows which entry differs.
        Assert.True(before.Count + 1 == back.Count, table);
        foreach (var kv in before) Assert.True(kv.Value == JsonMapper.ToJson(back[kv.Key]), table + " " + kv.Key);
        Assert.True(before[from] == JsonMapper.ToJson(back[added]), table + " " + added);
    }

    [Fact]
    public void EachTableGainsAnEntryCopiedFromItsHighestIdAndLoadsBack()
    {
        UseDataCopy();
        AddsOneFromTheHighestId("LevelID", GameEditorData.LoadJson_LevelID, d => GameEditorData.AddJson(ref d), GameEditorData.SaveJson);
        AddsOneFromTheHighestId("RoadID", () => GameEditorData.LoadJson_RoadID(), d => GameEditorData.AddJson(ref d), d => GameEditorData.SaveJson(d));
        // UnitRoad and UnitPath copy the highest id under their limits, 19999 and 39999, rather
        // than the overall highest.
        AddsOneFromTheHighestId("UnitRoad", () => GameEditorData.LoadJson_UnitRoad(), d => GameEditorData.AddJson(ref d, 0), d => GameEditorData.SaveJson(d), 19999);
        for (int i = 0; i < 2; i++) // a second add: "2" is read as a number below the limit "19999"
            AddsOneFromTheHighestId("MainRoad", () => GameEditorData.LoadJson_UnitRoad(GameEditorData.MainRoad_MobilePath), d => GameEditorData.AddJson(ref d, 0), d => GameEditorData.SaveJson(d, GameEditorData.MainRoad_Path));
        // After the two adds the main road's keys are 1, 2 and 3.
        Assert.Equal(new[] { "1", "2", "3" }, GameEditorData.LoadJson_UnitRoad(GameEditorData.MainRoad_MobilePath).Keys.OrderBy(int.Parse));
        AddsOneFromTheHighestId("UnitPath", () => GameEditorData.LoadJson_UnitPath(), d => GameEditorData.AddJson(ref d), d => GameEditorData.SaveJson(d), 39999);
        AddsOneFromTheHighestId("BulletPath", () => GameEditorData.LoadJson_UnitPath(GameEditorData.BulletPath_MobilePath), d => GameEditorData.AddJson(ref d), d => GameEditorData.SaveJson(d, GameEditorData.BulletPath_Path));
        AddsOneFromTheHighestId("UnitRobot", GameEditorData.LoadJson_RobotAI, d => GameEditorData.AddJson(ref d), GameEditorData.SaveJson);
        AddsOneFromTheHighestId("TaskID", GameEditorData.LoadJson_TaskID, d => GameEditorData.AddJson(ref d), GameEditorData.SaveJson);
        AddsOneFromTheHighestId("LoadTip", GameEditorData.LoadJson_LoadTip, d => GameEditorData.AddJson(ref d), GameEditorData.SaveJson);
        AddsOneFromTheHighestId("UnitBullet", GameEditorData.LoadJson_UnitBullet, d => GameEditorData.AddJson(ref d), GameEditorData.SaveJson);
        AddsOneFromTheHighestId("BulletGroup", GameEditorData.LoadJson_BulletGroup, d => GameEditorData.AddJson(ref d), GameEditorData.SaveJson);
        AddsOneFromTheHighestId("BulletStype", GameEditorData.LoadJson_BulletStype, d => GameEditorData.AddJson(ref d), GameEditorData.SaveJson);
        AddsOneFromTheHighestId("UnitRoute", GameEditorData.LoadJson_UnitRoute, d => GameEditorData.AddJson(ref d), GameEditorData.SaveJson);
        AddsOneFromTheHighestId("RouteGroup", GameEditorData.LoadJson_RouteGroup, d => GameEditorData.AddJson(ref d), GameEditorData.SaveJson);
        // The editor-only tables are not shipped: a first entry is written as the editor would.
        Assert.Null(GameEditorData.LoadJson_LightMap());
        // Seeds key 4 so the add has a highest id to copy, under 5.
        GameEditorData.SaveJson(new Dictionary<string, LightMapEditorData> { { "4", new LightMapEditorData { Light = "LightMapJson1" } } });
        AddsOneFromTheHighestId("LightMapEditor", GameEditorData.LoadJson_LightMap, d => GameEditorData.AddJson(ref d), GameEditorData.SaveJson);

        // TextClass round-trips its list, and GetMapData indexes the loaded entries by ID.
        var text = new TextClass { ListData = new List<TextClassData> { new TextClassData { ID = "7", IntID = 7 } } };
        GameEditorData.SaveJson(new Dictionary<string, TextClass> { { "Tip", text } });
        EngineLoop.Reset();
        Dictionary<string, TextClass> textBack = GameEditorData.LoadJson_TextClass();
        Assert.Equal(JsonMapper.ToJson(text.ListData), JsonMapper.ToJson(textBack["Tip"].ListData));
        Assert.Equal(7, textBack["Tip"].GetMapData()["7"].IntID);
    }

    [Fact]
    public void TheLevelDataKeepsItsDotDecimalsOnACommaLocale()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        try
        {
            // de-DE writes a comma decimal, so the asserts catch any locale-dependent formatting
            // or parsing.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            mHost.Start();
            // A unit placed in the editor is written and read back with dots.
            UnitInfoData unit = new UnitInfoData { DMatrix = GameEditorData.GetCompress(new Vector3(1.5f, 0, 2), Vector3.zero, Vector3.one) };
            // Position, rotation and scale are joined by '^', their components by '*'.
            Assert.Equal("1.5*0*2^0*0*0^1*1*1", unit.DMatrix);
            unit.Init();
            Assert.Equal(new Vector3(1.5f, 0, 2), unit.GetPosition());
        }
        finally { CultureInfo.CurrentCulture = culture; }

        // After the culture is restored, the config loaded at start under de-DE still holds its
        // fractions 0.3 and 0.5.
        Assert.Equal(new Vector3(0.3f, 0, 1), CfgCollectorManager.Instance.pBulletStypeEditor["1"][1]);
        Assert.Equal(0.5f, CfgCollectorManager.Instance.pBulletInfoEditor["1001"][0].BulletLoading);
    }

    [Fact]
    public void LoadJsonManageLoadsBackWhatItSaves()
    {
        UseDataCopy();
        // Save writes under Scripts/LoadJsonManage, so the folder is created first.
        Directory.CreateDirectory(Application.dataPath + "/Scripts/LoadJsonManage");
        LoadJsonManage.Save();
        var saved = new JsonSaveData();
        // The relative path leads from Resources up to the file Save wrote; a fresh JsonSaveData
        // gives the expected values.
        var back = (JsonLoadData)LoadJsonManage.Load(new JsonLoadData(), "../Scripts/LoadJsonManage/LoadJsonManage");
        Assert.Equal(saved.strName, back.strName);
        Assert.Equal(JsonMapper.ToJson(saved.lstName), JsonMapper.ToJson(back.lstName));
        // lstName2 stays null after the round trip.
        Assert.Null(back.lstName2);

        // The lightmap data, a terrain added, saved as JSON and read back through Load.
        var map = (SEHLightMapDataMangage)LoadJsonManage.Load(new SEHLightMapDataMangage(), "Data/Json/LightMapJson");
        List<SEHLightMapData> terrains = map.lstLightMapParent[0].lstLightMapData;
        // Adds a terrain to the first parent so the saved text differs from the shipped one.
        terrains.Add(new SEHLightMapData { name = "Terrain_new", lightMapID = 3, lightMapOffset = "1|0.5|0|0.5" });
        string json = JsonMapper.ToJson(map);
        GameEditorData.SaveJsonBaseData(json, "/Resources/Data/Json/LightMapJson.txt");
        EngineLoop.Reset();
        // After Reset, Load must read the new file and give back exactly the saved JSON.
        Assert.Equal(json, JsonMapper.ToJson(LoadJsonManage.Load(new SEHLightMapDataMangage(), "Data/Json/LightMapJson")));
    }

    [Fact]
    public void GrammarPicksOneOfEachStarredGroupNeverTheSameTwiceInARow()
    {
        UnityEngine.Random.InitState(5);
        // Entries without a star come back as they are.
        Assert.Equal(new[] { "1", "2", "3" }, GameEditorData.GetGrammar("1|2|3"));
        for (int i = 0; i < 20; i++)
        {
            // Each starred group gives one option, differing from the two before it (checked for 2
            // to 4): picks of 1 then 2 force 3 at index 3; fixed 9 and 8 keep their places.
            List<string> list = GameEditorData.GetGrammar("9|1*2|1*2|1*2*3|1*2*3|8|1*2");
            Assert.Equal(7, list.Count);
            Assert.Equal(new[] { "9", "8" }, new[] { list[0], list[5] });
            for (int j = 2; j < 5; j++) Assert.DoesNotContain(list[j], new[] { list[j - 1], list[j - 2] }); // nor as the one before that
            Assert.Contains(list[6], new[] { "1", "2" });

            // GetGrammarForRandom gives the picks joined by '|'; its two 3*4 groups never match.
            string[] parts = GameEditorData.GetGrammarForRandom("5|3*4|3*4").Split('|');
            Assert.Equal("5", parts[0]);
            Assert.NotEqual(parts[1], parts[2]);
        }
    }

    [Fact]
    public void GrammarFormatPicksBeforeTheCountAndFlagsBadCounts()
    {
        UnityEngine.Random.InitState(3);
        // The :3 count adds no entries to this list: index 1 is one pick from 1*2 and index 2
        // comes from 4*5.
        List<string> list = GameEditorData.GetGrammarFormat("7|1*2:3|4*5");
        Assert.Equal("7", list[0]);
        Assert.Contains(list[1], new[] { "1", "2" });
        Assert.Contains(list[2], new[] { "4", "5" });

        var errors = new List<string>();
        Application.LogCallback log = (text, stack, type) => { if (type == LogType.Error) errors.Add(text); };
        Application.logMessageReceived += log;
        try
        {
            // A count of 3 on a two-option group passes without an error.
            GameEditorData.GetGrammarFormatCount("1*2:3|4|5*6", "10001");
            Assert.Empty(errors);
            // Counts of 1, non-numeric counts and a second colon each log one error naming the
            // level id.
            foreach (string bad in new[] { "1*2:1", "1*2:x", "1:2:3" }) GameEditorData.GetGrammarFormatCount("4|" + bad, "10002");
            Assert.Equal(Enumerable.Repeat("Error Format LevelID ID=10002", 3), errors);
        }
        finally { Application.logMessageReceived -= log; }
    }

    [Fact]
    public void RobotDataCheckPassesTheShippedDataAndNamesTheFirstFault()
    {
        // The shipped robot data passes the check.
        Assert.Equal("Success.", GameEditorData.RobotDataCheck(GameEditorData.LoadJson_RobotAI()));
        // Each Action goes under key 7; the expected text names the fault: an entry without a
        // colon, a key or value not an int, a type above 5, or a value out of its type's range,
        // e.g. 0:9 passes but 0:10 fails, 1:399 passes but 1:400 fails.
        var cases = new Dictionary<string, string>
        {
            { "0:9|1:399|2:0|3:1|4:1|5:1", "Success." },
            { "0:1|2", "Error Data Child ID =7" },
            { "a:1", "Error Data Key Not Int ID =7" },
            { "1:b", "Error Data Value Not Int ID =7" },
            { "6:1", "Error Data Type ID=7" },
            { "0:10", "Error Data 0 ID=7" },
            { "1:400", "Error Data 1 ID=7" },
            { "2:400", "Error Data 2 ID=7" },
            { "3:2", "Error Data 3 ID=7" },
            { "4:0", "Error Data 4 ID=7" },
            { "5:2", "Error Data 5 ID=7" },
        };
        foreach (var c in cases)
            Assert.Equal(c.Value, GameEditorData.RobotDataCheck(new Dictionary<string, RobotAIData> { { "7", new RobotAIData { Action = c.Key } } }));
    }

    #endregion
}
