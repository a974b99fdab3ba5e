/*
 * Keeps light map data keyed by name and can parse pipe-separated vectors; Init is an empty
 * virtual hook.
 */
using UnityEngine;
using System.Collections.Generic;

public class RCLightMap : MonoBehaviour
{
    #region 数据
    private const string PartName = "TTM_kc_Scenes_1";

    private Dictionary<string, SEHLightMapParent> m_dicLightMapData;
    #endregion 数据
    public virtual void Init()
    { 
    }


    #region Help Method
    /// <summary>
    /// Parses the first four '|' parts, e.g. "1|0.5|0|0" gives (1, 0.5, 0, 0); fewer parts throw.
    /// </summary>
    private Vector4 StringToVector4(string _pos)
    {
        string[] splitPos = _pos.Split('|');
        return new Vector4(float.Parse(splitPos[0]), float.Parse(splitPos[1]), float.Parse(splitPos[2]), float.Parse(splitPos[3]));
    }
    #endregion

}

#region class SEHMapParent,SEHMapChild
public class SEHLightMapChild
{
    public Vector4 lightmapScaleOffset;
    public Texture2D lightmapFar;
    public Texture2D lightmapNear;
    public Texture2D dirLightmapFar;
    public Texture2D dirLightmapNear;
}
#endregion
