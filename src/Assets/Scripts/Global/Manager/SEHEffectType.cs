/// <summary>
/// Two effect kinds: UI is 0 and Game is 1, by default numbering.
/// </summary>
public enum SEHEffectType
{
    UI,
    Game,
}
