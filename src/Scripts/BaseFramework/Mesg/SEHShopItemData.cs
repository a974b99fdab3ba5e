using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shop items <br />
/// Includes the payment field. The structure remains the same for the old fields. <br />
/// SEHShopItemData.cs
/// </summary>
public class SEHShopItemData : ConfigDataT<SEHShopItemData>
{
    /// <summary>
    /// Config file path
    /// </summary>
    private const string CONFIG_PATH = "Data/XML/SEH/SEHShopItemData";
    /// <summary>
    /// Name and path of the udpated config file
    /// </summary>
    public static readonly string fileName = CONFIG_PATH;

    /// <summary>
    /// Zero means "not parsed yet", so a parsed value of 0 is not kept and itemPay is split again
    /// on every read.
    /// </summary>
    private int mItemPayType;
    private float mItemPayCount;

    /// <summary>
    /// Series of props
    /// </summary>
    public string itemName { set; get; }

    /// <summary>
    /// Multi-level configuration of shop prop
    /// </summary>
    public int itemNumber { set; get; }
    public bool repeat { set; get; }
    public int payCount { set; get; }

    /// <summary>
    /// Shop Type<br />
    /// 1. Props/Suites/Task of gems exchanged for gold coins(red) - showing the level icon. <br />
    /// 2. Mission of coins exchanged for gem congratulations gift box (green) - showing the level icon.<br />
    /// 3. Recharge gem exchange. <br />
    /// 4. VIP (long and short) - if there's already VIP card, then it will show highest privilege among the VIP card, boot page of the specified prompt message. <br />
    /// 5. Special offer gift package - same as VIP, this is excluded for checking, free prompt level icon is shown in the case of free props. <br />
    /// Otherwise, this type is equivalent to be_05
    /// </summary>
    public int type { set; get; }

    /// <summary>
    /// Get props - props ID<br />
    /// </summary>
    public Dictionary<int, int> itemData { set; get; }

    /// <summary>
    /// Payment type and amount
    /// </summary>
    public string itemPay { set; get; }
    /// <summary>
    /// Reads the first '|' part of itemPay, e.g. "1|9.99" gives type 1. Throws on a null itemPay or
    /// a non-integer first part.
    /// </summary>
    public int pItemPayType
    {
        get
        {
            if (mItemPayType == 0)
            {
                var lstTemp = itemPay.Split('|');
                mItemPayType = int.Parse(lstTemp[0]);
            }
            return mItemPayType;
        }
    }

    /// <summary>
    /// Reads the second part as a float in the current culture, e.g. "1|9.99" gives 9.99. An
    /// itemPay without a '|' makes this throw IndexOutOfRangeException.
    /// </summary>
    public float pItemPayCount
    {
        get
        {
            if (mItemPayCount == 0)
            {
                var lstTemp = itemPay.Split('|');
                mItemPayCount = float.Parse(lstTemp[1]);
            }
            return mItemPayCount;
        }
    }
}
