/*
 * Drives a non-player runner on top of SEHCharacterLogic, in one of two modes. In Begin mode an
 * outside caller steps it through intro states with SetAIBeginState, and MoveLogic turns each
 * state into a forward speed. In Gaming mode it idles facing backward until the player comes
 * within a distance chosen by the player's pAddSpeedDisID. It then plays a scare and runs either a
 * catch sequence or a coin sprint. The catch sequence pulls 100 units ahead, drifts back to 1.7
 * units ahead and pins there, and flees when the player uses a prop or dies. FixedUpdate advances
 * these state machines and asks SEHCharacterManager to destroy the AI once it is out of range.
 */
using UnityEngine;
using UnityEngine.UI;
using System;


public class SEHAIPlayer : SEHCharacterLogic
{
    public enum AIType
    {
        Begin,
        Gaming,
    }

    public enum AIGamingState
    {
        Wait,
        Catch,
        CreateCoin,
        WaitScareAnim,
    }

    public enum AIBeginState
    {
        Wait,
        Start,
        Run,
        Scare,
        RunAI,
        AccRun,
        AccRun2,
        Vanish,
    }

    public enum CatchStatus
    {
        Acc,
        SlowDown,
        RunAway,
    }

    private AIBeginState m_AIBeginState = AIBeginState.Wait;
    AIType m_AIType = AIType.Gaming;
    /// <summary>
    /// Target state entered after the scare; SetAIGamingState maps Wait to Catch, so it cannot hold
    /// Wait.
    /// </summary>
    AIGamingState m_AIGamingState = AIGamingState.Catch;
    /// <summary>
    /// State actually running. Start puts a Gaming AI in Wait, and it only reaches m_AIGamingState
    /// after the scare animation or a player prop.
    /// </summary>
    private AIGamingState m_curAIGamingState = AIGamingState.Wait;
    /// <summary>
    /// Phase inside Catch. SetCurAIGamingState(Catch) resets it to Acc, and SetRunAwayAI moves it
    /// to RunAway.
    /// </summary>
    CatchStatus m_CatchStatus = CatchStatus.Acc;
    private bool m_bIsInitOffect = false;
    private Vector3 lastOffset = Vector3.zero;
    /// <summary>
    /// Divisors for the move speeds in AccelerateLogic and SlowDownLogic, where speed per second is
    /// distance over time. For example, Acc uses (100 + 5) / 15 = 7 units/s.
    /// </summary>
    private float m_fSlowDownTime = 20f;
    private float m_fAccelerateTime = 15f;
    private float m_fAccelerateTime2 = 25f;
    private float m_fAccelerateTime2_1 = 5f;
    private float m_fAccelerateTime3 = 15f;
    /// <summary>
    /// The z gap to the player, captured in Start; SlowDownLogic backs off at this gap divided by
    /// m_fSlowDownTime per second.
    /// </summary>
    private float m_fAndPlayerDis = 0f;
    /// <summary>
    /// Z lead over the player at which SlowDownLogic latches follow mode and where FixedUpdate then
    /// pins the AI.
    /// </summary>
    private float m_fFollowOffsetValue = 1.7f;
    private bool m_bIsRotationModel = false;
    private bool m_IsFollowPlayer = false;
    private GameObject m_ShadowObj = null;
    private GameObject m_SweatEff = null;
    private int m_iTriggerCount = 0;
    /// <summary>
    /// Wake-up distances indexed by the player's pAddSpeedDisID, clamped to the last entry. ID 2
    /// gives 60 units and ID 9 clamps to index 6, giving 92.
    /// </summary>
    float[] m_fTriggerDis = new float[7] { 40, 52, 60, 68, 76, 84, 92 };
    private GameObject m_scareEff = null;

    public AIType pAIType { get { return m_AIType; } }
    public bool m_IsOpenAI { get; set; }
    public bool m_IsWithPlayerSpeed { get; set; }

    public override void Init()
    {
        base.Init();
        m_fHeadBackTime = 2f;
        // Places the AI for x = 0. SEHAiManage calls this again with the spawn x after
        // positioning.
        ResetRoadPosID(0f);
        m_bIsInitOffect = true;
    }

