/*
 * Holds a unit's health, shield, speed, turn rate and a bit set of UnitState flags. Init binds the
 * transform and resets health to max with no shield. LogicUpdate only stores the frame time, which
 * UpLogicData uses for regeneration when HpRegenCtl is on.
 */
using UnityEngine;

public class UnitLogic
{
    protected Transform unitTf;
    protected float maxHP = 100;
    protected float curHP;
    protected float curShield;
    protected float speed = 1;
    protected float rotate = 1;
    //每秒回血
    protected float hpRegen = 1;
    protected bool HpRegenCtl;

    private int unitState;
    private float curDeltaTime;

    public UnitLogic()
    {
    }

    public void Init(Transform tf)
    {
        unitTf = tf;
        unitState = 0;
        InitData();
    }

    protected virtual void InitData()
    {
        curHP = maxHP;
        curShield = 0;
        HpRegenCtl = false;
    }

    public float GetHP()
    {
        return curHP;
    }

    public float GetShield()
    {
        return curShield;
    }

    public float GetSpeed()
    {
        return speed;
    }

    public float GetRotate()
    {
        return rotate;
    }

    public void SetState(UnitState state, bool flag)
    {
        if (flag)
            unitState |= 1 << (int)state;
        else
            unitState &= ~(1 << (int)state);
    }

    public virtual void LogicUpdate(float deltaTime, Vector3 pos, int state, int section)
    {
        curDeltaTime = deltaTime;
    }

    //先扣护盾, 再扣血
    public void ApplyEffect(AttackLogic attlogic)
    {
        // Damage is not split between shield and health. Example: shield 5 and damage 20 give
        // shield -15 with HP unchanged.
        if (curShield > 0)
        {
            curShield -= attlogic.damageHp;
        }
        else
        {
            curHP -= attlogic.damageHp;
        }
    }

    protected void UpLogicData()
    {
        if (HpRegenCtl && curHP > 0 && curHP < maxHP)
        {
            // Example: HP 99.5, regen 1 and delta 1 give 100.5, which is capped to 100.
            curHP = Mathf.Min(maxHP, curHP + hpRegen * curDeltaTime);
        }
    }
}
