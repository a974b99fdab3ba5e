using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Seven-day sign-in, the key is the day 1-7 <br />
/// RCSignData.cs
/// </summary>
public class RCSignData : ConfigDataT<RCSignData>
{
    /// <summary>
    /// Config file path
    /// </summary>
    private const string CONFIG_PATH = "Data/XML/RC/RCSignData";
    /// <summary>
    /// Name and path of the udpated config file
    /// </summary>
    public static readonly string fileName = CONFIG_PATH;

    /// <summary>
    /// Items given that day: item id and count
    /// </summary>
    public Dictionary<int, int> getItem { set; get; }

    /// <summary>
    /// Count shown on the day, empty hides it (a cat)
    /// </summary>
    public string propNum { set; get; }

    /// <summary>
    /// Sprite of the reward, Image/RCat/RCSignPanel/{artId}
    /// </summary>
    public int artId { set; get; }

    /// <summary>
    /// Sprite of the day's title, Image/RCat/RCSignPanel/{dayName}
    /// </summary>
    public string dayName { set; get; }
}
