/*
 * Unit that installs a CLogic and carries a looping waypoint list in subPath. MoveToPoint turns
 * the unit toward a point and reports whether it has arrived.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitCBase : UnitBase
{
    public List<Vector3> subPath = new List<Vector3>();
    private int subPathCount;
    private int subWaypointID;

    public UnitCBase()
    {
    }

    public override void Init()
    {
        base.Init();
        logic = new CLogic();
        logic.Init(transform);
        subWaypointID = 0;
        // The count is cached here, so points added to subPath after Init are never reached before
        // the index wraps.
        subPathCount = subPath.Count;
    }

    public override void UpdateSectionState(float deltaTime, Vector3 pos, int state, int section, Vector3 camPos)
    {
        base.UpdateSectionState(deltaTime, pos, state, section, camPos);
    }

    private void MovePath()
    {
        if (MoveToPoint(subPath[subWaypointID]))
        {
            subWaypointID++;
            // With three points, the index runs 0, 1, 2 and then back to 0.
            if (subWaypointID >= subPathCount) subWaypointID = 0;
        }
    }

    private bool MoveToPoint(Vector3 point)
    {
        Vector3 fromPos = transform.position;
        float distance = Vector3.Distance(point, fromPos);
        // Arrival means within 0.005 units; this method changes only the rotation, never the
        // position.
        if (distance < 0.005f)
        {
            return true;
        }
        if (logic.GetSpeed() > 0)
        {
            Quaternion targetRotation = Quaternion.LookRotation(point - fromPos);
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, logic.GetRotate() * ITEMTIME);
        }
        return false;
    }
}
