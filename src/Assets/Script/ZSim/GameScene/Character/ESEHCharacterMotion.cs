/// <summary>
/// Eight motions; None is 0, and Die1 to Die3 are 5 to 7.
/// </summary>
public enum ESEHCharacterMotion
{
    None,
    Run,
    WaveHand,
    Fight,
    BeingBeaten,
    Die1,
    Die2,
    Die3,
}
