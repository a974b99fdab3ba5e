using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Road tasks, the key is the task id of the road data <br />
/// RCTaskInfoData.cs
/// </summary>
public class RCTaskInfoData : ConfigDataT<RCTaskInfoData>
{
    /// <summary>
    /// Config file path
    /// </summary>
    private const string CONFIG_PATH = "Data/XML/RC/RCTaskInfoData";
    /// <summary>
    /// Name and path of the udpated config file
    /// </summary>
    public static readonly string fileName = CONFIG_PATH;

    /// <summary>
    /// Task text, {0} is the count
    /// </summary>
    public string content { set; get; }

    /// <summary>
    /// Filters of the task: filter type and value
    /// </summary>
    public Dictionary<int, int> filtTaskType { set; get; }

    /// <summary>
    /// Reward by filter value, "itemId:count"
    /// </summary>
    public Dictionary<int, string> getAward { set; get; }
}
