/*
 * Holds level preset data for the scene editor: a parent with a list of presets, each with an id,
 * difficulty and separate lists of road, item, point and random prop entries. Positions and angles
 * stay strings; only SEHPointData also keeps a Vector3 set through SetPos.
 */
using System.Collections.Generic;

/// <summary>
/// 关卡预设数据管理类
/// </summary>
public class SEHPrefabsItemParent {

    public List<SEHPrefabsItemData> lstPrefabsItemData;

    public SEHPrefabsItemParent()
	{ }
}

/// <summary>
/// 关卡预设数据
/// </summary>
public class SEHPrefabsItemData
{
    public string id;

    public string difficulty;

    public List<SEHRoadData> lstRoadData;

    public List<SEHItemData> lstItemData;

    public List<SEHPointData> lstPointData;

    public List<SEHRandPropData> lstRandPropData;

    public SEHPrefabsItemData()
    { }
}

/// <summary>
/// 关卡编辑器使用-道具数据
/// </summary>
public class SEHItemData
{
    public string name;

    public string pos;

    public string angle;

    public string param;

    /// <summary>
    /// Starts every field as an empty string rather than null, unlike the other entry types here.
    /// </summary>
    public SEHItemData()
    {
        pos = string.Empty;
        angle = string.Empty;
        name = string.Empty;
        param = string.Empty;
    }
}

/// <summary>
/// 关卡编辑器使用-道路数据
/// </summary>
public class SEHRoadData
{
    public string name;

    public string pos;

    private List<string> lstPos;

    public SEHRoadData()
    { }

    public List<string> GetLstPos()
    {
        // Splits pos on '|' at every call and caches the result in lstPos.
        return lstPos = new List<string>(pos.Split('|'));
    }
}

/// <summary>
/// 关卡编辑器使用-场内游戏节点数据
/// </summary>
public class SEHPointData
{
    public string name;

    public string pos;
    public int type;

    private UnityEngine.Vector3 vec3Pos;

    public SEHPointData()
    { }

    /// <summary>
    /// Returns the Vector3 last passed to SetPos, or zero if none; it is not derived from pos.
    /// </summary>
    public UnityEngine.Vector3 GetPos()
    {
        return vec3Pos;
    }

    public void SetPos(UnityEngine.Vector3 _pos)
    {
        vec3Pos = _pos;
    }

}

/// <summary>
/// 关卡编辑器使用-随机道具数据
/// </summary>
public class SEHRandPropData
{
    public string name;
    public string pos;
    public string angle;

    public SEHRandPropData()
    { }
}
