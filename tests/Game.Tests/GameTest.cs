using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty engine, with its own folder for saved data.
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter mOutput = new StringWriter();
    protected readonly Host mHost;
    /// <summary>
    /// The folder has a unique name and is not created here. Dispose deletes it only if something
    /// made it.
    /// </summary>
    readonly string mDataPath = NewTempDir();
    string mAssetsPath;

    protected GameTest()
    {
        // This is set before the domain reload and the host, so nothing started by this test sees
        // the previous test's folder.
        Environment.SetEnvironmentVariable("RCAT_DATA_PATH", mDataPath);
        Application.echoLog = Environment.GetEnvironmentVariable("RCAT_TEST_LOG") == "1";
        ReloadDomain();
        mHost = new Host(mOutput);
    }

    // Unity reloads the scripts at each start; so does each test, as far as the game's state goes: every static field that
    // holds one of the game's or the engine's objects (the singletons) is emptied. Settings and tables are kept.
    static void ReloadDomain()
    {
        // Engine types are included so that statics holding GameObjects or components are emptied
        // too.
        Assembly game = typeof(GameInterface).Assembly, engine = typeof(GameObject).Assembly;
        var types = new HashSet<Type>();
        foreach (Type t in game.GetTypes())
        {
            // Open generic types have no static fields that can be read. Each closed generic base,
            // such as ConfigDataT<RCSignData>, has its own statics, so those are taken from the
            // base chain.
            if (!t.ContainsGenericParameters) types.Add(t);
            for (Type b = t.BaseType; b != null; b = b.BaseType)
                if (b.IsGenericType && !b.ContainsGenericParameters && b.Assembly == game) types.Add(b);
        }
        // Only writable fields typed with a game or engine class are emptied. A config dataMap,
        // typed as a library dictionary, and value-type statics such as flags keep their values.
        foreach (Type t in types)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsInitOnly && !f.FieldType.IsValueType && (f.FieldType.Assembly == game || f.FieldType.Assembly == engine))
                    f.SetValue(null, null);
    }

    static string NewTempDir() { return Path.Combine(Path.GetTempPath(), "rcat-test-" + Guid.NewGuid().ToString("N")); }

    // Reads Resources from a new Assets folder holding copies of the named game resources and the given test views.
    protected void UseAssets(string[] copied, params string[] pathAndText)
    {
        string from = Path.Combine(Application.dataPath, "Resources");
        mAssetsPath = NewTempDir();
        foreach (string file in copied) Write(file, File.ReadAllText(Path.Combine(from, file)));
        // pathAndText holds pairs of path and text. An odd count throws on the last pair.
        for (int i = 0; i < pathAndText.Length; i += 2) Write(pathAndText[i], pathAndText[i + 1]);
        Environment.SetEnvironmentVariable("RCAT_ASSETS_PATH", mAssetsPath);
    }
    void Write(string file, string text)
    {
        string path = Path.Combine(mAssetsPath, "Resources", file);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, text);
    }

    public virtual void Dispose()
    {
        // The engine is reset before the folders are deleted. Environment variables outlive the
        // test, so both paths are cleared here.
        EngineLoop.Reset();
        Environment.SetEnvironmentVariable("RCAT_DATA_PATH", null);
        Environment.SetEnvironmentVariable("RCAT_ASSETS_PATH", null);
        foreach (string dir in new[] { mDataPath, mAssetsPath })
            if (dir != null && Directory.Exists(dir)) Directory.Delete(dir, true);
    }
}
