using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Cat info, the key is the cat id <br />
/// RCRoleInfoData.cs
/// </summary>
public class RCRoleInfoData : ConfigDataT<RCRoleInfoData>
{
    /// <summary>
    /// Config file path
    /// </summary>
    private const string CONFIG_PATH = "Data/XML/RC/RCRoleInfoData";
    /// <summary>
    /// Name and path of the udpated config file
    /// </summary>
    public static readonly string fileName = CONFIG_PATH;

    /// <summary>
    /// Sprite of the cat's name, Image/RCat/RCMainPanel/{nameId}
    /// </summary>
    public string nameId { set; get; }

    /// <summary>
    /// Voice of the idle special animation
    /// </summary>
    public string audio { set; get; }

    /// <summary>
    /// Voices in a good mood
    /// </summary>
    public string goodAudio1 { set; get; }
    public string goodAudio2 { set; get; }

    /// <summary>
    /// Voices in a bad mood
    /// </summary>
    public string badAudio1 { set; get; }
    public string badAudio2 { set; get; }

    /// <summary>
    /// Pet care sounds: feed, shower, play
    /// </summary>
    public string eatAudio { set; get; }
    public string bathAudio { set; get; }
    public string playAudio { set; get; }
}
