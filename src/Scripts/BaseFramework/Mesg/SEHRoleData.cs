/*
 * Config record, filled through the ConfigDataT base from the SEHRoleData XML, that keeps four
 * stat strings of '|'-separated integers and exposes each as an initial and a max integer. Each
 * pair of getters shares one cached list. Whichever getter runs first splits and parses the string
 * and stores the list, and both then index it: 0 for initial, 1 for max. Parsing happens once per
 * instance, so the string must be set before either getter is read, and a later change to it is
 * not seen.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Registration type - basic attributes (portal data)<br />
/// SEHRoleData.cs
/// </summary>
public class SEHRoleData : ConfigDataT<SEHRoleData>
{
    /// <summary>
    /// Config file path
    /// </summary>
    private const string CONFIG_PATH = "Data/XML/SEH/SEHRoleData";
    /// <summary>
    /// Name and path of the udpated config file
    /// </summary>
    public static readonly string fileName = CONFIG_PATH;

    /// <summary>
    /// Parsed caches for magnet, shield, point and gold; null means not yet parsed, and each is
    /// shared by its initial and max getters.
    /// </summary>
    private List<int> mLstMagnet;
    private List<int> mLstShield;
    private List<int> mLstPoint;
    private List<int> mLstGold;

    /// <summary>
    /// Registered portal type
    /// </summary>
    public string roleName { set; get; }

    /// <summary>
    /// Magnet absorption distance - initial and max values split by '|'
    /// </summary>
    public string magnet { set; get; }
    public int initialMagnet
    {
        get
        {
            // The null check limits the parse to first access; maxMagnet makes the same check, so
            // either getter can fill the cache.
            if (mLstMagnet == null)
            {
                // Example: magnet "5|12" splits to ["5","12"] and becomes the list [5, 12]. A null
                // magnet throws here, and an empty or non-numeric piece makes int.Parse throw.
                var lstTemp = magnet.Split('|');
                int[] arr = new int[lstTemp.Length];
                for (int i = 0; i < lstTemp.Length; i++)
                {
                    arr[i] = int.Parse(lstTemp[i]);
                }
                mLstMagnet = new List<int>(arr);
            }
            // Index 0 is the initial value; with "5|12" this returns 5.
            return mLstMagnet[0];
        }
    }

    public int maxMagnet
    {
        get
        {
            if (mLstMagnet == null)
            {
                var lstTemp = magnet.Split('|');
                int[] arr = new int[lstTemp.Length];
                for (int i = 0; i < lstTemp.Length; i++)
                {
                    arr[i] = int.Parse(lstTemp[i]);
                }
                mLstMagnet = new List<int>(arr);
            }
            // Index 1 needs at least two values: "5" parses but throws ArgumentOutOfRangeException
            // here. With "5|12" this returns 12; pieces past the second are parsed but never read.
            return mLstMagnet[1];
        }
    }

    /// <summary>
    /// Shield time - initial and max values split by '|'
    /// </summary>
    public string shield { set; get; }
    /// <summary>
    /// Same lazy parse as the magnet pair, applied to shield and cached in mLstShield.
    /// </summary>
    public int initialShield
    {
        get
        {
            if (mLstShield == null)
            {
                var lstTemp = shield.Split('|');
                int[] arr = new int[lstTemp.Length];
                for (int i = 0; i < lstTemp.Length; i++)
                {
                    arr[i] = int.Parse(lstTemp[i]);
                }
                mLstShield = new List<int>(arr);
            }
            return mLstShield[0];
        }
    }

    public int maxShield
    {
        get
        {
            if (mLstShield == null)
            {
                var lstTemp = shield.Split('|');
                int[] arr = new int[lstTemp.Length];
                for (int i = 0; i < lstTemp.Length; i++)
                {
                    arr[i] = int.Parse(lstTemp[i]);
                }
                mLstShield = new List<int>(arr);
            }
            return mLstShield[1];
        }
    }

    /// <summary>
    /// Points limit, values split by '|'. max is max value,initial is initial value
    /// </summary>
    public string point { set; get; }
    /// <summary>
    /// point uses the same layout, first value initial and second max, cached in mLstPoint.
    /// </summary>
    public int initialPoint
    {
        get
        {
            if (mLstPoint == null)
            {
                var lstTemp = point.Split('|');
                int[] arr = new int[lstTemp.Length];
                for (int i = 0; i < lstTemp.Length; i++)
                {
                    arr[i] = int.Parse(lstTemp[i]);
                }
                mLstPoint = new List<int>(arr);
            }
            return mLstPoint[0];
        }
    }

    public int maxPoint
    {
        get
        {
            if (mLstPoint == null)
            {
                var lstTemp = point.Split('|');
                int[] arr = new int[lstTemp.Length];
                for (int i = 0; i < lstTemp.Length; i++)
                {
                    arr[i] = int.Parse(lstTemp[i]);
                }
                mLstPoint = new List<int>(arr);
            }
            return mLstPoint[1];
        }
    }

    /// <summary>
    /// Gold collection quantity - initial and max values split by '|'
    /// </summary>
    public string gold { set; get; }
    /// <summary>
    /// gold follows the same pattern; whichever of initialGold and maxGold is read first fills
    /// mLstGold.
    /// </summary>
    public int initialGold
    {
        get
        {
            if (mLstGold == null)
            {
                var lstTemp = gold.Split('|');
                int[] arr = new int[lstTemp.Length];
                for (int i = 0; i < lstTemp.Length; i++)
                {
                    arr[i] = int.Parse(lstTemp[i]);
                }
                mLstGold = new List<int>(arr);
            }
            return mLstGold[0];
        }
    }

    public int maxGold
    {
        get
        {
            if (mLstGold == null)
            {
                var lstTemp = gold.Split('|');
                int[] arr = new int[lstTemp.Length];
                for (int i = 0; i < lstTemp.Length; i++)
                {
                    arr[i] = int.Parse(lstTemp[i]);
                }
                mLstGold = new List<int>(arr);
            }
            return mLstGold[1];
        }
    }

}
