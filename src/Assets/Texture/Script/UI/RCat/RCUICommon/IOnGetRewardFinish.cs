/// <summary>
/// 领取奖励界面关闭的监听
/// </summary>
public interface IOnGetRewardFinish
{
    void onFinish();
}
