/// <summary>
/// Kind of road section: ordinary, in the air, or reward.
/// </summary>
public enum SectionState
{
    Common = 0,
    Space = 1,
    Award = 2
}
