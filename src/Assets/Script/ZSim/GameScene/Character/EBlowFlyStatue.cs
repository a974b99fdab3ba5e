/// <summary>
/// Three phases, Jump, Fly and Down, numbered 0 to 2 in order.
/// </summary>
public enum EBlowFlyStatue
{
    Jump,
    Fly,
    Down,
}
