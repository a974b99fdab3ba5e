/*
 * Combat unit item that uses a UnitLogic set by subclasses. It advances that logic on each state
 * update and shows its HP and shield on a TextMesh named Tip.
 */
using UnityEngine;

public class UnitBase : ItemBase, IAttackLogic
{
    protected UnitLogic logic;
    private TextMesh tMesh;
    private string TipName = "Tip";

    public UnitBase()
    {
    }

    public override void Init()
    {
        base.Init();
        tMesh = (TextMesh)this.transform.GetChild(0).FindChild(TipName).GetComponent(typeof(TextMesh));
    }

    protected override void UpdateState(float deltaTime, Vector3 pos, int state, int section, Vector3 camPos)
    {
        base.UpdateState(deltaTime, pos, state, section, camPos);
        // Death is checked before this tick's LogicUpdate, and Recycle only hides the object, so
        // LogicUpdate and the label still run for this frame.
        if (logic.GetHP() <= 0)
        {
            logic.SetState(UnitState.Dead, true);
            Recycle();
        }
        logic.LogicUpdate(deltaTime, pos, state, section);
        UIInfo();
    }

    private void UIInfo()
    {
        // Values are cast to int, which truncates, so HP 12.7 and shield 3.2 show as 12 and 3 on
        // two lines.
        tMesh.text = ((int)logic.GetHP()).ToString() + "  \n" + ((int)logic.GetShield()).ToString();
    }

    public void ApplyEffect(AttackLogic attlogic)
    {
        logic.ApplyEffect(attlogic);
    }

    public void Recycle()
    {
        this.gameObject.SetActive(false);
    }
}
