/// <summary>
/// Five states, None 0 through End 4, with CountDown between Idle and Run.
/// </summary>
public enum ESuperSprintStatue
{
    None,
    Idle,
    CountDown,
    Run,
    End,
}
