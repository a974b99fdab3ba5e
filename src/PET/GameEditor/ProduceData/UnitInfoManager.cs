/*
 * Holds unit layout records: each UnitInfo has a detail with descriptive strings and a list of
 * UnitInfoData placements. GetUnitList splits that list into road and item index lists, and
 * UnitInfoData.Init parses each DMatrix into position, rotation and scale. Both must run before
 * their getters, which return null lists or zero vectors until then.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class UnitInfoManager
{
    public List<UnitInfo> ManagerList;

    public UnitInfoManager()
    {
        ManagerList = new List<UnitInfo>();
    }
}

public class UnitInfo
{
    public string ID;
    public UnitInfoDetail Detail;

    public UnitInfo()
    {
        Detail = new UnitInfoDetail();
    }
}

public class UnitInfoDetail
{
    public string Des;
    public string Style;
    public string Lock;
    public List<UnitInfoData> Data;

    private List<int> mRoadList;
    private List<int> mItemList;

    public UnitInfoDetail()
    {
        Data = new List<UnitInfoData>();
    }

    /// <summary>
    /// Stores indexes into Data, not items; a CID that sorts before GameEditorData.RoadDetailMaxID
    /// by string CompareTo goes to the road list, all others to the item list, so order follows
    /// text rather than numeric value.
    /// </summary>
    public void GetUnitList()
    {
        List<int> roadList = new List<int>();
        List<int> itemList = new List<int>();

        for (int i = 0; i < Data.Count; ++i)
        {
            if (Data[i].CID.CompareTo(GameEditorData.RoadDetailMaxID) < 0)
            {
                roadList.Add(i);
            }

            else
            {
                itemList.Add(i);
            }
        }

        mRoadList = roadList;
        mItemList = itemList;
    }

    public List<int> GetRoadList()
    {
        return mRoadList;
    }

    public List<int> GetItemList()
    {
        return mItemList;
    }
}

public class UnitInfoData
{
    public string CID;
    public string DMatrix;
    public string BaseData;
    public string RouteData;
    public string OperateData;

    private Vector3 pPosition;
    private Vector3 pRotation;
    private Vector3 pScale;

    public UnitInfoData()
    {
    }

    public void Init()
    {
        // DMatrix holds three '^'-separated groups of three '*'-separated floats, e.g.
        // "1*2*3^0*90*0^1*1*1" gives position (1,2,3), rotation (0,90,0) and scale (1,1,1).
        List<string> matrixList = new List<string>(DMatrix.Split('^'));
        List<string> positionList = new List<string>(matrixList[0].Split('*'));
        List<string> rotationList = new List<string>(matrixList[1].Split('*'));
        List<string> scaleList = new List<string>(matrixList[2].Split('*'));

        pPosition = new Vector3(float.Parse(positionList[0], CultureInfo.InvariantCulture), float.Parse(positionList[1], CultureInfo.InvariantCulture), float.Parse(positionList[2], CultureInfo.InvariantCulture));
        // The Vector4 gets w 0 and converts to Vector3 on assignment, keeping x, y and z.
        pRotation = new Vector4(float.Parse(rotationList[0], CultureInfo.InvariantCulture), float.Parse(rotationList[1], CultureInfo.InvariantCulture), float.Parse(rotationList[2], CultureInfo.InvariantCulture));
        pScale = new Vector3(float.Parse(scaleList[0], CultureInfo.InvariantCulture), float.Parse(scaleList[1], CultureInfo.InvariantCulture), float.Parse(scaleList[2], CultureInfo.InvariantCulture));
    }

    public Vector3 GetPosition()
    {
        return pPosition;
    }

    public Vector3 GetRotation()
    {
        return pRotation;
    }

    public Vector3 GetScale()
    {
        return pScale;
    }
}
