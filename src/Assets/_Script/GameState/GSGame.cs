/*
 * Game-play state. JumpGS releases characters and effects, deletes the canvas UI and any leftover
 * CJRoleManage object, then async-loads the GameScreen scene. The OnPreloadingRes coroutine
 * spreads setup over frames: player, camera, road chain, scene-section manager, UI panels and the
 * AI manager, reporting progress 80 and then 100. OnFinishLoadingScene starts background music,
 * sets the player running and shows the game panel. Unloading deletes the canvas UI again, and
 * destroying the state releases the scene-section manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 游戏状态机
/// </summary>
public class GSGame : GameState {
	private const string SCENE_NAME = "GameScreen";


	private SEHGameBeginManage gameBeginManage;



	public GSGame() {
		// Game data is released as soon as this state object is built, before the scene switch
		// starts.
		SEHGameData.Instance.Release();
		mGameState = EGameState.GSGame;
	}

	/// <summary>
	/// Static, so types added through JumpToUI persist across GSGame instances.
	/// </summary>
	static List<Type> typeList = new List<Type>();
	public override void JumpGS() {
		base.JumpGS();
		SEHCharacterManager.Instance.Release();
		SEHEffectManage.Instance.Release();
		Transform tf = GameObject.Find("UICamera/Canvas").transform;
		for (int i = 0; i < tf.childCount; i++) {
			UIManager.Instance.DeleteUI(tf.GetChild(i).GetComponent<UIBoxBase>());
		}

		GameObject obj = GameObject.Find("CJRoleManage");
		if (obj != null) {
			GameObject.Destroy(obj);
		}

		ParamTable t = new ParamTable();
		t.SetString(SCENE_TAG, SCENE_NAME);
		GameSceneManager.Instance.LoadAsyncScene(t);
	}

	protected override void OnGameStateWasLoaded(int levelId) {
		base.OnGameStateWasLoaded(levelId);
	}

	/// <summary>
	/// The paired end-of-frame waits spread the heavy creation steps across separate frames while
	/// the loading progress advances.
	/// </summary>
	protected override IEnumerator OnPreloadingRes() {
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		SEHCharacterManager.Instance.CreatePlayer();

		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		GameObject cameraObj = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Camera/Main Camera/SEHCamera")) as GameObject;
		// Must follow CreatePlayer, because the camera follow target reads the player's transform.
		SEHCameraManage.Instance.pSmoothFollow.target = SEHCharacterManager.Instance.pPlayer.transform;
		GameSceneManager.Instance.SetTargetProcess(80);

		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		// Rebuilds the road chain from the current RoadID data before the SceneSectionManager
		// component is added.
		CfgCollectorManager.Instance.UpRoadChain();
		GameObject manager = new GameObject("SceneSectionManager");
		SceneSectionManager sceneManager = manager.AddComponent<SceneSectionManager>();

		GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCGamePanel>(null);  // 界面布局

		yield return new WaitForEndOfFrame();
		GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCRebornPanel>(null);  // 界面布局
		yield return new WaitForEndOfFrame();
		GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCPausePanel>(null);
		yield return new WaitForEndOfFrame();
		GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCGiftPanel>(null);
		yield return new WaitForEndOfFrame();
		GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCVictoryPanel>(null);
		yield return new WaitForEndOfFrame();
		GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCGetPanel>(null);

		yield return new WaitForEndOfFrame();
		GameObject aiManageObj = new GameObject("SEHAiManage");
		aiManageObj.AddComponent<SEHAiManage>();

		yield return new WaitForEndOfFrame();
		GameSceneManager.Instance.SetTargetProcess(100);
	}


	protected override void OnFinishLoadingScene() {
		base.OnFinishLoadingScene();
		SEHAudioManager.Instance.ClearAllAudio();
		SEHAudioManager.Instance.PlayAudio("background1", true, false, AudioType.BgMusic);
		SEHCharacterManager.Instance.pPlayer.pCharacterLogic.SetBehaviorStatus(ESEHCharacterMotion.Run);


		// The panel is shown only if the call returns one.
		RCGamePanel panel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCGamePanel>(null);    // 界面布局

		if (panel != null) {
			panel.Show();
		}
	}

	public static void JumpToUI(Type ui) {
		typeList.Add(ui);
	}

	protected override void OnGameStateInit() {
		base.OnGameStateInit();
	}

	protected override void OnGameStateGoingUnload() {
		base.OnGameStateGoingUnload();

		Transform tf = GameObject.Find("UICamera/Canvas").transform;
		for (int i = 0; i < tf.childCount; i++) {
			UIManager.Instance.DeleteUI(tf.GetChild(i).GetComponent<UIBoxBase>());
		}
	}

	protected override void OnGameStateDestroy() {
		base.OnGameStateDestroy();
		ClearRes();
	}

	public void ClearRes() {
		// Runs when the state is destroyed, through OnGameStateDestroy.
		SceneSectionManager.Instance.Release();
	}
}
