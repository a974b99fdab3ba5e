/*
 * Drives a shot physics piece. SetNormalizedStrength launches the rigidbody, and each update adds
 * a small braking vector against the last recorded direction until the speed falls below a
 * threshold. While it moves, it looks for a nearby namesake on layer 19 and passes both to
 * ShotSectionManager. Collisions refresh the braking direction and, while frozen, use up ice
 * strength. Ice strength switches the body between kinematic with an ice collider and free.
 */
using UnityEngine;

public class AniShotBase : AniBase {

    /// <summary>
    /// ReverseVector has length 0.05. StopShotSqr is compared with the squared speed, so motion
    /// stops below about 0.447 units per second.
    /// </summary>
    private const float ReverserStrength = 0.05f;
    private const float StopShotSqr = 0.2f;
    private const float MaxStillEffectTime = 1f;
    private const string ShapeName = "Node/Shape";

    /// <summary>
    /// 碰撞半径
    /// </summary>
    private const float ShotRadius = 1f;
    /// <summary>
    /// 探测半径
    /// </summary>
    private const float ProbingRadius = 3f;
    /// <summary>
    /// 显示模型碰撞半径
    /// </summary>
    private const float UIRadius = 2f;

    /// <summary>
    /// 形变时间
    /// </summary>
    private const float DeformationTime = 2f;

    /// <summary>
    /// 弹力
    /// </summary>
    float shotStrength = 0;

    /// <summary>
    /// 刚体
    /// </summary>
    Rigidbody rbody;
    /// <summary>
    /// 反向速度
    /// </summary>
    Vector3 ReverseVector;
    /// <summary>
    /// 当前静止特效时间
    /// </summary>
    float curStillEffectTime = 0;
    /// <summary>
    /// 显示模型
    /// </summary>
    GameObject ShapeGo;
    /// <summary>
    /// 射线弹射信息
    /// </summary>
    RaycastHit hit;
    /// <summary>
    /// 探测到的碰撞体集合
    /// </summary>
    Collider[] colliderGroup;

    private Vector3 ZeroV3 = Vector3.zero;

    private float ShapeMaxStrength = 100;


    //冰 相关
    public override void ResetBaseData(int baseData)
    {
        base.ResetBaseData(baseData);
        curIceStrength = baseData;
        ShotBaseState(curIceStrength);
    }


    private string ColliderIcePath = "Node/Collider";

    int curIceStrength;
    GameObject ColliderIceGo;

    public override void Init()
    {
        base.Init();
        shotStrength = 0;
        curStillEffectTime = 0;

        rbody = transform.GetComponent<Rigidbody>();

        ShapeGo = transform.Find(ShapeName).gameObject;
        ShapeGo.transform.localScale = Vector3.one;

        ColliderIceGo = transform.Find(ColliderIcePath).gameObject;


        InDeformation = false;
        curDeformationTime = 0;
    }

    public override void SetNormalizedStrength(Vector3 normalized, float strength)
    {
        base.SetNormalizedStrength(normalized, strength);
        
        shotStrength = strength;

        rbody.velocity = normalized * strength;
        // This must follow the velocity assignment, because SetReverseVector reads rbody.velocity
        // to aim the braking vector.
        SetReverseVector();

    }

    public override void SetShapeStrength(float angle, float distance)
    {
        base.SetShapeStrength(angle, distance);
        transform.eulerAngles = new Vector3(0, angle, 0);
        // Stretches the shape along local Z by distance / 100; for example, distance 50 gives a Z
        // scale of 1.5.
        float newScale = 1 + distance / ShapeMaxStrength;
        ShapeGo.transform.localScale = new Vector3(1, 1, newScale);
    }

    public override void UpdateBehaviour(float deltaTime, Vector3 pos,int state,int section, Vector3 camPos)
    {
        base.UpdateBehaviour(deltaTime, pos, state, section,camPos);

        // Braking is added once per update call, not scaled by time, so each call changes the
        // velocity by 0.05 against the recorded direction.
        if (rbody.velocity.sqrMagnitude >= StopShotSqr)
        {
            rbody.velocity += ReverseVector;

            if (curStillEffectTime > MaxStillEffectTime)
            {
                curStillEffectTime = 0;
            }
            else
            {
                curStillEffectTime += FIXDEATTIME;
            }
            Transform find = null;
            // Only layer 19 is searched, within ProbingRadius. The first collider whose name
            // before '(' matches ours but whose full name differs counts as a match; for example,
            // Ball(1) matches Ball(2) but not itself.
            colliderGroup = Physics.OverlapSphere(transform.position, ProbingRadius, 1 << 19);
            string localName = transform.name.Split('(')[0];
            foreach (Collider collider in colliderGroup)
            {
                string otherName = collider.name.Split('(')[0];
                if(!collider.name.Equals(transform.name) && otherName.Equals(localName))
                {
                    find = collider.transform;
                    break;
                }
            }
            if(find !=null && IsSameType(transform.name,find.name))
                ShotSectionManager.Instance.SameTypeBeHit_CleanUp(transform,find);
        }
        else
        {
            rbody.velocity = ZeroV3;
            curStillEffectTime = 0;
        }

        if (InDeformation == true)
        {
            curDeformationTime += FIXDEATTIME;

            if (curDeformationTime > DeformationTime)
            {
                InDeformation = false;
            }
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        // On layer 19, a collider with a different base name refreshes the braking direction and a
        // namesake leaves it unchanged; any other layer always refreshes it.
        int layer = collision.gameObject.layer;
        if (layer == 19)
        {
            if (IsSameType(transform.name, collision.transform.name) == false)
            {
                SetReverseVector();
            }

            // Each layer-19 hit while frozen removes one ice point; reaching 0 frees the body and
            // hides the ice collider.
            if (InFreeze() == true)
            {
                curIceStrength--;
                ShotBaseState(curIceStrength);
            }
        }
        else
        {
            SetReverseVector();
        }
    }

    bool IsSameType(string localName, string collisionName)
    {
        // Compares the text before the first '(' in each name, so Ball and Ball(Clone) count as
        // the same type.
        string localOtherName = localName.Split('(')[0];
        string otherName = collisionName.Split('(')[0];
        if (localOtherName.Equals(otherName))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    void SetReverseVector()
    {
        Vector3 forward = rbody.velocity.normalized;
        // Only X and Z are kept, so braking never acts vertically; a zero velocity normalizes to
        // zero and gives no braking.
        ReverseVector = new Vector3(-forward.x, 0, -forward.z) * ReverserStrength;
    }

    public override bool InFreeze()
    {
        return (curIceStrength == 0) ? false : true;
    }


    bool InDeformation;
    /// <summary>
    /// 当前形变时间
    /// </summary>
    float curDeformationTime;

    /// <summary>
    /// Restarts the timer on each call, so repeated calls extend the deformation rather than
    /// stacking.
    /// </summary>
    public override void Deform()
    {
        curDeformationTime = 0;
        InDeformation = true;
    }

    void ShotBaseState(int curIce)
    {
        // While ice remains, the body is kinematic, so physics no longer moves it.
        if (curIce > 0)
        {
            rbody.isKinematic = true;
            ColliderIceGo.gameObject.SetActive(true);
        }
        else
        {
            rbody.isKinematic = false;
            ColliderIceGo.gameObject.SetActive(false);
        }
    }
}
