using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Achievements, the key is the achievement type (EAchieveType) 0..N-1 <br />
/// Each achievement has up to three ranks, each rank some tasks; task ids count on across the ranks <br />
/// RCAchieveData.cs
/// </summary>
public class RCAchieveData : ConfigDataT<RCAchieveData>
{
    /// <summary>
    /// Config file path
    /// </summary>
    private const string CONFIG_PATH = "Data/XML/RC/RCAchieveData";
    /// <summary>
    /// Name and path of the udpated config file
    /// </summary>
    public static readonly string fileName = CONFIG_PATH;

    /// <summary>
    /// Sprite of the name, Image/RCat/RCAchievelPanel/{name}
    /// </summary>
    public string name { set; get; }

    /// <summary>
    /// Sprite prefix of the icon, A/B/C for the rank reached, F for none
    /// </summary>
    public string iconImg { set; get; }

    /// <summary>
    /// Title shown when a rank is reached
    /// </summary>
    public string typeName { set; get; }

    /// <summary>
    /// Task text, {0} is the task's target
    /// </summary>
    public string content { set; get; }

    /// <summary>
    /// Target of each task: task id and count
    /// </summary>
    public Dictionary<int, int> taskTargetCount { set; get; }

    /// <summary>
    /// Reward of each task by task id, "itemId:count"
    /// </summary>
    public List<string> getItem { set; get; }

    /// <summary>
    /// Number of tasks of each rank
    /// </summary>
    public List<int> subTaskCount { set; get; }
}
