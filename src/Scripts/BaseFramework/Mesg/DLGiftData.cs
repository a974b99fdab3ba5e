using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Gift packs offered through UIManager.GiftClick, the key is the gift id <br />
/// DLGiftData.cs
/// </summary>
public class DLGiftData : ConfigDataT<DLGiftData>
{
    /// <summary>
    /// Config file path
    /// </summary>
    private const string CONFIG_PATH = "Data/XML/DLGiftData";
    /// <summary>
    /// Name and path of the udpated config file
    /// </summary>
    public static readonly string fileName = CONFIG_PATH;

    /// <summary>
    /// Items given: item id and count
    /// </summary>
    public Dictionary<int, int> getItem { set; get; }

    /// <summary>
    /// Price in yuan, paid through billing; 0 is free
    /// </summary>
    public float price { set; get; }
}
