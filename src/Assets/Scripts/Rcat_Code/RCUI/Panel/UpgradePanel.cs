/// <summary>
/// 强化界面: 没有可强化的项, 主界面不显示提示
/// </summary>
public class UpgradePanel : RCClosePanel
{
    public bool CanShowMainTag()
    {
        return false;
    }
}
