using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Upgrade required in certain condition - each upgrade <br />
/// SEHUpgradeData.cs
/// </summary>
public class SEHUpgradeData : ConfigDataT<SEHUpgradeData>
{
    /// <summary>
    /// Config file path
    /// </summary>
    private const string CONFIG_PATH = "Data/XML/SEH/SEHUpgradeData";
    /// <summary>
    /// Name and path of the udpated config file
    /// </summary>
    public static readonly string fileName = CONFIG_PATH;

    /// <summary>
    /// Built from upgrade on the first read of pLstUpgrade and kept afterwards.
    /// </summary>
    private List<int> mLstUpgrade;

    /// <summary>
    /// The conditions of upgrading - '|' is used for split. The previous one is used for buying and it is bigger than the next one.success>=use
    /// </summary>
    public string upgrade { set; get; }
    /// <summary>
    /// Splits upgrade into integers, e.g. "500|300" gives [500, 300]. The cached list is returned
    /// directly, and a null or non-integer value throws on first read.
    /// </summary>
    public List<int> pLstUpgrade
    {
        get
        {
            if (mLstUpgrade == null)
            {
                var lstTemp = upgrade.Split('|');
                int[] arr = new int[lstTemp.Length];
                for (int i = 0; i < lstTemp.Length; i++)
                {
                    arr[i] = int.Parse(lstTemp[i]);
                }
                mLstUpgrade = new List<int>(arr);
            }
            return mLstUpgrade;
        }
    }
}
