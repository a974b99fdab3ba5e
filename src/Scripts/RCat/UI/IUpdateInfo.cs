/// <summary>
/// 玩家数据变化时由RCUILogic通知
/// </summary>
public interface IUpdateInfo
{
    /// <summary>
    /// RCPlayerData.Load replaces the instance, so a pd kept from earlier may be stale.
    /// </summary>
    void UpdatePlayerInfo(RCPlayerData pd);
}
