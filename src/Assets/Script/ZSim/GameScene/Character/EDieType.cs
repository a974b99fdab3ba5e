/// <summary>
/// Four death kinds; Stop is 0, which is also the default value.
/// </summary>
public enum EDieType
{
    Stop,
    Fly,
    Water,
    Magma,
}
