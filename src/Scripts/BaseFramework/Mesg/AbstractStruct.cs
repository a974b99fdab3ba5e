/// <summary>
/// 数据结构基类
/// </summary>
public abstract class AbstractStruct
{
}
