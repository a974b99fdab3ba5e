/*
 * Wraps a PlaneLogic that Init builds from the Inspector values, with life and armor starting at
 * their maximum. Each update lets the logic move the transform toward its target and then update
 * its state. When Damage reports the plane destroyed, it is passed to PlaneSectionManager and
 * recycled.
 */
using UnityEngine;

//飞机: 飞向目标点, 受伤先扣护甲再扣血, 被击毁时计分
public class AniPlaneBase : AniBase {

    public float Life = 1;
    public float Armor;
    public float Score;
    public float Amount;

    protected PlaneLogic pLogic;

    public override void Init()
    {
        base.Init();
        PlaneLogicInit plinit = new PlaneLogicInit();
        plinit.Life = Life;
        plinit.MaxLife = Life;
        plinit.Armor = Armor;
        plinit.MaxArmor = Armor;
        plinit.Score = Score;
        plinit.Amount = Amount;
        pLogic = new PlaneLogic();
        pLogic.Init(plinit);
    }

    public override void UpdateBehaviour(float deltaTime, Vector3 pos, int state, int section, Vector3 camPos)
    {
        base.UpdateBehaviour(deltaTime, pos, state, section, camPos);
        Vector3 curPos = transform.position;
        // The position goes by ref, so the logic can move it, and the result is written back.
        pLogic.MoveToTarget(ref curPos);
        transform.position = curPos;
        pLogic.UpdateState();
    }

    public override void SetTargetPos(Vector3 pos)
    {
        base.SetTargetPos(pos);
        pLogic.SetTheTarget(pos);
    }

    public override void Damage(float damage)
    {
        base.Damage(damage);
        // pLogic exists only after Init, so Damage before Init throws.
        if (pLogic.Damage(damage))
        {
            PlaneSectionManager.Instance.PlaneDestory(pLogic.GetPlaneLogic());
            Recycle();
        }
    }
}
