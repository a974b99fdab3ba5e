/*
 * Holds loading-screen tip records as a list of entries, each pairing an ID with a LoadTipData
 * that carries one Tip string.
 */
using System.Collections.Generic;

/// <summary>
/// 加载界面tips数据类
/// </summary>
public class LoadTipManager
{
    public List<LoadTipID> ManagerList;

    public LoadTipManager()
    {
        ManagerList = new List<LoadTipID>();
    }
}

public class LoadTipID
{
    public string ID;
    public LoadTipData Data;

    public LoadTipID()
    {
        Data = new LoadTipData();
    }
}

public class LoadTipData
{
    public string Tip;

    public LoadTipData()
    {
    }
}
