/*
 * Holds two route tables. RouteGroup entries keep their CData as raw text, while UnitRoute entries
 * parse CData in UnitRouteData.Init into a list of RouteInfo, one per '|'-separated segment. Each
 * RouteInfo.Init splits its segment into numeric fields and a direction vector. Init must be
 * called before GetRouteList, which returns null until then, and each call rebuilds the list from
 * CData.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// 装置轨道数据类
/// </summary>
public class RouteGroupManager
{
    public List<RouteGroup> ManagerList;

    public RouteGroupManager()
    {
        ManagerList = new List<RouteGroup>();
    }
}


public class RouteGroup
{
    public string ID;
    public RouteGroupData Data;

    public RouteGroup()
    {
        Data = new RouteGroupData();
    }
}

public class RouteGroupData
{
    public string CData;

    public RouteGroupData()
    {
    }
}

public class UnitRouteManager
{
    public List<UnitRoute> ManagerList;

    public UnitRouteManager()
    {
        ManagerList = new List<UnitRoute>();
    }
}


public class UnitRoute
{
    public string ID;
    public UnitRouteData Data;

    public UnitRoute()
    {
        Data = new UnitRouteData();
    }
}

public class UnitRouteData
{
    /// <summary>
    /// Segments are separated by '|', each in the form speed*duration*mode*modeData:x*y*z.
    /// </summary>
    public string CData;

    private List<RouteInfo> routeList;

    public UnitRouteData()
    {
    }

    public void Init()
    {
        routeList = new List<RouteInfo>();
        List<string> routeInfoList = new List<string>(CData.Split('|'));

        foreach (string str in routeInfoList)
        {
            RouteInfo mRouteInfo = new RouteInfo();
            mRouteInfo.Init(str);
            routeList.Add(mRouteInfo);
        }
    }

    public List<RouteInfo> GetRouteList()
    {
        return routeList;
    }
}

public class RouteInfo
{
    public float Speed;

    public float RouteDuration;

    public int RouteMode;

    public int RouteModeData;

    public Vector3 RouteDirection;

    public RouteInfo()
    {
    }

    /// <summary>
    /// Example: "2.5*3*1*0:0*0*1" gives Speed 2.5, RouteDuration 3, RouteMode 1, RouteModeData 0
    /// and RouteDirection (0,0,1).
    /// </summary>
    public void Init(string str)
    {
        List<string> basisList = new List<string>(str.Split(':'));
        List<string> basis01List = new List<string>(basisList[0].Split('*'));
        List<string> basis02List = new List<string>(basisList[1].Split('*'));

        // Floats use the invariant culture so '.' is the decimal mark; int.Parse uses the current
        // culture, and fields past the fourth before ':' are ignored while missing ones throw.
        Speed = float.Parse(basis01List[0], CultureInfo.InvariantCulture);
        RouteDuration = float.Parse(basis01List[1], CultureInfo.InvariantCulture);
        RouteMode = int.Parse(basis01List[2]);
        RouteModeData = int.Parse(basis01List[3]);
        RouteDirection = new Vector3(float.Parse(basis02List[0], CultureInfo.InvariantCulture), float.Parse(basis02List[1], CultureInfo.InvariantCulture), float.Parse(basis02List[2], CultureInfo.InvariantCulture));
    }
}
