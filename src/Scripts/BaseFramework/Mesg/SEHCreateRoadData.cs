using UnityEngine;

/// <summary>
/// Road creation - only loaded at start (CfgCollectorManager), no value is read <br />
/// SEHCreateRoadData.cs
/// </summary>
public class SEHCreateRoadData : ConfigDataT<SEHCreateRoadData>
{
    /// <summary>
    /// Config file path
    /// </summary>
    private const string CONFIG_PATH = "Data/XML/SEH/SEHCreateRoadData";
    /// <summary>
    /// Name and path of the udpated config file
    /// </summary>
    public static readonly string fileName = CONFIG_PATH;
}
