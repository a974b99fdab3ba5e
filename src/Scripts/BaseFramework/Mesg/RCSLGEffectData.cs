using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pet care effects, the key is the cat id <br />
/// RCSLGEffectData.cs
/// </summary>
public class RCSLGEffectData : ConfigDataT<RCSLGEffectData>
{
    /// <summary>
    /// Config file path
    /// </summary>
    private const string CONFIG_PATH = "Data/XML/RC/RCSLGEffectData";
    /// <summary>
    /// Name and path of the udpated config file
    /// </summary>
    public static readonly string fileName = CONFIG_PATH;

    /// <summary>
    /// Effect prefabs under Prefabs/Effects
    /// </summary>
    public List<string> effect { set; get; }
}
