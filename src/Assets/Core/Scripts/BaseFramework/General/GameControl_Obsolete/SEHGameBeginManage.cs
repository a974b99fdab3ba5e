/*
 * Runs the opening scene of a run. Start poses the player at the origin turned 60 degrees, plays
 * the start animation and smoke, eases the camera to a side pose, and calls CreateAIPlayer("105").
 * Update waits in Wait until 12 seconds pass or ResetStartTo returns true, then
 * SetStatus(MovePlayer) sets everyone running and restores the camera one frame later. The first
 * AI gets AccRun2 beyond 70 units; beyond 180, the smoke, the AI and this object are removed. An
 * empty AI list ends the sequence at once.
 */
using System.Collections;
using UnityEngine;

public class SEHGameBeginManage : MonoBehaviour
{
	/// <summary>
	/// Current phase. SetStatus is its only writer and also zeroes m_fTime.
	/// </summary>
	private EGameBeginStatus m_curEGameBeginStatus;
	/// <summary>
	/// Seconds spent in the current phase. It advances in Update only while the AI list is
	/// non-empty.
	/// </summary>
	private float m_fTime;
	/// <summary>
	/// Gate for Update. It stays false from Awake until the end of Start, or until StarUpdate is
	/// called.
	/// </summary>
	private bool m_bUpdate;
	/// <summary>
	/// World position, world euler angles and local scale of the camera parent, captured on
	/// entering MovePlayer and reapplied by DelayCamera.
	/// </summary>
	private Vector3[] m_CameraTransData;

	/// <summary>
	/// Every AI created in Start is placed at element 0 of this array.
	/// </summary>
	private Vector3[] m_aiPos = new[] {
		new Vector3 (1, 0.02f, -1.6f),
	};

	void Awake()
	{
		m_bUpdate = false;
	}

	void Start ()
	{
		// Motion None holds the player in place until MovePlayer switches it to Run.
		SEHCharacterManager.Instance.pPlayer.pCharacterLogic.SetBehaviorStatus (ESEHCharacterMotion.None);
		SEHCharacterManager.Instance.pPlayer.transform.position = new Vector3 (0, 0.02f, 0);
		SEHCharacterManager.Instance.pPlayer.pModelObj.transform.localEulerAngles = new Vector3 (0, 60, 0);
		SEHCharacterManager.Instance.pPlayer.pCharacterAnim.PlayAnim (EPlayerAnimator.Start);
		
		
		((SEHPlayer)SEHCharacterManager.Instance.pPlayer.pCharacterLogic).RunSmokeEff ();

		// Eases the camera parent toward this local offset and angle with speed multiple 10.
		// MovePlayer later captures whatever pose has been reached.
		SEHCameraManage.Instance.StartCameraMove (true, new Vector3 (4.6f, -2.74f, 7.71f), true, new Vector3 (10.35f, -111.2171f, 0), 10f);
		
		SEHCharacterManager.Instance.CreateAIPlayer ("105");
		int temp = 0;
		foreach (SEHCharacter tempAIPlayer in SEHCharacterManager.Instance.pLstAIPlayer) {
			SEHAIPlayer tempAIPlayerLogic = (SEHAIPlayer)tempAIPlayer.pCharacterLogic;
			tempAIPlayerLogic.SetAIType (SEHAIPlayer.AIType.Begin);
			tempAIPlayerLogic.SetAIBeginState(SEHAIPlayer.AIBeginState.Start);
			tempAIPlayerLogic.RunSmokeEff ();
			tempAIPlayer.transform.position = m_aiPos[0];

			temp++;
		}
			
		m_bUpdate = true;
		// Start enters Wait directly. Sneak is entered only through StarUpdate.
		SetStatus (EGameBeginStatus.Wait);
	}

	void OnDestroy() {
	}

	void Update ()
	{
		if (!m_bUpdate)
			return;

		if (SEHCharacterManager.Instance.pPlayer == null) {
			return;
		}

		// With no AI players, the else branch removes the AI players and destroys this object
		// without running any phase.
		if (SEHCharacterManager.Instance.pLstAIPlayer.Count > 0) {
			m_fTime += Time.deltaTime;
			switch(m_curEGameBeginStatus) {
			case EGameBeginStatus.Wait:
				// Whichever comes first ends the wait, 12 seconds or ResetStartTo returning true.
				// Both lead to the same MovePlayer transition.
				if (m_fTime >= 12) {
					SetStatus(EGameBeginStatus.MovePlayer);
				} else if (SEHCharacterManager.Instance.pPlayer.pCharacterAnim.ResetStartTo()) {
					SetStatus(EGameBeginStatus.MovePlayer);
				}
				break;
			// Only pLstAIPlayer[0] is measured. While the gap exceeds 70 units, AccRun2 is set
			// again on every frame.
			case EGameBeginStatus.MovePlayer:
				//玩家和Ai保持长时间的距离
				if (Vector3.Distance(SEHCharacterManager.Instance.pPlayer.transform.position, SEHCharacterManager.Instance.pLstAIPlayer[0].transform.position) > 70)
				{
					((SEHAIPlayer)SEHCharacterManager.Instance.pLstAIPlayer[0].pCharacterLogic).SetAIBeginState (SEHAIPlayer.AIBeginState.AccRun2);
				}

				// For example, a player at z=200 and the AI at z=15 are 185 apart, so teardown
				// runs on this frame.
				if (Vector3.Distance(SEHCharacterManager.Instance.pPlayer.transform.position, SEHCharacterManager.Instance.pLstAIPlayer[0].transform.position) > 180)
				{
					SEHCharacterManager.Instance.pPlayer.pCharacterLogic.DestoryRunSmokeEff();
					SEHCharacterManager.Instance.DestoryAIPlayer();

					// Destroying this object is what ends the sequence. No status change happens
					// here.
					Destroy (this.gameObject);
				}

				break;
			}
		} else {
			SEHCharacterManager.Instance.DestoryAIPlayer();
			Destroy(this.gameObject);
		}
	}

