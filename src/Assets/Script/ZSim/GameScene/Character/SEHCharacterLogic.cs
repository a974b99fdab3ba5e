/*
 * Runs one runner character's movement and state machine on each physics step: lane changes across
 * a fixed set of x positions, jumping, rolling, falling, speed-up, blow-fly and parachute flight,
 * scripted rocket, cannon and rolling-ball sequences, a reward flight, and death and revival.
 * FixedUpdate picks one branch in priority order (reward, rocket, cannon, death, fight or being
 * beaten, normal running). Each branch writes mCurVelocity as a per-step displacement, which is
 * tilted by the slope angle and passed to the character controller. The public Call* methods are
 * input entry points that only set flags and starting velocities; the step logic consumes them on
 * later steps. Timed buffs count down in PropFunCountDown, and the bitmask curSkill mirrors the
 * active skills. SetCharacter must run before Init or any step, because almost every method
 * dereferences the character.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SEHCharacterLogic
{
    /// <summary>
    /// Length of the downward ground probe. Only a surface within a quarter unit below the probe
    /// origin counts as contact on its own.
    /// </summary>
    public const float RAY_CHECK_GROUND_DIS = 0.25f;
    /// <summary>
    /// The slope probe reaches a full unit. RayCheckSlope can therefore read a slope angle, and
    /// mark the character grounded on a sloped Ground surface, before the short ground probe
    /// touches it.
    /// </summary>
    public const float RAY_CHECK_SLOPE_DIS = 1f;

    /// <summary>
    /// Owning character, assigned by SetCharacter. Its transform, controller, animator and data are
    /// used by nearly every method here, so it must be set before Init or the first FixedUpdate.
    /// </summary>
    protected SEHCharacter mCharacter;
    /// <summary>
    /// High-level motion. None and WaveHand make BehaviorLogic return early and stop forward
    /// movement. Die1 to Die3 send FixedUpdate to the death branch. Fight and BeingBeaten freeze
    /// the character for a timed exchange.
    /// </summary>
    protected ESEHCharacterMotion mBehaviorStatus = ESEHCharacterMotion.None;
    /// <summary>
    /// Kind of the last death, recorded by Die. It selects the airborne handling in FixedUpdate and
    /// chooses the water/magma respawn path in Revive. Revive resets it to Stop on every call.
    /// </summary>
    private EDieType mDieType = EDieType.Stop;

    public ERocketStatue pRocketStatue
    {
        get { return mRocketStatue; }
    }
    /// <summary>
    /// Rocket sequence state, stepped Idle → Jump → Down → End → None by FixedUpdate. While it is
    /// not None, the rocket branch replaces normal running, and jump, roll and blow-fly input are
    /// refused.
    /// </summary>
    protected ERocketStatue mRocketStatue = ERocketStatue.None;
    /// <summary>
    /// Seconds spent in the current rocket state. SetRocketStatue zeroes it on every transition, so
    /// each state measures its own duration.
    /// </summary>
    private float m_fRocketCurTime;
    /// <summary>
    /// Once the climbing rocket passes y = 3, this makes m_fGroundHeight follow the character's y
    /// each step, so anything placed at ground height tracks the flight.
    /// </summary>
    private bool m_bIsRocketFollowHight = false;
    /// <summary>
    /// Armed when the rocket enters Jump. It is consumed once, the first time y exceeds 3, to
    /// switch the camera into its flight framing.
    /// </summary>
    private bool m_bIsRocketFollow = false;
    private GameObject m_objRocketProp;

    /// <summary>
    /// Rolling-ball sequence state. Its per-step logic runs inside BehaviorLogic. While it is not
    /// None, normal forward movement is skipped and most input is refused.
    /// </summary>
    protected ESuperSprintStatue mSuperSprintStatue = ESuperSprintStatue.None;
    /// <summary>
    /// Seconds in the current ball state, compared against mBigBollEffectTime during Run. Die adds
    /// a penalty to it when the ball absorbs a hit, which shortens the remaining time.
    /// </summary>
    private float m_fSuperSprintCurTime;
    private bool m_bIsSuperSprintResetPullFar;
    private GameObject m_objSuperSprintProp;
    /// <summary>
    /// Inner ball object returned by the ball prop. During Run it spins by the forward per-step
    /// speed times 13 degrees each step.
    /// </summary>
    private GameObject m_objRollBall;
    private GameObject m_objSuperSprintEff;

    public ECannonStatue pCannonStatue
    {
        get { return mCannonStatue; }
    }
    /// <summary>
    /// Cannon sequence state: Idle, then Jump, then End, then None. It is handled by its own branch
    /// of FixedUpdate.
    /// </summary>
    protected ECannonStatue mCannonStatue = ECannonStatue.None;
    private float m_fCannonCurTime;
    private bool m_bIsCannonFollowHight = false;
    private bool m_bIsCannonFollow = false;
    private GameObject m_objCannonProp;
    private GameObject m_objCannonEff;

    /// <summary>
    /// Reward flight state. It is checked first in FixedUpdate, so while it is not None it
    /// overrides every other branch, including rocket, cannon and death.
    /// </summary>
    protected ERewardStatue mRewardStatue;
    /// <summary>
    /// Forward distance flown in the reward Fly state. Reaching 1350 switches to Down.
    /// RewardStatueMoveLogic adds to it but never to m_fAddSpeedDis, so the reward flight does not
    /// raise the speed tier.
    /// </summary>
    private float m_fRewardCurDis;
    private GameObject m_gRewardJumpEff;
    private GameObject m_gRewardInEff;

    public Vector3 pCurVelocity
    {
        get { return mCurVelocity; }
    }
    /// <summary>
    /// Displacement for the current step rather than a per-second speed. Forward values come
    /// through GetCalculate (already multiplied by deltaTime), and vertical launch values are fixed
    /// per-step amounts.
    /// </summary>
    protected Vector3 mCurVelocity = Vector3.zero;

    /// <summary>
    /// Index into m_fCurRoadPos of the lane being moved toward. LMoveBehavior and RMoveBehavior
    /// clamp it to the array bounds.
    /// </summary>
    protected int m_iCurRoadPosID = 0;
    /// <summary>
    /// Pitch in degrees applied to the step vector before Move. RayCheckSlope derives it from the
    /// Ground normal, and JumpBehavior zeroes it so a jump leaves straight up.
    /// </summary>
    private float m_fGroundAngel = 0f;
    public bool pIsGround
    {
        get { return m_bIsGround; }
    }
    /// <summary>
    /// FixedUpdate clears this before probing each step, so it reflects contact on the current step
    /// only. The slope probe can also set it.
    /// </summary>
    protected bool m_bIsGround = false;
    /// <summary>
    /// Set while falling without a jump so that, on landing, the run animation is cross-faded in.
    /// </summary>
    private bool m_bIsDrop = false;
    /// <summary>
    /// Armed on every grounded step. The first airborne step then cancels any roll that was running
    /// when the character left the ground.
    /// </summary>
    private bool m_bIsDropCancelRoll = false;
    /// <summary>
    /// Remembers that a roll was started in mid-fall, so the roll animation and audio play on
    /// landing.
    /// </summary>
    private bool m_bIsDropRoll = false;
    /// <summary>
    /// While set, LRLogic eases the model's rotation back to identity after a lane-change tilt.
    /// </summary>
    private bool m_bIsResetRot = false;

    public bool pIsJump
    {
        get { return m_bIsJump; }
    }
    protected bool m_bIsJump = false;
    protected bool m_bIsFall = false;
    protected bool m_bIsLMove = false;
    protected bool m_bIsRMove = false;
    /// <summary>
    /// Jumps taken since the last landing. JumpBehavior compares it with 1, or with 2 when double
    /// jump is active. ResetJump zeroes it.
    /// </summary>
    private int m_iJumpCount = 0;
    /// <summary>
    /// Jump presses made while falling. A nonzero count at landing fires CallJump at once, which
    /// buffers a jump pressed just before touchdown.
    /// </summary>
    private int m_iJumpSlideCount = 0;
    /// <summary>
    /// Steps the jump hovers at its apex. Example: with 3, vertical velocity is held at 0 for three
    /// steps before falling begins.
    /// </summary>
    private int m_iJumpFlyFrame = 3;
    private int m_iJumpFlyCurFrame = 0;
    private int m_iJumpAudioCount = 0;
    /// <summary>
    /// Set on landing from a jump or when rolling. The matching animation must report finished
    /// before the run animation is restored in FixedUpdate.
    /// </summary>
    private bool m_bIsCheckJumpAnimFinish = false;
    private bool m_bIsCheckRollAnimFinish = false;

    public float pGroundHeight
    {
        get { return m_fGroundHeight; }
    }
    /// <summary>
    /// Height of the last accepted ground hit. While a rocket or cannon follow is active it tracks
    /// the character's y instead. Props and the character are placed relative to it when sequences
    /// start.
    /// </summary>
    private float m_fGroundHeight = 0f;
    public bool pIsFollowTargetHight
    {
        get { return m_bIsFollowHight; }
    }
    /// <summary>
    /// Exposed for the camera. A double jump, blow-fly, parachute, reward jump or rocket descent
    /// sets it. ResetFollowHight clears it once the character is grounded and in none of those
    /// states.
    /// </summary>
    private bool m_bIsFollowHight = false;
    public bool pIsBlowFly
    {
        get { return m_bIsBlowFly; }
    }
    private bool m_bIsBlowFly = false;
    /// <summary>
    /// Blow-fly sub-state: Jump while rising, a short Fly hover, then Down until ground contact.
    /// </summary>
    private EBlowFlyStatue mEBlowFlyStatue = EBlowFlyStatue.Jump;
    private float m_fCurBlowFlyTime;
    /// <summary>
    /// True while the parachute prop is in effect. In that state CallJump launches or relaunches
    /// the parachute instead of jumping, until PropFunCountDown expires it after mFlyEffectTime.
    /// </summary>
    private bool m_bIsUseParachute = false;
    private float m_fUseParachuteTime;
    public bool pIsParachute
    {
        get { return m_bIsParachute; }
    }
    private bool m_bIsParachute = false;
    /// <summary>
    /// Parachute flight sub-state: Jump while rising, a short Fly hold, then a slow Down.
    /// </summary>
    private EParachuteStatue mEParachuteStatue = EParachuteStatue.Jump;
    private float m_fCurParachuteTime;
    private GameObject m_objParachuteProp;
    private GameObject m_objParachuteEff;
    private bool m_bIsSpeedUp = false;
    private float m_fCurSpeedUpTime;
    private GameObject m_gSpeedUpEffect;
    protected bool m_bIsRoll = false;
    private float m_fCurRollTime;
    private int m_iRollAudioCount = 0;

    /// <summary>
    /// Seconds of uninterrupted plain running before the idle head-back animation plays.
    /// </summary>
    protected float m_fHeadBackTime = 3f;
    protected bool m_bIsCanHeadBack = true;
    private bool m_bIsHeadBack = false;
    /// <summary>
    /// With this counter, only every third head-back plays its voice clip, and only for the non-AI
    /// player.
    /// </summary>
    private int m_iHeadBackAuidoCount = 0;
    private float m_fCurHeadBackTime = 0f;

    /// <summary>
    /// When true, FixedUpdate returns immediately, so nothing moves or counts down. ReturnClick
    /// also refuses input while it is set.
    /// </summary>
    protected bool m_bIsReturnUpdate = false;
    private bool m_bIsReturnClick = false;
    /// <summary>
    /// Toggle state for SituDontMove. It is flipped on each call, so calls must alternate freeze
    /// and unfreeze.
    /// </summary>
    private bool m_IsSituDontMove = false;
    /// <summary>
    /// Speed tier, used as an index into the character's speed coefficient list. AddSpeedLogic
    /// raises it by one each time a distance threshold is passed and clamps it to the last entry.
    /// </summary>
    private int m_iAddSpeedID = 0;
    /// <summary>
    /// Forward distance covered since the last tier step. Normal, speed-up, rocket, cannon and ball
    /// movement add to it; the reward flight does not.
    /// </summary>
    protected float m_fAddSpeedDis = 0;
    /// <summary>
    /// Distance needed for each successive tier. Example: the first step comes after 300 units and
    /// the next after 600 more. Once the last entry is reached, every further 2700 units adds a
    /// tier until the coefficient list runs out.
    /// </summary>
    private float[] m_fAryAddSpeedDis = new float[] { 300f, 600f, 1500f, 1800f, 2100f, 2400f, 2700f };
    private bool m_bIsFaint = false;
    private float m_fFaintCurTime = 0f;
    public bool pIsSuper
    {
        get { return m_bIsSuper; }
    }
    private bool m_bIsSuper = false;
    public bool pIsCloseSuper
    {
        get { return m_bIsCloseSuper; }
    }
    /// <summary>
    /// Becomes true 1.5 s after OpenSuperFun. Only CloseSuperFun clears it, and nothing here turns
    /// super off when it becomes true; it is only exposed.
    /// </summary>
    protected bool m_bIsCloseSuper = false;
    private GameObject m_gSuperDetectionTrigger;
    public bool pIsMagnet
    {
        get { return m_bIsMagnet; }
    }
    public bool pIsShield
    {
        get { return m_bIsShield; }
    }
    public bool pIsDoubleCoin
    {
        get { return m_bIsDoubleCoin; }
    }
    public bool pIsDoubleJump
    {
        get { return m_bIsDoubleJump; }
    }
    private bool m_bIsMagnet = false;
    private bool m_bIsShield = false;
    private bool m_bIsDoubleScore = false;
    private bool m_bIsDoubleCoin = false;
    private bool m_bIsDoubleJump = false;
    private bool m_bIsInvincible = false;
    /// <summary>
    /// Magnet duration in seconds, compared in PropFunCountDown. During a parachute flight AddSkill
    /// re-opens the magnet every step, which restarts its timer so the magnet lasts the whole
    /// flight.
    /// </summary>
    private float m_fMagnetTime = 1f;
    private float m_fCurMagnetTime;
    private float m_fCurShieldTime;
    private float m_fCurDoubleScoreTime;
    private float m_fCurDoubleJumpTime;
    private float m_fCurDoubleCoinTime;
    private float m_fCurSuperTime;
    private float m_fCurInvincibleTime;
    /// <summary>
    /// Step counter for the invincibility blink. Alpha is 0.2 on steps 0–6 and 1 on steps 7–13,
    /// then the counter wraps at 14.
    /// </summary>
    private int m_iCurInvincible;
    private GameObject m_gShieldEffect;
    private GameObject m_gDoubleCoinEffect;

    /// <summary>
    /// After Die, DealyReborn adds time here each step and shows the reborn panel once
    /// mDealyRebornTime (3 s) has passed.
    /// </summary>
    private float mDealyRebornTimer = 0;
    private float mDealyRebornTime = 3f;
    private bool mDealyReborn = false;

    /// <summary>
    /// Cleared on death and when rocket or cannon Idle starts. Set again when their Jump starts or
    /// on Revive. Outside code can read or write it.
    /// </summary>
    private bool mIsBeginMove = false;
    public bool pIsBeginMove
    {
        get { return mIsBeginMove; }
        set { mIsBeginMove = value; }
    }
    /// <summary>
    /// Index of the next speed-up clip. CallSpeedAudio cycles it 0 to 4. SpeedUpLogic resets it to
    /// the first clip once 4 s have passed without a speed-up.
    /// </summary>
    private int mSpeedAudioTime = 0;
    private string[] mSpeedAudioList = new string[]
    {
        "speed_1",
        "speed_2",
        "speed_3",
        "speed_4",
        "speed_5",
    };
    private float m_AudioSpeedUpTime = 0;
    private float m_fAudioSpeedBackTime = 4f;
    private bool m_bIsSpeedAudio = false;

    /// <summary>
    /// Seconds spent in Fight or BeingBeaten. At m_fStrikeAINeedTime (5 s) the character returns to
    /// Run; BehaviorStatusFightFinish jumps straight to that point.
    /// </summary>
    private float m_fStrikeAITime = 0f;
    private float m_fStrikeAINeedTime = 5f;
    /// <summary>
    /// Toggled by ChangeMagmaRoad. While true, Die does not restore the default background music.
    /// </summary>
    protected bool m_bIsMagmaRoad = false;

    /// <summary>
    /// Respawn points for water and magma deaths. Revive picks one by z distance, and AddRebornList
    /// replaces the list.
    /// </summary>
    private List<Vector3> mRebornWaterPos = new List<Vector3>();

    private int m_iAddSpeedDisID = 0;
    public int pAddSpeedDisID
    {
        get { return m_iAddSpeedDisID; }
    }
    /// <summary>
    /// Blow-fly launch value. Times 0.02 it gives 0.6 units per step upward. m_fBlowFlyDownValue is
    /// a per-second deceleration scaled by deltaTime.
    /// </summary>
    private float m_fBlowFlyUpValue = 30f;
    private float m_fBlowFlyDownValue = 1f;

    private GameObject m_HammerProp;
    private bool m_bIsCaughtFinish = false;
    protected GameObject m_RunSmokeEff;
    private GameObject m_HitAiEff;

    /// <summary>
    /// Parachute launch is 35 × 0.02 = 0.7 units per step, or 0.49 when relaunching from Down.
    /// DownValue slows the rise per second. DownValue2 is subtracted unscaled on every Down step,
    /// giving a very slow descent. Interval caps the Fly hold at 0.1 s.
    /// </summary>
    private float m_fParachuteUpValue = 35f;
    private float m_fParachuteDownValue = 1.1f;
    private float m_fParachuteDownValue2 = 0.001f;
    private float mParachuteInterval = 0.1f;
    private float mParachuteTimer;

    private GameObject m_SpaceSpeedLine;
    private GameObject m_dieEff;
    private GameObject m_RMoveEff;
    private GameObject m_LMoveEff;
    /// <summary>
    /// Lane x positions. The three-lane set is the default, and the seven-lane set is used on the
    /// magma road. m_fCurRoadPos refers to one of these two arrays, and ChangeMagmaRoad tells which
    /// by reference comparison.
    /// </summary>
    private float[] m_fThreeRoadPos = new float[] { -4f, 0f, 4f };
    private float[] m_fRandRoadPos = new float[] { -11.4f, -7.6f, -3.8f, 0f, 3.8f, 7.6f, 11.4f };
    private float[] m_fCurRoadPos = new float[] { };

    /// <summary>
    /// Forward-speed smoothing. m_fCurSpeed eases toward m_fChangeSpeed, and a zero m_fChangeSpeed
    /// tells MoveLogic to recompute it. The two flags latch so the target changes once per
    /// transition between air and ground.
    /// </summary>
    private float m_fCurSpeed = 0;
    private float m_fChangeSpeed = 0;
    private bool m_bIsChangeSpeed1 = false;
    private bool m_bIsChangeSpeed2 = false;

    /// <summary>
    /// Reward flight values. Forward speed is per second and scaled by deltaTime each step. The
    /// jump value is scaled by deltaTime once at launch. The down value is subtracted unscaled each
    /// step.
    /// </summary>
    private float m_fRewardSpeedMove = 80;
    private float m_fRewardJumpValue = 60;
    private float m_fRewardDownValue = 0.03f;

    public void SetCharacter(SEHCharacter _character)
    {
        mCharacter = _character;
    }

    public virtual void Start()
    {

    }

    /// <summary>
    /// Call after SetCharacter. It loads prop durations from upgrade data, switches to the
    /// three-lane set and, through ResetRoadPosID's default of 0, selects the lane at x = 0 (index
    /// 1).
    /// </summary>
    public virtual void Init()
    {
        m_bIsCanHeadBack = true;
        m_iAddSpeedID = 0;
        m_IsSituDontMove = false;
        GetPropProperties();
        m_fCurRoadPos = m_fThreeRoadPos;
        ResetRoadPosID();
    }

    /// <summary>
    /// Runs the slope probe first, which may already mark the character grounded. It then casts
    /// down from the position plus the offset and accepts the first hit in the returned array whose
    /// layer is Ground, Obstacle, Water, AI or MoveProp, recording its height. Returns false with
    /// no state change when no hit qualifies.
    /// </summary>
    private bool RayCheckGround(Vector3 _offset)
    {
        RayCheckSlope();
        RaycastHit[] hit = Physics.RaycastAll(mCharacter.transform.position + _offset, Vector3.down, RAY_CHECK_GROUND_DIS);
        foreach (RaycastHit h in hit)
        {
            if (h.transform.gameObject.layer == (int)ELayerMask.Ground || h.transform.gameObject.layer == (int)ELayerMask.Obstacle || h.transform.gameObject.layer == (int)ELayerMask.Water || h.transform.gameObject.layer == (int)ELayerMask.AI || h.transform.gameObject.layer == (int)ELayerMask.MoveProp)
            {
                m_fGroundHeight = h.point.y;
                m_bIsGround = true;
                if (h.transform.gameObject.layer == (int)ELayerMask.MoveProp)
                {
                    // Standing on a MoveProp object parents the character to it so the character
                    // rides along. Any other accepted surface detaches it again.
                    mCharacter.transform.parent = h.transform;
                }
                else
                {
                    mCharacter.transform.parent = null;
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Reads the slope angle from the first qualifying Ground hit within one unit: angle = 90 ×
    /// normal.z. Example: normal.z 0.2 gives 18°, which is kept and marks the character grounded. A
    /// negative normal.z gives a negative angle, which is reset to 0. An angle of exactly 0 neither
    /// marks ground nor stops the scan.
    /// </summary>
    private void RayCheckSlope()
    {
        RaycastHit[] hit = Physics.RaycastAll(mCharacter.transform.position, Vector3.down, RAY_CHECK_SLOPE_DIS);
        foreach (RaycastHit h in hit)
        {
            if (h.transform.gameObject.layer == (int)ELayerMask.Ground)
            {
                m_fGroundAngel = 90f * h.normal.z;
                if (m_fGroundAngel > 180f || m_fGroundAngel < 0f)
                {
                    m_fGroundAngel = 0f;
                }
                if (m_fGroundAngel < 180f && m_fGroundAngel > 0f)
                {
                    m_bIsGround = true;
                    break;
                }
            }
        }
    }

    public virtual void Update()
    {

    }

    /// <summary>
    /// Each physics step runs exactly one of the branches, in this priority: reward, rocket,
    /// cannon, death, fight or being beaten, normal running. It then always finishes with the
    /// invincibility bit, follow-height reset, reborn timer and controller move, unless updates are
    /// frozen.
    /// </summary>
    public virtual void FixedUpdate()
    {
        if (m_bIsReturnUpdate)
        {
            return;
        }
        if (mRewardStatue != ERewardStatue.None)
        {
            switch (mRewardStatue)
            {
                case ERewardStatue.Jump:
                    MoveLogic();
                    // The reward jump slows by a fixed 0.03 per step. Example: at a 0.02 s step
                    // the launch velocity is 60 × 0.02 = 1.2, so the rise lasts 40 steps before
                    // Fly begins.
                    mCurVelocity.y -= m_fRewardDownValue;
                    if (mCurVelocity.y <= 0)
                    {
                        mCurVelocity.y = 0;
                        SetRewardStatue(ERewardStatue.Fly);
                    }
                    break;
                case ERewardStatue.Fly:
                    LRLogic();
                    RewardStatueMoveLogic();
                    // At a 0.02 s step the flight covers 80 × 0.02 = 1.6 units per step, so 1350
                    // units take about 844 steps before the descent starts.
                    if (m_fRewardCurDis >= 1350)
                    {
                        SetRewardStatue(ERewardStatue.Down);
                    }
                    break;
                case ERewardStatue.Down:
                    LRLogic();
                    MoveLogic();
                    DropLogic();
                    // Ground is cleared and re-probed on every descent step so that the first
                    // contact ends the reward flight.
                    m_bIsGround = false;
                    RayCheckGround(Vector3.zero);
                    if (m_bIsGround)
                    {
                        PlayerRunAnim();
                        SetRewardStatue(ERewardStatue.End);
                    }
                    break;
                case ERewardStatue.End:
                    SetRewardStatue(ERewardStatue.None);
                    break;
            }
        }
        else if (mRocketStatue != ERocketStatue.None)
        {
            m_fRocketCurTime += Time.deltaTime;
            switch (mRocketStatue)
            {
                case ERocketStatue.Idle:

                    // The character stays on the launch pad for 0.8 s before the rocket lifts off.
                    if (m_fRocketCurTime >= 0.8f)
                    {
                        SetRocketStatue(ERocketStatue.Jump);
                    }

                    break;
                case ERocketStatue.Jump:

                    RocketSpeedMoveLogic();
                    // Below y = 8 the rocket climbs at fJumpUpSpeed × 0.01 per step. At height the
                    // vertical velocity is zeroed, and the non-zero check makes the camera effects
                    // fire only on the first step at cruise height.
                    if (mCharacter.transform.position.y < 8)
                    {
                        mCurVelocity.y = mCharacter.pCharacterData.fJumpUpSpeed * 0.01f;
                    }
                    else
                    {
                        if (mCurVelocity.y != 0)
                        {
                            SEHCameraManage.Instance.SetIsLookAt(false);
                            mCurVelocity.y = 0;
                            SEHCameraManage.Instance.ShowSpeedLine1Eff(true);
                            SEHCameraManage.Instance.ShowSpeedLine2Eff(true, new Vector3(0f, -2.6f, 0f));
                            SEHCameraManage.Instance.CloseCameraMove();
                            SEHCameraManage.Instance.StarCameraShake(CameraShakeType.FlySky);
                        }
                    }
                    if (m_bIsRocketFollow)
                    {
                        if (mCharacter.transform.position.y > 3)
                        {
                            SEHCameraManage.Instance.StartCameraMove(true, new Vector3(0f, 1f, -0.1f), false, Vector3.zero, 10);
                            SEHCameraManage.Instance.pSmoothFollow.ChangemStatue(ESmoothFollow.StopRecover);
                            m_bIsRocketFollow = false;
                            m_bIsRocketFollowHight = true;
                        }
                    }
                    if (m_bIsRocketFollowHight)
                    {
                        m_fGroundHeight = mCharacter.transform.position.y;
                    }
                    // The remaining time and its fraction feed pTimeLeft and pTimerLeftPercent for
                    // the UI. Other props write the same fields, so the last writer in a step
                    // wins.
                    mTimeLeft = mTotalRockerTime - m_fRocketCurTime;
                    mTimeLeftPercent = mTimeLeft / mTotalRockerTime;
                    // The rocket flight lasts mTotalRockerTime seconds counted from Jump, because
                    // the state timer was reset at liftoff.
                    if (m_fRocketCurTime >= mTotalRockerTime)
                    {
                        SetRocketStatue(ERocketStatue.Down);
                    }
                    break;
                case ERocketStatue.Down:
                    // Descending from a rocket cancels any head-back pose and falls under normal
                    // gravity with lane control until the re-probe finds ground.
                    m_bIsHeadBack = false;
                    mCharacter.pCharacterAnim.PlayAnim(EPlayerAnimator.Drop, 1f);
                    LRLogic();
                    MoveLogic();
                    DropLogic();
                    m_bIsGround = false;
                    RayCheckGround(Vector3.zero);
                    if (m_bIsGround)
                    {
                        PlayerRunAnim();
                        SetRocketStatue(ERocketStatue.End);
                    }
                    break;
                case ERocketStatue.End:
                    // The End step restores the default music and grants timed invincibility
                    // before the rocket state clears.
                    SEHAudioManager.Instance.StopBackground();
                    SEHAudioManager.Instance.PlayAudio("background1", true, true, AudioType.BgMusic);
                    OpenInvincibleFun();
                    SetRocketStatue(ERocketStatue.None);
                    break;
            }
        }
        else if (mCannonStatue != ECannonStatue.None)
        {
            // Cannon distance is re-derived every step as the current distance minus the origin
            // recorded at Idle.
            mCannonCount = GetRoleDis() - mCannonOrigin;
            m_fCannonCurTime += Time.deltaTime;
            switch (mCannonStatue)
            {
                case ECannonStatue.Idle:

                    // The cannon holds the character for 1.7 s before firing.
                    if (m_fCannonCurTime >= 1.7f)
                    {
                        SetCannonStatue(ECannonStatue.Jump);
                    }

                    break;
                case ECannonStatue.Jump:
                    LRLogic();
                    // Below y = 9 the cannon climbs at fJumpUpSpeed × 0.02 with 1.5 times the
                    // cannon forward speed. Above it, flight levels off at the base cannon speed,
                    // and the effects fire once on the first level step.
                    if (mCharacter.transform.position.y < 9f)
                    {
                        CannonSpeedMoveLogic(1.5f);
                        mCurVelocity.y = mCharacter.pCharacterData.fJumpUpSpeed * 0.02f;
                    }
                    else
                    {
                        CannonSpeedMoveLogic();
                        if (mCurVelocity.y != 0)
                        {
                            mCurVelocity.y = 0;
                            SEHCameraManage.Instance.ShowSpeedLine1Eff(true);
                            SEHCameraManage.Instance.ShowSpeedLine2Eff(true);
                            SEHCameraManage.Instance.CloseCameraMove();
                            SEHCameraManage.Instance.StarCameraShake(CameraShakeType.FlySky);
                        }
                    }
                    if (m_bIsCannonFollow)
                    {
                        if (mCharacter.transform.position.y > 3)
                        {
                            SEHCameraManage.Instance.StartCameraMove(true, new Vector3(0f, -3f, 2f), false, Vector3.zero, 6);
                            SEHCameraManage.Instance.pSmoothFollow.ChangemStatue(ESmoothFollow.StopRecover);
                            m_bIsCannonFollow = false;
                            m_bIsCannonFollowHight = true;
                        }
                    }
                    if (m_bIsCannonFollowHight)
                    {
                        m_fGroundHeight = mCharacter.transform.position.y;
                    }
                    mTimeLeft = mCannonEffectTime - m_fCannonCurTime;
                    mTimeLeftPercent = mTimeLeft / mCannonEffectTime;

                    // The cannon flight lasts mCannonEffectTime seconds from firing and then ends
                    // directly, without a falling phase.
                    if (m_fCannonCurTime >= mCannonEffectTime)
                    {
                        SetCannonStatue(ECannonStatue.End);
                    }
                    break;
                case ECannonStatue.End:
                    OpenInvincibleFun();
                    SetCannonStatue(ECannonStatue.None);
                    break;
            }
        }
        else if (IsPlayerDie())
        {
            // A dead character keeps probing for ground so that it still falls from a ledge. Stop
            // and Fly deaths add gravity while airborne; Water deaths do not move vertically.
            m_bIsGround = false;
            RayCheckGround(Vector3.zero);
            switch (mDieType)
            {
                case EDieType.Stop:
                    if (!m_bIsGround)
                        mCurVelocity.y -= GetCalculate(mCharacter.pCharacterData.fJumpRollSpeed);
                    break;
                case EDieType.Fly:
                    if (!m_bIsGround)
                        mCurVelocity.y -= GetCalculate(mCharacter.pCharacterData.fJumpRollSpeed);
                    // A Fly death also drifts the model toward the camera point each step.
                    DieFlyLogic();
                    break;
                case EDieType.Water:

                    break;
            }
        }
        else if (mBehaviorStatus == ESEHCharacterMotion.Fight || mBehaviorStatus == ESEHCharacterMotion.BeingBeaten)
        {
            // Both sides of a fight stand still. After m_fStrikeAINeedTime the winner gets
            // invincibility and its hammer and effects are removed, the loser's scream loops are
            // stopped, input is re-enabled and running resumes.
            mCurVelocity = Vector3.zero;
            m_fStrikeAITime += Time.deltaTime;
            if (m_fStrikeAITime >= m_fStrikeAINeedTime)
            {
                bool judge = false;
                if (mBehaviorStatus == ESEHCharacterMotion.Fight)
                {
                    OpenInvincibleFun();
                    ActiveHitAiEff(false);
                    judge = true;
                    SEHCameraManage.Instance.ResetCameraMove(3f);
                    ActiveHammerProp(false);
                }
                if (mBehaviorStatus == ESEHCharacterMotion.BeingBeaten)
                {
                    SEHAudioManager.Instance.StopAudio("scare1");
                    SEHAudioManager.Instance.StopAudio("scare2");
                }
                IsReturnClick(false);
                SetBehaviorStatus(ESEHCharacterMotion.Run);
                if (judge)
                {
                    m_bIsCaughtFinish = true;
                    mCharacter.pCharacterAnim.PlayAnim(EPlayerAnimator.CaughtFinish, 1f);
                }
            }
        }
        else
        {
            // Probes at the centre, then 0.2 ahead, then 0.2 behind. The character therefore stays
            // grounded while either end of its footprint is still over a surface at a gap edge.
            m_bIsGround = false;
            RayCheckGround(Vector3.zero);
            if (!m_bIsGround)
            {
                RayCheckGround(new Vector3(0f, 0f, 0.2f));
            }
            if (!m_bIsGround)
            {
                RayCheckGround(new Vector3(0f, 0f, -0.2f));
            }

            if (m_bIsCanHeadBack)
            {
                // The head-back timer only advances during plain grounded running with no other
                // animation, movement state or prop active. Any break resets it to 0.
                if (mBehaviorStatus != ESEHCharacterMotion.None && mSuperSprintStatue == ESuperSprintStatue.None
                && !m_bIsCheckJumpAnimFinish && !m_bIsCheckRollAnimFinish && !m_bIsHeadBack && !m_bIsSpeedUp
                && !m_bIsRoll && !m_bIsFaint && m_bIsGround && !m_bIsJump && !m_bIsBlowFly)
                {
                    m_fCurHeadBackTime += Time.deltaTime;
                    if (m_fCurHeadBackTime >= m_fHeadBackTime)
                    {
                        m_bIsHeadBack = true;
                        mCharacter.pCharacterAnim.PlayAnim(EPlayerAnimator.HeadBack1, 1f);
                        m_fCurHeadBackTime = 0;

                        if (!mCharacter.pIsAiPlayer)
                        {
                            m_iHeadBackAuidoCount++;
                            if (m_iHeadBackAuidoCount >= 3)
                            {
                                m_iHeadBackAuidoCount = 0;
                                SEHAudioManager.Instance.PlayAudio(mCharacter.pCharacterAloneData.HeadBackAuido,
                                    false, true, AudioType.Sound);
                            }
                        }
                    }
                }
                else
                {
                    m_fCurHeadBackTime = 0;
                }
            }

            // Each pending animation flag is polled until the animator reports that clip finished.
            // Then the run animation is restored and the flag is cleared.
            if (m_bIsCaughtFinish)
            {
                if (mCharacter.pCharacterAnim.ResetCaughtFinishTo())
                {
                    m_bIsCaughtFinish = false;
                    PlayerRunAnim();
                }
            }
            if (m_bIsFaint)
            {
                if (mCharacter.pCharacterAnim.ResetCrashTo())
                {
                    m_bIsFaint = false;
                    PlayerRunAnim();
                }
            }
            if (m_bIsHeadBack)
            {
                if (mCharacter.pCharacterAnim.ResetHeadBackTo())
                {
                    m_bIsHeadBack = false;
                    PlayerRunAnim();
                }
            }
            if (m_bIsCheckJumpAnimFinish)
            {
                // For the non-AI player on model 1101, the landing check waits on the Drop2 clip
                // that BehaviorLogic plays for that case. Otherwise it waits on the Jump clip.
                if (RCPlayerData.Instance.pInGameModelName == 1101 && !mCharacter.pIsAiPlayer)
                {
                    if (mCharacter.pCharacterAnim.ResetDrop2To())
                    {
                        PlayerRunAnim();
                        m_bIsCheckJumpAnimFinish = false;
                    }
                }
                else
                {
                    if (mCharacter.pCharacterAnim.ResetJumpTo())
                    {
                        PlayerRunAnim();
                        m_bIsCheckJumpAnimFinish = false;
                    }
                }
            }
            if (m_bIsCheckRollAnimFinish)
            {
                if (mCharacter.pCharacterAnim.ResetRollTo())
                {
                    PlayerRunAnim();
                    m_bIsCheckRollAnimFinish = false;
                }
            }
            // Lane movement runs first, then vertical logic, then buff timers and tier progress,
            // then speed-up timing. Forward speed is set last, so it uses the tier updated in this
            // step.
            LRLogic();
            BehaviorLogic();
            PropFunCountDown();
            AddSpeedLogic();
            SpeedUpLogic();
            // Forward movement is skipped while idle, waving or in a ball sprint. The ball path in
            // BehaviorLogic already sets its own forward velocity.
            if (mBehaviorStatus != ESEHCharacterMotion.None && mBehaviorStatus != ESEHCharacterMotion.WaveHand && mSuperSprintStatue == ESuperSprintStatue.None)
            {
                if (m_bIsSpeedUp)
                {
                    SpeedUpMoveLogic();
                }
                else
                {
                    MoveLogic();
                }
            }
        }
        // The step vector is pitched about the x axis by the slope angle, so movement follows the
        // surface, and then handed to the controller.
        CheckNeedInvincible();
        ResetFollowHight();
        DealyReborn();
        mCharacter.pController.Move(Quaternion.Euler(new Vector3(m_fGroundAngel, 0f, 0f)) * mCurVelocity);
    }

    /// <summary>
    /// Handles vertical motion for normal running. The ball sequence runs alongside, then exactly
    /// one of parachute, blow-fly, jump, grounded or falling applies. Roll expiry is checked at the
    /// end.
    /// </summary>
    private void BehaviorLogic()
    {
        if (mBehaviorStatus == ESEHCharacterMotion.None || mBehaviorStatus == ESEHCharacterMotion.WaveHand)
        {
            return;
        }
        if (mSuperSprintStatue != ESuperSprintStatue.None)
        {
            // Ball distance and remaining time are refreshed on every step of the sequence,
            // including the short CountDown state.
            mBigBollCount = GetRoleDis() - mBigBollOrigin;
            m_fSuperSprintCurTime += Time.deltaTime;
            mTimeLeft = mBigBollEffectTime - m_fSuperSprintCurTime;
            mTimeLeftPercent = mTimeLeft / mBigBollEffectTime;
            switch (mSuperSprintStatue)
            {
                case ESuperSprintStatue.CountDown:
                    if (m_fSuperSprintCurTime >= 0.1f)
                    {
                        SetSuperSprintStatue(ESuperSprintStatue.Run);
                    }
                    break;
                case ESuperSprintStatue.Run:
                    SuperSprintMoveLogic();
                    m_objRollBall.transform.Rotate(Vector3.right * GetPlayerCurSpeed() * 13f);
                    if (!m_bIsBlowFly)
                    {
                        // The ball prop is pinned to the recorded ground height so it rolls along
                        // the surface, except while blow-flying, when it is left where its parent
                        // carries it.
                        Vector3 pos = m_objSuperSprintProp.transform.position;
                        m_objSuperSprintProp.transform.position = new Vector3(pos.x, m_fGroundHeight, pos.z);
                    }

                    if (m_fSuperSprintCurTime >= mBigBollEffectTime)
                    {
                        SetSuperSprintStatue(ESuperSprintStatue.End);
                    }
                    break;
                case ESuperSprintStatue.End:
                    SEHAudioManager.Instance.PlayAudio("crash_1", false, true, AudioType.Sound);
                    PlayerRunAnim();
                    SetSuperSprintStatue(ESuperSprintStatue.None);
                    OpenInvincibleFun();
                    break;
            }
        }
        if (m_bIsParachute)
        {
            mParaglidingCount = GetRoleDis() - mParaglidingOrigin;
            // Keeps the magnet bit set and its timer restarted on every flight step.
            AddSkill((int)RoleSkills.Magent);

            switch (mEParachuteStatue)
            {
                case EParachuteStatue.Jump:
                    // The rise decelerates by m_fParachuteDownValue per second until vertical
                    // velocity reaches 0, then switches to Fly.
                    mCurVelocity.y -= GetCalculate(m_fParachuteDownValue);
                    if (mCurVelocity.y <= 0)
                    {
                        mCurVelocity.y = 0;
                        mEParachuteStatue = EParachuteStatue.Fly;
                    }
                    mParachuteTimer = 0;
                    break;
                case EParachuteStatue.Fly:
                    if (m_bIsBlowFly)
                    {
                        if (mEBlowFlyStatue == EBlowFlyStatue.Jump)
                        {
                            mCurVelocity.y -= GetCalculate(m_fBlowFlyDownValue);
                            if (mCurVelocity.y <= 0)
                            {
                                ResetBlowFly();
                            }
                        }
                    }
                    mParachuteTimer += Time.deltaTime;
                    // With the prop in effect, Fly holds level for mParachuteInterval (0.1 s). If
                    // the prop has expired, Fly turns to Down on the next step.
                    if (!m_bIsUseParachute || mParachuteTimer >= mParachuteInterval)
                    {
                        mEParachuteStatue = EParachuteStatue.Down;
                        mParachuteTimer = 0;
                    }

                    if (m_bIsRoll)
                    {
                        // Rolling during the hold dives at 1.5 times the roll-drop speed.
                        mCurVelocity.y -= GetCalculate(mCharacter.pCharacterData.fJumpRollSpeed * 1.5f);
                    }
                    if (m_bIsGround)
                    {
                        m_bIsRoll = false;
                        ResetBlowFly();
                        ResetParachute();
                        PlayerRunAnim();

                        // The default music is restored only when the prop has already expired,
                        // since an active prop keeps its own track.
                        if (!m_bIsUseParachute)
                        {
                            SEHAudioManager.Instance.StopBackground();
                            SEHAudioManager.Instance.PlayAudio("background1", true, false, AudioType.BgMusic);
                        }
                    }

                    break;
                case EParachuteStatue.Down:
                    // Down loses a fixed 0.001 per step without deltaTime scaling. Example: after
                    // 100 steps the descent is only 0.1 units per step. A CallJump in this state
                    // relaunches the glide.
                    mCurVelocity.y -= m_fParachuteDownValue2;
                    if (m_bIsGround)
                    {
                        ResetBlowFly();
                        ResetParachute();
                        // Landing from Down, unlike landing from Fly, also grants timed
                        // invincibility.
                        OpenInvincibleFun();
                        PlayerRunAnim();
                        if (!m_bIsUseParachute)
                        {
                            SEHAudioManager.Instance.StopBackground();
                            SEHAudioManager.Instance.PlayAudio("background1", true, false, AudioType.BgMusic);
                        }
                    }
                    break;
            }
        }
        else if (m_bIsBlowFly)
        {
            switch (mEBlowFlyStatue)
            {
                case EBlowFlyStatue.Jump:
                    // Example: launched at 0.6 per step and slowed by 1 × 0.02 per step, the rise
                    // lasts 30 steps at a 0.02 s step before the hover.
                    mCurVelocity.y -= GetCalculate(m_fBlowFlyDownValue);
                    if (mCurVelocity.y <= 0)
                    {
                        mEBlowFlyStatue = EBlowFlyStatue.Fly;
                    }
                    break;
                case EBlowFlyStatue.Fly:
                    // The hover still sinks slightly and lasts 0.1 s, after which the camera
                    // height change is undone and the descent begins.
                    mCurVelocity.y -= GetCalculate(0.05f);
                    m_fCurBlowFlyTime += Time.deltaTime;
                    if (m_fCurBlowFlyTime >= 0.1f)
                    {
                        mEBlowFlyStatue = EBlowFlyStatue.Down;
                        SEHCameraManage.Instance.pSmoothFollow.ResetChangeHeight();
                    }
                    break;
                case EBlowFlyStatue.Down:
                    mCurVelocity.y -= GetCalculate(m_fBlowFlyDownValue);
                    if (m_bIsGround)
                    {
                        ResetBlowFly();
                    }
                    break;
            }
        }
        else if (m_bIsJump)
        {
            if (m_bIsRoll)
            {
                // Rolling during a jump dives at 3.5 times the roll-drop speed.
                mCurVelocity.y -= GetCalculate(mCharacter.pCharacterData.fJumpRollSpeed * 3.5f);
            }
            // At the apex the velocity is held at 0 for m_iJumpFlyFrame steps before m_bIsFall
            // starts. While rising, the climb is slowed by 1.5 times fJumpDownSpeed.
            if (mCurVelocity.y <= 0)
            {
                if (m_iJumpFlyCurFrame == m_iJumpFlyFrame)
                {
                    m_bIsFall = true;
                }
                else
                {
                    mCurVelocity.y = 0;
                    m_iJumpFlyCurFrame++;
                }
            }
            else
            {
                mCurVelocity.y -= GetCalculate(mCharacter.pCharacterData.fJumpDownSpeed * 1.5f);
            }

            if (m_bIsFall)
            {
                // While falling, 1.2 times fJumpDownSpeed more is added each step until ground is
                // found.
                mCurVelocity.y -= GetCalculate(mCharacter.pCharacterData.fJumpDownSpeed * 1.2f);
                if (m_bIsGround)
                {
                    ResetJump();
                    // A plain landing waits for the landing clip through m_bIsCheckJumpAnimFinish.
                    // A landing while rolling plays the roll instead.
                    if (!m_bIsRoll)
                    {
                        if (RCPlayerData.Instance.pInGameModelName == 1101 && !mCharacter.pIsAiPlayer)
                        {
                            mCharacter.pCharacterAnim.PlayAnim(EPlayerAnimator.Drop2, 1f);
                        }
                        m_bIsCheckJumpAnimFinish = true;
                    }
                    else
                    {
                        mCharacter.pCharacterAnim.PlayAnim(EPlayerAnimator.Roll, 1f);
                        PlayRollAudio();
                    }

                    // A jump pressed during the fall is replayed immediately on landing.
                    if (m_iJumpSlideCount != 0)
                    {
                        CallJump();
                    }
                    m_iJumpSlideCount = 0;
                }
            }
        }
        else if (m_bIsGround)
        {
            // The run animation is restarted only when no other animation or movement state owns
            // the character. It cross-fades if the character had been falling.
            if (PlayRunAnimCondition())
            {
                if (m_bIsDrop)
                {
                    mCharacter.pCharacterAnim.CrossFadeRun();
                    m_bIsDrop = false;
                }
                SetBehaviorStatus(ESEHCharacterMotion.Run);
                PlayerRunAnim();
            }

            mCurVelocity.y = 0;
            // Arming this while grounded means a roll still running when the character leaves the
            // ground is cancelled on the first airborne step.
            m_bIsDropCancelRoll = true;
            if (m_bIsDropRoll)
            {
                mCharacter.pCharacterAnim.PlayAnim(EPlayerAnimator.Roll, 1f);
                PlayRollAudio();
                m_bIsDropRoll = false;
            }
        }
        else
        {
            m_bIsDrop = true;
            // Walking off a ledge cancels all pending animation checks and plays the drop clip,
            // unless a blow-fly, speed-up or ball animation should stay visible.
            if (!m_bIsBlowFly && !m_bIsSpeedUp && mSuperSprintStatue == ESuperSprintStatue.None)
            {
                m_bIsCaughtFinish = false;
                m_bIsFaint = false;
                m_bIsCheckJumpAnimFinish = false;
                m_bIsCheckRollAnimFinish = false;
                m_bIsHeadBack = false;
                mCharacter.pCharacterAnim.PlayAnim(EPlayerAnimator.Drop, 1f);
            }

            if (m_bIsDropCancelRoll)
            {
                ResetRoll();
                m_bIsDropCancelRoll = false;
            }
            // A roll pressed mid-fall dives at twice the roll-drop speed and is replayed on
            // landing. Otherwise normal gravity with its speed cap applies.
            if (m_bIsRoll)
            {
                mCurVelocity.y -= GetCalculate(mCharacter.pCharacterData.fJumpRollSpeed * 2);
                m_bIsDropRoll = true;
            }
            else
            {
                DropLogic();
            }
        }

        // The roll timer only counts down on the ground. The roll ends when its time is up and its
        // clip has finished.
        if (m_bIsRoll && m_bIsGround)
        {
            m_fCurRollTime -= Time.deltaTime;
            if (m_fCurRollTime <= 0 && !m_bIsCheckRollAnimFinish)
            {
                ResetRoll();
            }
        }
    }

    /// <summary>
    /// True only when no flight, pending animation, speed-up, roll, lane move or ball sprint is
    /// active, so running is the only thing left to show.
    /// </summary>
    protected bool PlayRunAnimCondition()
    {
        if (!m_bIsBlowFly && !m_bIsParachute && !m_bIsCheckJumpAnimFinish && !m_bIsFaint
        && !m_bIsCaughtFinish && !m_bIsCheckRollAnimFinish && !m_bIsHeadBack && !m_bIsSpeedUp && !m_bIsRoll
         && !m_bIsLMove && !m_bIsRMove && mSuperSprintStatue == ESuperSprintStatue.None)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Adds fNaturalDownSpeed per second of gravity and caps the fall at 0.5 units per step.
    /// Example: starting at 0, the velocity goes to −0.02 after one 0.02 s step at a speed of 1,
    /// and never drops below −0.5.
    /// </summary>
    private void DropLogic()
    {
        mCurVelocity.y -= GetCalculate(mCharacter.pCharacterData.fNaturalDownSpeed);
        if (mCurVelocity.y <= -0.5f)
        {
            mCurVelocity.y = -0.5f;
        }
    }

    /// <summary>
    /// Eases x toward the target lane by 6 × deltaTime of the remaining gap each step. Example: a
    /// 4-unit gap at a 0.02 s step closes by 0.48 on the first step. The distance tests use x from
    /// before this step's move.
    /// </summary>
    private void LRLogic()
    {
        Vector3 pos = mCharacter.transform.position;
        if (m_bIsLMove)
        {
            mCharacter.transform.position = new Vector3(Mathf.Lerp(pos.x, m_fCurRoadPos[m_iCurRoadPosID], Time.deltaTime * 6f), pos.y, pos.z);
            if (Mathf.Abs(pos.x - m_fCurRoadPos[m_iCurRoadPosID]) < 0.05f)
            {
                // Once the lane is reached, both side triggers are re-enabled, except while
                // rolling or in the ball, and x snaps exactly onto the lane.
                if (!m_bIsRoll && mSuperSprintStatue == ESuperSprintStatue.None)
                {
                    mCharacter.ActiveSideLeftTrigger(true);
                    mCharacter.ActiveSideRightTrigger(true);
                }
                m_bIsLMove = false;
                mCharacter.transform.position = new Vector3(m_fCurRoadPos[m_iCurRoadPosID], pos.y, pos.z);
            }
            // Within 2 units of the lane the lean starts easing back, so the model straightens
            // before arrival.
            if (Mathf.Abs(pos.x - m_fCurRoadPos[m_iCurRoadPosID]) < 2)
            {
                m_bIsResetRot = true;
            }
        }
        if (m_bIsRMove)
        {
            mCharacter.transform.position = new Vector3(Mathf.Lerp(pos.x, m_fCurRoadPos[m_iCurRoadPosID], Time.deltaTime * 6f), pos.y, pos.z);
            if (Mathf.Abs(pos.x - m_fCurRoadPos[m_iCurRoadPosID]) < 0.05f)
            {
                if (!m_bIsRoll && mSuperSprintStatue == ESuperSprintStatue.None)
                {
                    mCharacter.ActiveSideLeftTrigger(true);
                    mCharacter.ActiveSideRightTrigger(true);
                }
                m_bIsRMove = false;
                mCharacter.transform.position = new Vector3(m_fCurRoadPos[m_iCurRoadPosID], pos.y, pos.z);
            }
            if (Mathf.Abs(pos.x - m_fCurRoadPos[m_iCurRoadPosID]) < 2)
            {
                m_bIsResetRot = true;
            }
        }
        if (m_bIsResetRot)
        {
            // The lean eases back at 8 × deltaTime per step and snaps to zero once its Euler
            // angles are within 0.05 of zero.
            mCharacter.pModelObj.transform.rotation = Quaternion.Lerp(mCharacter.pModelObj.transform.rotation, Quaternion.identity, Time.deltaTime * 8f);
            if (Vector3.Distance(mCharacter.pModelObj.transform.eulerAngles, Vector3.zero) < 0.05f)
            {
                mCharacter.pModelObj.transform.eulerAngles = Vector3.zero;
                m_bIsResetRot = false;
            }
        }
    }

    /// <summary>
    /// Sets the forward per-step speed. A zero target is recomputed from fMoveSpeed times the tier
    /// coefficient. In the air, the target switches once to the tier's jump speed (index clamped);
    /// back on the ground, it switches once to the running speed. The current speed then eases
    /// toward the target by a deltaTime fraction each step.
    /// </summary>
    public virtual void MoveLogic()
    {
        if (m_fChangeSpeed == 0)
        {
            m_fChangeSpeed = GetCalculate(mCharacter.pCharacterData.fMoveSpeed * mCharacter.pCharacterData.pLstSpeedCoefficient[m_iAddSpeedID]);
            m_fCurSpeed = m_fChangeSpeed;
        }
        if (m_bIsJump || m_bIsBlowFly)
        {
            if (m_bIsChangeSpeed1)
            {
                m_fChangeSpeed = GetCalculate(mCharacter.pCharacterData.pLstJumpMoveSpeed[PreventAryOutID(m_iAddSpeedID, mCharacter.pCharacterData.pLstJumpMoveSpeed.Count)]);
                m_bIsChangeSpeed1 = false;
            }
            m_bIsChangeSpeed2 = true;
        }
        else
        {
            if (m_bIsChangeSpeed2)
            {
                m_fChangeSpeed = GetCalculate(mCharacter.pCharacterData.fMoveSpeed * mCharacter.pCharacterData.pLstSpeedCoefficient[m_iAddSpeedID]);
                m_bIsChangeSpeed2 = false;
            }
            m_bIsChangeSpeed1 = true;
        }
        m_fCurSpeed = Mathf.Lerp(m_fCurSpeed, m_fChangeSpeed, Time.deltaTime);
        // The distance counted toward the next tier is the smoothed per-step speed actually
        // applied.
        m_fAddSpeedDis += m_fCurSpeed;
        mCurVelocity.z = m_fCurSpeed;
    }

    private void RewardStatueMoveLogic()
    {
        // Constant reward speed. It is added to m_fRewardCurDis only, so the reward flight does
        // not advance the speed tier.
        float value = GetCalculate(m_fRewardSpeedMove);
        mCurVelocity.z = value;
        m_fRewardCurDis += value;
    }

    private void SpeedUpMoveLogic()
    {
        // The speed-up adds fSpeedUpValue on top of the tier speed, applied immediately without
        // smoothing, and it counts toward tier progress.
        float value = GetCalculate(mCharacter.pCharacterData.fMoveSpeed * mCharacter.pCharacterData.pLstSpeedCoefficient[m_iAddSpeedID] + mCharacter.pCharacterData.fSpeedUpValue);
        m_fAddSpeedDis += value;
        mCurVelocity.z = value;
    }

    private void RocketSpeedMoveLogic()
    {
        float value = 0f;
        // The rocket reuses the cannon's forward speed setting.
        value = GetCalculate(mCharacter.pCharacterData.fAddCannonSpeed);
        m_fAddSpeedDis += value;
        mCurVelocity.z = value;
    }

    private void CannonSpeedMoveLogic(float _value = 1)
    {
        float value = 0f;
        // The multiplier lets the cannon climb faster (1.5×) than it cruises (the default 1).
        value = GetCalculate(mCharacter.pCharacterData.fAddCannonSpeed * _value);
        m_fAddSpeedDis += value;
        mCurVelocity.z = value;
    }

    private void SuperSprintMoveLogic()
    {
        float value = 0f;
        value = GetCalculate(mCharacter.pCharacterData.fAddSuperSprintSpeed);
        m_fAddSpeedDis += value;
        mCurVelocity.z = value;
    }

    /// <summary>
    /// Ignored during the ball sprint. Otherwise it cancels roll, jump and pending animations, runs
    /// the camera burst and restarts the speed-up timer. Calling it again while active restarts the
    /// duration.
    /// </summary>
    public void CallSpeedUp()
    {
        if (mSuperSprintStatue != ESuperSprintStatue.None)
        {
            return;
        }
        ResetRoll();
        ResetJump();
        m_bIsCheckJumpAnimFinish = false;
        m_bIsCheckRollAnimFinish = false;
        m_bIsHeadBack = false;
        m_bIsFaint = false;
        SEHCameraManage.Instance.pSmoothFollow.ChangemStatue(ESmoothFollow.PullFar);
        SEHCameraManage.Instance.pSmoothFollow.SetPullFarValue(11.5f);
        SEHCameraManage.Instance.StarCameraShake(CameraShakeType.SpeedUp);
        SEHCameraManage.Instance.SetFOV(100);
        mCharacter.StartCoroutine(DelayCallSpeedUp());
        m_bIsSpeedUp = true;
        m_fCurSpeedUpTime = 0;
        mCharacter.pCharacterAnim.PlayAnim(EPlayerAnimator.SprintStart, 1f);
        // A new effect is requested whenever none is held or the held one has been deactivated by
        // ResetSpeedUp. An active one is just re-attached.
        if (m_gSpeedUpEffect == null)
        {
            m_gSpeedUpEffect = SEHEffectManage.Instance.CreateEffect("EScene_01_002", SEHEffectType.Game);
        }
        else if (!m_gSpeedUpEffect.activeSelf)
        {
            m_gSpeedUpEffect = SEHEffectManage.Instance.CreateEffect("EScene_01_002", SEHEffectType.Game);
        }
        m_gSpeedUpEffect.transform.parent = mCharacter.transform;
        m_gSpeedUpEffect.transform.localPosition = Vector3.zero;

        SEHCameraManage.Instance.ShowSpeedLine2Eff(true);
        SEHCameraManage.Instance.ShowSpeedLine1Eff(true);

        CallSpeedAudio();
    }

    /// <summary>
    /// Plays the clips in turn. Example: the sixth call in a row plays the first clip again.
    /// SpeedUpLogic also restarts the cycle 4 s after a speed-up ends.
    /// </summary>
    private void CallSpeedAudio()
    {
        SEHAudioManager.Instance.PlayAudio(mSpeedAudioList[mSpeedAudioTime], false, true, AudioType.Sound);
        mSpeedAudioTime++;
        if (mSpeedAudioTime >= 5)
        {
            mSpeedAudioTime = 0;
        }
    }

    /// <summary>
    /// Runs as a coroutine on the character, since this class is not a MonoBehaviour. It holds the
    /// widened view for 0.3 s and then restores the field of view and the camera distance.
    /// </summary>
    private IEnumerator DelayCallSpeedUp()
    {
        yield return new WaitForSeconds(0.3f);
        SEHCameraManage.Instance.ResetFOV();
        SEHCameraManage.Instance.pSmoothFollow.ChangemStatue(ESmoothFollow.ResetPullFar);
    }

    /// <summary>
    /// A speed-up lasts mSuperEffectTime from upgrade data. After it ends, m_fAudioSpeedBackTime
    /// seconds without a new one reset the clip cycle.
    /// </summary>
    private void SpeedUpLogic()
    {
        if (m_bIsSpeedUp)
        {
            m_fCurSpeedUpTime += Time.deltaTime;
            if (m_fCurSpeedUpTime >= mSuperEffectTime)
            {
                ResetSpeedUp();
            }
        }
        else if (m_bIsSpeedAudio)
        {
            m_AudioSpeedUpTime += Time.deltaTime;
            if (m_AudioSpeedUpTime >= m_fAudioSpeedBackTime)
            {
                mSpeedAudioTime = 0;
                m_AudioSpeedUpTime = 0;
                m_bIsSpeedAudio = false;
            }
        }
    }

    /// <summary>
    /// The guard keeps camera and effect resets from running when no speed-up is active. Ending one
    /// arms the audio-cycle reset timer.
    /// </summary>
    private void ResetSpeedUp()
    {
        if (m_bIsSpeedUp)
        {
            SEHCameraManage.Instance.ResetShake();
            SEHCameraManage.Instance.ResetCameraVague();
            m_bIsSpeedUp = false;
            if (m_gSpeedUpEffect != null)
            {
                m_gSpeedUpEffect.SetActive(false);
            }
            SEHCameraManage.Instance.ShowSpeedLine2Eff(false);
            SEHCameraManage.Instance.ShowSpeedLine1Eff(false);

            m_bIsSpeedAudio = true;
        }
    }

    /// <summary>
    /// Moves the transform directly by one step of tier speed, bypassing the controller, after
    /// clearing its rotation.
    /// </summary>
    public void Translate()
    {
        mCharacter.transform.eulerAngles = Vector3.zero;
        mCharacter.transform.Translate(new Vector3(0f, 0f, GetCalculate(mCharacter.pCharacterData.fMoveSpeed * mCharacter.pCharacterData.pLstSpeedCoefficient[m_iAddSpeedID])));
    }

    /// <summary>
    /// Moves the model toward the camera point's local position by 15 × deltaTime of the gap each
    /// step.
    /// </summary>
    private void DieFlyLogic()
    {
        float value = Time.deltaTime * 15f;
        mCharacter.pModelObj.transform.localPosition = Vector3.Lerp(mCharacter.pModelObj.transform.localPosition, mCharacter.pCamarePoint.localPosition, value);
    }

    /// <summary>
    /// Follow height is kept while any airborne or flight state lasts and cleared on the first step
    /// where none applies and the character is grounded.
    /// </summary>
    private void ResetFollowHight()
    {
        if (m_bIsGround && !m_bIsBlowFly && !m_bIsJump
            && !m_bIsParachute && mRewardStatue == ERewardStatue.None
            && mRocketStatue == ERocketStatue.None)
        {
            m_bIsFollowHight = false;
        }
    }

    /// <summary>
    /// Also zeroes vertical velocity, so calling it mid-air stops the rise or fall for that step.
    /// </summary>
    private void ResetJump()
    {
        m_bIsJump = false;
        m_bIsFall = false;
        mCurVelocity.y = 0f;
        m_iJumpCount = 0;
    }

    /// <summary>
    /// Restores the collider only when a roll was active, so repeated calls are harmless.
    /// </summary>
    private void ResetRoll()
    {
        if (m_bIsRoll)
        {
            m_bIsRoll = false;
            mCharacter.RollResetColData();
        }
    }

    public void ResetUseParachute()
    {
        m_bIsUseParachute = false;
    }

    /// <summary>
    /// On an active parachute it resets the camera, hides the effect and prop, and folds the
    /// flight's distance into both the per-session offset and the total.
    /// </summary>
    private void ResetParachute()
    {
        if (m_bIsParachute)
        {
            SEHCameraManage.Instance.ResetCameraMove(3f);
            m_bIsParachute = false;
            mEParachuteStatue = EParachuteStatue.Jump;

            if (m_objParachuteEff != null)
            {
                m_objParachuteEff.SetActive(false);
            }
            if (m_objParachuteProp != null)
            {
                m_objParachuteProp.SetActive(false);
            }

            mParaglidingOffset += mParaglidingCount;
            mParaglidingTotalCount += mParaglidingCount;
            mParaglidingCount = 0;
        }
    }

    /// <summary>
    /// The camera height is reset even when no blow-fly was active.
    /// </summary>
    private void ResetBlowFly()
    {
        m_bIsBlowFly = false;
        SEHCameraManage.Instance.pSmoothFollow.ResetChangeHeight();
    }

    /// <summary>
    /// True when input should be ignored: ball or cannon waiting in Idle, reward rising, a fight in
    /// progress, the character idle or dead, or input or updates explicitly frozen.
    /// </summary>
    private bool ReturnClick()
    {
        bool judge = false;
        if (mSuperSprintStatue != ESuperSprintStatue.None && mSuperSprintStatue == ESuperSprintStatue.Idle)
        {
            judge = true;
        }
        if (mCannonStatue != ECannonStatue.None && mCannonStatue == ECannonStatue.Idle)
        {
            judge = true;
        }
        if (mRewardStatue != ERewardStatue.None && mRewardStatue == ERewardStatue.Jump)
        {
            judge = true;
        }
        if (mBehaviorStatus == ESEHCharacterMotion.Fight || mBehaviorStatus == ESEHCharacterMotion.BeingBeaten)
        {
            judge = true;
        }
        if (IsStopBehavior() || m_bIsReturnClick || judge || m_bIsReturnUpdate)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// A rocket still on the pad or climbing is pushed through Down first so its prop, camera and
    /// triggers are restored, then set to End. The next FixedUpdate runs the End step. The ball and
    /// cannon go straight to their End handling.
    /// </summary>
    private void CancelPropStatus()
    {
        ResetSuperSprint();
        if (mRocketStatue == ERocketStatue.Idle || mRocketStatue == ERocketStatue.Jump)
        {
            SetRocketStatue(ERocketStatue.Down);
        }
        if (mRocketStatue != ERocketStatue.None)
        {
            SetRocketStatue(ERocketStatue.End);
        }
        if (mCannonStatue != ECannonStatue.None)
        {
            SetCannonStatue(ECannonStatue.End);
        }
    }

    public bool PropStatusBeing()
    {
        bool judge = false;
        if (mRocketStatue != ERocketStatue.None)
        {
            judge = true;
        }
        if (mCannonStatue != ECannonStatue.None)
        {
            judge = true;
        }
        if (mSuperSprintStatue != ESuperSprintStatue.None)
        {
            judge = true;
        }
        return judge;
    }

    /// <summary>
    /// Refused while a ball, parachute or cannon is already active. It drops invincibility so the
    /// ball's own state drives CheckNeedInvincible, and records the ball as the prop to report.
    /// </summary>
    public void CallSuperSprint()
    {
        if (mSuperSprintStatue != ESuperSprintStatue.None || m_bIsParachute || mCannonStatue != ECannonStatue.None)
        {
            return;
        }
        CloseInvincibleFun();
        SetSuperSprintStatue(ESuperSprintStatue.Idle);
        mEPropPriority = EPropPriority.SuperSprint;
    }

    public void ResetSuperSprint()
    {
        if (mSuperSprintStatue != ESuperSprintStatue.None)
        {
            SetSuperSprintStatue(ESuperSprintStatue.End);
        }
    }

    /// <summary>
    /// Only starts from no rocket; other props are not checked here. The rocket starts on the pad
    /// with its own music track.
    /// </summary>
    public void CallRocket()
    {
        if (mRocketStatue == ERocketStatue.None)
        {
            SEHAudioManager.Instance.StopBackground();
            SEHAudioManager.Instance.PlayAudio("Background6", true, true, AudioType.BgMusic);
            SetRocketStatue(ERocketStatue.Idle);
            mEPropPriority = EPropPriority.Rocket;
        }
    }

    public void CallCannon()
    {
        if (mCannonStatue != ECannonStatue.None || m_bIsParachute || mSuperSprintStatue != ESuperSprintStatue.None)
        {
            return;
        }
        SetCannonStatue(ECannonStatue.Idle);
        mEPropPriority = EPropPriority.Cannon;
    }

    /// <summary>
    /// Starts only from no reward state. It ends every prop sequence and any parachute so the
    /// reward flight owns the character.
    /// </summary>
    public void CallRewardStatue()
    {
        if (mRewardStatue == ERewardStatue.None)
        {
            CloseInvincibleFun();
            CancelPropStatus();
            ResetUseParachute();
            ResetParachute();
            SetRewardStatue(ERewardStatue.Jump);
        }
    }

    /// <summary>
    /// Refused during a ball or cannon. Otherwise the prop timer restarts and CallJump launches the
    /// glide, unless CallJump's own checks refuse it.
    /// </summary>
    public void CallUseParachute()
    {
        if (mSuperSprintStatue != ESuperSprintStatue.None || mCannonStatue != ECannonStatue.None)
        {
            return;
        }
        m_fUseParachuteTime = 0;
        m_bIsUseParachute = true;
        CallJump();
        mEPropPriority = EPropPriority.Parachute;
        SEHAudioManager.Instance.StopBackground();
        SEHAudioManager.Instance.PlayAudio("background4", true, false, AudioType.BgMusic);
    }

    /// <summary>
    /// While gliding, a relaunch is only taken in Down and at or below y = 40. From Down it
    /// launches at 70% of the ground launch (0.49 instead of 0.7 per step). The distance origin is
    /// only captured when leaving the ground, so relaunches extend one measured flight.
    /// </summary>
    private void ParachuteBehavior()
    {
        if (m_bIsParachute)
        {
            if (mEParachuteStatue == EParachuteStatue.Jump || mEParachuteStatue == EParachuteStatue.Fly || mCharacter.transform.position.y > 40)
            {
                return;
            }
        }
        CloseInvincibleFun();
        CancelPropStatus();
        m_bIsCheckRollAnimFinish = false;
        m_bIsCheckJumpAnimFinish = false;
        mCharacter.transform.parent = null;

        mCharacter.pCharacterAnim.PlayAnim(EPlayerAnimator.Parachute, 1f);
        m_fCurParachuteTime = 0;
        SEHCameraManage.Instance.StartCameraMove(true, new Vector3(1.75f, -2.08f, 1.4f), true, new Vector3(21.6f, -17.13f, 0f), 3);
        m_bIsFollowHight = true;
        ResetRoll();
        ResetJump();
        ResetSpeedUp();
        m_bIsHeadBack = false;
        m_bIsParachute = true;
        if (m_bIsGround)
        {
            SetOriginParaglidingInfo();
        }
        mCurVelocity.y = m_fParachuteUpValue * 0.02f;
        if (mEParachuteStatue == EParachuteStatue.Down)
        {
            mCurVelocity.y = m_fParachuteUpValue * 0.7f * 0.02f;
        }
        mEParachuteStatue = EParachuteStatue.Jump;

        // The effect and prop are created once and then re-shown on later launches.
        if (m_objParachuteEff == null)
        {
            m_objParachuteEff = SEHEffectManage.Instance.CreateEffect("EScene_01_007", SEHEffectType.Game);
            m_objParachuteEff.transform.parent = mCharacter.transform;
            m_objParachuteEff.transform.localPosition = new Vector3(0f, -0.5f, 0f);
        }
        else
        {
            m_objParachuteEff.SetActive(true);
        }
        if (m_objParachuteProp == null)
        {
            m_objParachuteProp = Object.Instantiate(Resources.Load("Prefabs/GameScene/Prop/ParachuteProp")) as GameObject;
            m_objParachuteProp.transform.parent = mCharacter.pModelObj.transform;
            m_objParachuteProp.transform.localPosition = new Vector3(0f, -0.07f, 0f);
            m_objParachuteProp.transform.localEulerAngles = Vector3.zero;
        }
        else
        {
            m_objParachuteProp.SetActive(true);
        }
    }

    /// <summary>
    /// Refused while input is blocked or during a cannon, rocket or reward sequence. A ball sprint
    /// is allowed and keeps its own animation.
    /// </summary>
    public void CallBlowFly()
    {
        if (ReturnClick())
        {
            return;
        }
        if (mCannonStatue != ECannonStatue.None || mRocketStatue != ERocketStatue.None || mRewardStatue != ERewardStatue.None)
        {
            return;
        }
        BlowFlyBehavior();
    }

    private void BlowFlyBehavior()
    {
        // Outside the ball, the blow-fly cancels roll, jump and speed-up. The jump-start clip is
        // skipped during a parachute so the parachute pose stays.
        if (mSuperSprintStatue == ESuperSprintStatue.None)
        {
            ResetRoll();
            ResetJump();
            ResetSpeedUp();
            m_bIsFaint = false;
            if (!m_bIsParachute)
            {
                mCharacter.pCharacterAnim.PlayAnim(EPlayerAnimator.JumpStart, 1f);
            }
        }
        m_bIsCaughtFinish = false;
        m_bIsCheckRollAnimFinish = false;
        m_bIsCheckJumpAnimFinish = false;
        m_bIsHeadBack = false;
        mCharacter.transform.parent = null;
        m_fCurBlowFlyTime = 0;
        m_bIsBlowFly = true;
        mCurVelocity.y = m_fBlowFlyUpValue * 0.02f;
        mEBlowFlyStatue = EBlowFlyStatue.Jump;
        m_bIsFollowHight = true;
        SEHCameraManage.Instance.pSmoothFollow.ChangeHeight(4.5f);
    }

    /// <summary>
    /// Refused while input is blocked, blow-flying, or in any rocket, cannon, reward or ball
    /// sequence. With the parachute prop in effect the press becomes a parachute launch; otherwise
    /// a jump, counted as buffered if made while falling.
    /// </summary>
    public void CallJump()
    {
        if (ReturnClick() || m_bIsBlowFly || mRocketStatue != ERocketStatue.None || mCannonStatue != ECannonStatue.None || mRewardStatue != ERewardStatue.None || mSuperSprintStatue != ESuperSprintStatue.None)
        {
            return;
        }
        if (m_bIsUseParachute)
        {
            ParachuteBehavior();
        }
        else
        {
            JumpBehavior();
            AddJumpSlideCount();
        }
    }

    /// <summary>
    /// Allows one jump, or two with double jump. The first must start on the ground; the second may
    /// start in mid-air. Example with double jump: a grounded press jumps (count 1), a mid-air
    /// press jumps again (count 2), and a third press is ignored.
    /// </summary>
    public void JumpBehavior()
    {
        m_fGroundAngel = 0f;
        int value = 1;
        if (pIsDoubleJump)
        {
            value = 2;
        }
        bool callFalg = false;
        if (m_iJumpCount < value)
        {
            if (m_iJumpCount == 0)
            {
                callFalg = true;
            }
            if (callFalg)
            {
                if (!m_bIsGround)
                {
                    return;
                }

            }
            ResetRoll();
            m_bIsHeadBack = false;
            m_bIsFaint = false;
            m_bIsCaughtFinish = false;
            m_bIsCheckRollAnimFinish = false;
            m_iJumpFlyCurFrame = 0;
            m_bIsCheckJumpAnimFinish = false;
            m_bIsHeadBack = false;
            ActiveRMoveEff(false);
            ActiveLMoveEff(false);
            if (mSuperSprintStatue == ESuperSprintStatue.None)
            {
                mCharacter.pCharacterAnim.PlayAnim(EPlayerAnimator.Jump, 1f);
            }
            // The launch is a fixed per-step amount, fJumpUpSpeed × 0.02, not scaled by deltaTime.
            mCurVelocity.y = mCharacter.pCharacterData.fJumpUpSpeed * 0.02f;
            m_bIsJump = true;

            m_iJumpSlideCount = 0;

            if (!mCharacter.pIsAiPlayer)
            {
                SEHAudioManager.Instance.StopAudio("xiahua");
                // The player's clip name is the character's jump audio base, a literal 0, and the
                // animator's random jump id.
                SEHAudioManager.Instance.PlayAudio(mCharacter.pCharacterAloneData.JumpAuido + "0" + mCharacter.pCharacterAnim.pRandJumpAudioID, false, true, AudioType.Sound);
            }
            if (m_iJumpCount == 1)
            {
                // Only the second jump of a double jump makes the camera follow height.
                m_bIsFollowHight = true;
            }
            m_iJumpCount++;
        }
    }

    /// <summary>
    /// Counts a press only while falling, so BehaviorLogic can replay it at landing.
    /// </summary>
    private void AddJumpSlideCount()
    {
        if (m_bIsFall)
        {
            m_iJumpSlideCount++;
        }
    }

    /// <summary>
    /// Refused while input is blocked or in any prop, blow-fly or reward state. During a parachute,
    /// rolling is only accepted in the Fly hold.
    /// </summary>
    public void CallRoll()
    {
        if (ReturnClick() || mRocketStatue != ERocketStatue.None || mSuperSprintStatue != ESuperSprintStatue.None || mCannonStatue != ECannonStatue.None || m_bIsBlowFly || mRewardStatue != ERewardStatue.None)
        {
            return;
        }
        if (m_bIsParachute)
        {
            if (mEParachuteStatue != EParachuteStatue.Fly)
            {
                return;
            }
        }
        RollBehavior();
    }

    /// <summary>
    /// Only the non-AI player hears it, and only on every third roll.
    /// </summary>
    private void PlayRollAudio()
    {
        if (!mCharacter.pIsAiPlayer)
        {
            m_iRollAudioCount++;
            if (m_iRollAudioCount >= 3)
            {
                m_iRollAudioCount = 0;
                SEHAudioManager.Instance.PlayAudio("xiahua", false, true, AudioType.Sound);
            }
        }
    }

    /// <summary>
    /// Does nothing if already rolling. During a parachute it only sets the flag, which
    /// BehaviorLogic turns into a dive, without changing the collider or starting a roll timer. In
    /// the air the roll clip waits for landing.
    /// </summary>
    public void RollBehavior()
    {
        if (!m_bIsRoll)
        {
            m_bIsCheckJumpAnimFinish = false;
            m_bIsHeadBack = false;
            ResetSpeedUp();
            m_bIsRoll = true;
            m_bIsFaint = false;
            m_bIsCaughtFinish = false;
            m_bIsCheckRollAnimFinish = true;
            if (!m_bIsParachute)
            {
                mCharacter.RollSetColData();
                m_fCurRollTime = mCharacter.pCharacterData.fRollTime;
                if (m_bIsGround)
                {
                    mCharacter.pCharacterAnim.PlayAnim(EPlayerAnimator.Roll, 1f);
                    PlayRollAudio();
                }
            }
        }
    }

    /// <summary>
    /// True when a lane-change clip may play: grounded, not rolling, and no ball, cannon, reward or
    /// pending animation.
    /// </summary>
    private bool IsLRMoveAnim()
    {
        if (!m_bIsRoll && m_bIsGround && mSuperSprintStatue == ESuperSprintStatue.None && !m_bIsHeadBack
           && !m_bIsCheckJumpAnimFinish && !m_bIsFaint && mCannonStatue == ECannonStatue.None && mRewardStatue == ERewardStatue.None
           && !m_bIsCheckRollAnimFinish)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// While a rocket is active, lane changes are accepted only during its descent.
    /// </summary>
    public void CallLMove()
    {
        if (ReturnClick())
        {
            return;
        }
        if (mRocketStatue != ERocketStatue.None && mRocketStatue != ERocketStatue.Down)
        {
            return;
        }
        LMoveBehavior();
    }

    /// <summary>
    /// The move flag is set before the bounds check. At the leftmost lane the index is clamped back
    /// to 0 and the method returns before any animation, trigger or lean change, so LRLogic just
    /// settles on the current lane.
    /// </summary>
    public void LMoveBehavior()
    {
        m_bIsLMove = true;
        m_bIsRMove = false;
        m_iCurRoadPosID--;
        if (m_iCurRoadPosID <= -1)
        {
            m_iCurRoadPosID = 0;
            return;
        }
        if (IsLRMoveAnim())
        {
            mCharacter.pCharacterAnim.PlayAnim(EPlayerAnimator.LMove, 1f);
            if (!mCharacter.pIsAiPlayer)
            {
                ActiveLMoveEff(false);
                ActiveLMoveEff(true);
                ActiveRMoveEff(false);
                SEHAudioManager.Instance.PlayAudio("left_right", false, true, AudioType.Sound);
            }
        }
        if (mSuperSprintStatue == ESuperSprintStatue.None)
        {
            // While moving left only the left side trigger is enabled. LRLogic re-enables both
            // once the lane is reached.
            mCharacter.ActiveSideLeftTrigger(true);
            mCharacter.ActiveSideRightTrigger(false);
        }
        if (mRocketStatue != ERocketStatue.None)
        {
        }
        else if (m_bIsParachute || mCannonStatue != ECannonStatue.None || mRewardStatue != ERewardStatue.None)
        {
            mCharacter.pModelObj.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 30f));
        }
        else
        {
            mCharacter.pModelObj.transform.rotation = Quaternion.Euler(new Vector3(0f, -30f, 0f));
        }
        m_bIsResetRot = false;
    }

    public void CallRMove()
    {
        if (ReturnClick())
        {
            return;
        }
        if (mRocketStatue != ERocketStatue.None && mRocketStatue != ERocketStatue.Down)
        {
            return;
        }
        RMoveBehavior();
    }

    /// <summary>
    /// Mirror of LMoveBehavior. The upper bound comes from the active lane array, so it holds for
    /// both the three-lane and seven-lane sets.
    /// </summary>
    public void RMoveBehavior()
    {
        m_bIsRMove = true;
        m_bIsLMove = false;
        m_iCurRoadPosID++;
        if (m_iCurRoadPosID > m_fCurRoadPos.Length - 1)
        {
            m_iCurRoadPosID = m_fCurRoadPos.Length - 1;
            return;
        }
        if (IsLRMoveAnim())
        {
            mCharacter.pCharacterAnim.PlayAnim(EPlayerAnimator.RMove, 1f);
            if (!mCharacter.pIsAiPlayer)
            {
                ActiveRMoveEff(false);
                ActiveLMoveEff(false);
                ActiveRMoveEff(true);
                SEHAudioManager.Instance.PlayAudio("left_right", false, true, AudioType.Sound);
            }
        }
        if (mSuperSprintStatue == ESuperSprintStatue.None)
        {
            mCharacter.ActiveSideLeftTrigger(false);
            mCharacter.ActiveSideRightTrigger(true);
        }
        if (mRocketStatue != ERocketStatue.None)
        {
        }
        else if (m_bIsParachute || mCannonStatue != ECannonStatue.None || mRewardStatue != ERewardStatue.None)
        {
            mCharacter.pModelObj.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, -30f));
        }
        else
        {
            mCharacter.pModelObj.transform.rotation = Quaternion.Euler(new Vector3(0f, 30f, 0f));
        }
        m_bIsResetRot = false;
    }

    public bool IsPlayerDie()
    {
        bool judge = false;
        if (mBehaviorStatus == ESEHCharacterMotion.Die1 || mBehaviorStatus == ESEHCharacterMotion.Die2 || mBehaviorStatus == ESEHCharacterMotion.Die3)
        {
            judge = true;
        }
        return judge;
    }

    /// <summary>
    /// Ignored if already dead. Invincibility absorbs every hit except water and magma. A parachute
    /// absorbs such a hit by ending the flight and granting invincibility. A ball absorbs it by
    /// adding _specialTime to its elapsed time, which shortens the sprint. Water and magma end the
    /// ball and always kill.
    /// </summary>
    public void Die(SEHRoadBase _roadBase = null, EDieType _dieType = EDieType.Stop, float _specialTime = 1)
    {
        if (!IsPlayerDie())
        {
            mCharacter.transform.parent = null;
            if (m_bIsInvincible)
            {
                if (_dieType != EDieType.Water && _dieType != EDieType.Magma)
                {
                    SEHAudioManager.Instance.PlayAudio("crash_1", false, true, AudioType.Sound);
                    return;
                }
            }
            else
            {
                if (m_bIsParachute && _dieType != EDieType.Water && _dieType != EDieType.Magma)
                {
                    ResetParachute();
                    ResetUseParachute();
                    OpenInvincibleFun();
                    SEHAudioManager.Instance.StopBackground();
                    SEHAudioManager.Instance.PlayAudio("background1", true, false, AudioType.BgMusic);
                    return;
                }
                if (mSuperSprintStatue != ESuperSprintStatue.None)
                {
                    if (_dieType == EDieType.Water || _dieType == EDieType.Magma)
                    {
                        ResetSuperSprint();
                    }
                    else
                    {
                        // The remaining-time fraction from before the penalty is kept for the UI,
                        // which plays the reduction effect from it.
                        mSpcecialLeft = mTimeLeftPercent;
                        m_fSuperSprintCurTime += _specialTime;
                        DisPlayBigBollReduce();
                        SEHAudioManager.Instance.PlayAudio("crash_1", false, true, AudioType.Sound);
                        return;
                    }
                }
            }
            // Setting the PauseGame bit signals the death to whatever reads GetSkill; Revive
            // clears it.
            curSkill = curSkill | (1 << (int)RoleSkills.PauseGame);

            mDieType = _dieType;
            mCurVelocity = Vector3.zero;
            bool moveCamera = false;
            if (mDieType == EDieType.Fly)
            {
                SetBehaviorStatus(ESEHCharacterMotion.Die2);
                SEHAudioManager.Instance.PlayAudio("crash", false, true, AudioType.Sound);
            }
            else if (mDieType == EDieType.Water)
            {
                if (mCharacter.pShadowObj != null)
                {
                    mCharacter.pShadowObj.SetActive(false);
                }
                SetBehaviorStatus(ESEHCharacterMotion.Die3);
                mCharacter.StartCoroutine(DelayPlayDieWaterSound());
                DieWaterEffect();
            }
            else if (mDieType == EDieType.Magma)
            {
                if (mCharacter.pShadowObj != null)
                {
                    mCharacter.pShadowObj.SetActive(false);
                }
                SetBehaviorStatus(ESEHCharacterMotion.Die3);
                mCharacter.StartCoroutine(DelayPlayDieWaterSound());
                DieMagnaEffect();
            }
            else
            {
                ActiveDieEff(true);
                SetBehaviorStatus(ESEHCharacterMotion.Die1);
                SEHAudioManager.Instance.PlayAudio("crash", false, true, AudioType.Sound);
                moveCamera = true;
            }
            // Death clears every movement state, prop sequence and timed buff, disables triggers
            // and starts the 3 s reborn-panel timer.
            mCharacter.pModelObj.transform.eulerAngles = Vector3.zero;
            mCharacter.AllTriggerActive(false);
            m_fFaintCurTime = 0;
            m_bIsFaint = false;
            mDealyReborn = true;
            mDealyRebornTimer = 0;
            mIsBeginMove = false;
            m_bIsCaughtFinish = false;
            ResetRoll();
            ResetJump();
            ResetSpeedUp();
            ResetBlowFly();
            ResetParachute();
            ResetUseParachute();
            CancelPropStatus();
            CloseInvincibleFun();
            CloseDoubleCoinFun();
            CloseMagnetFun();
            if (!mCharacter.pIsAiPlayer)
            {
                SEHAudioManager.Instance.StopAudio("xiahua");
                SEHAudioManager.Instance.StopAudio(mCharacter.pCharacterAloneData.HeadBackAuido);
            }
            if (moveCamera)
            {
                SEHCameraManage.Instance.StartCameraMove(true, new Vector3(0f, -2.28f, -0.82f), true, new Vector3(24f, 0f, 0f), 1.5f);
            }
            // Default music is restored unless the magma road is active or it is already playing.
            if (!m_bIsMagmaRoad && !SEHAudioManager.Instance.IsAudioPlaying("background1"))
            {
                SEHAudioManager.Instance.StopBackground();
                SEHAudioManager.Instance.PlayAudio("background1", true, false, AudioType.BgMusic);
            }
        }
    }

    /// <summary>
    /// The splash sound is delayed 0.5 s to follow the sinking animation.
    /// </summary>
    private IEnumerator DelayPlayDieWaterSound()
    {
        yield return new WaitForSeconds(0.5f);
        SEHAudioManager.Instance.PlayAudio("intowater", false, true, AudioType.Sound);
    }

    /// <summary>
    /// Only acts on a dead character. Water and magma deaths respawn at the nearest reborn point by
    /// z, moving to the next one if the character is already past it, clamped to the last. Example:
    /// points at z 100, 200 and 300; dying at z 210 picks 300, and dying at z 190 picks 200. Other
    /// deaths clear props within 50 units and snap to the current lane.
    /// </summary>
    public void Revive()
    {
        if (IsPlayerDie())
        {
            mIsBeginMove = true;
            curSkill = curSkill & ~(1 << (int)RoleSkills.PauseGame);
            if (mCharacter.pShadowObj != null)
            {
                mCharacter.pShadowObj.SetActive(true);
            }
            mCharacter.AllTriggerActive(true);
            mCharacter.pModelObj.transform.localPosition = Vector3.zero;
            mCharacter.pModelObj.transform.localEulerAngles = Vector3.zero;
            SEHCameraManage.Instance.ResetCameraPos();
            SEHCameraManage.Instance.ResetShake();
            CloseInvincibleFun();
            m_bIsRMove = false;
            m_bIsLMove = false;
            m_bIsResetRot = false;
            m_bIsCheckRollAnimFinish = false;
            m_bIsCheckJumpAnimFinish = false;
            m_bIsHeadBack = false;
            IsReturnClick(false);
            ActiveDieEff(false);

            Vector3 pos = mCharacter.transform.position;

            if (mDieType == EDieType.Water || mDieType == EDieType.Magma)
            {
                if (mRebornWaterPos != null)
                {
                    float distance = 1000;
                    int id = 0;
                    for (int i = 0; i < mRebornWaterPos.Count; i++)
                    {
                        if (Mathf.Abs(mRebornWaterPos[i].z - pos.z) < distance)
                        {
                            distance = Mathf.Abs(mRebornWaterPos[i].z - pos.z);
                            id = i;
                        }
                    }
                    if (pos.z > mRebornWaterPos[id].z)
                    {
                        id += 1;
                        if (id >= mRebornWaterPos.Count)
                        {
                            id = mRebornWaterPos.Count - 1;
                        }
                    }
                    m_fGroundHeight = mRebornWaterPos[id].y;
                    mCharacter.transform.position = mRebornWaterPos[id];
                    // The lane index is re-derived from the respawn point's x so later lane
                    // changes start from the right lane.
                    ResetRoadPosID(mRebornWaterPos[id].x);
                    mCharacter.pCharacterAnim.CrossFadeRun();
                    SetBehaviorStatus(ESEHCharacterMotion.Run);
                }
            }
            else
            {
                SceneSectionManager.Instance.ClearAroundProps(pos, 50f);
                mCharacter.transform.position = new Vector3(m_fCurRoadPos[m_iCurRoadPosID], pos.y, pos.z);
                // The run state is applied one frame later by the coroutine.
                mCharacter.StartCoroutine(DelayRevive());
            }
        }
        // The death type is reset even when the character was not dead.
        mDieType = EDieType.Stop;
    }

    private IEnumerator DelayRevive()
    {
        yield return 0;
        mCharacter.pCharacterAnim.CrossFadeRun();
        SetBehaviorStatus(ESEHCharacterMotion.Run);
    }

    /// <summary>
    /// The previously held list object is cleared first, and then the caller's own list is kept by
    /// reference, so later changes the caller makes to it are seen here.
    /// </summary>
    public virtual void AddRebornList(List<Vector3> _pos)
    {
        mRebornWaterPos.Clear();
        mRebornWaterPos = _pos;
    }

    /// <summary>
    /// Converts a per-second value into this step's amount. Example: 50 with a 0.02 s step gives 1.
    /// </summary>
    protected float GetCalculate(float _value)
    {
        return Time.deltaTime * _value;
    }

    /// <summary>
    /// Setting the current status again does nothing, so each status's entry actions run once per
    /// change.
    /// </summary>
    public void SetBehaviorStatus(ESEHCharacterMotion _status)
    {
        if (mBehaviorStatus == _status)
        {
            return;
        }
        mBehaviorStatus = _status;

        switch (mBehaviorStatus)
        {
            case ESEHCharacterMotion.None:
                mCharacter.pCharacterAnim.PlayAnim(EPlayerAnimator.Idle, 1f);
                break;
            case ESEHCharacterMotion.Run:
                PlayerRunAnim();
                break;
            case ESEHCharacterMotion.Die1:
                mCharacter.pCharacterAnim.PlayAnim(EPlayerAnimator.Die1, 1f);
                break;
            case ESEHCharacterMotion.Die2:
                mCharacter.pCharacterAnim.PlayAnim(EPlayerAnimator.Die2, 1f);
                break;
            case ESEHCharacterMotion.Die3:
                mCharacter.pCharacterAnim.PlayAnim(EPlayerAnimator.Die3, 1f);
                break;
            case ESEHCharacterMotion.WaveHand:
                mCharacter.pCharacterAnim.PlayAnim(EPlayerAnimator.WaveHand, 1f);
                break;
            case ESEHCharacterMotion.Fight:
                ActiveHitAiEff(true);
                mCharacter.pCharacterAnim.PlayAnim(EPlayerAnimator.CaughtStart, 1f);
                m_fStrikeAITime = 0f;
                ActiveHammerProp(true);

                mCharacter.pModelObj.transform.eulerAngles = Vector3.zero;
                // The fight camera uses the same framing that cannon Idle uses.
                SEHCameraManage.Instance.StartCameraMove(true, new Vector3(5f, -0.6f, 3.5f), true, new Vector3(25f, -53f, 0f), 4f);
                break;
            case ESEHCharacterMotion.BeingBeaten:
                m_fStrikeAITime = 0f;
                mCharacter.pCharacterAnim.PlayAnim(EPlayerAnimator.CaughtStart, 1f);
                m_bIsHeadBack = false;
                // Random.Range on ints excludes the upper bound, so the result is 0 or 1 and each
                // scream loop is equally likely.
                int result = Random.Range(0, 2);
                if (result == 0)
                {
                    SEHAudioManager.Instance.PlayAudio("scare1", true, true, AudioType.Sound);
                }
                else
                {
                    SEHAudioManager.Instance.PlayAudio("scare2", true, true, AudioType.Sound);
                }
                break;
        }
    }

    /// <summary>
    /// Every call resets the rocket timer and runs the entry actions for the new state. End has
    /// none here; FixedUpdate does its work.
    /// </summary>
    private void SetRocketStatue(ERocketStatue _statue)
    {
        mRocketStatue = _statue;
        m_fRocketCurTime = 0f;
        switch (mRocketStatue)
        {
            // On the pad the character is lifted 1.8 units on its model, triggers are disabled and
            // forward motion stops. The rocket prop is created once and reused, with its pose
            // reset each time.
            case ERocketStatue.Idle:
                m_bIsCaughtFinish = false;
                m_bIsCheckRollAnimFinish = false;
                m_bIsCheckJumpAnimFinish = false;
                m_bIsHeadBack = false;
                CloseSuperFun();
                mIsBeginMove = false;
                mCharacter.AllTriggerActive(false);
                mCharacter.pCharacterAnim.PlayAnim(EPlayerAnimator.Rocket, 1f);
                SEHCameraManage.Instance.SetIsLookAt(true);
                SEHCameraManage.Instance.StartCameraMove(true, new Vector3(1.8f, -1.26f, 1.5f), true, new Vector3(15.6f, -19f, 0f), 4f);
                SEHCameraManage.Instance.pSmoothFollow.ChangemStatue(ESmoothFollow.Stop);
                mCharacter.pModelObj.transform.localPosition = new Vector3(0f, 1.8f, 0f);
                mCurVelocity.z = 0;
                if (m_objRocketProp == null)
                {
                    m_objRocketProp = Object.Instantiate(Resources.Load("Prefabs/GameScene/Prop/RocketProp")) as GameObject;
                    m_objRocketProp.transform.parent = mCharacter.transform;
                }
                else
                    m_objRocketProp.SetActive(true);

                m_objRocketProp.transform.localEulerAngles = Vector3.zero;
                m_objRocketProp.transform.localPosition = new Vector3(0f, 1f, 0f);
                m_objRocketProp.transform.localScale = new Vector3(.8f, .8f, .8f);
                break;
            case ERocketStatue.Jump:
                SEHAudioManager.Instance.PlayAudio("sprint", false, true, AudioType.Sound); SEHCameraManage.Instance.StartCameraVague(1f);
                mCharacter.pCharacterAnim.PlayAnim(EPlayerAnimator.Rocket, 1f);
                m_bIsRocketFollow = true;
                m_bIsRocketFollowHight = false;
                mIsBeginMove = true;
                break;
            // Descending restores the camera, model, triggers and effects, hides the prop and
            // grants invincibility before gravity takes over.
            case ERocketStatue.Down:
                m_bIsFollowHight = true;
                SEHCameraManage.Instance.ResetCameraVague();
                SEHCameraManage.Instance.SetIsLookAt(false);
                SEHCameraManage.Instance.ResetCameraMove(3f);
                SEHCameraManage.Instance.ResetShake();
                mCharacter.pModelObj.transform.localPosition = Vector3.zero;
                m_objRocketProp.SetActive(false);
                SEHCameraManage.Instance.ShowSpeedLine1Eff(false);
                SEHCameraManage.Instance.ShowSpeedLine2Eff(false);
                CreateDisappearEff();
                mCharacter.AllTriggerActive(true);
                OpenInvincibleFun();
                break;
            case ERocketStatue.End:

                break;
        }
    }

    /// <summary>
    /// The position is captured once at entry. The ground height used for placement is whatever the
    /// last probe or follow recorded.
    /// </summary>
    private void SetCannonStatue(ECannonStatue _statue)
    {
        Vector3 pos = mCharacter.transform.position;
        mCannonStatue = _statue;
        m_fCannonCurTime = 0f;
        switch (mCannonStatue)
        {
            // Loading the cannon cancels parachute prop, jump, roll, speed-up and super. It
            // records the distance origin, sets the character 0.01 above ground with only the
            // front trigger on, and leaves the unparented cannon prop standing at ground height.
            case ECannonStatue.Idle:
                ResetUseParachute();
                ResetJump();
                ResetRoll();
                ResetSpeedUp();
                CloseSuperFun();

                SetOriginCannonInfo();

                mCharacter.pModelObj.transform.localPosition = Vector3.zero;
                mCharacter.pModelObj.transform.localEulerAngles = Vector3.zero;
                mCharacter.transform.position = new Vector3(pos.x, m_fGroundHeight + 0.01f, pos.z);
                mCharacter.AllTriggerActive(false);
                mCharacter.ActiveFrontTrigger(true);
                mCharacter.transform.parent = null;
                mIsBeginMove = false;
                mCharacter.pCharacterAnim.PlayAnim(EPlayerAnimator.CannonStart, 1f);
                SEHCameraManage.Instance.StartCameraMove(true, new Vector3(5f, -0.6f, 3.5f), true, new Vector3(25f, -53f, 0f), 4f);
                SEHCameraManage.Instance.pSmoothFollow.ChangemStatue(ESmoothFollow.Stop);
                mCharacter.pModelObj.transform.localPosition = new Vector3(0f, 0f, 0f);
                mCurVelocity.z = 0;
                SEHAudioManager.Instance.StopBackground();
                SEHAudioManager.Instance.PlayAudio("background3", true, false, AudioType.BgMusic);

                if (m_objCannonProp == null)
                {
                    m_objCannonProp = Object.Instantiate(Resources.Load("Prefabs/GameScene/Prop/CannonProp")) as GameObject;
                    m_objCannonProp.transform.parent = null;
                }
                else
                {
                    m_objCannonProp.SetActive(true);
                }
                m_objCannonProp.transform.localEulerAngles = Vector3.zero;
                m_objCannonProp.transform.position = new Vector3(pos.x, m_fGroundHeight, pos.z);
                break;
            case ECannonStatue.Jump:
                SEHAudioManager.Instance.PlayAudio("launch", false, true, AudioType.Sound);
                SEHCameraManage.Instance.SetIsLookAt(true);
                // Firing lifts the character 1.5 above ground. The flight effect is created once
                // and re-shown on later shots.
                mCharacter.transform.position = new Vector3(pos.x, m_fGroundHeight + 1.5f, pos.z);
                SEHCameraManage.Instance.StartCameraVague(1f);
                mCharacter.pCharacterAnim.PlayAnim(EPlayerAnimator.CannonIn, 1f);
                m_bIsCannonFollow = true;
                m_bIsCannonFollowHight = false;
                mIsBeginMove = true;

                if (m_objCannonEff == null)
                {
                    m_objCannonEff = SEHEffectManage.Instance.CreateEffect("Escene_01_012", SEHEffectType.Game);
                    m_objCannonEff.transform.parent = mCharacter.transform;
                    m_objCannonEff.transform.localPosition = Vector3.zero;
                }
                m_objCannonEff.SetActive(true);

                break;
            case ECannonStatue.End:
                SEHCameraManage.Instance.ResetCameraVague();
                SEHCameraManage.Instance.SetIsLookAt(false);
                SEHCameraManage.Instance.ResetCameraMove(3f);
                SEHCameraManage.Instance.ResetShake();
                mCharacter.pModelObj.transform.localPosition = Vector3.zero;
                m_objCannonProp.SetActive(false);
                SEHCameraManage.Instance.ShowSpeedLine1Eff(false);
                SEHCameraManage.Instance.ShowSpeedLine2Eff(false);
                SEHAudioManager.Instance.StopBackground();
                SEHAudioManager.Instance.PlayAudio("background1", true, false, AudioType.BgMusic);
                mCharacter.AllTriggerActive(true);
                if (m_objCannonEff != null)
                {
                    m_objCannonEff.SetActive(false);
                }

                // The finished flight's distance is folded into the session offset and the total,
                // and the live count is cleared.
                mCannonOffset += mCannonCount;
                mCannonTotalCount += mCannonCount;
                mCannonCount = 0;
                break;
        }
    }

    /// <summary>
    /// Every call resets the ball timer and runs the entry actions for the new state.
    /// </summary>
    private void SetSuperSprintStatue(ESuperSprintStatue _statue)
    {
        mSuperSprintStatue = _statue;
        m_fSuperSprintCurTime = 0;
        switch (mSuperSprintStatue)
        {
            // Entering Idle cancels parachute prop, jump, roll and speed-up, records the distance
            // origin and swaps in the ball collider. The ball prop's callback moves the sequence
            // to Run.
            case ESuperSprintStatue.Idle:
                ResetUseParachute();
                ResetJump();
                ResetRoll();
                ResetSpeedUp();

                SetOriginBigBollInfo();

                Vector3 pos = mCharacter.transform.position;
                mCharacter.transform.position = new Vector3(pos.x, m_fGroundHeight + 0.01f, pos.z);
                SEHAudioManager.Instance.StopBackground();
                SEHAudioManager.Instance.PlayAudio("background2", true, false, AudioType.BgMusic);
                mCurVelocity.z = 0;
                SEHCameraManage.Instance.StartCameraMove(true, new Vector3(1.8f, -1.26f, 1.5f), true, new Vector3(15.6f, -19f, 0f), 4f);
                mCharacter.pModelObj.transform.localPosition = new Vector3(0f, 0f, 0f);
                mCharacter.SuperSprintSetColData();
                mCharacter.pCharacterAnim.PlayAnim(EPlayerAnimator.BallStart, 1f);
                if (m_objSuperSprintProp == null)
                {
                    m_objSuperSprintProp = Object.Instantiate(Resources.Load("Prefabs/GameScene/Prop/BallProp")) as GameObject;
                }
                else
                {
                    m_objSuperSprintProp.SetActive(true);
                }

                SEHBallProp ball = m_objSuperSprintProp.GetComponent<SEHBallProp>();
                ball.SetCallBack(delegate()
                {
                    SetSuperSprintStatue(ESuperSprintStatue.Run);
                });
                m_objRollBall = ball.GetRollBallObj();

                // The prop is parented to the character so it moves with it, and its world
                // position is set on the ground under the character.
                m_objSuperSprintProp.transform.parent = mCharacter.transform;
                m_objSuperSprintProp.transform.position = new Vector3(pos.x, m_fGroundHeight, pos.z);

                break;
            case ESuperSprintStatue.Run:
                SEHAudioManager.Instance.PlayAudio("sprint", false, true, AudioType.Sound);
                mCharacter.pCharacterAnim.PlayAnim(EPlayerAnimator.BallIn, 1f);
                SEHCameraManage.Instance.StartCameraVague(0.8f);
                SEHCameraManage.Instance.StarCameraShake(CameraShakeType.FlySky);
                SEHCameraManage.Instance.StartCameraMove(true, new Vector3(0f, 0.6f, 0f), true, new Vector3(22f, 0f, 0f), 3);
                m_bIsSuperSprintResetPullFar = true;
                SEHCameraManage.Instance.StartCameraMove(true, new Vector3(1.85f, 1.9f, 0.9f), true, new Vector3(24f, -8f, 0f), 3f);
                SEHCameraManage.Instance.pSmoothFollow.SetPullFarValue(12.5f);
                SEHCameraManage.Instance.ShowSpeedLine2Eff(true);
                SEHCameraManage.Instance.ShowSpeedLine1Eff(true);
                break;
            case ESuperSprintStatue.End:
                SEHCameraManage.Instance.ResetCameraMove(3f);
                SEHCameraManage.Instance.ResetCameraVague();
                SEHCameraManage.Instance.ResetShake();
                SEHCameraManage.Instance.ShowSpeedLine2Eff(false);
                SEHCameraManage.Instance.ShowSpeedLine1Eff(false);
                m_objSuperSprintProp.SetActive(false);
                CreateDisappearEff();
                mCharacter.pModelObj.transform.localPosition = Vector3.zero;
                mCharacter.SuperSprintResetColData();
                SEHAudioManager.Instance.StopBackground();
                SEHAudioManager.Instance.PlayAudio("background1", true, false, AudioType.BgMusic);

                // The sprint's distance is folded into the session offset and the total, as for
                // the cannon.
                mBigBollOffset += mBigBollCount;
                mBigBollTotalCount += mBigBollCount;
                mBigBollCount = 0;
                break;
        }
    }

    private void SetRewardStatue(ERewardStatue _statue)
    {
        mRewardStatue = _statue;
        switch (mRewardStatue)
        {
            case ERewardStatue.None:

                break;
            case ERewardStatue.Jump:
                SEHAudioManager.Instance.PlayAudio("flying", false, true, AudioType.Sound);
                m_bIsFollowHight = true;
                // The launch is 60 × deltaTime, fixed at this moment; FixedUpdate then slows it by
                // 0.03 per step.
                mCurVelocity.y = GetCalculate(m_fRewardJumpValue);
                mCharacter.pCharacterAnim.PlayAnim(EPlayerAnimator.JumpStart, 1f);
                // These effects are requested anew on every reward flight and only deactivated in
                // Down.
                m_gRewardJumpEff = SEHEffectManage.Instance.CreateEffect("Escene_01_013", SEHEffectType.Game);
                m_gRewardJumpEff.transform.parent = mCharacter.transform;
                m_gRewardJumpEff.transform.localPosition = Vector3.zero;
                m_gRewardJumpEff.transform.localEulerAngles = Vector3.zero;
                break;
            case ERewardStatue.Fly:
                SEHAudioManager.Instance.PlayAudio("speed_1", false, true, AudioType.Sound);
                m_fRewardCurDis = 0;
                ActiveSpaceSpeedLine(true);
                SEHCameraManage.Instance.ShowSpeedLine3Eff(true);
                SEHCameraManage.Instance.ShowSpeedLine4Eff(true);
                SEHCameraManage.Instance.pSmoothFollow.ChangemStatue(ESmoothFollow.PullFar);
                SEHCameraManage.Instance.pSmoothFollow.SetPullFarValue(11.5f);
                SEHCameraManage.Instance.StarCameraShake(CameraShakeType.SpeedUp);
                SEHCameraManage.Instance.SetFOV(100);
                mCharacter.StartCoroutine(DelayCallSpeedUp());
                mCharacter.pCharacterAnim.PlayAnim(EPlayerAnimator.SprintStart, 1f);
                m_gRewardInEff = SEHEffectManage.Instance.CreateEffect("Escene_01_014", SEHEffectType.Game);
                m_gRewardInEff.transform.parent = mCharacter.transform;
                m_gRewardInEff.transform.localPosition = Vector3.zero;
                m_gRewardInEff.transform.localEulerAngles = Vector3.zero;
                break;
            case ERewardStatue.Down:
                // The descent starts with timed invincibility, and the flight effects are turned
                // off.
                OpenInvincibleFun();
                m_gRewardJumpEff.SetActive(false);
                m_gRewardInEff.SetActive(false);
                SEHCameraManage.Instance.ShowSpeedLine3Eff(false);
                SEHCameraManage.Instance.ShowSpeedLine4Eff(false);
                ActiveSpaceSpeedLine(false);
                break;
            case ERewardStatue.End:

                break;
        }
    }

    /// <summary>
    /// When the distance since the last step reaches the current threshold, the distance restarts
    /// at 0, with any excess dropped. The threshold index and the tier both advance, each clamped
    /// to its last entry. Example: after 300 units the tier goes from 0 to 1, and the next step
    /// needs 600 more.
    /// </summary>
    private void AddSpeedLogic()
    {
        if (m_fAddSpeedDis >= m_fAryAddSpeedDis[m_iAddSpeedDisID])
        {
            m_fAddSpeedDis = 0;
            m_iAddSpeedDisID++;
            if (m_iAddSpeedDisID >= m_fAryAddSpeedDis.Length)
            {
                m_iAddSpeedDisID = m_fAryAddSpeedDis.Length - 1;
            }
            m_iAddSpeedID++;
            if (m_iAddSpeedID >= mCharacter.pCharacterData.pLstSpeedCoefficient.Count)
            {
                m_iAddSpeedID = mCharacter.pCharacterData.pLstSpeedCoefficient.Count - 1;
            }
        }
    }

    /// <summary>
    /// Returns this step's forward displacement, not a per-second speed.
    /// </summary>
    public float GetPlayerCurSpeed()
    {
        return mCurVelocity.z;
    }

    public float GetSpeedCoefficient()
    {
        return mCharacter.pCharacterData.pLstSpeedCoefficient[m_iAddSpeedID];
    }

    public bool IsStopBehavior()
    {
        if (mBehaviorStatus == ESEHCharacterMotion.None || IsPlayerDie())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Only applies outside ball, blow-fly and parachute. It cancels blow-fly, speed-up, roll and
    /// pending animations, and plays the crash clip matching the lane move in progress, with the
    /// effect suffix on the opposite side. With no lane move in progress no crash clip plays, but
    /// the shake and sound still do.
    /// </summary>
    public void Faint()
    {
        if (mSuperSprintStatue == ESuperSprintStatue.None && !m_bIsBlowFly && !m_bIsParachute)
        {
            m_bIsFaint = true;
            ResetBlowFly();
            ResetSpeedUp();
            ResetRoll();
            m_bIsHeadBack = false;
            m_bIsCheckRollAnimFinish = false;
            m_bIsCheckJumpAnimFinish = false;
            if (m_bIsLMove)
            {
                CreateCrashEff("R");
                mCharacter.pCharacterAnim.PlayAnim(EPlayerAnimator.LCrash, 1f);
            }
            if (m_bIsRMove)
            {
                CreateCrashEff("L");
                mCharacter.pCharacterAnim.PlayAnim(EPlayerAnimator.RCrash, 1f);
            }
            SEHCameraManage.Instance.StarCameraShake(CameraShakeType.SpeedUp);
            SEHAudioManager.Instance.PlayAudio("crash_2", false, true, AudioType.Sound);
        }
    }

    /// <summary>
    /// A new effect is requested on every call; OpenShieldFun calls it only when the shield was
    /// off.
    /// </summary>
    public void CreateShieldEffect()
    {
        m_gShieldEffect = SEHEffectManage.Instance.CreateEffect("20003", SEHEffectType.Game);
        m_gShieldEffect.transform.parent = mCharacter.transform;
        m_gShieldEffect.transform.localPosition = Vector3.zero;
    }

    public void DestroyShieldEffect()
    {
        SEHEffectManage.Instance.ClearAssignEffect(m_gShieldEffect, SEHEffectType.Game);
    }
    public void DestroyDoubleCoinEffect()
    {
        SEHEffectManage.Instance.ClearAssignEffect(m_gDoubleCoinEffect, SEHEffectType.Game);
    }

    public void SetInTunnel(bool _b)
    {
    }

    /// <summary>
    /// Picks the first lane within 0.5 of the given x. Example: on the seven-lane set, 4 matches
    /// 3.8 at index 4. If nothing matches, the index is left unchanged.
    /// </summary>
    public void ResetRoadPosID(float _value = 0)
    {
        for (int i = 0; i < m_fCurRoadPos.Length; i++)
        {
            if (m_fCurRoadPos[i] >= (_value - 0.5f) && m_fCurRoadPos[i] <= (_value + 0.5f))
            {
                m_iCurRoadPosID = i;
                return;
            }
        }
    }

    /// <summary>
    /// Works in three-lane indices. From lane 0 it moves right once; the later check for lane 2
    /// then fails because the index has become 1, so only one move happens per call.
    /// </summary>
    public void CoercePlayerMoveMiddle()
    {
        if (m_iCurRoadPosID == 1)
        {
            return;
        }
        if (m_iCurRoadPosID == 0)
        {
            RMoveBehavior();
        }
        if (m_iCurRoadPosID == 2)
        {
            LMoveBehavior();
        }
    }

    /// <summary>
    /// Swaps between the two lane sets and keeps the character in the lane nearest its x. Example:
    /// three-lane index 2 (x 4) becomes seven-lane index 4 (3.8). Going back, seven-lane 11.4 is
    /// clamped to 4, giving index 2, and −3.8 matches −4 within 0.5, giving index 0. The magma flag
    /// flips on every call, independently of which set was chosen.
    /// </summary>
    public void ChangeMagmaRoad()
    {
        if (m_fCurRoadPos == m_fThreeRoadPos)
        {
            m_fCurRoadPos = m_fRandRoadPos;
            ResetRoadPosID(m_fThreeRoadPos[m_iCurRoadPosID]);
        }
        else if (m_fCurRoadPos == m_fRandRoadPos)
        {
            m_fCurRoadPos = m_fThreeRoadPos;
            ResetRoadPosID(Mathf.Clamp(m_fRandRoadPos[m_iCurRoadPosID], m_fThreeRoadPos[0], m_fThreeRoadPos[2]));
        }
        if (!m_bIsMagmaRoad)
        {
            m_bIsMagmaRoad = true;
        }
        else
        {
            m_bIsMagmaRoad = false;
        }
    }

    public float GetRoadPosX(int _id)
    {
        return m_fCurRoadPos[_id];
    }

    public void IsReturnUpdate(bool _b)
    {
        m_bIsReturnUpdate = _b;
    }

    /// <summary>
    /// Alternates between freezing updates with an idle pose and resuming with running. The toggle
    /// follows this class's own flag, so it stays in step only if updates are frozen nowhere else.
    /// </summary>
    public void SituDontMove()
    {
        if (m_IsSituDontMove)
        {
            m_IsSituDontMove = false;
            IsReturnUpdate(false);
            SetBehaviorStatus(ESEHCharacterMotion.Run);
        }
        else
        {
            m_IsSituDontMove = true;
            IsReturnUpdate(true);
            SetBehaviorStatus(ESEHCharacterMotion.None);
        }
    }

    public void IsReturnClick(bool _b)
    {
        m_bIsReturnClick = _b;
    }

    /// <summary>
    /// The head effect is created on first use under the character's head point and reused
    /// afterwards.
    /// </summary>
    public void ActiveDieEff(bool _active)
    {
        if (m_dieEff == null)
        {
            m_dieEff = SEHEffectManage.Instance.CreateEffect("Escene_01_022_head", SEHEffectType.Game);
            m_dieEff.transform.parent = mCharacter.pCharacterAloneData.HeadPoint;
            m_dieEff.transform.localPosition = Vector3.zero;
            m_dieEff.transform.localEulerAngles = Vector3.zero;
        }
        if (m_dieEff != null)
            m_dieEff.SetActive(_active);
    }

    /// <summary>
    /// A different pickup effect is used during the reward flight. A new effect is requested on
    /// every coin.
    /// </summary>
    public virtual void EatCoinEff()
    {
        GameObject eff = null;
        if (mRewardStatue != ERewardStatue.None)
        {
            eff = SEHEffectManage.Instance.CreateEffect("Escene_01_021", SEHEffectType.Game);
        }
        else
        {
            eff = SEHEffectManage.Instance.CreateEffect("EScene_01_001", SEHEffectType.Game);
        }
        eff.transform.parent = mCharacter.transform;
        eff.transform.localPosition = new Vector3(0f, 0.5f, 0.8f);
    }

    public void EatBigCoinEff()
    {
        GameObject eff = SEHEffectManage.Instance.CreateEffect("EScene_01_011", SEHEffectType.Game);
        eff.transform.parent = mCharacter.transform;
        eff.transform.localPosition = new Vector3(0f, 0.6f, 0.5f);
    }

    private void ActiveSpaceSpeedLine(bool _active)
    {
        if (m_SpaceSpeedLine == null)
        {
            m_SpaceSpeedLine = SEHEffectManage.Instance.CreateEffect("Escene_01_019", SEHEffectType.Game);
            m_SpaceSpeedLine.transform.parent = mCharacter.transform;
            m_SpaceSpeedLine.transform.localPosition = new Vector3(0f, 0f, 0f);
        }
        m_SpaceSpeedLine.SetActive(_active);
    }

    public void HitAiSimplenessEff()
    {
        GameObject eff = SEHEffectManage.Instance.CreateEffect("Escene_01_020", SEHEffectType.Game);
        eff.transform.parent = mCharacter.transform;
        eff.transform.localPosition = new Vector3(0f, 0f, 0f);
    }

    public virtual void RunSmokeEff()
    {

    }

    /// <summary>
    /// Created once on first use, then only shown or hidden.
    /// </summary>
    private void ActiveHitAiEff(bool _active)
    {
        if (m_HitAiEff == null)
        {
            m_HitAiEff = SEHEffectManage.Instance.CreateEffect("Escene_01_017", SEHEffectType.Game);
            m_HitAiEff.transform.parent = mCharacter.transform;
            m_HitAiEff.transform.localPosition = new Vector3(0f, 0f, 0f);
        }
        m_HitAiEff.SetActive(_active);
    }

    /// <summary>
    /// Only the non-AI player gets lane-move effects. Callers switch it off and then on to restart
    /// it.
    /// </summary>
    private void ActiveLMoveEff(bool _active)
    {
        if (!mCharacter.pIsAiPlayer)
        {
            if (m_LMoveEff == null)
            {
                m_LMoveEff = SEHEffectManage.Instance.CreateEffect("Escene_01_028", SEHEffectType.Game);
                m_LMoveEff.transform.parent = mCharacter.transform;
                m_LMoveEff.transform.localPosition = new Vector3(0f, 0f, 0f);
            }
            m_LMoveEff.SetActive(_active);
        }
    }

    private void ActiveRMoveEff(bool _active)
    {
        if (!mCharacter.pIsAiPlayer)
        {
            if (m_RMoveEff == null)
            {
                m_RMoveEff = SEHEffectManage.Instance.CreateEffect("Escene_01_027", SEHEffectType.Game);
                m_RMoveEff.transform.parent = mCharacter.transform;
                m_RMoveEff.transform.localPosition = new Vector3(0f, 0f, 0f);
            }
            m_RMoveEff.SetActive(_active);
        }
    }

    /// <summary>
    /// Hands the held smoke effect back to the effect manager.
    /// </summary>
    public void DestoryRunSmokeEff()
    {
        SEHEffectManage.Instance.ClearAssignEffect(m_RunSmokeEff, SEHEffectType.Game);
    }

    public void CreateObstacleBombEff()
    {
        GameObject eff = SEHEffectManage.Instance.CreateEffect("Escene_02_017", SEHEffectType.Game);
        eff.transform.parent = mCharacter.transform;
        eff.transform.localPosition = new Vector3(0f, 0.6f, 2.1f);
    }

    private void CreateCrashEff(string _Dir)
    {
        GameObject eff = SEHEffectManage.Instance.CreateEffect("Escene_01_009_" + _Dir, SEHEffectType.Game);
        eff.transform.parent = mCharacter.transform;
        eff.transform.localPosition = new Vector3(0f, 0f, 0f);
    }

    public void CreateDisappearEff()
    {
        GameObject eff = SEHEffectManage.Instance.CreateEffect("EScene_01_006", SEHEffectType.Game);
        eff.transform.parent = mCharacter.transform;
        eff.transform.localPosition = new Vector3(0f, 0.1f, 0f);
    }

    /// <summary>
    /// Clamps only the upper end. Example: id 5 with length 3 gives 2; negative ids pass through
    /// unchanged.
    /// </summary>
    private int PreventAryOutID(int _id, int _length)
    {
        int id = _id;
        if (_id >= _length)
        {
            id = _length - 1;
        }
        return id;
    }

    /// <summary>
    /// False only during a ball sequence.
    /// </summary>
    public bool IsCanCreateAI()
    {
        if (mSuperSprintStatue != ESuperSprintStatue.None)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// The run clip's playback speed follows the speed tier, clamped to the length of the
    /// character's run-speed list.
    /// </summary>
    private void PlayerRunAnim()
    {
        mCharacter.pCharacterAnim.PlayAnim(EPlayerAnimator.Run, mCharacter.pCharacterData.pLstRunAnimSpeed[PreventAryOutID(m_iAddSpeedID, mCharacter.pCharacterData.pLstRunAnimSpeed.Count)]);
    }

    //Prop
    #region
    private enum EPropPriority
    {
        None,
        Parachute,
        Rocket,
        SuperSprint,
        Cannon,
        DoubleCoin,
    }
    private EPropPriority mEPropPriority;
    /// <summary>
    /// The rocket always lasts 9 s. The other prop durations come from upgrade data in
    /// GetPropProperties.
    /// </summary>
    private float mTotalRockerTime = 9f;
    private float mSuperEffectTime;
    private float mBigBollEffectTime;
    private float mCannonEffectTime;
    private float mFlyEffectTime;
    private float mDoubleCoinEffectTime;
    /// <summary>
    /// Shared by every timed prop for the UI. Whichever prop writes last in a step is what the UI
    /// sees.
    /// </summary>
    private float mTimeLeft;
    private float mTimeLeftPercent;
    private float mSpcecialLeft;
    private RCGamePanel mGamePanel;

    /// <summary>
    /// Reads each prop duration from the player's upgrade data by fixed id. It must run before
    /// those props start; Init calls it.
    /// </summary>
    private void GetPropProperties()
    {
        RCPlayerData playerData = RCPlayerData.Instance;
        UpgradeBase upgradeBase = playerData.GetUpgradeBase(20012);
        mSuperEffectTime = upgradeBase.GetEffectTime();
        upgradeBase = playerData.GetUpgradeBase(20013);
        mBigBollEffectTime = upgradeBase.GetEffectTime();
        upgradeBase = playerData.GetUpgradeBase(20014);
        mCannonEffectTime = upgradeBase.GetEffectTime();
        upgradeBase = playerData.GetUpgradeBase(20015);
        mFlyEffectTime = upgradeBase.GetEffectTime();
        upgradeBase = playerData.GetUpgradeBase(20016);
        mDoubleCoinEffectTime = upgradeBase.GetEffectTime();
    }

    /// <summary>
    /// Counts every timed buff once per normal-running step. Shield and double score last 5 s,
    /// magnet lasts m_fMagnetTime, double coin and the parachute prop use upgrade durations, super
    /// flags itself closable after 1.5 s, and invincibility lasts 2 s while blinking.
    /// </summary>
    private void PropFunCountDown()
    {
        if (m_bIsUseParachute)
        {
            m_fUseParachuteTime += Time.deltaTime;
            mTimeLeft = mFlyEffectTime - m_fUseParachuteTime;
            mTimeLeftPercent = mTimeLeft / mFlyEffectTime;
            if (m_fUseParachuteTime >= mFlyEffectTime)
            {
                SEHAudioManager.Instance.StopBackground();
                SEHAudioManager.Instance.PlayAudio("background1", true, false, AudioType.BgMusic);
                ResetUseParachute();
            }
        }
        if (m_bIsShield)
        {
            m_fCurShieldTime += Time.deltaTime;
            if (m_fCurShieldTime >= 5f)
            {
                CloseShieldFun();
            }
        }
        if (m_bIsMagnet)
        {
            m_fCurMagnetTime += Time.deltaTime;
            if (m_fCurMagnetTime >= m_fMagnetTime)
            {
                CloseMagnetFun();
            }
        }
        if (m_bIsDoubleScore)
        {
            m_fCurDoubleScoreTime += Time.deltaTime;
            if (m_fCurDoubleScoreTime >= 5f)
            {
                CloseDoubleScoreFun();
            }
        }
        if (m_bIsDoubleCoin)
        {
            m_fCurDoubleCoinTime += Time.deltaTime;
            mTimeLeft = mDoubleCoinEffectTime - m_fCurDoubleCoinTime;
            mTimeLeftPercent = mTimeLeft / mDoubleCoinEffectTime;
            if (m_fCurDoubleCoinTime >= mDoubleCoinEffectTime)
            {
                CloseDoubleCoinFun();
            }
        }
        if (m_bIsSuper)
        {
            m_fCurSuperTime += Time.deltaTime;
            if (m_fCurSuperTime >= 1.5f)
            {
                m_bIsCloseSuper = true;
            }
        }
        // The blink follows the step counter: 7 steps at alpha 0.2, then 7 at full alpha,
        // repeating until the 2 s end.
        if (m_bIsInvincible)
        {
            m_iCurInvincible++;
            if (m_iCurInvincible < 7)
            {
                mCharacter.SetShaderAlpha(0.2f);
            }
            else
            {
                mCharacter.SetShaderAlpha(1f);
            }
            if (m_iCurInvincible >= 14)
            {
                m_iCurInvincible = 0;
            }
            m_fCurInvincibleTime += Time.deltaTime;
            if (m_fCurInvincibleTime >= 2f)
            {
                CloseInvincibleFun();
            }
        }
    }

    /// <summary>
    /// Ignoring collisions between the Player and Obstacle layers is a global physics setting, so
    /// it affects every object on those layers until CloseSuperFun re-enables them. A 2×2×2 trigger
    /// box centred 1 unit up is created once and reused.
    /// </summary>
    public void OpenSuperFun()
    {
        m_bIsSuper = true;
        m_fCurSuperTime = 0;
        Physics.IgnoreLayerCollision((int)ELayerMask.Player, (int)ELayerMask.Obstacle, true);
        mCharacter.SetShaderAlpha(0.4f);
        if (m_gSuperDetectionTrigger == null)
        {
            m_gSuperDetectionTrigger = new GameObject("SuperDetectionTrigger");
            m_gSuperDetectionTrigger.transform.parent = mCharacter.transform;
            m_gSuperDetectionTrigger.transform.localPosition = Vector3.zero;
            BoxCollider col = m_gSuperDetectionTrigger.AddComponent<BoxCollider>();
            col.size = new Vector3(2f, 2f, 2f);
            col.center = new Vector3(0f, 1f, 0f);
            col.isTrigger = true;

            SuperDetectionTrigger super = m_gSuperDetectionTrigger.AddComponent<SuperDetectionTrigger>();
            super.SetCharacterLogic(this);
        }
        else
        {
            m_gSuperDetectionTrigger.SetActive(true);
        }
    }

    /// <summary>
    /// The effect is created only when turning the shield on. A repeat call just restarts the 5 s
    /// timer.
    /// </summary>
    public void OpenShieldFun()
    {
        if (!m_bIsShield)
        {
            CreateShieldEffect();
        }
        m_bIsShield = true;
        m_fCurShieldTime = 0;
    }

    private void OpenMagnetFun()
    {
        m_bIsMagnet = true;
        m_fCurMagnetTime = 0;
    }

    public void OpenDoubleScoreFun()
    {
        m_bIsDoubleScore = true;
        m_fCurDoubleScoreTime = 0;
    }

    public void OpenDoubleCoinFun()
    {
        m_bIsDoubleCoin = true;
        m_fCurDoubleCoinTime = 0;
        mEPropPriority = EPropPriority.DoubleCoin;
    }

    public void OpenDoubleJumpFun()
    {
        m_bIsDoubleJump = true;
        m_fCurDoubleJumpTime = 0;
    }

    /// <summary>
    /// Each call restarts the full 2 s window.
    /// </summary>
    private void OpenInvincibleFun()
    {
        m_bIsInvincible = true;
        m_fCurInvincibleTime = 0;
    }

    private void CloseInvincibleFun()
    {
        m_iCurInvincible = 0;
        m_bIsInvincible = false;
        mCharacter.SetShaderAlpha(1f);
    }

    /// <summary>
    /// Runs every step. The Invincible bit is set while parachuting, invincible, in a ball sequence
    /// or in a cannon sequence, and cleared otherwise.
    /// </summary>
    public void CheckNeedInvincible()
    {
        if (m_bIsParachute || m_bIsInvincible || mSuperSprintStatue != ESuperSprintStatue.None || mCannonStatue != ECannonStatue.None)
        {
            AddSkill((int)RoleSkills.Invincible);
        }
        else
        {
            curSkill = curSkill & ~(1 << (int)RoleSkills.Invincible);
        }
    }

    public bool IsBehaviorStatusFight()
    {
        if (mBehaviorStatus == ESEHCharacterMotion.Fight)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Makes the fight end on the next FixedUpdate step by marking its time as already elapsed.
    /// </summary>
    public void BehaviorStatusFightFinish()
    {
        m_fStrikeAITime = m_fStrikeAINeedTime;
    }

    public void CloseShieldFun()
    {
        m_bIsShield = false;
        DestroyShieldEffect();
        SEHAudioManager.Instance.StopAudio("Continued");
    }

    /// <summary>
    /// Clears the magnet bit and restores the 1 s default duration.
    /// </summary>
    private void CloseMagnetFun()
    {
        curSkill = curSkill & ~(1 << (int)RoleSkills.Magent);
        m_bIsMagnet = false;
        m_fMagnetTime = 1f;
    }

    public void CloseDoubleCoinFun()
    {
        curSkill = curSkill & ~(1 << (int)RoleSkills.Coin_X2);
        m_bIsDoubleCoin = false;
    }

    public void CloseSuperFun()
    {
        m_bIsSuper = false;
        Physics.IgnoreLayerCollision((int)ELayerMask.Player, (int)ELayerMask.Obstacle, false);
        mCharacter.SetShaderAlpha(1f);
        m_bIsCloseSuper = false;
        if (m_gSuperDetectionTrigger != null)
        {
            m_gSuperDetectionTrigger.SetActive(false);
        }
    }

    public void CloseDoubleJumpFun()
    {
        m_bIsDoubleJump = false;
    }

    public void CloseDoubleScoreFun()
    {
        curSkill = curSkill & ~(1 << (int)RoleSkills.Score_X2);
        m_bIsDoubleScore = false;
    }

    /// <summary>
    /// The hammer is created once under the character's hammer point. It is only created when that
    /// data exists.
    /// </summary>
    private void ActiveHammerProp(bool _active)
    {
        if (m_HammerProp == null && mCharacter.pCharacterAloneData != null)
        {
            m_HammerProp = Object.Instantiate(Resources.Load("Prefabs/GameScene/Prop/HammerProp")) as GameObject;
            m_HammerProp.transform.parent = mCharacter.pCharacterAloneData.HammerPropPoint;
            m_HammerProp.transform.localPosition = Vector3.zero;
            m_HammerProp.transform.localEulerAngles = Vector3.zero;
            m_HammerProp.transform.localScale = Vector3.one;
        }
        m_HammerProp.SetActive(_active);
    }

    public float pTimeLeft
    {
        get { return mTimeLeft; }
    }
    public float pTimerLeftPercent
    {
        get { return mTimeLeftPercent; }
    }
    public float pSpecialLeft
    {
        get { return mSpcecialLeft; }
    }

    /// <summary>
    /// True while a parachute prop, rocket climb, ball run, cannon flight or double coin is in
    /// effect.
    /// </summary>
    public bool IsUsePropFun()
    {
        bool judge = false;
        if (m_bIsUseParachute || mRocketStatue == ERocketStatue.Jump || mSuperSprintStatue == ESuperSprintStatue.Run
            || mCannonStatue == ECannonStatue.Jump || m_bIsDoubleCoin)
        {
            judge = true;
        }
        return judge;
    }

    /// <summary>
    /// Checks rocket, parachute, double coin, ball and cannon in that order. It returns at once for
    /// the one matching the most recently started prop; otherwise the last active one checked wins.
    /// Example: a rocket and a cannon both active with no matching priority returns the cannon's
    /// name. Returns an empty string when none is active.
    /// </summary>
    public string GetCurPropName()
    {
        string name = string.Empty;
        if (mRocketStatue == ERocketStatue.Jump)
        {
            name = "T_12";
            if (mEPropPriority == EPropPriority.Rocket)
            {
                return name;
            }
        }
        if (m_bIsUseParachute)
        {
            name = "T_5";
            if (mEPropPriority == EPropPriority.Parachute)
            {
                return name;
            }
        }
        if (m_bIsDoubleCoin)
        {
            name = "T_11";
            if (mEPropPriority == EPropPriority.DoubleCoin)
            {
                return name;
            }
        }
        if (mSuperSprintStatue == ESuperSprintStatue.Run)
        {
            name = "T_7";
            if (mEPropPriority == EPropPriority.SuperSprint)
            {
                return name;
            }
        }
        if (mCannonStatue == ECannonStatue.Jump)
        {
            name = "T_8";
            if (mEPropPriority == EPropPriority.Cannon)
            {
                return name;
            }
        }
        return name;
    }

    /// <summary>
    /// Fetches the game panel on first use and keeps it for the later UI effect calls.
    /// </summary>
    private void DisPlayBigBollReduce()
    {
        if (mGamePanel == null)
        {
            mGamePanel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCGamePanel>();
        }
        if (mGamePanel != null)
        {
            mGamePanel.BigBollReduce();
        }
    }

    private void DieWaterEffect()
    {
        if (mGamePanel == null)
        {
            mGamePanel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCGamePanel>();
        }
        if (mGamePanel != null)
        {
            mGamePanel.PlayEffectUI("EUI_00_05", string.Empty);
        }
    }

    private void DieMagnaEffect()
    {
        if (mGamePanel == null)
        {
            mGamePanel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCGamePanel>();
        }
        if (mGamePanel != null)
        {
            mGamePanel.PlayEffectUI("EUI_00_07", string.Empty);
        }
    }

    /// <summary>
    /// Once the 3 s delay set by Die has passed, the reborn panel is shown one time and the timer
    /// is disarmed.
    /// </summary>
    private void DealyReborn()
    {
        if (mDealyReborn)
        {
            mDealyRebornTimer += Time.deltaTime;
            if (mDealyRebornTimer >= mDealyRebornTime)
            {
                mDealyReborn = false;
                mDealyRebornTimer = 0;
                DealyDisplayReborn();
            }
        }
    }

    private void DealyDisplayReborn()
    {
        RCRebornPanel pane = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCRebornPanel>();
        if (pane != null)
        {
            pane.Show();
        }
    }

    /// <summary>
    /// Bitmask of active skills; each bit position is a RoleSkills value.
    /// </summary>
    private int curSkill = 0;

    /// <summary>
    /// Magnet, invincible, double coin and double score set their bit, and all but invincible also
    /// start their timer. Acceleration, shield and double jump only start their effect and set no
    /// bit.
    /// </summary>
    public void AddSkill(int skill, float time = 0)
    {
        if (IsSkill(skill, RoleSkills.Magent))
        {
            curSkill = curSkill | (1 << skill);
            OpenMagnetFun();
        }
        else if (IsSkill(skill, RoleSkills.Invincible))
        {
            curSkill = curSkill | (1 << skill);
        }
        else if (IsSkill(skill, RoleSkills.Coin_X2))
        {
            curSkill = curSkill | (1 << skill);
            OpenDoubleCoinFun();
        }
        else if (IsSkill(skill, RoleSkills.Score_X2))
        {
            curSkill = curSkill | (1 << skill);
            OpenDoubleScoreFun();
        }
        else if (IsSkill(skill, RoleSkills.Acc))
        {
            CallSpeedUp();
        }
        else if (IsSkill(skill, RoleSkills.Shield))
        {
            OpenShieldFun();
        }
        else if (IsSkill(skill, RoleSkills.DoubleJump))
        {
            OpenDoubleJumpFun();
        }
    }

    public bool IsSkill(int skill, RoleSkills rSkill)
    {
        if (skill == (int)rSkill)
        {
            return true;
        }
        return false;
    }

    public int GetSkill()
    {
        return curSkill;
    }

    /// <summary>
    /// Clears every skill bit and ends speed-up, prop sequences and parachute. Timed buffs such as
    /// shield or magnet keep running on their own timers.
    /// </summary>
    public void ClearSkill()
    {
        curSkill = 0;
        ResetSpeedUp();
        CancelPropStatus();
        ResetParachute();
        ResetUseParachute();
    }

    /// <summary>
    /// Changes the character's shared move speed. Zeroing the target makes MoveLogic recompute it
    /// from the new speed on the next step.
    /// </summary>
    public void ChangeSpeed(int speed)
    {
        m_fChangeSpeed = 0;
        mCharacter.pCharacterData.fMoveSpeed += speed;
    }

    /// <summary>
    /// Sets an absolute move speed, with the same forced recompute as ChangeSpeed.
    /// </summary>
    public void FixSpeed(int speed)
    {
        m_fChangeSpeed = 0;
        mCharacter.pCharacterData.fMoveSpeed = speed;
    }

    public void Pause()
    {
        curSkill = curSkill | (1 << (int)RoleSkills.PauseGame);
    }

    public void Resume()
    {
        curSkill = curSkill & ~(1 << (int)RoleSkills.PauseGame);
    }
    #endregion

    /// <summary>
    /// Progress along z plus the character's distance offset, truncated to an int. All three
    /// distance counters measure from it.
    /// </summary>
    public int GetRoleDis()
    {
        return (int)(mCharacter.transform.position.z + mCharacter.pChangeDistanceOffset);
    }

    /// <summary>
    /// Paragliding distance. Origin is taken at launch, Count is the current flight's distance,
    /// Offset sums finished flights since the last reset, and Total sums all flights. Example:
    /// origin 100, landing at 160, gives Offset 60 and Total 60.
    /// </summary>
    private int mParaglidingOrigin = 0;
    private int mParaglidingCount = 0;
    private int mParaglidingOffset = 0;
    private int mParaglidingTotalCount = 0;
    public int pParaglidingCount
    {
        get { return mParaglidingCount + mParaglidingOffset; }
    }
    public int pParaglidingTotalCount
    {
        get { return mParaglidingTotalCount; }
    }
    public bool IsParagliding()
    {
        return m_bIsParachute;
    }
    private void SetOriginParaglidingInfo()
    {
        mParaglidingOrigin = GetRoleDis();
    }
    /// <summary>
    /// Mid-flight, the current distance moves into the total and the origin is rebased to now, so
    /// the running flight is measured from here. Either way the session count restarts at 0.
    /// </summary>
    public void ResetParaglidingInfo()
    {
        if (m_bIsParachute)
        {
            mParaglidingTotalCount += mParaglidingCount;
            SetOriginParaglidingInfo();
        }
        else
        {
            mParaglidingOrigin = 0;
        }
        mParaglidingOffset = 0;
        mParaglidingCount = 0;
    }

    /// <summary>
    /// Ball-sprint distance counters, kept the same way as the paragliding ones. Count is refreshed
    /// each step from the origin set when the ball starts.
    /// </summary>
    private int mBigBollOrigin = 0;
    private int mBigBollCount = 0;
    private int mBigBollOffset = 0;
    private int mBigBollTotalCount = 0;
    public int pBigBollCount
    {
        get { return mBigBollCount + mBigBollOffset; }
    }
    public int pBigBollTotalCount
    {
        get { return mBigBollTotalCount; }
    }
    public bool isUseBigBoll()
    {
        bool use = false;
        if (mSuperSprintStatue == ESuperSprintStatue.Run)
        {
            use = true;
        }
        return use;
    }
    private void SetOriginBigBollInfo()
    {
        mBigBollOrigin = GetRoleDis();
    }
    /// <summary>
    /// During a ball run, the current distance moves into the total and the origin is rebased to
    /// now. The session count always restarts at 0.
    /// </summary>
    public void ResetBigBollInfo()
    {
        if (isUseBigBoll())
        {
            mBigBollTotalCount += mBigBollCount;
            SetOriginBigBollInfo();
        }
        else
        {
            mBigBollOrigin = 0;
        }
        mBigBollCount = 0;
        mBigBollOffset = 0;
    }

    /// <summary>
    /// Cannon-flight distance counters, kept the same way as the paragliding ones. Count is
    /// refreshed each step from the origin set at cannon Idle.
    /// </summary>
    private int mCannonOrigin = 0;
    private int mCannonCount = 0;
    private int mCannonOffset = 0;
    private int mCannonTotalCount = 0;
    public int pCannonCount
    {
        get { return mCannonCount + mCannonOffset; }
    }
    public int pCannonTotalCount
    {
        get { return mCannonTotalCount; }
    }
    public bool IsUseCannon()
    {
        bool use = false;
        if (mCannonStatue == ECannonStatue.Jump)
        {
            use = true;
        }
        return use;
    }
    private void SetOriginCannonInfo()
    {
        mCannonOrigin = GetRoleDis();
    }
    /// <summary>
    /// During a cannon flight, the current distance moves into the total and the origin is rebased
    /// to now. The session count always restarts at 0.
    /// </summary>
    public void ResetCannonInfo()
    {
        if (IsUseCannon())
        {
            mCannonTotalCount += mCannonCount;
            SetOriginCannonInfo();
        }
        else
        {
            mCannonOrigin = 0;
        }
        mCannonOffset = 0;
        mCannonCount = 0;
    }
}
