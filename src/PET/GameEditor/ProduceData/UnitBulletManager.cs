/*
 * Holds two bullet tables. BulletGroup entries keep CData unparsed, while UnitBullet entries parse
 * CData in UnitBulletData.Init into BulletInfo items, one per '|'-separated segment.
 * BulletInfo.Init splits each segment into ID strings, numbers and a direction. GetBulletList
 * returns null until Init runs, and every Init call replaces the list.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// 子弹组数据类
/// </summary>
public class BulletGroupManager
{
    public List<BulletGroup> ManagerList;

    public BulletGroupManager()
    {
        ManagerList = new List<BulletGroup>();
    }
}


public class BulletGroup
{
    public string ID;
    public BulletGroupData Data;

    public BulletGroup()
    {
        Data = new BulletGroupData();
    }
}

public class BulletGroupData
{
    public string CData;

    public BulletGroupData()
    {
    }
}

public class UnitBulletManager
{
    public List<UnitBullet> ManagerList;

    public UnitBulletManager()
    {
        ManagerList = new List<UnitBullet>();
    }
}


public class UnitBullet
{
    public string ID;
    public UnitBulletData Data;

    public UnitBullet()
    {
        Data = new UnitBulletData();
    }
}

public class UnitBulletData
{
    /// <summary>
    /// Each segment reads id*idData*loading*mode*modeData*shootId:x*y*z, and segments are joined by
    /// '|'.
    /// </summary>
    public string CData;

    private List<BulletInfo> bulletList;

    public UnitBulletData()
    {
    }

    public void Init()
    {
        bulletList = new List<BulletInfo>();
        List<string> bulletInfoList = new List<string>(CData.Split('|'));

        foreach (string str in bulletInfoList)
        {
            BulletInfo mBulletInfo = new BulletInfo();
            mBulletInfo.Init(str);
            bulletList.Add(mBulletInfo);
        }
    }

    public List<BulletInfo> GetBulletList()
    {
        return bulletList;
    }
}


public class BulletInfo
{
    public string BulletID;

    public string BulletIDData;

    public float BulletLoading;

    public int BulletMode;

    public int BulletModeData;
    public int ShootID; //新查找子弹数据

    public Vector3 BulletDirection;

    public BulletInfo()
    {
    }

    /// <summary>
    /// Example: "b1*d2*0.5*1*3*7:0*1*0" gives BulletID "b1", BulletIDData "d2", BulletLoading 0.5,
    /// BulletMode 1, BulletModeData 3, ShootID 7 and BulletDirection (0,1,0).
    /// </summary>
    public void Init(string str)
    {
        // A segment without ':' or with fewer than six fields before it throws on indexing, so
        // UnitBulletData.Init stops part way and bulletList keeps only the items added so far.
        List<string> basisList = new List<string>(str.Split(':'));
        List<string> basis01List = new List<string>(basisList[0].Split('*'));
        List<string> basis02List = new List<string>(basisList[1].Split('*'));

        BulletID = basis01List[0];
        BulletIDData = basis01List[1];
        BulletLoading = float.Parse(basis01List[2], CultureInfo.InvariantCulture);
        BulletMode = int.Parse(basis01List[3]);
        BulletModeData = int.Parse(basis01List[4]);
        ShootID = int.Parse(basis01List[5]);
        BulletDirection = new Vector3(float.Parse(basis02List[0], CultureInfo.InvariantCulture), float.Parse(basis02List[1], CultureInfo.InvariantCulture), float.Parse(basis02List[2], CultureInfo.InvariantCulture));
    }
}