	/// <summary>
	/// Switches phase, zeroes the timer and runs the new phase's entry actions. Wait has none;
	/// Sneak, Scare and RunAI only set every AI's begin state. Update's switch has no case for
	/// those three, so they stay until SetStatus is called again.
	/// </summary>
	private void SetStatus(EGameBeginStatus _status)
	{
		m_fTime = 0;
		m_curEGameBeginStatus = _status;
		switch(m_curEGameBeginStatus) {
		case EGameBeginStatus.Wait:
			break;
		case EGameBeginStatus.Sneak:
			foreach (SEHCharacter tempAIPlayer in SEHCharacterManager.Instance.pLstAIPlayer) {
				SEHAIPlayer tempAIPlayerLogic = (SEHAIPlayer)tempAIPlayer.pCharacterLogic;
				tempAIPlayerLogic.SetAIBeginState(SEHAIPlayer.AIBeginState.Run);
			}
			break;
		case EGameBeginStatus.Scare:	
			foreach (SEHCharacter tempAIPlayer in SEHCharacterManager.Instance.pLstAIPlayer) {
				SEHAIPlayer tempAIPlayerLogic = (SEHAIPlayer)tempAIPlayer.pCharacterLogic;
				tempAIPlayerLogic.SetAIBeginState(SEHAIPlayer.AIBeginState.Scare);
			}
			break;
		case EGameBeginStatus.RunAI:
			foreach (SEHCharacter tempAIPlayer in SEHCharacterManager.Instance.pLstAIPlayer) {
				SEHAIPlayer tempAIPlayerLogic = (SEHAIPlayer)tempAIPlayer.pCharacterLogic;
				tempAIPlayerLogic.SetAIBeginState(SEHAIPlayer.AIBeginState.RunAI);
			}

			break;
		case EGameBeginStatus.MovePlayer:
			SEHCharacterManager.Instance.pPlayer.GameBeginPlayerSound ();
			SEHCharacterManager.Instance.pPlayer.pCharacterAnim.CrossFadeRun();
			SEHCharacterManager.Instance.pPlayer.pCharacterLogic.SetBehaviorStatus(ESEHCharacterMotion.Run);
			// Clears the 60-degree start pose from Start so the model faces forward.
			SEHCharacterManager.Instance.pPlayer.pModelObj.transform.localEulerAngles = Vector3.zero;
			SEHCharacterManager.Instance.pPlayer.pCharacterLogic.pIsBeginMove = true;

			Vector3 tempPlayerPos = SEHCharacterManager.Instance.pPlayer.transform.position;
			// Snaps the player to z=5, keeping its x and y.
			SEHCharacterManager.Instance.pPlayer.transform.position = new Vector3(tempPlayerPos.x, tempPlayerPos.y, 5.0f);
			// The camera pose is captured after the snap. DelayCamera reapplies it a frame later,
			// then eases back to the default offset and angle.
			m_CameraTransData = SEHCameraManage.Instance.GetCurCameraTransformData();
			StartCoroutine(DelayCamera());
			
			int temp = 0;
			foreach (SEHCharacter tempAIPlayer in SEHCharacterManager.Instance.pLstAIPlayer) {
				SEHAIPlayer tempAIPlayerLogic = (SEHAIPlayer)tempAIPlayer.pCharacterLogic;
				tempAIPlayerLogic.SetAIBeginState(SEHAIPlayer.AIBeginState.AccRun);

				Vector3 tempPos = tempAIPlayer.transform.position;
				// Every AI is moved to x=0, z=7, keeping its height.
				tempAIPlayer.transform.position = new Vector3(0, tempPos.y, 7f);
				
				temp++;
			}
			break;
		}
	}

	private IEnumerator DelayCamera()
	{
		// Waits one frame before restoring.
		yield return 0;
		SEHCameraManage.Instance.SetCameraTransformData(m_CameraTransData);
		SEHCameraManage.Instance.ResetCameraMove(3.0f);
	}

	/// <summary>
	/// Re-enables Update and enters Sneak, which also resets the phase timer.
	/// </summary>
	public void StarUpdate() {
		m_bUpdate = true;
		SetStatus (EGameBeginStatus.Sneak);
	}
}
