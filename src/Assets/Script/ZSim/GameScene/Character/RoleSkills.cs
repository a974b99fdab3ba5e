// 角色状态位(1 << 值), 道具动画按位读取: 1 吸铁石, 3 双倍金币, 8 暂停
public enum RoleSkills
{
    Magent = 1,
    Invincible,
    Coin_X2,
    Score_X2,
    Acc,
    Shield,
    DoubleJump,
    PauseGame,
}
