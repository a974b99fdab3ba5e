// 障碍物(车): 被撞后回收, ObHitValue 是撞上大球时减去的时间
public class ObstacleBaseCollider : BaseCollider
{
    public float ObHitValue = 1;
}
