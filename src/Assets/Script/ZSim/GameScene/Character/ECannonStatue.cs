/// <summary>
/// Four states; None is 0, so an unset field reads None.
/// </summary>
public enum ECannonStatue
{
    None,
    Idle,
    Jump,
    End,
}
