/// <summary>
/// 游戏暂停通知
/// </summary>
public interface IPause {
	void OnAppGlobalPause(bool pause);
}
