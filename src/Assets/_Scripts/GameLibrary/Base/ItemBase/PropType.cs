/// <summary>
/// Kinds of props that ItemBase passes to its colliders at init.
/// </summary>
public enum PropType
{
    PointCoin,
    AIUp,
    AIDown,
    AIL1,
    AIL2,
    AIR1,
    AIR2,
    DisappearPoint,
    DisappearPoint5,
    DoubleSidedWall01,
    DoubleSidedWall02
}
