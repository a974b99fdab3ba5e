/*
 * Data for one attack: source unit, target unit and HP damage.
 */
using UnityEngine;

public class AttackLogic
{
    public UnitLogic srcUnit;
    public UnitLogic desUnit;
    public float damageHp;
    public AttackLogic()
    {

    }
}
