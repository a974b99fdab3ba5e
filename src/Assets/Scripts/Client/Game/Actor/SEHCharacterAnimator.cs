/*
 * Wraps a Unity Animator for the player character. PlayAnim turns an EPlayerAnimator value into a
 * state name and a trigger, fires the trigger and remembers it so the next call can clear it.
 * Jump, roll, die and head-back requests pick a random variant, and a jump also records which of
 * three jump sounds matches. The Reset...To methods poll layer 0 and report whether a given state
 * has nearly finished, so callers can decide when to leave it. SetData must supply the Animator
 * before any other call.
 */
using UnityEngine;

public class SEHCharacterAnimator
{
    private Animator mAnimator;

    /// <summary>
    /// Trigger set by the previous PlayAnim. It is cleared at the start of the next call, so an
    /// unused trigger cannot fire a stale transition later.
    /// </summary>
    private string m_strLastTrigger;

    /// <summary>
    /// Holds 1, 2 or 3. It is set only when a jump variant is chosen and stays unchanged for other
    /// animations.
    /// </summary>
    private int m_iRandJumpAudioID;

    /// <summary>
    /// Threshold on normalizedTime used by every Reset...To check; for a 2-second clip, 0.995 of
    /// one play is about 1.99 seconds in.
    /// </summary>
    private float m_fNrmalizedTime = 0.995f;

    public void SetData(Animator _animator)
    {
        this.mAnimator = _animator;
    }

    public void CrossFadeRun()
    {
        mAnimator.CrossFade("Run", 0);
    }

    public void PlayAnim(EPlayerAnimator _playeAnim, float _animSpeed = 1)
    {

        if (!string.IsNullOrEmpty(m_strLastTrigger))
        {
            mAnimator.ResetTrigger(m_strLastTrigger);
        }
        string strTrig = string.Empty;
        string strAnimState = string.Empty;
        bool bPlayNow = false;

        // Speed is reset to 1 on every call and only the Run case applies _animSpeed. So
        // PlayAnim(Run, 1.5f) followed by PlayAnim(Idle) returns the animator to normal speed.
        mAnimator.speed = 1;
        // Several requests share one state. Drop and RollDrop both use Drop, and CannonIn, BallIn
        // and BallStart all check the CannonIn state. WaveHand, Parachute and Rocket use state
        // names that differ from their trigger names.
        switch (_playeAnim)
        {
            case EPlayerAnimator.Idle:
                strAnimState = "Idle";
                strTrig = strAnimState + "Trigger";
                break;

            case EPlayerAnimator.Run:
                strAnimState = "Run";
                strTrig = strAnimState + "Trigger";
                mAnimator.speed = _animSpeed;
                break;

            case EPlayerAnimator.Jump:
                strAnimState = RandJumpName();
                strTrig = strAnimState + "Trigger";
                bPlayNow = true;
                break;

            case EPlayerAnimator.Roll:
                strAnimState = RandRollame();
                strTrig = strAnimState + "Trigger";
                bPlayNow = true;
                break;

            case EPlayerAnimator.RollDrop:
                strAnimState = "Drop";
                strTrig = "DropTrigger";
                break;

            case EPlayerAnimator.LMove:
                strAnimState = "Left";
                strTrig = "LeftTrigger";
                bPlayNow = true;
                break;

            case EPlayerAnimator.RMove:
                strAnimState = "Right";
                strTrig = "RightTrigger";
                bPlayNow = true;
                break;

            case EPlayerAnimator.LCrash:
                strAnimState = "LeftCrash";
                strTrig = "LeftCrashTrigger";
                bPlayNow = true;
                break;

            case EPlayerAnimator.RCrash:
                strAnimState = "RightCrash";
                strTrig = "RightCrashTrigger";
                bPlayNow = true;
                break;

            case EPlayerAnimator.Die1:
                strAnimState = RandDie1Name();
                strTrig = strAnimState + "Trigger";
                break;

            case EPlayerAnimator.Die2:
                strAnimState = RandDie2Name();
                strTrig = strAnimState + "Trigger";
                break;

            case EPlayerAnimator.Die3:
                strAnimState = "Die3";
                strTrig = "Die3Trigger";
                break;

            case EPlayerAnimator.Drop:
                strAnimState = "Drop";
                strTrig = "DropTrigger";
                break;

            case EPlayerAnimator.Drop2:
                strAnimState = "Drop2";
                strTrig = "Drop2Trigger";
                break;

            case EPlayerAnimator.Hurt:
                strAnimState = "Hurt";
                strTrig = "HurtTrigger";
                break;

            case EPlayerAnimator.Hurt1:
                strAnimState = "Hurt1";
                strTrig = "Hurt1Trigger";
                break;

            case EPlayerAnimator.HeadBack1:
                strAnimState = RandHeadBackName();
                strTrig = strAnimState + "Trigger";
                break;

            case EPlayerAnimator.WaveHand:
                strAnimState = "Interaction";
                strTrig = "WaveHandTrigger";
                break;

            case EPlayerAnimator.SprintStart:
                strAnimState = "SprintStart";
                strTrig = "SprintStartTrigger";
                break;

            case EPlayerAnimator.SprintOver:
                strAnimState = "SprintOver";
                strTrig = "SprintOverTrigger";
                break;

            case EPlayerAnimator.JumpStart:
                strAnimState = "JumpStart";
                strTrig = "JumpStartTrigger";
                bPlayNow = true;
                break;

            case EPlayerAnimator.Parachute:
                strAnimState = "HuaXiangSan";
                strTrig = "ParachuteTrigger";
                bPlayNow = true;
                break;

            case EPlayerAnimator.CannonStart:
                strAnimState = "CannonStart";
                strTrig = "CannonStartTrigger";
                break;

            case EPlayerAnimator.CannonIn:
                strAnimState = "CannonIn";
                strTrig = "CannonInTrigger";
                break;

            case EPlayerAnimator.Rocket:
                strAnimState = "HuoJian";
                strTrig = "RocketTrigger";
                break;

            case EPlayerAnimator.BallIn:
                strAnimState = "CannonIn";
                strTrig = "BallInTrigger";
                break;

            case EPlayerAnimator.BallStart:
                strAnimState = "CannonIn";
                strTrig = "BallStartTrigger";
                break;

            case EPlayerAnimator.Scare:
                strAnimState = "Scare";
                strTrig = "ScareTrigger";
                break;

            case EPlayerAnimator.CaughtStart:
                strAnimState = "CaughtStart";
                strTrig = "CaughtStartTrigger";
                break;

            case EPlayerAnimator.CaughtFinish:
                strAnimState = "CaughtFinish";
                strTrig = "CaughtFinishTrigger";
                bPlayNow = true;
                break;

            case EPlayerAnimator.Start:
                strAnimState = "Start";
                strTrig = "StartTrigger";
                break;

        }

        // State info is read before any trigger is set, so the checks below see the state that was
        // playing when the call began.
        AnimatorStateInfo info = mAnimator.GetCurrentAnimatorStateInfo(0);
        // Play-now requests clear and then set their trigger, so they fire even while the same
        // state is already playing, restarting moves such as jumps and lane changes. Other
        // requests set their trigger only when layer 0 is not already in the target state, so
        // repeating Run while running just updates the speed. BallIn and BallStart check CannonIn,
        // so they are skipped while CannonIn plays.
        if (bPlayNow) // if this anim must be play now
        {
            {
                mAnimator.ResetTrigger(strTrig);

                mAnimator.SetTrigger(strTrig);
            }
        }
        else
        {
            if (!info.IsName(strAnimState))
            {
                mAnimator.SetTrigger(strTrig);
            }
        }

        m_strLastTrigger = strTrig;


    }

