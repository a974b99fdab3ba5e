/*
 * Player-specific character logic that adds keyboard controls, a coin sound whose pitch climbs
 * with quick pickups, a run smoke effect and a periodic shift of the world back along z. Each
 * FixedUpdate compares the player's z with m_fResetDis, and reaching it shifts road props and all
 * characters back by that amount.
 */
using System.Collections.Generic;
using UnityEngine;

public class SEHPlayer : SEHCharacterLogic
{
    private float m_fCurDis = 0;
    private float m_fResetDis = 8000;
    private float m_fFootstepSoundTime = 0;
    private float m_fAudioPitchTime = 0;
    private float m_fAudioPitchAddValue = 1;

    public SEHPlayer()
        : base()
    {

    }

    public override void Init()
    {
        base.Init();

        if (mCharacter.pCharacterAloneData != null)
        {
            m_fFootstepSoundTime = mCharacter.pCharacterAloneData.footstepSoundTime;
        }
    }

    public override void FixedUpdate()
    {
        base.FixedUpdate();

        if (!m_bIsMagmaRoad)
        {
            m_fCurDis = SEHCharacterManager.Instance.pPlayer.transform.position.z;
            // At z 8000.4, props and characters move back 8000, leaving the player near z 0.4.
            // This check is skipped entirely while m_bIsMagmaRoad is set.
            if (m_fCurDis >= m_fResetDis)
            {
                SceneSectionManager.Instance.ChangeRoadPropData(m_fResetDis);
                SEHCharacterManager.Instance.ChangePlayerDis(m_fResetDis);
                m_fCurDis = 0;
            }
        }
    }

    public override void Update()
    {
        base.Update();

        Control();

        m_fAudioPitchTime += Time.deltaTime;
        // Half a second without a coin resets the pitch to 1.
        if (m_fAudioPitchTime >= 0.5f)
        {
            m_fAudioPitchAddValue = 1.0f;
        }        
    }

    public override void AddRebornList(List<Vector3> _pos)
    {
        base.AddRebornList(_pos);

        // Within 500 of the reset distance, m_fCurDis is lowered by 300, so 7700 becomes 7400.
        if (Mathf.Abs(m_fCurDis - m_fResetDis) < 500.0f)
        {
            m_fCurDis -= 300;
        }
    }

    public override void EatCoinEff()
    {
        base.EatCoinEff();

        if (mRewardStatue != ERewardStatue.None)
        {
            SEHAudioManager.Instance.PlayAudio("coin1", false, true);
        }
        else
        {
            SEHAudioManager.Instance.PlayerAudioSoundPitch("Coin", m_fAudioPitchAddValue);
        }
        // The pitch is read before this increase, so quick successive coins play at 1, 1.4, 1.8
        // and so on, held at 3. During a reward status coin1 plays instead, but the pitch still
        // climbs.
        m_fAudioPitchAddValue += 0.4f;
        if (m_fAudioPitchAddValue >= 3.0f)
        {
            m_fAudioPitchAddValue = 3.0f;
        }
        m_fAudioPitchTime = 0;
    }

    public override void RunSmokeEff()
    {
        base.RunSmokeEff();
        m_RunSmokeEff = SEHEffectManage.Instance.CreateEffect("Escene_01_015", SEHEffectType.Game);
        m_RunSmokeEff.transform.parent = mCharacter.transform;
        m_RunSmokeEff.transform.localPosition = Vector3.zero;
    }

    private void Control()
    {
        //上
        if (Input.GetKeyDown(KeyCode.W))
        {
            CallJump();
        }

        //下
        if (Input.GetKeyDown(KeyCode.S))
        {
            CallRoll();
        }

        //左
        if (Input.GetKeyDown(KeyCode.A))
        {
            CallLMove();
        }

        //右
        if (Input.GetKeyDown(KeyCode.D))
        {
            CallRMove();
        }

        // Each press of J spawns a boss instance from Resources.
        if (Input.GetKeyDown(KeyCode.J))
        {
            GameObject.Instantiate(Resources.Load("Prefabs/GameScene/Boss/Boss"));
        }
    }
}
