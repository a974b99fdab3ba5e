using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pet care texts, the key is the cat id <br />
/// RCSLGInfoData.cs
/// </summary>
public class RCSLGInfoData : ConfigDataT<RCSLGInfoData>
{
    /// <summary>
    /// Config file path
    /// </summary>
    private const string CONFIG_PATH = "Data/XML/RC/RCSLGInfoData";
    /// <summary>
    /// Name and path of the udpated config file
    /// </summary>
    public static readonly string fileName = CONFIG_PATH;

    /// <summary>
    /// Cat's name
    /// </summary>
    public string name { set; get; }

    /// <summary>
    /// What the cat says in each mood
    /// </summary>
    public string happyContent { set; get; }
    public string normalContent { set; get; }
    public string boredContent { set; get; }
    public string dirtyContent { set; get; }
    public string hungryContent { set; get; }
}
