/// <summary>
/// Commands for AiSimplenessLogic.SetMonsterBehaviour; only Die exists.
/// </summary>
public enum MonsterBehaviour
{
    Die,
}
