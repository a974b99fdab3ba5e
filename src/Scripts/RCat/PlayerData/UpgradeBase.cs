/// <summary>
/// 道具升级: 20012加速 20013大球 20014大炮 20015滑翔伞 20016双倍金币
/// </summary>
public class UpgradeBase
{
    // 0级的作用时间和每级增加的时间(秒)
    private const float BASETIME = 5f;
    private const float LEVELTIME = 1f;

    public UpgradeBase() { }

    public UpgradeBase(int id, int level = 0)
    {
        pId = id;
        pLevel = level;
    }

    /// <summary>
    /// 道具id
    /// </summary>
    public int pId { get; set; }

    /// <summary>
    /// 等级
    /// </summary>
    public int pLevel { get; set; }

    /// <summary>
    /// 道具在跑酷中的作用时间(秒)
    /// </summary>
    public float GetEffectTime()
    {
        return BASETIME + pLevel * LEVELTIME;
    }
}
