// 层级(Unity层号)
public enum ELayers
{
    /// <summary>
    /// 4 is Unity's built-in Water layer; the others are user layers.
    /// </summary>
    Water = 4,
    Player = 12,
    Ignore = 18,
    AIPlayer = 21,
    Magma = 22,
}
