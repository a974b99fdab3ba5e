/*
 * Unit logic whose InitData sets HpRegenCtl and a starting shield of 10, and which runs
 * UpLogicData after every base LogicUpdate.
 */
using UnityEngine;

public class CLogic : UnitLogic
{
    public CLogic()
    {
    }

    protected override void InitData()
    {
        base.InitData();
        HpRegenCtl = true;
        curShield = 10;
    }

    public override void LogicUpdate(float deltaTime, Vector3 pos, int state, int section)
    {
        base.LogicUpdate(deltaTime, pos, state, section);
        UpLogicData();
    }
}
