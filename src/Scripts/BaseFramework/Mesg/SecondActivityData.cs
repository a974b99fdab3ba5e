/*
 * Config record read via ConfigDataT from the SecondActivityData XML: an id plus an
 * integer-to-integer reward map.
 */
using System.Collections.Generic;
using UnityEngine;

public class SecondActivityData : ConfigDataT<SecondActivityData>
{
    private const string CONFIG_PATH = "Data/XML/SecondActivityData";
    public static readonly string fileName = CONFIG_PATH;

    public int id { set; get; }

    public Dictionary<int, int> Reward { set; get; }
}
