/*
 * Transitional loading state: its coroutine clears the pending switch, waits a frame, signals
 * level unload, waits again, then jumps to the next state.
 */
using System.Collections;
using UnityEngine;
/// <summary>
/// 加载游戏
/// </summary>
public class GSLoading : GameState {
	private const string SCENE_NAME = "LoadingScreen";

	public GSLoading() {
		mGameMode = EGameMode.UI;
		mGameState = EGameState.GSLoading;
	}

	public override void JumpGS() {
		base.JumpGS();
		GameInterface.Instance.DoCoroutine(new MonoCoroutine(ClearResources));
	}

	protected override void OnGameStateGoingUnload() {
		base.OnGameStateGoingUnload();
	}

	IEnumerator ClearResources(ParamTable pt) {
		GameStateManager.Instance.ClearSwitchGS();
		yield return 0;


		GameInterface.Instance.OnLevelGoingUnload();
		yield return 0;

		GameStateManager.Instance.JmpToGS();
	}
}
