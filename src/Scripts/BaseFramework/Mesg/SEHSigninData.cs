using UnityEngine;

/// <summary>
/// Sign in <br />
/// SEHSigninData.cs
/// </summary>
public class SEHSigninData : ConfigDataT<SEHSigninData>
{
    /// <summary>
    /// Config file path
    /// </summary>
    private const string CONFIG_PATH = "Data/XML/SEH/SEHSigninData";
    /// <summary>
    /// Name and path of the udpated config file
    /// </summary>
    public static readonly string fileName = CONFIG_PATH;

    /// <summary>
    /// The type of the item<br />
    /// Show the item type for reward<br />
    /// 1, Magnet<br />
    /// 2, Gold<br />
    /// 3, Trumpet<br />
    /// 4, Shield<br />
    /// 5, number of gems
    /// </summary>
    public int signinType { set; get; }

    /// <summary>
    /// Days of signing-in<br />
    /// 1.2.3...<br />
    /// 0, Judge by comparing it with IAP currency purchased by VIPClass<br />
    /// Attention: Its 200 because for short-term VIP, it will not trigger totalIAPGem parameter when recharging<br />
    /// It is set as 200, because when the short-term VIP is trigger for recharging, it will not triger the totalIAPGemNew parameter. It means the parameter is 0 in addition to 50.<br />
    /// 60 for lifetime VIP cards. no need to calculate in add
    /// </summary>
    public int signinItem { set; get; }
}
