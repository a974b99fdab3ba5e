using UnityEngine;

public class GoodsStruct : AbstractStruct
{
    /// <summary>
    /// Explicit parameterless constructor. id and num stay 0 until set.
    /// </summary>
    public GoodsStruct() { }

    /// <summary>
    /// 物品id
    /// </summary>
    public int id { set; get; }
    /// <summary>
    /// 物品数量
    /// </summary>
    public int num { set; get; }
}
