using System.Collections.Generic;

/// <summary>
/// 光照terrain数据管理
/// </summary>
public class SEHLightMapDataMangage {
	
    /// <summary>
    /// Null until assigned; the constructor does not create it.
    /// </summary>
    public List<SEHLightMapParent> lstLightMapParent
    {
        get;
        set;
    }

	public SEHLightMapDataMangage()
	{}
}

/// <summary>
/// 光照terrain数据管理集合
/// </summary>
public class SEHLightMapParent {

    /// <summary>
    /// name: 场景名称，如：MainInit
    /// </summary>
    public string name
    {
        get;
        set;
    }

    /// <summary>
    /// 光照数据存放
    /// </summary>
    public List<SEHLightMapData> lstLightMapData
    {
        get;
        set;
    }

    private Dictionary<string, SEHLightMapData> dicLightMapData;

	public SEHLightMapParent()
	{}

    /// <summary>
    /// 返回该地图所有光照数据
    /// </summary>
    /// <returns></returns>
    public Dictionary<string, SEHLightMapData> GetLightMapData()
    {
        // Created empty on the first call and reused afterwards; it is not built from
        // lstLightMapData, so callers fill it.
        if (dicLightMapData == null)
        {
            dicLightMapData = new Dictionary<string, SEHLightMapData>();
        }

        return dicLightMapData;
    }
}

/// <summary>
/// 光照teraain数据
/// </summary>
public class SEHLightMapData
{
    /// <summary>
    /// name: terrain名称，如：Terrain_10
    /// </summary>
    public string name
    {
        get;
        set;
    }

    /// <summary>
    /// lightMapID: terrain对应的光照ID值，如：0
    /// </summary>
    public int lightMapID
    {
        get;
        set;
    }

    /// <summary>
    /// lightMapOffset: terrain对应的光照偏移值，如：-1452.6|-228.3599|-0.7666016|0.695191
    /// </summary>
    public string lightMapOffset
    {
        // Kept as one '|'-separated string; nothing here splits it.
        get;
        set;
    }

    public SEHLightMapData()
    { }
}
