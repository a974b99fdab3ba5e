/*
 * Keeps a singleton that spawns the one Gaming AI and forces a single meeting with it.
 * CreateAiPlayer builds a catch AI only when SEHCharacterManager holds none. Update spawns one 150
 * units ahead when the L key is pressed and counts time while no AI exists. Once the AI is in its
 * Catch slow-down phase and within 8 units of the player in z, it moves both characters to the
 * middle and settles in End.
 */
using UnityEngine;

public class SEHAiManage : MonoBehaviour {

    public enum CoerceHitAIStatue
    {
        None,
        CheckSlowDownAI,
        Move,
        End,
    }

    /// <summary>
    /// Assigned in Awake and cleared in OnDisable, so Instance is null while the component is
    /// disabled.
    /// </summary>
    private static SEHAiManage mInstance = null;
    public static SEHAiManage Instance { get { return mInstance; } }

    private bool m_bIsCreate = false;
    /// <summary>
    /// Seconds counted while no AI exists. When it reaches m_fSureCreateTime, m_bIsCreate becomes
    /// true and counting stops; CreateAiPlayer clears the flag but not this time.
    /// </summary>
    private float m_fCreateAiTime = 0;
    private float m_fSureCreateTime = 30;
    private CoerceHitAIStatue m_curCoerceHitAIStatue = CoerceHitAIStatue.None;

    void Awake()
    {
        mInstance = this;
    }

    void OnDisable()
    {
        mInstance = null;
    }

	void Start () {

	}

    /// <summary>
    /// Returns at once if any AI exists, so the new AI is the only list entry and can be read at
    /// index 0. It is raised 0.02 above _pos and then configured for Gaming with player-speed
    /// tracking. ResetRoadPosID comes after positioning because it takes the final x.
    /// </summary>
    public void CreateAiPlayer(Vector3 _pos, SEHAIPlayer.AIGamingState _aiType = SEHAIPlayer.AIGamingState.Catch)
    {
        if (SEHCharacterManager.Instance.pLstAIPlayer.Count != 0)
        {
            return;
        }
        string aiName = string.Empty;
        aiName = "105";
        GameObject ai = SEHCharacterManager.Instance.CreateAIPlayer(aiName);
        ai.transform.position = _pos + new Vector3(0, 0.02f, 0);
        SEHAIPlayer aiplayer = (SEHAIPlayer)SEHCharacterManager.Instance.pLstAIPlayer[0].pCharacterLogic;
        aiplayer.m_IsOpenAI = true;
        aiplayer.m_IsWithPlayerSpeed = true;
        aiplayer.SetAIType(SEHAIPlayer.AIType.Gaming);
        aiplayer.SetBehaviorStatus(ESEHCharacterMotion.None);
        aiplayer.SetAIGamingState(_aiType);
        aiplayer.ResetRoadPosID(ai.transform.position.x);
        m_bIsCreate = false;
    }

	void Update () {
        SEHCharacter player = SEHCharacterManager.Instance.pPlayer;
        if (player == null)
        {
            return;
        }
        if (Input.GetKeyDown(KeyCode.L))
        {
            CreateAiPlayer(player.transform.position + new Vector3(0, 0, 150), SEHAIPlayer.AIGamingState.Catch);
        }
        if (SEHCharacterManager.Instance.pLstAIPlayer.Count == 0)
        {
            if (!m_bIsCreate)
            {
                m_fCreateAiTime += Time.deltaTime;
                if (m_fCreateAiTime >= m_fSureCreateTime)
                {
                    m_bIsCreate = true;
                }
            }
        }
        else
        {
            switch (m_curCoerceHitAIStatue)
            {
                case CoerceHitAIStatue.None:
                    if (((SEHAIPlayer)SEHCharacterManager.Instance.pLstAIPlayer[0].pCharacterLogic).IsGameingCatchSlowDownAi())
                    {
                        SetCoerceHitAIStatue(CoerceHitAIStatue.CheckSlowDownAI);
                    }
                    break;
                case CoerceHitAIStatue.CheckSlowDownAI:
                    // When the z gap drops below 8, the player and the AI both get
                    // IsReturnClick(true) and are moved to the middle together.
                    if (Mathf.Abs(player.transform.position.z - SEHCharacterManager.Instance.pLstAIPlayer[0].transform.position.z) < 8f)
                    {
                        player.pCharacterLogic.IsReturnClick(true);
                        SEHCharacterManager.Instance.pLstAIPlayer[0].pCharacterLogic.IsReturnClick(true);
                        player.pCharacterLogic.CoercePlayerMoveMiddle();
                        SEHCharacterManager.Instance.pLstAIPlayer[0].pCharacterLogic.CoercePlayerMoveMiddle();
                        SetCoerceHitAIStatue(CoerceHitAIStatue.Move);
                    }
                    break;
                case CoerceHitAIStatue.Move:
                    // Move lasts one frame before End, and nothing in this class leaves End, so
                    // the forced meeting runs once.
                    SetCoerceHitAIStatue(CoerceHitAIStatue.End);
                    break;
                case CoerceHitAIStatue.End:
                    break;
            }
        }
    }

    /// <summary>
    /// Only stores the new phase; every case is empty, so entering a phase has no side effects.
    /// </summary>
    public void SetCoerceHitAIStatue(CoerceHitAIStatue _statue)
    {
        m_curCoerceHitAIStatue = _statue;
        switch (m_curCoerceHitAIStatue)
        {
            case CoerceHitAIStatue.None:
                break;
            case CoerceHitAIStatue.CheckSlowDownAI:
                break;
            case CoerceHitAIStatue.Move:
                break;
            case CoerceHitAIStatue.End:
                break;
        }
    }
}
