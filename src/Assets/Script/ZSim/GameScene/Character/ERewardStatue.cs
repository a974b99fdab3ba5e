/// <summary>
/// Five states; None is set explicitly to 0, and the rest are 1 to 4.
/// </summary>
public enum ERewardStatue
{
    None = 0,
    Jump,
    Fly,
    Down,
    End,
}
