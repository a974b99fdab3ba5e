/*
 * Format strings for image resource paths, one per UI panel, all under the same parent folder; the
 * {0} slot is filled with a sprite name through string.Format, as RCAchiPanel does with its own
 * copy of the achievement path.
 */
using UnityEngine;

public class ImagePathDef {

    /// <summary>
    /// Holds the folder prefix that every path below repeats in full.
    /// </summary>
    private const string mParentPath = "Image/RCat/";

    // 加载面板Image路径
    public const string LOADINGPATH = "Image/RCat/LoadingPanel/{0}";

    // 通用节点Image路径
    public const string COMMONPATH = "Image/RCat/RCCommon/{0}";

    // 获取奖励面板Image路径
    public const string GETPAENLPATH = "Image/RCat/RCGetPanel/{0}";

    // 成就面板Image路径
    public const string ACHIPANELPATH = "Image/RCat/RCAchievelPanel/{0}";
    // 游戏面板Image路径
    public const string GAMEPANELPATH = "Image/RCat/RCGamePanel/{0}";
    // 礼包面板Image路径
    public const string GIFTPANELPATH = "Image/RCat/RCGiftPanel/{0}";
    // 主面板Image路径
    public const string MAINPANELPATH = "Image/RCat/RCMainPanel/{0}";
    // 商店面板Image路径
    public const string SHOPPANELPATH = "Image/RCat/RCShopPanel/{0}";
    // 签到面板Image路径
    public const string SIGNPANELPATH = "Image/RCat/RCSignPanel/{0}";
    // 角色面板Image路径
    public const string ROLEPANELPATH = "Image/RCat/RCUIRoleInfo/{0}";
    // 消消乐面板Image路径
    public const string SLGPANELPATH = "Image/RCat/RCSLGPanel/{0}";
    // 强化面板Image路径
    public const string UPGRADEPANELPATH = "Image/RCat/RCUpgradePanel/{0}";
}
