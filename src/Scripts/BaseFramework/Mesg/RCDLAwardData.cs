using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Road awards (hitting the AI in the space section), the key counts from 1 <br />
/// RCDLAwardData.cs
/// </summary>
public class RCDLAwardData : ConfigDataT<RCDLAwardData>
{
    /// <summary>
    /// Config file path
    /// </summary>
    private const string CONFIG_PATH = "Data/XML/RC/RCDLAwardData";
    /// <summary>
    /// Name and path of the udpated config file
    /// </summary>
    public static readonly string fileName = CONFIG_PATH;

    /// <summary>
    /// Items given: item id (20004 coins, 20005 diamonds) and count
    /// </summary>
    public Dictionary<int, int> awardItem { set; get; }
}
