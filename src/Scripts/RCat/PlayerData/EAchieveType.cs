/// <summary>
/// 成就类型, 值即RCAchieveData的id
/// </summary>
public enum EAchieveType
{
    Guide = 0,      // 完成新手引导
    Task,           // 完成任务
    Role,           // 收集猫咪
    Sign,           // 签到
    LoginDays,      // 登录天数
    Distance,       // 跑酷距离
    Coin,           // 收集金币
    SideImpact,     // 侧面撞击
    Trampoline,     // 蹦床
    Paraglide,      // 滑翔伞
    Sprint,         // 冲刺
    BigBall,        // 大球
    Cannon          // 大炮
}
