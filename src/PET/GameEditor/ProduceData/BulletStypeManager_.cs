/*
 * Holds bullet-style records, each an ID plus a BulletStypeData whose CData string Init parses
 * into a list of Vector3 points that GetBulletStypeList then returns.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// 子弹样式数据类
/// </summary>
public class BulletStypeManager
{

    public List<BulletStype> ManangerList;

    public BulletStypeManager()
    {
        ManangerList = new List<BulletStype>();
    }
}


public class BulletStype
{
    public string ID;

    public BulletStypeData Data;

    public BulletStype()
    {
        Data = new BulletStypeData();
    }
}

public class BulletStypeData
{
    /// <summary>
    /// Points are separated by '|' and each point is three floats joined by '*', e.g.
    /// "1*0*2.5|0*1*0" gives (1,0,2.5) and (0,1,0).
    /// </summary>
    public string CData;
    private List<Vector3> bulletStypeList;

    public BulletStypeData()
    { }

    /// <summary>
    /// Must run before GetBulletStypeList, which returns null until then; the invariant culture
    /// makes '.' the decimal mark whatever the system locale.
    /// </summary>
    public void Init()
    {
        bulletStypeList = new List<Vector3>();
        List<string> bulletStr = new List<string>(CData.Split('|'));

        foreach (string ss in bulletStr)
        {
            List<string> bullets = new List<string>(ss.Split('*'));
            Vector3 mVector = new Vector3(float.Parse(bullets[0], CultureInfo.InvariantCulture), float.Parse(bullets[1], CultureInfo.InvariantCulture), float.Parse(bullets[2], CultureInfo.InvariantCulture));
            bulletStypeList.Add(mVector);
        }
    }

    public List<Vector3> GetBulletStypeList()
    {
        return bulletStypeList;
    }


}
