public class EnumDataDef
{
    // 提示框按钮类型
    public enum TipType
    {
        /// <summary>
        /// None is 0, the value an unset TipType field holds.
        /// </summary>
        None,
        ConfirmCancle,
        Confirm,
        Cancle,
        BuyCancel,
        Quit,
    }
}
