/*
 * Makes a plane follow a given position at a fixed offset and fire through a PlaneLogic set up in
 * Init. Init does not call the base Init and sets its bullet settings in code.
 */
using UnityEngine;

public class AniWingmanPlane : AniPlaneBase {

    private Vector3 offsetV3;

    public override void Init()
    {
        PlaneLogicInit plinit = new PlaneLogicInit();

        plinit.BulletID = "1003";

        plinit.BulletPath = "Prefabs/GameScene/Prop/ERBox01";

        plinit.BulletIntervarl = 0.8f;
        plinit.Direction = Vector3.forward;
        plinit.Speed = 1;
        plinit.Life = 3;
        plinit.MaxLife = 3;
        plinit.ExplosionEnergy = 10;

        pLogic = new PlaneLogic();

        pLogic.Init(plinit);

        pLogic.InitShotPoint(transform.GetChild(0).Find("ShotPoint"));
    }

    public override void UpdateBehaviour(float deltaTime, Vector3 pos,int state,int section,Vector3 camPos)
    {
        base.UpdateBehaviour(deltaTime, pos, state,section, camPos);

        // offsetV3 comes from SetTargetPos, so the plane sits at pos plus that offset, and Shot is
        // called on every update.
        transform.position = pos + offsetV3;
        pLogic.Shot(transform.position);
    }

    public override void SetTargetPos(Vector3 pos)
    {
        base.SetTargetPos(pos);
        offsetV3 = pos;
    }

    /// <summary>
    /// Hides the object and asks PlanePlayer to remove the wingman by NameID; the base Recycle is
    /// not called.
    /// </summary>
    public override void Recycle()
    {
        gameObject.SetActive(false);
        PlanePlayer.Instance.DestroyWingman(NameID);
    }
}
