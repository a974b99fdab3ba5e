/*
 * Unit whose Init installs a fresh TLogic bound to its transform.
 */
using UnityEngine;

public class UnitTBase : UnitBase
{
    public UnitTBase()
    {
    }

    public override void Init()
    {
        base.Init();
        logic = new TLogic();
        logic.Init(transform);
    }
}
