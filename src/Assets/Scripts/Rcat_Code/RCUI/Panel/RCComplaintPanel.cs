/// <summary>
/// 投诉界面
/// </summary>
public class RCComplaintPanel : RCClosePanel
{
}
