// Http请求结果
public enum EHttpResultType
{
    /// <summary>
    /// HttpRequest.pResult returns this only for a successful, completed response.
    /// </summary>
    OK,
    Error,
}
