/*
 * Pulls a map object toward a given position when one state bit is set, and switches a looping
 * clip when another state bit changes. Init finds an Animation on the EffectPath node under the
 * first child, records the clip names it needs by substring match and starts the idle clip.
 * UpdateBehaviour then runs the pull and the clip switch on each call. AniUseState remembers the
 * last size played, so each clip is started once per change rather than every frame.
 */
using UnityEngine;

public class AniSelfSuck : AniBase {

    /// <summary>
    /// 黄金蛋-动画
    /// </summary>
    protected const string YbgIdle = "ybgIdle";
    protected const string YbgTurnOne = "ybgTurnOne";
    protected const string YbgTurnTwo = "ybgTurnTwo";


    //是否可以被吸引过来
    public bool beSuck;

    public int SuckLengthDistance = 5;

    public int SuckToPosDistance = 5;

    public int SuckStrength = 10;

    public Vector3 SuckXYZ = Vector3.zero;

    private Vector3 SuckAddV3;
    float curScale;
    private float MaxScale = 1.5f;
    private float MaxScaleTime = 15;

    //是否使用两倍大的动画
    public bool UseDoubleSize;

    // 动画处理
    protected Animation AniBaseAni;
    protected string YbgIdleState;
    protected string YbgTurnOneState;
    protected string YbgTurnTwoState;
    private int AniUseState;//0:小；1：大

    public override void Init()
    {
        base.Init();
        // Vector3 is a struct, so this is a copy taken at Init; later edits to SuckXYZ don't
        // change the per-frame offset.
        SuckAddV3 = new Vector3(SuckXYZ.x,SuckXYZ.y,SuckXYZ.z);

        transform.localScale = Vector3.one;
        curScale = 1;
        AniUseState = 0;

        // 第一个子节点可能是未加载进来的骨骼节点
        Transform findTransform = transform.GetChild(0).FindChild(EffectPath);
        // Without the effect node, AniBaseAni stays null, and the later Play calls in
        // UpdateBehaviour check for that.
        if (findTransform != null)
        {
            AniBaseAni = transform.GetChild(0).FindChild(EffectPath).GetComponent<Animation>();
            if (AniBaseAni != null)
            {
                AniBaseAni.transform.gameObject.SetActive(true);
                // Names are tested in Idle, TurnOne, TurnTwo order, so a name matching an earlier
                // key is not tried against later ones; if several names match one key, the last
                // one enumerated wins.
                foreach (AnimationState state in AniBaseAni)
                {
                    if (state.name.Contains(YbgIdle))
                    {
                        YbgIdleState = state.name;
                    }
                    else if (state.name.Contains(YbgTurnOne))
                    {
                        YbgTurnOneState = state.name;
                    }
                    else if (state.name.Contains(YbgTurnTwo))
                    {
                        YbgTurnTwoState = state.name;
                    }
                }
                AniBaseAni.Play(YbgIdleState);
            }
        }
    }

    public override void UpdateBehaviour(float deltaTime, Vector3 pos, int state,int section, Vector3 camPos)
    {
        base.UpdateBehaviour(deltaTime, pos, state,section, camPos);

        // Bit 1 of state gates the pull; for example, state 2 or 3 passes, while 1 or 4 doesn't.
        if (beSuck && ((state >> 1) & 1) == 1)
        {
            float length = transform.position.z - pos.z;

            // Only an object ahead of pos along Z, closer than SuckLengthDistance in Z and closer
            // than SuckToPosDistance overall, is pulled. With both at 5, a Z gap of 3 qualifies,
            // but -1 or 6 doesn't.
            if (length < SuckLengthDistance && length > 0 && Vector3.Distance(transform.position, pos) < SuckToPosDistance)
            {
                if (UseSpeedCoefficient)
                {
                    // Each call closes the fraction FIXDEATTIME * SuckStrength of the gap, times
                    // the player's speed coefficient, and then adds SuckAddV3. Lerp clamps that
                    // fraction at 1, which lands on pos.
                    transform.position = Vector3.Lerp(transform.position, pos, FIXDEATTIME * SuckStrength * SEHCharacterManager.Instance.pPlayer.pCharacterLogic.GetSpeedCoefficient()) + SuckAddV3;
                }
                else
                {
                    transform.position = Vector3.Lerp(transform.position, pos, FIXDEATTIME * SuckStrength) + SuckAddV3;
                }
            }
        }

        // Bit 3 of state chooses the clip: TurnTwo plays when the bit turns on and TurnOne when it
        // turns off.
        if (UseDoubleSize)
        {
            // 玩家在两个档次之间
            if (((state >> 3) & 1) == 1)
            {
                if (AniUseState == 0)
                {
                    AniUseState = 1;
                    if (AniBaseAni != null)
                    {
                        // 播放 大 动画
                        AniBaseAni.Play(YbgTurnTwoState);
                    }
                }
            }
            else
            {
                if (AniUseState == 1)
                {
                    AniUseState = 0;
                    if (AniBaseAni != null)
                    {
                        // 播放 小 动画
                        AniBaseAni.Play(YbgTurnOneState);
                    }
                }
            }
        }
    }
}
