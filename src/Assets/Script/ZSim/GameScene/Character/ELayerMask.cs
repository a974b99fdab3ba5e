// 层级(Unity层号)
public enum ELayerMask
{
    /// <summary>
    /// These are layer numbers, not bit masks; a mask is 1 &lt;&lt; value.
    /// </summary>
    Water = 4,
    Player = 12,
    Ground = 13,
    Obstacle = 18,
    MoveProp = 20,
    AI = 21,
}
