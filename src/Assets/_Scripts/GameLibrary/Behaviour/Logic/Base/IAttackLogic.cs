/// <summary>
/// Contract for anything that can take an AttackLogic hit.
/// </summary>
public interface IAttackLogic
{
    void ApplyEffect(AttackLogic attlogic);
}
