/// <summary>
/// Three phases, Jump (0), Fly (1) and Down (2).
/// </summary>
public enum EParachuteStatue
{
    Jump,
    Fly,
    Down,
}