    public override void Start()
    {
        base.Start();
        // Initial z lead over the player, read without a null check, so the player must exist when
        // Start runs.
        m_fAndPlayerDis = this.mCharacter.transform.position.z - SEHCharacterManager.Instance.pPlayer.transform.position.z;
        switch (m_AIType)
        {
            case AIType.Begin:
                m_bIsCanHeadBack = false;
                break;
            case AIType.Gaming:
                // A Gaming AI starts idle facing backward; head-back is enabled only in this mode.
                SetCurAIGamingState(AIGamingState.Wait);
                m_bIsCanHeadBack = true;
                break;
        }
        // The shadow stays hidden until FixedUpdate decides where and whether to show it.
        Transform shadowParent = this.mCharacter.transform.Find("Shadow");
        if (shadowParent != null)
        {
            m_ShadowObj = shadowParent.gameObject;
            m_ShadowObj.SetActive(false);
        }
    }

    public override void FixedUpdate()
    {
        base.FixedUpdate();
        // While beaten, the smoke is hidden and everything below is skipped, including the
        // out-of-range destroy and shadow placement.
        if (mBehaviorStatus == ESEHCharacterMotion.BeingBeaten)
        {
            if (m_RunSmokeEff != null)
            {
                m_RunSmokeEff.SetActive(false);
            }
            return;
        }
        SEHCharacter player = SEHCharacterManager.Instance.pPlayer;
        if (player == null)
        {
            return;
        }
        Vector3 selfPos = this.mCharacter.transform.position;
        switch (m_AIType)
        {
            case AIType.Begin:
                break;
            case AIType.Gaming:
                if (m_IsOpenAI)
                {
                    switch (m_curAIGamingState)
                    {
                        case AIGamingState.Wait:
                            m_iTriggerCount = player.pCharacterLogic.pAddSpeedDisID;
                            if (m_iTriggerCount >= m_fTriggerDis.Length) { m_iTriggerCount = m_fTriggerDis.Length - 1; }
                            // Distance is taken on z only and in either direction, so a player
                            // behind or ahead triggers alike.
                            if (Mathf.Abs(selfPos.z - player.transform.position.z) < m_fTriggerDis[m_iTriggerCount])
                            {
                                SetCurAIGamingState(AIGamingState.WaitScareAnim);
                                if (UnityEngine.Random.Range(0, 2) == 0)
                                {
                                    SEHAudioManager.Instance.PlayAudio("scare1", false, true, AudioType.Sound);
                                }
                                else
                                {
                                    SEHAudioManager.Instance.PlayAudio("scare2", false, true, AudioType.Sound);
                                }
                            }
                            break;
                        case AIGamingState.WaitScareAnim:
                            // ResetScareTo is polled every tick; when it returns true, control
                            // passes to the configured state, and for Catch that restarts the
                            // phase at Acc.
                            if (mCharacter.pCharacterAnim.ResetScareTo())
                            {
                                SetCurAIGamingState(m_AIGamingState);
                                CurRunSmokeEff();
                            }
                            break;
                        case AIGamingState.Catch:
                            // Catch phases advance only for an AI tracking the player's speed;
                            // otherwise MoveLogic just trails it at half speed.
                            if (m_IsWithPlayerSpeed)
                            {
                                switch (m_CatchStatus)
                                {
                                    case CatchStatus.Acc:
                                        // Acc pushes ahead until the lead reaches 100 units, then
                                        // switches to SlowDown and shows the sweat effect.
                                        if (AccelerateLogic(100f, m_fAccelerateTime))
                                        {
                                            m_CatchStatus = CatchStatus.SlowDown;
                                            ActiveAISweatEff(true);
                                        }
                                        break;
                                    case CatchStatus.SlowDown:
                                        SlowDownLogic();
                                        break;
                                    case CatchStatus.RunAway:
                                        if (m_RunSmokeEff != null)
                                        {
                                            m_RunSmokeEff.SetActive(true);
                                        }
                                        // RunAway sprints at 205 / 15 ≈ 13.7 units/s with smoke
                                        // shown, and is destroyed once 200 units ahead.
                                        if (AccelerateLogic(200, m_fAccelerateTime3))
                                        {
                                            SEHCharacterManager.Instance.DestoryAIPlayer(this.mCharacter.gameObject);
                                        }
                                        break;
                                }
                            }
                            break;
                        case AIGamingState.CreateCoin:
                            // Within 100 units (full 3D distance), the coin runner moves at 205 /
                            // 25 = 8.2 units/s and the result is ignored. Farther out it moves at
                            // 205 / 5 = 41 units/s and is destroyed once 200 ahead in z.
                            if (Vector3.Distance(SEHCharacterManager.Instance.pPlayer.transform.position, mCharacter.transform.position) < 100)
                            {
                                AccelerateLogic(200, m_fAccelerateTime2);
                            }
                            else
                            {
                                if (AccelerateLogic(200, m_fAccelerateTime2_1))
                                {
                                    SEHCharacterManager.Instance.DestoryAIPlayer(this.mCharacter.gameObject);
                                }
                            }
                            break;
                    }
                    // After leaving Wait, the model eases out of its 180° turn toward identity at
                    // 6 × deltaTime per tick. It snaps to zero once its Euler angles are within
                    // 0.05.
                    if (m_bIsRotationModel && m_curAIGamingState != AIGamingState.Wait)
                    {
                        mCharacter.pModelObj.transform.rotation = Quaternion.Lerp(mCharacter.pModelObj.transform.rotation, Quaternion.identity, Time.deltaTime * 6);
                        if (Vector3.Distance(mCharacter.pModelObj.transform.eulerAngles, Vector3.zero) <= 0.05f)
                        {
                            mCharacter.pModelObj.transform.eulerAngles = Vector3.zero;
                            m_bIsRotationModel = false;
                        }
                    }
                    // Once SlowDownLogic has latched follow mode, z is rewritten every tick to the
                    // player's z plus m_fFollowOffsetValue.
                    if (m_IsFollowPlayer)
                    {
                        Vector3 pos = this.mCharacter.transform.position;
                        this.mCharacter.transform.position = new Vector3(pos.x, pos.y, SEHCharacterManager.Instance.pPlayer.transform.position.z + m_fFollowOffsetValue);
                    }
                    // An idle AI is woken before SetRunAwayAI runs, because entering Catch resets
                    // m_CatchStatus to Acc. The reverse order would leave it accelerating instead
                    // of fleeing.
                    if (player.pCharacterLogic.PropStatusBeing())
                    {
                        if (m_AIType == AIType.Gaming && m_curAIGamingState == AIGamingState.Wait)
                        {
                            SetCurAIGamingState(m_AIGamingState);
                            CurRunSmokeEff();
                        }
                        SetRunAwayAI();
                    }
                    // Player death also triggers flight; SetRunAwayAI acts only when the
                    // configured state is Catch.
                    if (player.pCharacterLogic.IsPlayerDie())
                    {
                        SetRunAwayAI();
                    }
                }
                // A Gaming AI more than 10 units behind the player in z is destroyed, even with
                // m_IsOpenAI off.
                if (player.transform.position.z - this.mCharacter.transform.position.z > 10)
                {
                    SEHCharacterManager.Instance.DestoryAIPlayer(this.mCharacter.gameObject);
                }
                break;
        }

        if (m_ShadowObj != null)
        {
            // In Begin's Start state, the shadow tracks the 105/Bip001 bone in world space at
            // height 0.02. Elsewhere it sits under the root, and a Gaming AI shows it only while
            // grounded.
            if (m_AIType == AIType.Begin)
            {
                if (m_AIBeginState == AIBeginState.Start)
                {
                    Vector3 parentpos = this.mCharacter.transform.Find("105/Bip001").position;
                    m_ShadowObj.transform.position = new Vector3(parentpos.x, 0.02f, parentpos.z);
                    m_ShadowObj.SetActive(true);
                }
                else
                {
                    m_ShadowObj.transform.localPosition = new Vector3(0, 0.02f, 0);
                }
            }
            else
            {
                m_ShadowObj.transform.localPosition = new Vector3(0, 0.02f, 0);
                if (m_bIsGround)
                {
                    m_ShadowObj.SetActive(true);
                }
                else
                {
                    m_ShadowObj.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Writes only mCurVelocity.z. States with no case keep the previous value, such as Begin's
    /// Wait, Start and Vanish.
    /// </summary>
    public override void MoveLogic()
    {
        SEHCharacter player = SEHCharacterManager.Instance.pPlayer;
        if (player == null)
        {
            return;
        }
        float playerSpeed = player.pCharacterLogic.GetPlayerCurSpeed();
        switch (m_AIType)
        {
            case AIType.Begin:
                switch (m_AIBeginState)
                {
                    case AIBeginState.Wait:
                        break;
                    case AIBeginState.Run:
                        mCurVelocity.z = GetCalculate(6);
                        break;
                    case AIBeginState.Scare:
                        mCurVelocity.z = 0;
                        break;
                    case AIBeginState.RunAI:
                        mCurVelocity.z = GetCalculate(15);
                        break;
                    case AIBeginState.AccRun:
                        // AccRun runs at 1.2× the player's speed, falling back to 0.4 when the
                        // player is stopped. A speed of 0 gives 0.48 and 10 gives 12.
                        mCurVelocity.z = (playerSpeed == 0 ? 0.4f : playerSpeed) * 1.2f;
                        break;
                    case AIBeginState.AccRun2:
                        // AccRun2 uses the same fallback at 4×, so 0 gives 1.6.
                        mCurVelocity.z = (playerSpeed == 0 ? 0.4f : playerSpeed) * 4;
                        break;
                    case AIBeginState.Vanish:
                        break;
                }
                break;
            case AIType.Gaming:
                if (player.pCharacterLogic.IsPlayerDie())
                {
                    mCurVelocity.z = 0;
                }
                else if (m_IsWithPlayerSpeed)
                {
                    // While the player is in a stop behavior, the last velocity is kept rather
                    // than copied.
                    if (!player.pCharacterLogic.IsStopBehavior())
                    {
                        mCurVelocity.z = playerSpeed;
                    }
                }
                else
                {
                    // An AI that does not track the player runs at half speed (10 gives 5), so it
                    // falls behind.
                    float aispeed = playerSpeed * 0.5f;
                    mCurVelocity.z = aispeed;
                }
                break;
        }
    }

    /// <summary>
    /// Moves the AI forward in z directly, in addition to mCurVelocity. The rate is (_dis + 5) /
    /// _accelerateTime units per second, since Lerp from 0 at t = 1 / _accelerateTime clamps t at
    /// 1. Returns true once the z lead reaches _dis. It does nothing and returns false if the
    /// player is missing or dead, or while the AI's behavior is None or WaveHand.
    /// </summary>
    private bool AccelerateLogic(float _dis, float _accelerateTime)
    {
        SEHCharacter player = SEHCharacterManager.Instance.pPlayer;
        if (player == null)
        {
            return false;
        }
        if (player.pCharacterLogic.IsPlayerDie())
        {
            return false;
        }
        if (this.mBehaviorStatus != ESEHCharacterMotion.None && this.mBehaviorStatus != ESEHCharacterMotion.WaveHand)
        {
            float speedtest = Mathf.Lerp(0, _dis + 5, 1 / _accelerateTime) * Time.deltaTime;
            Vector3 parpos = this.mCharacter.transform.position;
            parpos.z += speedtest;
            this.mCharacter.transform.position = parpos;
            if (this.mCharacter.transform.position.z - player.transform.position.z >= _dis)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Pulls the AI back in z at m_fAndPlayerDis / m_fSlowDownTime units per second; a start gap of
    /// 150 gives 7.5 units/s. Once the lead is at most m_fFollowOffsetValue, it snaps to exactly
    /// that lead and latches m_IsFollowPlayer. The guards are the same as in AccelerateLogic.
    /// </summary>
    private void SlowDownLogic()
    {
        SEHCharacter player = SEHCharacterManager.Instance.pPlayer;
        if (player == null)
        {
            return;
        }
        if (player.pCharacterLogic.IsPlayerDie())
        {
            return;
        }
        if (this.mBehaviorStatus != ESEHCharacterMotion.None && this.mBehaviorStatus != ESEHCharacterMotion.WaveHand)
        {
            float speedtest = Mathf.Lerp(0, m_fAndPlayerDis, 1 / m_fSlowDownTime) * Time.deltaTime;
            Vector3 parpos = this.mCharacter.transform.position;
            parpos.z -= speedtest;
            this.mCharacter.transform.position = parpos;
            if (this.mCharacter.transform.position.z - player.transform.position.z <= m_fFollowOffsetValue)
            {
                this.mCharacter.transform.position = new Vector3(parpos.x, parpos.y, player.transform.position.z + m_fFollowOffsetValue);
                m_IsFollowPlayer = true;
            }
        }
    }

    /// <summary>
    /// Creates this AI's run smoke as m_RunSmokeEff, parented at the character's origin.
    /// </summary>
    public override void RunSmokeEff()
    {
        m_RunSmokeEff = SEHEffectManage.Instance.CreateEffect("Escene_01_016", SEHEffectType.Game);
        m_RunSmokeEff.transform.parent = this.mCharacter.transform;
        m_RunSmokeEff.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Variant smoke used when the AI leaves Wait or WaitScareAnim; each call creates a new effect
    /// instance.
    /// </summary>
    private void CurRunSmokeEff()
    {
        m_RunSmokeEff = SEHEffectManage.Instance.CreateEffect("Escene_01_016_01", SEHEffectType.Game);
        m_RunSmokeEff.transform.parent = this.mCharacter.transform;
        m_RunSmokeEff.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Creates the sweat effect on first use and afterwards only toggles it.
    /// </summary>
    private void ActiveAISweatEff(bool _active)
    {
        if (m_SweatEff == null)
        {
            m_SweatEff = SEHEffectManage.Instance.CreateEffect("Escene_01_018", SEHEffectType.Game);
            m_SweatEff.transform.parent = this.mCharacter.transform;
            m_SweatEff.transform.localPosition = Vector3.zero;
        }
        m_SweatEff.SetActive(_active);
    }

    private void ActiveScareEff(bool _active)
    {
        if (m_scareEff == null)
        {
            // Created once on first use and placed 1.6 units above the character's origin.
            m_scareEff = SEHEffectManage.Instance.CreateEffect("Escene_02_024", SEHEffectType.Game);
            m_scareEff.transform.parent = this.mCharacter.transform;
            m_scareEff.transform.localPosition = new Vector3(0, 1.6f, 0);
        }
        m_scareEff.SetActive(_active);
    }

    /// <summary>
    /// Only a Catch-configured AI flees: it stops following, loses head-back, hides sweat and
    /// enters RunAway. FixedUpdate then sprints it 200 units ahead before destruction.
    /// </summary>
    public void SetRunAwayAI()
    {
        if (m_AIGamingState == AIGamingState.Catch)
        {
            m_bIsCanHeadBack = false;
            m_IsFollowPlayer = false;
            ActiveAISweatEff(false);
            m_CatchStatus = CatchStatus.RunAway;
        }
    }

    /// <summary>
    /// True only during the Catch slow-down phase; SEHAiManage polls this to begin forcing both
    /// characters to the middle.
    /// </summary>
    public bool IsGameingCatchSlowDownAi()
    {
        if (m_AIType == AIType.Gaming && m_curAIGamingState == AIGamingState.Catch && m_CatchStatus == CatchStatus.SlowDown)
        {
            return true;
        }
        return false;
    }

    public void SetAIType(AIType _aiType)
    {
        m_AIType = _aiType;
    }

    /// <summary>
    /// Applies each intro state's side effects. RunAI and Vanish only store the state, AccRun2 has
    /// no case, and Scare keeps the current behavior status.
    /// </summary>
    public void SetAIBeginState(AIBeginState _aiState)
    {
        m_AIBeginState = _aiState;
        switch (m_AIBeginState)
        {
            case AIBeginState.Wait:
                SetBehaviorStatus(ESEHCharacterMotion.None);
                break;
            case AIBeginState.Start:
                SetBehaviorStatus(ESEHCharacterMotion.None);
                this.mCharacter.pModelObj.transform.eulerAngles = new Vector3(0, 90, 0);
                mCharacter.pCharacterAnim.PlayAnim(EPlayerAnimator.Start, 1f);
                break;
            case AIBeginState.Run:
            case AIBeginState.AccRun:
                SetBehaviorStatus(ESEHCharacterMotion.Run);
                this.mCharacter.pModelObj.transform.eulerAngles = new Vector3(0, 0, 0);
                break;
            case AIBeginState.Scare:
                mCharacter.pCharacterAnim.PlayAnim(EPlayerAnimator.Scare, 1f);
                break;
            case AIBeginState.RunAI:
                break;
            case AIBeginState.Vanish:
                break;
        }
    }

    /// <summary>
    /// Sets the state entered after the scare. Wait is remapped to Catch so that WaitScareAnim
    /// never hands control back to Wait.
    /// </summary>
    public void SetAIGamingState(AIGamingState _aiType)
    {
        m_AIGamingState = _aiType;
        if (m_AIGamingState == AIGamingState.Wait)
        {
            m_AIGamingState = AIGamingState.Catch;
        }
    }

    /// <summary>
    /// Entry actions for the running state: Wait turns the model backward and flags the ease-back
    /// in FixedUpdate, while Catch restarts at Acc.
    /// </summary>
    private void SetCurAIGamingState(AIGamingState _type)
    {
        m_curAIGamingState = _type;
        switch (m_curAIGamingState)
        {
            case AIGamingState.Wait:
                mCharacter.pModelObj.transform.eulerAngles = new Vector3(0, 180.0f, 0);
                SetBehaviorStatus(ESEHCharacterMotion.None);
                m_bIsRotationModel = true;
                break;
            case AIGamingState.Catch:
                SetBehaviorStatus(ESEHCharacterMotion.Run);
                m_CatchStatus = CatchStatus.Acc;
                break;
            case AIGamingState.CreateCoin:
                SetBehaviorStatus(ESEHCharacterMotion.Run);
                break;
            case AIGamingState.WaitScareAnim:
                mCharacter.pCharacterAnim.PlayAnim(EPlayerAnimator.Scare, 1f);
                ActiveScareEff(true);
                break;
        }
    }
}
