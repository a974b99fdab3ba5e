using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Unlockable scenes, the key is the scene id 1, 2 <br />
/// RCUnlockSceneData.cs
/// </summary>
public class RCUnlockSceneData : ConfigDataT<RCUnlockSceneData>
{
    /// <summary>
    /// Config file path
    /// </summary>
    private const string CONFIG_PATH = "Data/XML/RC/RCUnlockSceneData";
    /// <summary>
    /// Name and path of the udpated config file
    /// </summary>
    public static readonly string fileName = CONFIG_PATH;

    /// <summary>
    /// Count to reach: games played (scene 1), tasks done (scene 2)
    /// </summary>
    public int target { set; get; }
}
