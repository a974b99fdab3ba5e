/// <summary>
/// 额外赠送界面
/// </summary>
public class RCExtraGiftPanel : RCClosePanel
{
}
