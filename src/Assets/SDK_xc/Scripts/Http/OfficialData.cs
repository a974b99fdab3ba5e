/// <summary>
/// 关注验证的返回: Result为1001,1002,1003时已关注
/// </summary>
public class OfficialData : HttpDataBase
{
    public int Result;
}
