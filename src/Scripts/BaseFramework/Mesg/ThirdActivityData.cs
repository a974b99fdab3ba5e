/*
 * Config record loaded via ConfigDataT from the ThirdActivityData XML, pairing an id with an
 * integer-to-integer reward map, shaped like SecondActivityData.
 */
using System.Collections.Generic;
using UnityEngine;

public class ThirdActivityData : ConfigDataT<ThirdActivityData>
{
    private const string CONFIG_PATH = "Data/XML/ThirdActivityData";
    public static readonly string fileName = CONFIG_PATH;

    /// <summary>
    /// Id
    /// </summary>
    public int id { set; get; }

    /// <summary>
    /// 奖励<br />
    /// 奖励量
    /// </summary>
    public Dictionary<int, int> Reward { set; get; }
}
