/*
 * Holds a plane's configuration (PlaneLogicInit) and the logic that fires its bullets, moves it
 * and applies damage. Every timer advances by the fixed FIXDEATTIME of 0.01 per call rather than
 * by frame time, so rates depend on how often the owner calls in. Init must come first,
 * InitShotPoint must precede either Shot method, and InitShotEditor must precede
 * Shot_EditorControl, which steps through bullet entries loaded from CfgCollectorManager. Damage
 * opens an invincibility window that UpdateState closes, and the IPlaneInterFace is notified at
 * both ends.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Configuration for one plane. Life and Armor are also live values that PlaneLogic.Damage lowers,
/// and Score and Amount are what PlaneSectionManager.PlaneDestory adds to its totals.
/// </summary>
public class PlaneLogicInit
{
    public string BulletID;
    public string BulletPath;
    public float BulletIntervarl;
    public Vector3 Direction;
    public float Speed;

    public float Life;
    public float MaxLife;
    public float Armor;
    public float MaxArmor;

    public bool UseInvincible;
    public float InvincibleTime;

    public string ShotEditor;
    public string RouteEditor;

    public float Score;
    public float Amount;

    public int Crystal;

    public float ExplosionEnergy;

    public float AttackAddition;
    public PlaneLogicInit()
    {
    }

    /// <summary>
    /// Velocity vector: Direction (0,0,-1) with Speed 20 gives (0,0,-20).
    /// </summary>
    public Vector3 MoveDirection()
    {
        return Direction * Speed;
    }
}

public class PlaneLogic
{
    private const float MinDistance = 1;
    private const string PointName = "Point";
    private const string StringZero = "0";
    /// <summary>
    /// Sentinel meaning no move target; a target set exactly at (0,0,-100) is treated as none.
    /// </summary>
    private static Vector3 EmptyV3 = new Vector3(0, 0, -100);

    /// <summary>
    /// Fixed step added to every timer per call. With BulletIntervarl 0.1, Shot fires about once
    /// every eleven calls, give or take one from float rounding.
    /// </summary>
    private const float FIXDEATTIME = 0.01f;

    private Transform ShotTfParent;
    private List<Vector3> ShotListPos;
    private Dictionary<string, Vector3> ShotDicPos;
    //移动目标点
    private Vector3 moveToPos = EmptyV3;
    /// <summary>
    /// The lerp fraction per call is 0.01 × 5 = 0.05 of the remaining distance.
    /// </summary>
    private float moveStrength = 5;

    private Vector3 targetOff = new Vector3();
    private Vector3 targetOffV3 = Vector3.zero;

    private string bulletID;
    private string bulletPath;
    private string bulletStype;
    private int shootID;
    private Vector3 bulletDirection;
    private List<Vector3> bulletStypeV3;

    private int routeStype;
    private Vector3 offset;

    private PlaneLogicInit logicInit;
    private CfgCollectorManager iManager;

    private float CurrentShotTime;
    /// <summary>
    /// Number of low shootID bits checked, which select Point1 to Point4.
    /// </summary>
    private int MaxShotCount = 4;
    private int BulletInfoCount;
    private List<BulletInfo> BulletInfoList;

    private float CurrentPathTime;
    private int RouteInfoCount;
    private List<RouteInfo> RouteInfoList;

    private bool InAttack;
    private float CurInvincibleTime;

    private IPlaneInterFace pInterFace;

    public PlaneLogic()
    {
    }

    public void Init(PlaneLogicInit init)
    {
        logicInit = init;

        CurrentShotTime = 0;
        CurrentPathTime = 0;

        InAttack = false;
        CurInvincibleTime = 0;
        targetOffV3 = Vector3.zero;
    }

    /// <summary>
    /// Collects each child whose name contains Point. The list keeps every match in child order,
    /// while the dictionary keeps only the first per name. Calling again replaces both.
    /// </summary>
    public List<Vector3> InitShotPoint(Transform shotTf)
    {
        ShotListPos = new List<Vector3>();
        ShotDicPos = new Dictionary<string, Vector3>();
        int pointCount = shotTf.childCount;
        for (int i = 0; i < pointCount; i++)
        {
            Transform tf = shotTf.GetChild(i);
            if (tf.name.Contains(PointName))
            {
                ShotListPos.Add(tf.localPosition);
                if (!ShotDicPos.ContainsKey(tf.name))
                    ShotDicPos.Add(tf.name, tf.localPosition);
            }
        }
        return ShotListPos;
    }

    public void InitShotEditor()
    {
        BulletInfoCount = 0;
        // An empty ShotEditor falls back to group 1001, and the fallback is written back into
        // logicInit.
        if (string.IsNullOrEmpty(logicInit.ShotEditor))
            logicInit.ShotEditor = "1001";
        BulletInfoList = new List<BulletInfo>();
        if (iManager == null)
            iManager = CfgCollectorManager.Instance;
        string bulletGroup = iManager.pBulletGroupEditor[logicInit.ShotEditor].CData;
        // CData is a '|'-separated list of bullet info keys. The entries for each key are appended
        // in that order, so "a|b" yields a's entries and then b's.
        List<string> bulletList = new List<string>(bulletGroup.Split('|'));
        foreach (string bf in bulletList)
        {
            BulletInfoList.AddRange(iManager.pBulletInfoEditor[bf]);
        }
    }

    public void InitRouteEditor()
    {
        RouteInfoCount = 0;
        // Same loading scheme as InitShotEditor, using the route tables.
        if (string.IsNullOrEmpty(logicInit.RouteEditor))
            logicInit.RouteEditor = "1001";
        RouteInfoList = new List<RouteInfo>();
        if (iManager == null)
            iManager = CfgCollectorManager.Instance;
        string bulletGroup = iManager.pRouteGroupEditor[logicInit.RouteEditor].CData;
        List<string> bulletList = new List<string>(bulletGroup.Split('|'));
        foreach (string bf in bulletList)
        {
            RouteInfoList.AddRange(iManager.pRouteInfoEditor[bf]);
        }
    }

    public void InitInterFace(IPlaneInterFace iFace)
    {
        pInterFace = iFace;
    }

    public void Shot(Vector3 pos)
    {
        Shot(pos, Vector3.zero, 0);
    }

    public void Shot(Vector3 pos, Vector3 targetPos, int type = 0)
    {
        // The firing call only resets the timer; it adds no time itself.
        if (CurrentShotTime <= logicInit.BulletIntervarl)
        {
            CurrentShotTime += FIXDEATTIME;
        }
        else
        {
            CurrentShotTime = 0;
            foreach (Vector3 item in ShotListPos)
            {
                Transform parent = PlaneSectionManager.Instance.AddBullet(logicInit.BulletID, logicInit.BulletPath, item + pos);
                AniBullet bullete = parent.GetComponent<AniBullet>();
                if (bullete != null)
                {
                    // Type 0 uses the configured Direction and type 1 aims from pos at targetPos.
                    // Any other type leaves the bullet's direction untouched, and bullets without
                    // AniBullet are skipped.
                    switch (type)
                    {
                        case 0:
                            bullete.SetDirection(logicInit.Direction);
                            break;
                        case 1:
                            bullete.SetDirection((targetPos - pos).normalized);
                            break;
                    }
                }
            }
        }
    }

    public void Shot_EditorControl(Vector3 pos)
    {

        // The wait comes from the current entry's BulletLoading, so BulletInfoList must hold at
        // least one entry.
        if (CurrentShotTime <= BulletInfoList[BulletInfoCount].BulletLoading)
        {
            CurrentShotTime += FIXDEATTIME;
        }
        else
        {
            CurrentShotTime = 0;
            BulletInfo bInfo = BulletInfoList[BulletInfoCount];
            bulletID = bInfo.BulletID;
            bulletPath = iManager.pBulletPathEditor[bulletID].Path;
            bulletStype = bInfo.BulletMode.ToString();
            shootID = bInfo.ShootID;
            bulletDirection = bInfo.BulletDirection;
            // Mode 0 fires one bullet per point along BulletDirection. Any other mode looks up a
            // list of directions and fires one bullet per direction per point.
            bulletStypeV3 = bulletStype.Equals(StringZero) ? null : iManager.pBulletStypeEditor[bulletStype];
            if (shootID == 0)
            {
                CreateBulletGroup(ShotListPos, bulletID, bulletPath, bulletStypeV3, pos, bulletDirection); ;
            }
            else
            {
                List<Vector3> tmpListV3 = new List<Vector3>();
                for (int i = 0; i < MaxShotCount; i++)
                {
                    // shootID is a bit mask over the shot points, where bit i selects Point(i+1).
                    // For example, 5 (binary 101) picks Point1 and Point3; bits above the fourth
                    // and names not found are ignored.
                    if (((shootID >> i) & 1) == 1 && ShotDicPos.ContainsKey(PointName + (i + 1)))
                    {
                        tmpListV3.Add(ShotDicPos[PointName + (i + 1)]);
                    }
                }
                CreateBulletGroup(tmpListV3, bulletID, bulletPath, bulletStypeV3, pos, bulletDirection);
            }
            // Entries cycle, so with three entries the index goes 0, 1, 2, 0.
            if (BulletInfoCount >= BulletInfoList.Count - 1)
            {
                BulletInfoCount = 0;
            }
            else
            {
                BulletInfoCount++;
            }
        }
    }

    /// <summary>
    /// Creates points × directions bullets, so two points with a three-direction pattern give six.
    /// </summary>
    private void CreateBulletGroup(List<Vector3> _list, string _id, string _path, List<Vector3> _listV3, Vector3 _pos, Vector3 _bulletDirection)
    {
        foreach (Vector3 item in _list)
        {
            if (_listV3 != null)
            {
                foreach (Vector3 item3 in _listV3)
                {
                    CreateBullet(_id, _path, item + _pos, item3);
                }
            }
            else
            {
                CreateBullet(_id, _path, item + _pos, _bulletDirection);
            }
        }
    }

    private void CreateBullet(string id, string path, Vector3 pos, Vector3 dir, int modeData = 0)
    {
        Transform parent = PlaneSectionManager.Instance.AddBullet(id, path, pos);
        AniBullet bullete = parent.GetComponent<AniBullet>();
        if (bullete != null)
        {
            switch (modeData)
            {
                case 0:
                    // The direction is normalised, and only modeData 0 sets it.
                    bullete.SetDirection(dir.normalized);
                    break;
            }
        }
    }

    public PlaneLogicInit GetPlaneLogic()
    {
        return logicInit;
    }

    public float GetExplosionEnergy()
    {
        return logicInit.ExplosionEnergy;
    }

    public int GetCrystal()
    {
        return logicInit.Crystal;
    }

    public void UpdateState()
    {
        // Without UseInvincible, InAttack is never set, so this method does nothing.
        if (logicInit.UseInvincible)
        {
            if (InAttack)
            {
                // The timer counts calls: InvincibleTime 0.5 ends the window after about fifty
                // calls, and then FinishAttack is sent.
                if (CurInvincibleTime > logicInit.InvincibleTime)
                {
                    InAttack = false;
                    if (pInterFace != null)
                    {
                        pInterFace.FinishAttack();
                    }
                }
                else
                {
                    CurInvincibleTime += FIXDEATTIME;
                }
            }
        }
    }

    public void MoveToTarget(ref Vector3 pos)
    {
        if (moveToPos != EmptyV3)
        {
            // Moves 5% of the remaining gap per call, so a target 20 units away is 19 away after
            // one call. Once the plane is closer than MinDistance, the target is cleared.
            pos = Vector3.Lerp(pos, moveToPos, FIXDEATTIME * moveStrength);
            if (Vector3.Distance(pos, moveToPos) < MinDistance)
            {
                moveToPos = EmptyV3;
            }
        }
    }

    public void MoveToTargetImmediately(ref Vector3 pos)
    {
        if (moveToPos != EmptyV3)
        {
            // Jumps straight to the target and clears it; with no target set, pos is unchanged.
            pos = moveToPos;
            moveToPos = EmptyV3;
        }
    }

    public void SetTheTarget(Vector3 pos)
    {
        moveToPos = pos;
    }

    public void MoveDirection(ref Vector3 pos)
    {
        // A lerp from zero by 0.01 gives 1% of the velocity, so Speed 20 moves 0.2 units per call.
        offset = Vector3.Lerp(Vector3.zero, logicInit.MoveDirection(), FIXDEATTIME);
        pos += offset;
    }

    public bool Damage(float _power)
    {
        // Hits that arrive during an invincibility window are ignored entirely.
        if (!InAttack)
        {
            if (logicInit.UseInvincible)
            {
                if (pInterFace != null)
                {
                    pInterFace.BeginAttack();
                }
                InAttack = true;
                CurInvincibleTime = 0;
            }
            // Power is scaled by AttackAddition, so 10 with 0.5 becomes 15.
            float finalPoweer = _power * (1 + logicInit.AttackAddition);
            // Armor takes the whole hit while it is positive, even if it goes negative. Armor 5
            // hit by 15 ends at -10 with life untouched, and later hits go to life.
            if (logicInit.Armor > 0)
            {
                logicInit.Armor -= finalPoweer;
            }
            else
            {
                logicInit.Life -= finalPoweer;
                if (logicInit.Life <= 0)
                {
                    // True only when this hit brings life to zero or below; an armor hit never
                    // reports death.
                    return true;
                }
            }
        }
        return false;
    }
}
