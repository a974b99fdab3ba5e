using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Scene <br />
/// SEHSceneData.cs
/// </summary>
public class SEHSceneData : ConfigDataT<SEHSceneData>
{
    /// <summary>
    /// Config file path
    /// </summary>
    private const string CONFIG_PATH = "Data/XML/SEH/SEHSceneData";
    /// <summary>
    /// Name and path of the udpated config file
    /// </summary>
    public static readonly string fileName = CONFIG_PATH;

    /// <summary>
    /// Parsed caches, built on first read and never rebuilt.
    /// </summary>
    private List<float> mLstChangeRoadTime;
    private List<float> mLstPlayerAddDis;

    /// <summary>
    /// The field for debugging
    /// </summary>
    public int id { set; get; }

    /// <summary>
    /// Switch time, multi-time configuration, must be used with pLstChangeRoadTime array
    /// </summary>
    public string changeRoadTime { set; get; }
    /// <summary>
    /// Invariant culture means "1.5|2" always gives [1.5, 2], whatever the device locale. The same
    /// cached list is returned each time, and a null or malformed changeRoadTime throws on first
    /// read.
    /// </summary>
    public List<float> pLstChangeRoadTime
    {
        get
        {
            if (mLstChangeRoadTime == null)
            {
                var lstTemp = changeRoadTime.Split('|');
                float[] arr = new float[lstTemp.Length];
                for (int i = 0; i < lstTemp.Length; i++)
                {
                    arr[i] = float.Parse(lstTemp[i], CultureInfo.InvariantCulture);
                }
                mLstChangeRoadTime = new List<float>(arr);
            }
            return mLstChangeRoadTime;
        }
    }

    //-------------------------------------------------------------------------------------------------
    /// <summary>
    /// Distance change
    /// </summary>
    public string playerAddDis { set; get; }
    /// <summary>
    /// Same parsing and caching as pLstChangeRoadTime, applied to playerAddDis.
    /// </summary>
    public List<float> pLstPlayerAddDis
    {
        get
        {
            if (mLstPlayerAddDis == null)
            {
                var lstTemp = playerAddDis.Split('|');
                float[] arr = new float[lstTemp.Length];
                for (int i = 0; i < lstTemp.Length; i++)
                {
                    arr[i] = float.Parse(lstTemp[i], CultureInfo.InvariantCulture);
                }
                mLstPlayerAddDis = new List<float>(arr);
            }
            return mLstPlayerAddDis;
        }
    }
}