    /// <summary>
    /// True once a LeftCrash or RightCrash state has reached the 0.995 threshold. normalizedTime
    /// keeps growing past 1, so the result stays true until the state changes.
    /// </summary>
    public bool ResetCrashTo()
    {
        AnimatorStateInfo info = mAnimator.GetCurrentAnimatorStateInfo(0);
        if (info.IsName("RightCrash") || info.IsName("LeftCrash"))
        {
            if (info.normalizedTime >= m_fNrmalizedTime)
            {                
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same end-of-state check for the single Scare state.
    /// </summary>
    public bool ResetScareTo()
    {
        AnimatorStateInfo info = mAnimator.GetCurrentAnimatorStateInfo(0);
        if (info.IsName("Scare") && info.normalizedTime >= m_fNrmalizedTime)       
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Covers both head-back variants that RandHeadBackName can pick.
    /// </summary>
    public bool ResetHeadBackTo()
    {

        AnimatorStateInfo info = mAnimator.GetCurrentAnimatorStateInfo(0);
        if (info.IsName("HeadBack1") || info.IsName("HeadBack2"))
        {
            if (info.normalizedTime >= m_fNrmalizedTime)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Covers the three jump variants from RandJumpName.
    /// </summary>
    public bool ResetJumpTo()
    {
        AnimatorStateInfo info = mAnimator.GetCurrentAnimatorStateInfo(0);
        if (info.IsName("Jump1") || info.IsName("Jump2") || info.IsName("Jump3"))
        {
            if (info.normalizedTime >= m_fNrmalizedTime)
            {                
                return true;
            }
        }
        return false;
    }

    public bool ResetDrop2To()
    {
        AnimatorStateInfo info = mAnimator.GetCurrentAnimatorStateInfo(0);
        if (info.IsName("Drop2") && info.normalizedTime >= m_fNrmalizedTime)        
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Roll requests play Down1 to Down3 (see RandRollame), so the roll check looks for those state
    /// names.
    /// </summary>
    public bool ResetRollTo()
    {
        AnimatorStateInfo info = mAnimator.GetCurrentAnimatorStateInfo(0);
        if (info.IsName("Down1") || info.IsName("Down2") || info.IsName("Down3"))
        {
            if (info.normalizedTime >= m_fNrmalizedTime)
            {                
                return true;
            }
        }
        return false;
    }

    public bool ResetStartTo()
    {
        AnimatorStateInfo info = mAnimator.GetCurrentAnimatorStateInfo(0);
        if (info.IsName("Start") && info.normalizedTime >= m_fNrmalizedTime)        
        {
            return true;
        }
        return false;
    }

    public bool ResetCaughtFinishTo()
    {
        AnimatorStateInfo info = mAnimator.GetCurrentAnimatorStateInfo(0);
        if (info.IsName("CaughtFinish") && info.normalizedTime >= m_fNrmalizedTime)
        {
            return true;
        }
        return false;
    }

    public int pRandJumpAudioID
    {
        get { return this.m_iRandJumpAudioID; }
    }

    /// <summary>
    /// Random.Range with integers excludes the upper bound, so iId runs from 0 to 89 and each
    /// variant gets 30 of the 90 values, a one-in-three chance. For example, 45 gives Jump2 and
    /// jump audio id 2.
    /// </summary>
    string RandJumpName()
    {
        string strRes = string.Empty;
        int iId = Random.Range(0, 90);
        if (iId < 30)
        {
            m_iRandJumpAudioID = 1;
            strRes = "Jump1";
        }
        else if (iId < 60)
        {
            m_iRandJumpAudioID = 2;
            strRes = "Jump2";
        }
        else
        {
            m_iRandJumpAudioID = 3;
            strRes = "Jump3";
        }

        return strRes;
    }

    /// <summary>
    /// Three even variants, as in RandJumpName; the second and third map to Die4 and Die5.
    /// </summary>
    string RandDie1Name()
    {
        string strRes = string.Empty;
        int iId = Random.Range(0, 90);
        if (iId < 30)
        {
            strRes = "Die1";
        }
        else if (iId < 60)
        {
            strRes = "Die4";
        }
        else
        {
            strRes = "Die5";
        }
        return strRes;
    }

    /// <summary>
    /// iId runs from 0 to 99, so values below 50 pick Die2 and the rest pick Die6, each half the
    /// time.
    /// </summary>
    string RandDie2Name()
    {
        string strRes = string.Empty;
        int iId = Random.Range(0, 100);
        if (iId < 50)
        {
            strRes = "Die2";
        }
        else
        {
            strRes = "Die6";
        }

        return strRes;
    }

    /// <summary>
    /// Even split between HeadBack1 and HeadBack2, the two states that ResetHeadBackTo looks for.
    /// </summary>
    string RandHeadBackName()
    {
        string strRes = string.Empty;
        int iId = Random.Range(0, 100);
        if (iId < 50)
        {
            strRes = "HeadBack1";
        }
        else
        {
            strRes = "HeadBack2";
        }

        return strRes;
    }

    /// <summary>
    /// Even three-way pick among Down1, Down2 and Down3, on the same 0 to 89 range as RandJumpName.
    /// </summary>
    string RandRollame()
    {
        string strRes = string.Empty;
        int iId = Random.Range(0, 90);
        if (iId < 30)
        {
            strRes = "Down1";
        }
        else if (iId < 60)
        {
            strRes = "Down2";
        }
        else
        {
            strRes = "Down3";
        }

        return strRes;
    }

    /// <summary>
    /// Debug helper. When the named state is playing on layer 0, it converts clip length to frames
    /// at 30 per second, scaled by both speeds. A 2-second clip at speeds 1 and 1 gives 60 frames
    /// and, at normalizedTime 0.5, a count of 30. It then logs the two speed values at error level.
    /// </summary>
    public void Test(string _animName)
    {
        AnimatorStateInfo info = mAnimator.GetCurrentAnimatorStateInfo(0);
        if(info.IsName(_animName))
        {
            int length = (int)((info.length) * 30.0f * info.speed * mAnimator.speed);
            int count = (int)(length * info.normalizedTime);

            Debug.LogError("stateInfo.speed = " + info.speed + "   mAnimator.speed = " + mAnimator.speed);
        }

        
    }
}
