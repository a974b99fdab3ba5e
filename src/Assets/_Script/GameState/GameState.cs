using System.Collections;
using UnityEngine;
/// <summary>
/// 游戏状态基类: 切换到该状态时JumpGS, 场景加载完成后OnGameStateWasLoaded, OnPreloadingRes, 最后FinishLoadingScene
/// </summary>
public abstract class GameState {
	public const string SCENE_TAG = "SceneName";

	protected EGameState mGameState;
	protected EGameMode mGameMode;

	public EGameState pGameState {
		get { return mGameState; }
	}

	public EGameMode pGameMode {
		get { return mGameMode; }
	}

	public void Init() {
		OnGameStateInit();
	}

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
		yield return OnPreloadingRes();
		FinishLoadingScene();
	}

	public void FinishLoadingScene() {
		OnFinishLoadingScene();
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
