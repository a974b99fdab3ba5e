using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pet care props, the key is the cat id <br />
/// Every property but id is a prefab under Prefabs/GameScene/Develop <br />
/// RCSLGPropData.cs
/// </summary>
public class RCSLGPropData : ConfigDataT<RCSLGPropData>
{
    /// <summary>
    /// Config file path
    /// </summary>
    private const string CONFIG_PATH = "Data/XML/RC/RCSLGPropData";
    /// <summary>
    /// Name and path of the udpated config file
    /// </summary>
    public static readonly string fileName = CONFIG_PATH;

    /// <summary>
    /// Shower tub
    /// </summary>
    public string showerTub { set; get; }

    /// <summary>
    /// Toy
    /// </summary>
    public string playProp { set; get; }

    /// <summary>
    /// Food bowl
    /// </summary>
    public string foodProp { set; get; }
}
