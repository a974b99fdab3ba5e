using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// House parts of a cat, the key is the cat id followed by 11 (struct), 12 (roof) or 13 (plant) <br />
/// RCHouseData.cs
/// </summary>
public class RCHouseData : ConfigDataT<RCHouseData>
{
    /// <summary>
    /// Config file path
    /// </summary>
    private const string CONFIG_PATH = "Data/XML/RC/RCHouseData";
    /// <summary>
    /// Name and path of the udpated config file
    /// </summary>
    public static readonly string fileName = CONFIG_PATH;

    /// <summary>
    /// Part type id and "prefab*costItem*costCount"; the type ids are unique within a cat
    /// </summary>
    public Dictionary<int, string> type { set; get; }
}
