/*
 * The loading chain runs on GameInterface's coroutines. GameSceneManager calls SceneWasLoaded,
 * which runs the state's OnPreloadingRes, then steps any SceneSectionManager in the scene one init
 * call per frame, then calls FinishLoadingScene. The first FinishLoadingScene goes to the state's
 * own hook, and later calls show the title instead. The page helpers forward to UIManager.
 */
using System.Collections;
using UnityEngine;
/// <summary>
/// 游戏状态基类: 切换到该状态时JumpGS, 场景加载完成后OnGameStateWasLoaded, OnPreloadingRes, 最后FinishLoadingScene
/// </summary>
public abstract class GameState {
	/// <summary>
	/// The key under which scene names travel in a ParamTable to GameSceneManager.
	/// </summary>
	public const string SCENE_TAG = "SceneName";

	protected EGameState mGameState;
	protected EGameMode mGameMode;
	/// <summary>
	/// False until the first FinishLoadingScene; it decides between the load hook and the title.
	/// </summary>
	private bool mSceneLoaded;

	public EGameMode pGameMode {
		get { return mGameMode; }
	}

	public void Init() {
		OnGameStateInit();
	}

	/// <summary>
	/// The going-unload hook runs before the destroy hook.
	/// </summary>
	public void Unload() {
		OnGameStateGoingUnload();
		OnGameStateDestroy();
	}

	public virtual void JumpGS() {
	}

	// 场景加载完成
	public void SceneWasLoaded(int levelId) {
		OnGameStateWasLoaded(levelId);
		GameInterface.Instance.StartCoroutine(Preloading());
	}

	IEnumerator Preloading() {
		// Waits for the whole subclass preloading coroutine, so objects it creates, such as
		// GSMain's SceneSectionManager, exist before the search.
		yield return OnPreloadingRes();
		SceneSectionManager section = Object.FindObjectOfType<SceneSectionManager>();
		if (section != null) {
			yield return InitSection(section);
		}
		FinishLoadingScene();
	}

	// 道路分步初始化, 一帧一步
	IEnumerator InitSection(SceneSectionManager s) {
		// The 42 steps run in this list order, one per frame, so setup takes 42 frames before
		// SetActionStart.
		System.Action[] steps = {
			s.InitStep1, s.InitStep1_1, s.InitStep1_2, s.InitStep1_3, s.InitStep1_4, s.InitStep1_5, s.InitStep1_6, s.InitStep1_7,
			s.InitStep1_8, s.InitStep1_9, s.InitStep1_10, s.InitStep1_11, s.InitStep1_12, s.InitStep1_13, s.InitStep1_14,
			s.InitStep1_15, s.InitStep1_16, s.InitStep1_17, s.InitStep1_18, s.InitStep1_19, s.InitStep1_20, s.InitStep2,
			s.InitStep2_1, s.InitStep3, s.InitStep4, s.InitStep4_1, s.InitStep4_2, s.InitStep4_3, s.InitStep4_4, s.InitStep4_5,
			s.InitStep4_6, s.InitStep4_7, s.InitStep4_8, s.InitStep4_9, s.InitStep4_10, s.InitStep4_11, s.InitStep4_12,
			s.InitStep4_13, s.InitStep4_14, s.InitStep5, s.InitStep6, s.InitStep7,
		};
		foreach (System.Action step in steps) {
			step();
			yield return null;
		}
		// 没有角色时道路不更新
		s.SetActionStart(true);
	}

	// 加载完成时由状态处理; 一局结束后(RCUILogic.DisplayUI)回到标题界面
	public void FinishLoadingScene() {
		if (!mSceneLoaded) {
			mSceneLoaded = true;
			OnFinishLoadingScene();
			return;
		}
		ShowTitle();
	}

	// 主界面场景和标题界面
	protected void ShowTitle() {
		SEHAudioManager.Instance.ClearAllAudio();
		SEHAudioManager.Instance.PlayAudio("background", true, false, AudioType.BgMusic);
		// Creates the main scene page and then the start panel on first use, and shows both.
		CreateAndGetUIPage<RCMainScene>().Show();
		CreateAndGetUIPage<RCStartPanel>().Show();
	}

	public T CreateAndGetUIPage<T>(object data = null, UIBoxBase prePanel = null) where T : UIBoxBase {
		return UIManager.Instance.CreateAndGetUIPage<T>(data, prePanel);
	}

	public T GetUIPage<T>() where T : UIBoxBase {
		return UIManager.Instance.GetUIPage<T>();
	}

	protected virtual void OnGameStateInit() {
	}

	protected virtual void OnGameStateWasLoaded(int levelId) {
	}

	protected virtual IEnumerator OnPreloadingRes() {
		yield break;
	}

	protected virtual void OnFinishLoadingScene() {
	}

	protected virtual void OnGameStateGoingUnload() {
	}

	protected virtual void OnGameStateDestroy() {
	}
}
