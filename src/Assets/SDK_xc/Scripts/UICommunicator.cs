/// <summary>
/// 平台活动与界面之间的通信
/// </summary>
public class UICommunicator : SingletonNoMono<UICommunicator>
{
    // 活动奖励 "道具id:数量"
    public void ActivityGift(string gift)
    {
        // Expects "id:count" with integer parts, e.g. "7:3" adds 3 of item 7. A missing colon or a
        // non-numeric part throws.
        string[] strs = gift.Split(':');
        RCPlayerData pd = RCPlayerData.Instance;
        pd.AddAll(int.Parse(strs[0]), int.Parse(strs[1]));
        // Saves before the UI refresh, so the UI shows the stored values.
        pd.Save();
        SingletonNoMono<RCUILogic>.Instance.SetPlayerData(pd);
    }
}
