/// <summary>
/// 新手引导类型: None为-1, 其余从0起, 即RCGuidePanel中Section列表的下标
/// </summary>
public enum EGuideType
{
    None = -1,
    Main,
    Right,
    Left,
    TaskTarget,
    TaskProcess,
    TaskAward,
    Up,
    Down,
}
