/// <summary>
/// Bit positions used by UnitLogic.SetState; Dead is bit 0.
/// </summary>
public enum UnitState
{
    Dead
}
