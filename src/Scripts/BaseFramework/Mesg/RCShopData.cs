using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shop goods, the key is the shop id (11-15 diamonds, 21-25 coins, 31-33 cats, 41-43 gift packs) <br />
/// RCShopData.cs
/// </summary>
public class RCShopData : ConfigDataT<RCShopData>
{
    /// <summary>
    /// Config file path
    /// </summary>
    private const string CONFIG_PATH = "Data/XML/RC/RCShopData";
    /// <summary>
    /// Name and path of the udpated config file
    /// </summary>
    public static readonly string fileName = CONFIG_PATH;

    /// <summary>
    /// Tab of the goods<br />
    /// 1. Diamonds<br />
    /// 2. Coins<br />
    /// 3. Cats<br />
    /// 4. Gift packs
    /// </summary>
    public int type { set; get; }

    /// <summary>
    /// Items given: item id (20004 coins, 20005 diamonds, or a cat id) and count
    /// </summary>
    public Dictionary<int, int> getItem { set; get; }

    /// <summary>
    /// Gift index passed to the new-cat page
    /// </summary>
    public int giftid { set; get; }

    /// <summary>
    /// Price in yuan, paid through billing
    /// </summary>
    public float price { set; get; }
}
