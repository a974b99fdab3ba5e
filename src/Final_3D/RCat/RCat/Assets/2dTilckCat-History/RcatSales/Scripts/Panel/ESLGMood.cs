/// <summary>
/// 角色心情: Happy为0, SLGBase.RefreshMood在全部值中随机
/// </summary>
public enum ESLGMood
{
    /// <summary>
    /// Values count from 0 in this order, so reordering changes each number.
    /// </summary>
    Happy,
    Normal,
    Bored,
    Dirty,
    Hungry,
}
