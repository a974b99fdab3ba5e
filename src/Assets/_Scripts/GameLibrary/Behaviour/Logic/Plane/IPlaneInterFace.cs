//无敌状态开始/结束
public interface IPlaneInterFace
{
    /// <summary>
    /// Takes no arguments and returns nothing; FinishAttack is its counterpart.
    /// </summary>
    void BeginAttack();
    void FinishAttack();
}
