using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Registration type - Display time (portal data)<br />
/// SEHRoleTimeData.cs
/// </summary>
public class SEHRoleTimeData : ConfigDataT<SEHRoleTimeData>
{
    /// <summary>
    /// Config file path
    /// </summary>
    private const string CONFIG_PATH = "Data/XML/SEH/SEHRoleTimeData";
    /// <summary>
    /// Name and path of the udpated config file
    /// </summary>
    public static readonly string fileName = CONFIG_PATH;

    /// <summary>
    /// Filled on the first read of pLstTime and never rebuilt afterwards.
    /// </summary>
    private List<float> mLstTime;

    /// <summary>
    /// name
    /// </summary>
    public string name { set; get; }

    /// <summary>
    /// Show time, multi-time configuration must be used together with the pLstTime array
    /// </summary>
    public string time { set; get; }
    /// <summary>
    /// Splits time on '|' into floats, e.g. "0.5|2" gives [0.5, 2]. Parsing follows the current
    /// culture's decimal separator. The cached list itself is returned, so a change made by one
    /// caller is seen by every later read.
    /// </summary>
    public List<float> pLstTime
    {
        get
        {
            if (mLstTime == null)
            {
                var lstTemp = time.Split('|');
                float[] arr = new float[lstTemp.Length];
                for (int i = 0; i < lstTemp.Length; i++)
                {
                    arr[i] = float.Parse(lstTemp[i]);
                }
                mLstTime = new List<float>(arr);
            }
            return mLstTime;
        }
    }
}
