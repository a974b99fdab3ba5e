// The level editor's data part, on a copy of the level data (it rewrites the copy's Resources/Data/Json):
//   mkdir -p /tmp/assets/Resources/Data && cp -r src/Assets/Resources/Data/Json /tmp/assets/Resources/Data/
//   RCAT_ASSETS_PATH=/tmp/assets dotnet run --project tools/EditorData
// Each table loads, gains an entry (AddJson), saves (SaveJson) and loads back; the lightmap data does so through LoadJsonManage.
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// AddJson takes its dictionary by ref, which Func and Action cannot express, so the adders are
    /// passed as this delegate.
    /// </summary>
    delegate void Adder<T>(ref Dictionary<string, T> data);
    /// <summary>
    /// Checks are queued rather than run at once, so every reload happens after all saves and after
    /// EngineLoop.Reset.
    /// </summary>
    static readonly List<Func<bool>> sChecks = new List<Func<bool>>();

    public static int Main()
    {
        // Without the variable the tool exits with 1 and writes nothing.
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("RCAT_ASSETS_PATH")))
        {
            Console.WriteLine("Set RCAT_ASSETS_PATH to a copy of the Assets folder: this rewrites its level data.");
            return 1;
        }
        Table("LevelID", GameEditorData.LoadJson_LevelID, GameEditorData.AddJson, GameEditorData.SaveJson);
        Table("RoadID", () => GameEditorData.LoadJson_RoadID(), GameEditorData.AddJson, d => GameEditorData.SaveJson(d));
        Table("UnitRoad", () => GameEditorData.LoadJson_UnitRoad(), (ref Dictionary<string, UnitInfoDetail> d) => GameEditorData.AddJson(ref d, 0), d => GameEditorData.SaveJson(d));
        // Loads from the mobile path but saves to MainRoad_Path; the queued check reloads from the
        // mobile path.
        Table("MainRoad", () => GameEditorData.LoadJson_UnitRoad(GameEditorData.MainRoad_MobilePath), (ref Dictionary<string, UnitInfoDetail> d) => GameEditorData.AddJson(ref d, 0), d => GameEditorData.SaveJson(d, GameEditorData.MainRoad_Path));
        Table("UnitPath", () => GameEditorData.LoadJson_UnitPath(), (ref Dictionary<string, UnitPathData> d) => GameEditorData.AddJson(ref d), d => GameEditorData.SaveJson(d));
        // Same split as MainRoad: load from BulletPath_MobilePath, save to BulletPath_Path.
        Table("BulletPath", () => GameEditorData.LoadJson_UnitPath(GameEditorData.BulletPath_MobilePath), (ref Dictionary<string, UnitPathData> d) => GameEditorData.AddJson(ref d), d => GameEditorData.SaveJson(d, GameEditorData.BulletPath_Path));
        Table("UnitRobot", GameEditorData.LoadJson_RobotAI, GameEditorData.AddJson, GameEditorData.SaveJson);
        Table("TaskID", GameEditorData.LoadJson_TaskID, GameEditorData.AddJson, GameEditorData.SaveJson);
        Table("LoadTip", GameEditorData.LoadJson_LoadTip, GameEditorData.AddJson, GameEditorData.SaveJson);
        Table("UnitBullet", GameEditorData.LoadJson_UnitBullet, GameEditorData.AddJson, GameEditorData.SaveJson);
        Table("BulletGroup", GameEditorData.LoadJson_BulletGroup, GameEditorData.AddJson, GameEditorData.SaveJson);
        Table("BulletStype", GameEditorData.LoadJson_BulletStype, GameEditorData.AddJson, GameEditorData.SaveJson);
        Table("UnitRoute", GameEditorData.LoadJson_UnitRoute, GameEditorData.AddJson, GameEditorData.SaveJson);
        Table("RouteGroup", GameEditorData.LoadJson_RouteGroup, GameEditorData.AddJson, GameEditorData.SaveJson);
        // The two editor-only tables are not shipped: a first entry is written as the editor would.
        if (GameEditorData.LoadJson_LightMap() == null)
            GameEditorData.SaveJson(new Dictionary<string, LightMapEditorData> { { "1", new LightMapEditorData { Light = "LightMapJson" } } });
        // Seeded just above, so this table has data and gets a check.
        Table("LightMapEditor", GameEditorData.LoadJson_LightMap, GameEditorData.AddJson, GameEditorData.SaveJson);

        // TextClass has no AddJson: it loads, saves and loads back.
        if (GameEditorData.LoadJson_TextClass() == null)
            GameEditorData.SaveJson(new Dictionary<string, TextClass> { { "Tip", new TextClass { ListData = new List<TextClassData> { new TextClassData { ID = "1", IntID = 1 } } } } });
        Dictionary<string, TextClass> text = GameEditorData.LoadJson_TextClass();
        GameEditorData.SaveJson(text);
        string textJson = JsonMapper.ToJson(text);
        sChecks.Add(() => Report("TextClass", text.Count > 0 && JsonMapper.ToJson(GameEditorData.LoadJson_TextClass()) == textJson, text.Count + " entries"));

        // The lightmap data: a terrain entry copied from the last one, saved as JSON and read back by LoadJsonManage.Load.
        SEHLightMapDataMangage map = LoadJsonManage.Load(new SEHLightMapDataMangage(), "Data/Json/LightMapJson") as SEHLightMapDataMangage;
        // Throws if there is no parent or the first parent has no terrains.
        List<SEHLightMapData> terrains = map.lstLightMapParent[0].lstLightMapData;
        SEHLightMapData last = terrains[terrains.Count - 1];
        // The copy's name gains a suffix, e.g. "T3" becomes "T3_1".
        terrains.Add(new SEHLightMapData { name = last.name + "_1", lightMapID = last.lightMapID, lightMapOffset = last.lightMapOffset });
        string mapJson = JsonMapper.ToJson(map);
        GameEditorData.SaveJsonBaseData(mapJson, "/Resources/Data/Json/LightMapJson.txt");
        sChecks.Add(() => Report("LightMapJson", JsonMapper.ToJson(LoadJsonManage.Load(new SEHLightMapDataMangage(), "Data/Json/LightMapJson")) == mapJson, terrains.Count + " terrains"));

        // LoadJsonManage.Save writes its sample data; Load reads it back into the reading class.
        Directory.CreateDirectory(Application.dataPath + "/Scripts/LoadJsonManage");
        LoadJsonManage.Save();
        JsonSaveData saved = new JsonSaveData();
        sChecks.Add(() =>
        {
            JsonLoadData back = LoadJsonManage.Load(new JsonLoadData(), "../Scripts/LoadJsonManage/LoadJsonManage") as JsonLoadData;
            return Report("LoadJsonManage", back.strName == saved.strName && back.iCount == saved.iCount && back.xinge == saved.xinge
                && JsonMapper.ToJson(back.lstName) == JsonMapper.ToJson(saved.lstName), back.lstName.Count + " list items");
        });

        // Must follow every save and precede the checks.
        EngineLoop.Reset(); // drops the loaded text assets, as the editor's asset refresh does after writing
        int failed = 0;
        foreach (Func<bool> check in sChecks) if (!check()) failed++;
        // The exit code is the count of failed checks, so 0 means all passed.
        return failed;
    }

    // Loads a table, adds an entry and saves it; the check loads it back: every entry kept, one more, copied from the highest id.
    static void Table<T>(string name, Func<Dictionary<string, T>> load, Adder<T> add, Action<Dictionary<string, T>> save)
    {
        Dictionary<string, T> data = load();
        // A table that loads as null gets no check and does not count as a failure.
        if (data == null)
        {
            Console.WriteLine(name + ": no data");
            return;
        }
        // The keys are snapshotted before add, because add may replace the dictionary through ref.
        List<string> keys = new List<string>(data.Keys);
        add(ref data);
        string added = null;
        // If several keys are new, the last enumerated wins. If none are, added stays null and
        // int.Parse throws.
        foreach (string key in data.Keys) if (!keys.Contains(key)) added = key;
        // Keys must be integers; an added "12" compares against "11".
        string source = (int.Parse(added) - 1).ToString();
        save(data);
        sChecks.Add(() =>
        {
            Dictionary<string, T> back = load();
            // Entries are compared by their LitJson text, not by reference.
            return Report(name, back.Count == keys.Count + 1 && keys.TrueForAll(back.ContainsKey) && back.ContainsKey(added)
                && JsonMapper.ToJson(back[added]) == JsonMapper.ToJson(back[source]), keys.Count + " -> " + back.Count + " entries, added " + added + " from " + source);
        });
    }

    static bool Report(string name, bool ok, string detail)
    {
        Console.WriteLine(name + ": " + (ok ? "ok" : "FAILED") + ", " + detail);
        return ok;
    }
}
