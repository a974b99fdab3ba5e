/// <summary>
/// A UnitLogic with default values and no overrides.
/// </summary>
public class TLogic : UnitLogic
{
    public TLogic()
    {
    }
}
