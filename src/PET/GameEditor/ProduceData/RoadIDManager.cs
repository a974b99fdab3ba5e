/*
 * Holds road records, each an ID plus ten text fields; two helpers split the DList and Group
 * fields into lists on demand.
 */
using System.Collections.Generic;

/// <summary>
/// 道路ID数据
/// </summary>
public class RoadIDManager
{
    public List<RoadID> ManagerList;
    public RoadIDManager()
    {
        ManagerList = new List<RoadID>();
    }
}

public class RoadID
{
    public string ID;
    public RoadIDData Data;

    public RoadID()
    {
        Data = new RoadIDData();
    }
}

public class RoadIDData
{
    public string Diff;
    public string Style;
    public string Task;
    public string TaskCount;
    public string Env;
    public string Mode;
    public string Des;
    public string Group;
    public string Chain;
    public string DList;

    public RoadIDData()
    {
    }

    /// <summary>
    /// Splits on '|' at every call and returns a new list; an empty DList gives one empty entry.
    /// </summary>
    public List<string> pDList()
    {
        return new List<string>(DList.Split('|'));
    }

    public List<string> pGroup()
    {
        return new List<string>(Group.Split('*'));
    }
}
