/*
 * Holds level ID records, each an ID paired with a LevelIDData of three text fields (Des, Grammar,
 * InRandom) that stay as raw strings.
 */
using System.Collections.Generic;

/// <summary>
/// 关卡ID类型数据
/// </summary>
public class LevelIDManager

{
    public List<LevelID> ManagerList;

    public LevelIDManager()
    {
        ManagerList = new List<LevelID>();
    }
}

public class LevelID
{
    public string ID;
    public LevelIDData Data;

    public LevelID()
    {
        Data = new LevelIDData();
    }
}

public class LevelIDData
{
    public string Des;
    public string Grammar;
    public string InRandom;

    public LevelIDData()
    {
    }
}
