/*
 * Loads a scene asynchronously on GameInterface's coroutine runner, taking the scene name from the
 * ParamTable under GameState.SCENE_TAG. When loading ends it reports 60% and tells the current
 * state that the scene is loaded.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
/// <summary>
/// 场景加载, 加载完成后通知当前状态
/// </summary>
public class GameSceneManager {
	private static GameSceneManager mInstance;
	public static GameSceneManager Instance {
		get {
			if (mInstance == null) {
				mInstance = new GameSceneManager();
			}
			return mInstance;
		}
	}

	public void LoadAsyncScene(ParamTable pt) {
		GameInterface.Instance.StartCoroutine(LoadScene(pt.GetString(GameState.SCENE_TAG)));
	}

	IEnumerator LoadScene(string sceneName) {
		AsyncOperation op = SceneManager.LoadSceneAsync(sceneName);
		yield return op;
		SetTargetProcess(60);
		// The level id passed to the current state is always 0.
		GameStateManager.Instance.pCurrentGS.SceneWasLoaded(0);
	}

	// 加载进度(0-100)
	public void SetTargetProcess(int process) {
		Debug.Log("Loading " + process + "%");
	}
}
