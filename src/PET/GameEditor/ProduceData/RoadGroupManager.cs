/*
 * Holds road groups as a list, where each group is only a list of strings and carries no ID of its
 * own.
 */
using System.Collections.Generic;

/// <summary>
/// 道路分组数据
/// </summary>
public class RoadGroupManager
{
    public List<RoadGroup> ManagerList;

    public RoadGroupManager()
    {
        ManagerList = new List<RoadGroup>();
    }
}

public class RoadGroup
{
    public List<string> Data;

    public RoadGroup()
    {
        Data = new List<string>();
    }
}
