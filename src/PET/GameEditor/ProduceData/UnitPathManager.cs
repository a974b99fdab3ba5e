/*
 * Holds unit path records, each an ID plus six text fields that stay unparsed.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 装置轨道数据类
/// </summary>
public class UnitPathManager
{
    public List<UnitPath> ManagerList;

    public UnitPathManager()
    {
        ManagerList = new List<UnitPath>();
    }
}


public class UnitPath
{
    public string ID;
    public UnitPathData Data;

    public UnitPath()
    {
        Data = new UnitPathData();
    }
}

public class UnitPathData
{
    public string Type;
    public string CType;
    public string Path;
    public string Use;
    public string Amo;

    public string Consumption;

    public UnitPathData()
    {
    }

    /// <summary>
    /// Copies the fields of the argument, not of this instance, into a new object; all fields are
    /// strings, so the copy shares no mutable state with data.
    /// </summary>
    public UnitPathData Clone(UnitPathData data)
    {
        UnitPathData dateNew = new UnitPathData()
        {
            Type = data.Type,
            CType = data.CType,
            Path = data.Path,
            Use = data.Use,
            Amo = data.Amo,
            Consumption = data.Consumption
        };

        return dateNew;
    }
}
