/// <summary>
/// 上报给公众号服务器的用户信息
/// </summary>
public class UserData : HttpDataBase
{
    /// <summary>
    /// Empty-string defaults make ToJson write "" rather than null for fields never set.
    /// </summary>
    public string imsi = "";
    public string imei = "";
    public string channelld = "";
    public string versionCode = "";
    public string model = "";
    public string system = "";
    /// <summary>
    /// An int, so ToJson writes it as a JSON number.
    /// </summary>
    public int isGain = 0;
}
