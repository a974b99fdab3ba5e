/// <summary>
/// 二维码请求的返回: 二维码图片地址
/// </summary>
public class CodeData : HttpDataBase
{
    public string imgUrl;
}
