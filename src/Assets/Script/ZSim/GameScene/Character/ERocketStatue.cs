/// <summary>
/// Five states, from None (0) to End (4), in declared order.
/// </summary>
public enum ERocketStatue
{
    None,
    Idle,
    Jump,
    Down,
    End,
}
